using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time, each from a fresh load of the menu.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    StringWriter output = new StringWriter();

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Engine.quit = false;
        Console.SetOut(output);
        Run("key", "axis 0 0", "load 1");
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    static GameObject Find(string name)
    {
        return Engine.Find(name);
    }

    static void Play(int level)
    {
        Run("level " + level, "click LevelManager HideInstruction");
    }

    // The largest roll of the ship's hull over six seconds.
    static float Roll()
    {
        float roll = 0;
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.1");
            roll = Math.Max(roll, Math.Abs(Find("ShipHull").transform.localRotation.z));
        }
        return roll;
    }

    [Fact]
    public void ShipStartsAtItsSpawnAndIsSteeredBobbingMoreWithSpeed()
    {
        Run("level 2");
        Assert.Equal(Find("ShipSpawn").transform.position, Find("Ship").transform.position);
        Assert.False(Find("ShipCamera").activeSelf);

        Play(1);
        float atRest = Roll();
        Run("axis 0 1");
        float atSpeed = Roll();
        Assert.True(atRest > 0.005f && atRest < 0.0135f);
        Assert.True(atSpeed > 0.02f);
        Assert.Equal(60, Find("Ship").transform.position.z, 1);
        Run("axis 1 0", "wait 1");
        Assert.Equal(0.707f, Find("Ship").transform.forward.x, 2);
        Assert.Equal(Math.Sin(6 * Math.PI / 180), Find("ShipMast").transform.localRotation.z, 3);
    }
}
