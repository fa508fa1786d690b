// Test helper: starts the game on the stand-in at a scene as the host example builds it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Scene(string scene)
    {
        Scenes.Start();
        SceneManager.LoadScene(scene);
    }

    /// <summary>Seeds the save data as the loading screen does, then loads the scene.</summary>
    public static void After(string scene, int coins = 0)
    {
        Scene(Scenes.Loading);
        StandIn.Step();
        PlayerPrefManager.AddCoin(coins);
        SceneManager.LoadScene(scene);
        StandIn.Step();
    }

    public static T Get<T>(string name) where T : Component
    {
        return StandIn.Find(name).GetComponent<T>();
    }

    public static bool Active(string name)
    {
        GameObject go = StandIn.Find(name);
        return go != null && go.activeInHierarchy;
    }

    public static void Click(string name)
    {
        Get<Button>(name).Click();
    }

    /// <summary>The vehicle body shown under a turntable or bus: its newest live clone.</summary>
    public static string Shown(string holder)
    {
        Transform parent = StandIn.Find(holder).transform;
        return parent.GetChild(parent.childCount - 1).name.Replace("(Clone)", "");
    }

    /// <summary>What the stand-ins print while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static string Text(string name)
    {
        return Get<Text>(name).text;
    }
}
