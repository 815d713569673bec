// Starts and drives the game as the host does, on a fresh engine and a fresh PlayerPrefs folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public const string Map0 = Scenes.MapContentPath + "/MapGroupItem0";
    public const string Main = "UI_Canvas/UI/MainTableUI";

    public static readonly List<string> Exceptions = new List<string>();
    public static readonly List<string> Logs = new List<string>();

    static Game()
    {
        Application.logMessageReceived += (message, stack, type) =>
        {
            Logs.Add(message);
            if (type == LogType.Exception)
            {
                Exceptions.Add(message + "\n" + stack);
            }
        };
        Scenes.Register();
    }

    // A new data folder: the next start is a first start.
    public static void NewPlayer()
    {
        string folder = Path.Combine(Path.GetTempPath(), "barbershop-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
    }

    // Starts the program again (keeping the data folder) and runs until the game scene is up.
    public static void Start()
    {
        Boot();
        for (int i = 0; i < 600 && GameController._instance == null; i++)
        {
            EngineHost.RunFrame();
        }
        EngineHost.RunFrame();
    }

    // Starts the program again at its loading scene.
    public static void Boot()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        // A new process starts with empty static lists.
        GameDataUtils.unitLst.Clear();
        GameDataUtils.statisticsDatas.Clear();
        Exceptions.Clear();
        Logs.Clear();
        EngineHost.LoadScene(0);
    }

    public static void NewGame()
    {
        NewPlayer();
        Start();
    }

    public static void Run(float seconds)
    {
        EngineHost.RunSeconds(seconds);
    }

    public static GameObject Object(string path)
    {
        GameObject go = EngineHost.Find(path);
        Assert.True(go != null, "no object at " + path);
        return go;
    }

    public static T Get<T>(string path)
    {
        return Object(path).GetComponent<T>();
    }

    public static string Text(string path)
    {
        return Get<Text>(path).text;
    }

    public static bool Click(string path)
    {
        return EngineHost.Click(Get<Button>(path));
    }

    public static bool Active(string path)
    {
        GameObject go = EngineHost.Find(path);
        return go != null && go.activeInHierarchy;
    }

    public static void NoExceptions()
    {
        Assert.Empty(Exceptions);
    }
}
