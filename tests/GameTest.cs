// Shared set-up for the tests: each starts from a clean engine, cleared progress and English, and
// reads what the game and the stand-ins print.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Social.signedIn = false;
        // The store keeps its controller in a static field; a new game must set up its own.
        typeof(StoreManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Console.SetOut(output);
    }

    /// <summary>What was printed since the test began.</summary>
    protected string Log { get { return output.ToString(); } }

    /// <summary>Starts as the start does: the preloader and the menu scene, or the scene named, run alone.</summary>
    protected static void StartGame(string firstScene = null) { Program.Start(firstScene); }

    /// <summary>Typed commands, as a player gives them to the start.</summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    protected static GameObject Obj(string name) { return Engine.Find(name); }

    protected static T Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }

    /// <summary>From the main menu to a level played: stage menu, the stage's level menu, the level.</summary>
    protected static void PlayLevel(int stage, int level)
    {
        Do("click MainMenu BT_Play", "wait 1.5", "click Stage" + stage + " BT_Stage", "wait 1.5",
            "click Level" + stage + "Menu BT_Level " + level, "wait 2");
    }

    public void Dispose() { Console.SetOut(console); }
}
