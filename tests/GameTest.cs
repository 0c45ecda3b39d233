/*
 * Gives each derived test class a fresh game. The constructor resets the engine and the static
 * managers, points the save folder at a new temp directory and captures console output before
 * starting the program. Play then feeds the program one line at a time. Test parallelism is off
 * because the engine, those statics and the console are shared across the process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's game afresh for each test, with its own save folder, and plays typed lines.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Engine.Reset();
        GameManager.control = null;
        MusicManager.music = null;
        SoundManager.sound = null;
        PauseMenuManager.pauseMenuManager = null;
        Application.persistentDataPath = folder;
        Console.SetOut(output);
        Program.Start(output);
    }

    protected string SavePath => Path.Combine(folder, "Save.ken");
    protected GameManager Control => GameManager.control;
    protected Player2D Player => GameManager.control.player.GetComponent<Player2D>();

    protected void Play(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line, output);
    }

    protected void NewGame() => Play("click New", "wait 40");

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        // Puts a flushing standard output back and deletes this test's save folder if it was made.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}
