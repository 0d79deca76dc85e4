using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene that the start builds, on a fresh saved game, driven with a fixed frame step.</summary>
public class Play
{
    public readonly GameScene scene;
    public readonly List<string> log = new List<string>();

    public Play(bool keepSave = false)
    {
        if (!keepSave)
            PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "quizgame-test-" + Guid.NewGuid() + ".json");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.logMessageReceived += Log;
        scene = new GameScene();
        Run(0.1f);
    }

    void Log(string condition, string stackTrace, LogType type)
    {
        log.Add(condition);
    }

    public void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += 0.02f)
            PlayerLoop.Step(0.02f);
    }

    public void Type(string line)
    {
        Assert.True(scene.Type(line), "\"" + line + "\" can't be used now");
    }
}
