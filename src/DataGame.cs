/*
 * Keeps the player's progress (ship and world tables, coins, ad counters and two date/time pairs)
 * in one scene-surviving component and persists it to a single binary file under
 * Application.persistentDataPath. Start calls LoadGame, which either reads the file through a
 * binder that admits only the save's own types or, on first launch, builds the ship and world
 * tables from two data objects' children and writes a fresh save. SaveGame and SaveGameFromGPG
 * overwrite the same file; only SaveGame builds the record from the current fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataGame : MonoBehaviour
{
    public static DataGame instance;
    public static DataGame Instance { get { return instance; } }

    [HideInInspector]
    public string SelectShip;
    [HideInInspector]
    public string SceneWorldSelected;

    public GameObject SpaceShipData;
    public GameObject WorldsData;

    /// <summary>
    /// Keys are the child names of SpaceShipData and WorldsData when the save is first created;
    /// LoadGame later replaces both tables with the saved ones.
    /// </summary>
    public Dictionary<string, bool> PlayerShips = new Dictionary<string, bool>();
    public Dictionary<string, bool> WorldsUnlock = new Dictionary<string, bool>();
    public Dictionary<string, GameObject> ShipsList = new Dictionary<string, GameObject>();

    [HideInInspector]
    public float CoinsPlayer;

    public Dictionary<string, int> AdsShips = new Dictionary<string, int>();

    [HideInInspector]
    public int CountForAds;

    //Date
    [HideInInspector]
    public int Date;
    [HideInInspector]
    public string Time;

    [HideInInspector]
    public int Date1;
    [HideInInspector]
    public string Time1;

    private void Awake()
    {
        // If an instance already exists and it is not this
        if (instance != null && instance != this)
        {
            //Destroy this, enforces our singleton pattern so there can only be one instance of DataGame
            Destroy(gameObject);
        }
        else
        {
            // set instance to this
            instance = this;
        }

        //Makes the game object not be destroyed automatically when loading a new scene.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        LoadGame();
    }

    /// <summary>
    /// File.Create overwrites any existing save. The gamesave folder is created first, so the first
    /// launch can write it.
    /// </summary>
    public void SaveGame()
    {
        SaveData save = CreateSaveGameObject();

        BinaryFormatter bf = new BinaryFormatter();
        Directory.CreateDirectory(Application.persistentDataPath + "/gamesave");
        FileStream file = File.Create(Application.persistentDataPath + "/gamesave/gamesave.save");
        bf.Serialize(file, save);
        file.Close();
    }

    /// <summary>
    /// The dictionaries are assigned by reference, so the record shares the live tables and the
    /// empty ones from SaveData's initializers are discarded.
    /// </summary>
    private SaveData CreateSaveGameObject()
    {
        SaveData save = new SaveData
        {
            PlayerShips = PlayerShips,
            WorldsUnlock = WorldsUnlock,
            CoinsPlayer = CoinsPlayer,
            AdsShips = AdsShips,
            CountForAds = CountForAds,
            Date = Date,
            Time = Time,
            Date1 = Date1,
            Time1 = Time1

        };
        return save;
    }

    /// <summary>
    /// Writes a record built elsewhere without creating the gamesave folder, so it relies on an
    /// earlier SaveGame having made it; the in-memory fields change only on the next LoadGame.
    /// </summary>
    public void SaveGameFromGPG(SaveData save)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/gamesave/gamesave.save");
        bf.Serialize(file, save);
        file.Close();
    }

    public void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/gamesave/gamesave.save"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/gamesave/gamesave.save", FileMode.Open);
            SaveData save;
            // The finally closes the file even when deserialization fails; the exception then
            // leaves LoadGame before any field is replaced.
            try
            {
                save = (SaveData)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }

            PlayerShips = save.PlayerShips;
            WorldsUnlock = save.WorldsUnlock;
            CoinsPlayer = save.CoinsPlayer;
            AdsShips = save.AdsShips;
            CountForAds = save.CountForAds;
            Date = save.Date;
            Time = save.Time;
            Date1 = save.Date1;
            Time1 = save.Time1;

            // Only the first date/time pair is mirrored into PlayerPrefs; Date1 and Time1 stay
            // only in the save.
            PlayerPrefs.SetString("_timer", Time);
            PlayerPrefs.SetInt("_date", Date);
            Debug.Log("Game Loaded");
        }
        else
        {
            Debug.Log("No game saved!");
            // The tables are filled before SaveGame, so the new file already lists every ship and
            // world.
            InitializeSave();
            SaveGame();
            Debug.Log("Create Game Save!");
        }
    }

    void InitializeSave()
    {
        // Dictionary.Add throws on a repeated key, so child names under each data object must be
        // unique.
        foreach (Transform spaceship in SpaceShipData.transform)
        {
            PlayerShips.Add(spaceship.name, false);
        }
        foreach (Transform worlds in WorldsData.transform)
        {
            WorldsUnlock.Add(worlds.name, false);
        }

        // The indexer sets or creates the entry, so these two defaults are true even if no child
        // has that name.
        PlayerShips["Model1"] = true;
        WorldsUnlock["World1"] = true;
    }

    public void Ads()
    {
        // Changes only the in-memory field; it reaches the file on the next SaveGame.
        CountForAds = -1;
        Debug.Log("No Ads Activate");
    }
}

//Save class serialized
[Serializable]
public class SaveData
{
    public Dictionary<string, bool> PlayerShips = new Dictionary<string, bool>();
    public Dictionary<string, bool> WorldsUnlock = new Dictionary<string, bool>();
    public float CoinsPlayer;
    public Dictionary<string, int> AdsShips = new Dictionary<string, int>();
    public int CountForAds;
    //Date
    public int Date;
    public string Time;

    public int Date1;
    public string Time1;
}

//Only lets the save file's own types be read back
sealed class SaveDataBinder : SerializationBinder
{
    /// <summary>
    /// Type.GetType gives null for a name it cannot resolve; that case and a disallowed type both
    /// throw, failing the whole load.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type != null && IsAllowed(type))
        {
            return type;
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }

    /// <summary>
    /// Accepts SaveData, string, bool, int, arrays of accepted types, and
    /// System.Collections.Generic types whose every argument is accepted:
    /// Dictionary&lt;string,int&gt; passes, Dictionary&lt;string,object&gt; does not.
    /// </summary>
    static bool IsAllowed(Type type)
    {
        if (type.IsArray)
        {
            return IsAllowed(type.GetElementType());
        }
        if (type == typeof(SaveData) || type == typeof(string) || type == typeof(bool) || type == typeof(int))
        {
            return true;
        }
        if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
        {
            foreach (Type argument in type.GetGenericArguments())
            {
                if (!IsAllowed(argument))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
}
