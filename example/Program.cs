// The start: what the engine does when the game is launched. It registers the scenes, loads the
// preloader and plays its intro as its animation would, then reads typed commands from standard
// input (one a line) until the input ends. The game's log and the stand-ins' reports are printed.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Commands.Execute(line);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Registers the scenes and starts the game: the preloader and its intro, or the first scene
    /// named (a level such as Level_1_1, or Alarmy), run alone.
    /// </summary>
    public static void Start(string firstScene = null)
    {
        Scenes.Register();
        if (firstScene != null)
        {
            SceneManager.LoadScene(firstScene);
            Engine.Frame();
            return;
        }

        SceneManager.LoadScene("Preloader");
        Engine.Frame();
        GameObject preloader = Engine.Find("Preloader");

        // The intro animation: its Load event after a moment, then frames until the menu scene is
        // in and time runs again, then its Desrtoy event.
        Engine.Run(0.5f);
        Engine.Send(preloader, "Load");
        for (int i = 0; i < 600 && (Engine.Find("MenuManager") == null || Time.timeScale != 1); i++) Engine.Frame();
        Engine.Send(preloader, "Desrtoy");
        Engine.Frame();
    }
}
