/*
 * Runs the ship-selection screen. It shows one owned ship model at a time from this object's
 * children and lets the player cycle left or right with wrap-around. Each time, it copies the
 * shown ship's prefab stats into public fields and DictStats, then raises the static OnClicked
 * event so listeners can read them. Starting saves the choice and loads the level scene built from
 * DataGame's selected scene name, while going back loads the world scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour
{
    /// <summary>
    /// Raised after every change of shown ship, once the stat fields are updated; listeners read
    /// BlasterLvl and the other fields on this instance.
    /// </summary>
    public delegate void ClickAction();
    public static event ClickAction OnClicked;

    /// <summary>
    /// Position in characterList, not a child index; it is also the value PlayerPrefs stores under
    /// key.
    /// </summary>
    int index;
    private DOTweenAnimation[] tweens;
    List<GameObject> characterList = new List<GameObject>();
    private string key = "ShipSelected";

    [HideInInspector]
    public int BlasterLvl;
    [HideInInspector]
    public int RocketLvl;
    [HideInInspector]
    public int BeamLvl;
    [HideInInspector]
    public int DronLvl;
    [HideInInspector]
    public int MagnetLvl;
    [HideInInspector]
    public bool ShieldLvl;
    [HideInInspector]
    public int LiveLvl;
    [HideInInspector]
    public string NameShip;

    /// <summary>
    /// Holds the integer stats under fixed names; ShieldLvl and NameShip are kept only in their
    /// fields.
    /// </summary>
    public Dictionary<string, int> DictStats = new Dictionary<string, int>();



    private void Awake() {
        index = PlayerPrefs.GetInt(key);

        tweens = GetComponents<DOTweenAnimation>();
        // Every child is hidden first, and only those whose name DataGame.instance.PlayerShips
        // maps to true join characterList, in child order.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
            if (DataGame.instance.PlayerShips[transform.GetChild(i).name]) {
                characterList.Add(transform.GetChild(i).gameObject);
            }
        }

        // A saved index past the owned list, e.g. 4 with three owned ships, falls back to 0.
        if (index > characterList.Count-1)
        {
            index = 0;
        }

        if (characterList[index])
        {
            characterList[index].SetActive(true);
        }
        
        Stats();

    }

    void Start()
    {
        // Awake has already filled the stat fields, so the first OnClicked carries the ship shown
        // at load.
        OnClicked();
    }

    public void ToggleLeft()
    {
        characterList[index].SetActive(false);

        // Wraps to the last ship: with three ships, index 0 becomes 2.
        index--;

        if (index < 0)
        {
            index = characterList.Count - 1;
        }

        // Restarts every DOTweenAnimation on this object so the swap animation replays.
        foreach (var tween in tweens)
        {
            tween.DORestart();
        }

        characterList[index].SetActive(true);
        Stats();
        OnClicked();
    }

    public void ToggleRight()
    {
        characterList[index].SetActive(false);

        index++;

        // Wraps to the first ship: with three ships, index 2 becomes 0.
        if (index >= characterList.Count)
        {
            index = 0;
        }

        foreach (var tween in tweens)
        {
            tween.DORestart();
        }
            
        characterList[index].SetActive(true);
        Stats();
        OnClicked();
    }

    void Stats()
    {
        // Stats come from the ship prefab that the shown model's ModelShip points to, not from the
        // model itself.
        var playerStats = characterList[index].GetComponent<ModelShip>().ShipPrefab.GetComponent<PlayerStats>();
        BlasterLvl = playerStats.blasterLvl;
        RocketLvl = playerStats.rocketLvl;
        BeamLvl = playerStats.beamLvl;
        DronLvl = playerStats.dronLvl;
        MagnetLvl = playerStats.magnetLvl;
        ShieldLvl = playerStats.shield;
        LiveLvl = characterList[index].GetComponent<ModelShip>().ShipPrefab.GetComponent<PlayerLive>().live;
        NameShip = characterList[index].GetComponent<ModelShip>().nameShip;

        CheckDictAndAdd("BlasterLvl", BlasterLvl);
        CheckDictAndAdd("RocketLvl", RocketLvl);
        CheckDictAndAdd("BeamLvl", BeamLvl);
        CheckDictAndAdd("DronLvl", DronLvl);
        CheckDictAndAdd("MagnetLvl", MagnetLvl);
        CheckDictAndAdd("LiveLvl", LiveLvl);
    }

    /// <summary>
    /// Overwrites an existing entry, so repeated toggles keep exactly one entry per stat.
    /// </summary>
    void CheckDictAndAdd(string stat, int lvl) {
        if (DictStats.ContainsKey(stat)) {
            DictStats[stat] = lvl;
        } else {
            DictStats.Add(stat, lvl);
        }

    }

    public void Started()
    {
        // SelectShip runs before LaunchScene so the saved index and DataGame's ship name are set
        // before the load starts.
        SelectShip();
        LaunchScene();
    }

    void SelectShip()
    {
        PlayerPrefs.SetInt(key, index);
        DataGame.instance.SelectShip = characterList[index].name;
    }

    void LaunchScene()
    {
        Debug.Log(DataGame.instance.SceneWorldSelected);
        string SceneWorld, nameScene;
        // Names longer than 8 characters use a 7-character world prefix, shorter ones 6; e.g.
        // "abcdefgXY" gives the path Scenes/Levels/abcdefg/abcdefgXY.
        if (DataGame.instance.SceneWorldSelected.Length > 8){
            SceneWorld = DataGame.instance.SceneWorldSelected.Substring(0, 7);
        } else {
            SceneWorld = DataGame.instance.SceneWorldSelected.Substring(0, 6);
        }
        nameScene = "Scenes/Levels/" + SceneWorld +"/"+ DataGame.instance.SceneWorldSelected;
        Debug.Log(nameScene);
        // GetBuildIndexByScenePath returns -1 when the path is not in the build settings.
        var sceneBuildIndex = UnityEngine.SceneManagement.SceneUtility.GetBuildIndexByScenePath(nameScene);
        LoadingScreenManager.LoadScene(sceneBuildIndex);
    }
    public void BackScene()
    {
        string SceneWorld;
        // Same prefix rule as LaunchScene; here the prefix itself is loaded as the world scene.
        if (DataGame.instance.SceneWorldSelected.Length > 8){
            SceneWorld = DataGame.instance.SceneWorldSelected.Substring(0, 7);
        } else {
            SceneWorld = DataGame.instance.SceneWorldSelected.Substring(0, 6);
        }
        SceneManager.LoadScene(SceneWorld);
    }
}
