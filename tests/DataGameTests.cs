/*
 * Checks that DataGame keeps progress across launches: the first load of the world scene writes a
 * save file holding the default unlocks, and a later load reads back what was changed and saved. A
 * second test writes a save holding an unexpected type and expects loading to fail with a
 * SerializationException rather than accept it.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DataGameTests : SceneTest
{
    [Fact]
    public void FirstLaunchWritesTheSaveAndTheNextLaunchLoadsIt()
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.WorldScene);
        // The scene load only completes on a later frame, so two frames pass before the save file
        // and the DataGame singleton are checked.
        Host.Frame();
        Host.Frame();

        string file = Application.persistentDataPath + "/gamesave/gamesave.save";
        Assert.True(File.Exists(file));
        Assert.True(DataGame.instance.PlayerShips["Model1"]);
        Assert.False(DataGame.instance.PlayerShips["Model2"]);
        Assert.True(DataGame.instance.WorldsUnlock["World1"]);
        Assert.False(DataGame.instance.WorldsUnlock["World2"]);

        DataGame.instance.CoinsPlayer = 75;
        DataGame.instance.PlayerShips["Model2"] = true;
        DataGame.instance.SaveGame();
        // Destroy takes effect at the end of the frame, so one frame runs before reloading; the
        // next scene then builds a fresh DataGame that must read 75 coins and Model2 from the
        // file.
        Object.Destroy(DataGame.instance.gameObject);
        Host.Frame();

        SceneManager.LoadScene(Scenes.WorldScene);
        Host.Frame();
        Host.Frame();
        Assert.Equal(75, DataGame.instance.CoinsPlayer);
        Assert.True(DataGame.instance.PlayerShips["Model2"]);
    }

    [Fact]
    public void ASaveHoldingAForeignTypeIsRefused()
    {
        Directory.CreateDirectory(Application.persistentDataPath + "/gamesave");
        using (var file = File.Create(Application.persistentDataPath + "/gamesave/gamesave.save"))
        {
            // The file holds a well-formed BinaryFormatter stream, but its root is an ArrayList of
            // one double instead of the game's save data.
            new BinaryFormatter().Serialize(file, new System.Collections.ArrayList { 1.5 });
        }
        var data = new GameObject("DataGame").AddComponent<DataGame>();
        Assert.Throws<SerializationException>(() => data.LoadGame());
    }
}
