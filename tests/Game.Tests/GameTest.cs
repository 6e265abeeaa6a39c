using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new save folder and a fresh engine, loads a scene as the host builds it and drives it
/// with the host's commands.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly Commands Commands;
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Scenes.Register();
        EngineLoop.Reset();
        Commands = new Commands(Output);
    }

    /// <summary>Starts the game as the player does: the splash, then the battle scene's menu.</summary>
    protected void StartGame()
    {
        SceneManager.LoadScene(0);
        Commands.RunUntilMenu();
    }

    /// <summary>Runs host commands, one a line.</summary>
    protected void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>Quits as the player does and starts the game again with the same saved data.</summary>
    protected void Restart()
    {
        Run("quit");
        EngineLoop.Reset();
        StartGame();
    }

    protected static GamePoorManager Game => GamePoorManager._instance;

    protected static T Find<T>(string path) where T : Component => Commands.Find(path).GetComponent<T>();

    protected static void NoErrors() => Assert.Empty(EngineLoop.Exceptions);
}
