using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The console start: does the engine's part. It builds the scene, runs the frames in real time,
/// prints the Debug output and the screen when it changes or on `look`, and turns typed lines
/// into clicks. End of input quits, as does Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Application.logMessageReceived += (condition, stackTrace, type) =>
            Console.WriteLine(type == LogType.Error ? "ERROR: " + condition : condition);
        GameScene scene = new GameScene();

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line.Trim());
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        string shown = null;
        while (!quit && !lines.IsCompleted)
        {
            string line;
            while (!quit && lines.TryTake(out line))
            {
                if (line == "look")
                    shown = null;
                else if (line != string.Empty && !scene.Type(line))
                    Console.WriteLine("\"" + line + "\" can't be used now");
            }
            PlayerLoop.Step((float)clock.Elapsed.TotalSeconds);
            clock.Restart();

            // The running timer alone is no change; its showing or hiding is.
            string screen = scene.Screen();
            bool timer = scene.timerLabel.text != string.Empty;
            if (screen + timer != shown)
            {
                Console.WriteLine(screen);
                if (timer)
                    Console.WriteLine("time " + scene.timerLabel.text);
                shown = screen + timer;
            }
            Thread.Sleep(20);
        }
    }
}
