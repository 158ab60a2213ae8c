using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DataGameTests : SceneTest
{
    static void AddMenuScene()
    {
        Host.AddScene("Scenes/Menu", () =>
        {
            var ships = new GameObject("SpaceShipData");
            new GameObject("Model1").transform.SetParent(ships.transform);
            new GameObject("Model2").transform.SetParent(ships.transform);
            var worlds = new GameObject("WorldsData");
            new GameObject("World1").transform.SetParent(worlds.transform);
            new GameObject("World2").transform.SetParent(worlds.transform);
            var data = new GameObject("DataGame").AddComponent<DataGame>();
            data.SpaceShipData = ships;
            data.WorldsData = worlds;
        });
    }

    [Fact]
    public void FirstLaunchWritesTheSaveAndTheNextLaunchLoadsIt()
    {
        AddMenuScene();
        SceneManager.LoadScene(0);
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
        Object.Destroy(DataGame.instance.gameObject);
        Host.Frame();

        SceneManager.LoadScene(0);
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
            new BinaryFormatter().Serialize(file, new System.Collections.ArrayList { 1.5 });
        }
        var data = new GameObject("DataGame").AddComponent<DataGame>();
        Assert.Throws<SerializationException>(() => data.LoadGame());
    }
}
