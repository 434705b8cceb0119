using System;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        StandIn.Clear();
        UnityEngine.Random.InitState(2);
    }

    public void Dispose() => StandIn.Clear();

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += GameScene.FrameTime)
        {
            StandIn.Frame(GameScene.FrameTime);
        }
    }
}
