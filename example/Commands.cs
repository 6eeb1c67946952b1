// Typed commands, one a line: the engine's part of a player's input, physics contacts, animation
// events and time. The start reads them from standard input; tests can call Execute directly.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class Commands
{
    /// <summary>
    /// Printed as is by help; each verb here has a case in Execute's switch, and the bracketed
    /// words are the optional ones that case accepts.
    /// </summary>
    const string Help =
        "commands:\n" +
        "  wait <seconds>                   run frames of 1/60 s\n" +
        "  tap <object>                     touch a piece (OnMouseDown)\n" +
        "  click <object> [method] [arg]    a UI button (its On Click list, or that method) or an animation event\n" +
        "  hit <object> <other> [speed]     contact begins (the object falling at speed first)\n" +
        "  part <object> <other>            contact ends\n" +
        "  enter <object> <other>           trigger overlap begins\n" +
        "  leave <object> <other>           trigger overlap ends\n" +
        "  drag <dx>                        swipe the stage menu sideways\n" +
        "  key <key>                        hold a key for one frame\n" +
        "  pause | resume                   the app goes to the background or comes back\n" +
        "  load <scene>                     load a scene alone, then one frame\n" +
        "  show <object>                    print an object's state\n" +
        "  help                             this list";

    /// <summary>
    /// Numbers are parsed and printed in the invariant culture, so "0.5" reads as one half on any
    /// machine and "0,5" is not a number.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// Splits the line into words, skips blank lines and lines whose first word starts with #, then
    /// picks a case by the lower-cased first word. Each case's when-guard checks the word count, so
    /// "wait" alone or "tap A B" falls through to the unknown-command message. Only FormatException
    /// is caught here, which covers the badly formed numbers that Number rejects.
    /// </summary>
    public static void Execute(string line)
    {
        // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so "
        // tap   Ice " gives the two words tap and Ice; a null line becomes an empty array.
        string[] w = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            // Verbs match in any case, so TAP and Tap both reach Tap; object and scene names are
            // passed on as typed.
            switch (w[0].ToLowerInvariant())
            {
                case "wait" when w.Length == 2: Wait(w[1]); break;
                case "tap" when w.Length == 2: Tap(w[1]); break;
                // From two to four words: "click PlayButton" invokes the button, "click Preloader
                // Load" sends Load, and a fourth word becomes the argument.
                case "click" when w.Length >= 2 && w.Length <= 4: Click(w[1], w.Length > 2 ? w[2] : null, w.Length == 4 ? w[3] : null); break;
                // Three words make a plain contact; a fourth word is the falling speed.
                case "hit" when w.Length == 3 || w.Length == 4: Hit(w[1], w[2], w.Length == 4 ? w[3] : null); break;
                case "part" when w.Length == 3: Pair(w[1], w[2], Engine.Part); break;
                case "enter" when w.Length == 3: Pair(w[1], w[2], Engine.Enter); break;
                case "leave" when w.Length == 3: Pair(w[1], w[2], Engine.Leave); break;
                case "drag" when w.Length == 2: Drag(w[1]); break;
                case "key" when w.Length == 2: Key(w[1]); break;
                case "pause" when w.Length == 1: Engine.Pause(true); break;
                case "resume" when w.Length == 1: Engine.Pause(false); break;
                case "load" when w.Length == 2: Load(w[1]); break;
                case "show" when w.Length == 2: Show(w[1]); break;
                // help has no count guard, so any words after it are ignored.
                case "help": Console.WriteLine(Help); break;
                default: Console.WriteLine("unknown command '" + line.Trim() + "' (help lists the commands)"); break;
            }
        }
        catch (FormatException)
        {
            // The message quotes the whole trimmed line, not just the word that failed.
            Console.WriteLine("not a number in '" + line.Trim() + "'");
        }
    }

    /// <summary>
    /// Returns null after printing a message when the name is unknown; each caller then stops
    /// without further output.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null) Console.WriteLine("no object named " + name);
        return go;
    }

    /// <summary>
    /// NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an exponent, so
    /// "-2" and "1e-1" parse, while "1,5" throws the FormatException that Execute reports.
    /// </summary>
    static float Number(string text) { return float.Parse(text, NumberStyles.Float, Invariant); }

    static void Wait(string seconds) { Engine.Run(Number(seconds)); }

    static void Tap(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // An inactive object gets a warning but is still passed on to Engine.Tap.
        if (!go.activeInHierarchy) Console.WriteLine(name + " is not active");
        Engine.Tap(go);
    }

    static void Click(string name, string method, string argument)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // A button that is not interactable takes no press.
        UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
        // The interactable check applies only to an active object with a Button, and then blocks a
        // named method too. An inactive object skips it, so "click X Load" still sends Load, while
        // a plain click on it reports that it is not an active button.
        if (button != null && !button.interactable && go.activeInHierarchy) Console.WriteLine(name + " is not interactable");
        else if (method != null) Engine.Send(go, method, argument);
        else if (button != null && go.activeInHierarchy) button.onClick.Invoke();
        else Console.WriteLine(name + " is not an active button");
    }

    static void Hit(string name, string other, string speed)
    {
        // Both names are looked up before either is checked, so two unknown names give two
        // messages.
        GameObject a = Find(name), b = Find(other);
        if (a == null || b == null) return;
        // The speed becomes a downward velocity: "hit Food Ice 3" sets (0, -3), and a negative
        // number points it upward.
        if (speed != null)
        {
            Rigidbody2D rb = a.GetComponent<Rigidbody2D>();
            if (rb == null) Console.WriteLine(name + " has no Rigidbody2D; speed ignored");
            else rb.velocity = new Vector2(0, -Number(speed));
        }
        Engine.Hit(a, b);
    }

    /// <summary>
    /// part, enter and leave differ only in the Engine method passed in; the objects reach it in
    /// the order typed.
    /// </summary>
    static void Pair(string name, string other, Action<GameObject, GameObject> contact)
    {
        GameObject a = Find(name), b = Find(other);
        if (a != null && b != null) contact(a, b);
    }

    static void Drag(string dx)
    {
        // The number is parsed before the menu is looked up, so a bad number is reported even when
        // there is no StageMenu.
        float delta = Number(dx);
        GameObject menu = Find("StageMenu");
        if (menu == null) return;
        if (!menu.activeInHierarchy) Console.WriteLine("StageMenu is not active");
        else Engine.Drag(menu, delta);
    }

    static void Key(string name)
    {
        KeyCode key;
        // TryParse ignores case, so "space" finds KeyCode.Space, but it also accepts digit strings
        // that name no key; IsDefined turns those away.
        if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
        {
            Console.WriteLine("unknown key " + name + " (keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")");
            return;
        }
        // The key is held, then one frame runs, so scripts can see it during that frame.
        Engine.HoldKey(key);
        Engine.Frame();
    }

    static void Load(string scene)
    {
        // A frame runs right after the load, as Program.Start does.
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Active state, then each component: built-in ones describe themselves, scripts list their public fields.</summary>
    static void Show(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // Three states: active in the hierarchy; set active but under an inactive parent; or set
        // inactive itself, which shows as plain inactive whatever its parents are. The tag is
        // shown only when it is not Untagged.
        Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent inactive)" : "inactive") +
            (go.tag != "Untagged" ? ", tag " + go.tag : ""));
        foreach (Component c in go.GetComponents<Component>())
        {
            // Scripts show their public instance fields and a disabled mark; other components
            // print their own ToString.
            if (c is MonoBehaviour)
            {
                string fields = string.Join(", ", Fields(c.GetType()).Select(f => f.Name + " = " + Format(f.GetValue(c))));
                Console.WriteLine("  " + c.GetType().Name + (((MonoBehaviour)c).enabled ? "" : " (disabled)") + (fields == "" ? "" : ": " + fields));
            }
            else
                Console.WriteLine("  " + c.GetType().Name + ": " + c);
        }
        // Enumerating a Transform yields only its direct children, so grandchildren are not
        // listed.
        if (go.transform.childCount > 0)
            Console.WriteLine("  children: " + string.Join(", ", go.transform.Cast<Transform>().Select(t => t.name)));
    }

    /// <summary>
    /// Walks up the base types with base fields first, stopping at MonoBehaviour, or at null for a
    /// type outside that chain. For StageMenu, which derives from Menu, Menu's fields come before
    /// StageMenu's. DeclaredOnly keeps a field from being listed again at each level.
    /// </summary>
    static FieldInfo[] Fields(Type type)
    {
        return type == typeof(MonoBehaviour) || type == null ? new FieldInfo[0]
            : Fields(type.BaseType).Concat(type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)).ToArray();
    }

    static string Format(object value)
    {
        // Unity objects are tested first because a destroyed one compares equal to null through
        // Unity's == while still being a reference, and so prints "none". An empty name falls back
        // to the type name.
        if (value is UnityEngine.Object)
        {
            UnityEngine.Object o = (UnityEngine.Object)value;
            return o == null ? "none" : o.name == "" ? o.GetType().Name : o.name;
        }
        if (value == null) return "null";
        if (value is string) return "\"" + value + "\"";
        // A collection shows only its count, so a list of three prints "3 items".
        if (value is ICollection) return ((ICollection)value).Count + " items";
        if (value is UnityEvent) return "event";
        // Numbers format in the invariant culture, so 0.5 prints with a dot.
        if (value is IFormattable) return ((IFormattable)value).ToString(null, Invariant);
        return value.ToString();
    }
}
