using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own data folder, builds what a scene file would
/// hold, and lets the frame loop drive the game's classes.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>
    /// Registers the example's scenes and opens level World1_1 with the given ship, the way the
    /// hangar hands it over (DataGame.SelectShip and ShipsList); returns once the ship has spawned.
    /// </summary>
    protected static Scenes LoadLevel(string ship = "Model1", Action<Scenes> prepare = null)
    {
        Scenes scenes = Scenes.Register();
        prepare?.Invoke(scenes);
        SceneManager.LoadScene(Scenes.WorldScene);
        Host.Frame();
        Host.Frame();
        DataGame.instance.SceneWorldSelected = "World1_1";
        DataGame.instance.SelectShip = ship;
        DataGame.instance.ShipsList[ship] = ship == "Model1" ? scenes.Model1 : scenes.Model2;
        SceneManager.LoadScene(Scenes.LevelScene);
        Host.Frame();
        Host.Frame();
        return scenes;
    }

    /// <summary>Runs act and returns what it wrote to the console.</summary>
    protected static string Captured(Action act)
    {
        var old = Console.Out;
        var writer = new System.IO.StringWriter();
        Console.SetOut(writer);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    protected static AudioSource Sound(string name)
    {
        return GameObject.Find("Sounds/" + name).GetComponent<AudioSource>();
    }

    /// <summary>A scene object made inactive so its fields can be filled before Awake runs.</summary>
    protected static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
