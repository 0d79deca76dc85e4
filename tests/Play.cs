using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene that the start builds, on a saved game of the test's own, driven with a fixed frame step.</summary>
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
        Application.logMessageReceived += (condition, stackTrace, type) => log.Add(condition);
        scene = new GameScene();
        Run(0.1f);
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

    public int RightSlot()
    {
        return Array.FindIndex(scene.options, o => o.option.isCorrect) + 1;
    }

    /// <summary>Clicks the right option, or the one after it.</summary>
    public void Answer(bool right)
    {
        Type((right ? RightSlot() : RightSlot() % 4 + 1).ToString());
    }

    public string Question
    {
        get { return scene.questionManager.questionLabel.text; }
    }

    public float TimeLeft
    {
        get { return float.Parse(scene.timerLabel.text); }
    }

    /// <summary>A field of every question in the bank, such as questionenglish.</summary>
    public static List<string> Bank(string field)
    {
        JArray bank = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Q.json")));
        List<string> values = new List<string>();
        foreach (JToken question in bank)
            values.Add((string)question[field]);
        return values;
    }
}
