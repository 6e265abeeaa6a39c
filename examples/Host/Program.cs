using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the splash, runs frames until the battle menu has come in, then reads commands from
/// the file given as argument (or standard input) and prints what they show. Debug output goes to the console.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // --android: run as Android, so the game's calls go out to the (stand-in) Android side
        if (args.Length > 0 && args[0] == "--android")
        {
            Application.platform = RuntimePlatform.Android;
            args = args[1..];
        }
        Scenes.Register();
        SceneManager.LoadScene(0);
        int frames = Commands.RunUntilMenu();
        Console.WriteLine("-- " + SceneManager.ActiveSceneName + ": menu shown after " + frames + " frames");

        var commands = new Commands(Console.Out);
        bool fromFile = args.Length > 0;
        using (TextReader input = fromFile ? File.OpenText(args[0]) : Console.In)
        {
            string line;
            while (!commands.Quitted && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                if (fromFile) Console.WriteLine("> " + line);
                try
                {
                    commands.Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("!! " + e.GetType().Name + ": " + e.Message);
                }
            }
        }
        if (EngineLoop.Exceptions.Count > 0)
            Console.WriteLine("-- " + EngineLoop.Exceptions.Count + " exception(s) in game code (logged on stderr)");
        return 0;
    }
}
