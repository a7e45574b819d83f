using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with the example's resources and scenes.</summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>Loads the scene as the host does, then runs the frame that starts its scripts.</summary>
    protected static void Load(string scene, int level = 1)
    {
        Scenes.Data.LevelNo = level;
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>The scene object with that name, active or not.</summary>
    protected static GameObject Find(string name) { return Engine.Objects.First(go => go.name == name); }

    protected static RallyGameManager Manager { get { return Find("GameManager").GetComponent<RallyGameManager>(); } }
    protected static HeliMovement Heli { get { return Find("Player").GetComponent<HeliMovement>(); } }

    /// <summary>Steps frames until the condition holds, at most the given seconds of frames.</summary>
    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = (int)(seconds / Engine.FrameTime); i > 0 && !done(); i--) Engine.Step();
        Assert.True(done(), "condition not reached in time");
    }

    protected static string Log(Action action)
    {
        var writer = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
