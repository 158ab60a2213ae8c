/*
 * Tests the menus by building each scene in code with Host.AddScene and loading it by path through
 * SceneManager. The DataGame made in the Menu scene carries unlocked ships, the chosen level and
 * the chosen ship into later scenes, so the selection tests load Menu first. Open steps two frames
 * after each load before the scene is inspected. Other tests cover the scene buttons, pausing, the
 * SoundManager kept across scenes, and the volume sliders that load, apply and save mixer levels.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    const string Selection = "Scenes/Menus/ShipSelection";

    /// <summary>The first scene: the save keeper with its ship and world lists, and a level button.</summary>
    static void AddMenu()
    {
        // The ship and world names are children of the data lists; Model1..Model3 must match the
        // carousel's model names, and World10 lets the tests tell a two-digit world from World1.
        Host.AddScene("Scenes/Menus/Menu", () =>
        {
            var ships = new GameObject("SpaceShipData");
            foreach (string n in new[] { "Model1", "Model2", "Model3" })
            {
                new GameObject(n).transform.SetParent(ships.transform);
            }
            var worlds = new GameObject("WorldsData");
            foreach (string n in new[] { "World1", "World10" })
            {
                new GameObject(n).transform.SetParent(worlds.transform);
            }
            var data = new GameObject("DataGame").AddComponent<DataGame>();
            data.SpaceShipData = ships;
            data.WorldsData = worlds;
            new GameObject("LevelButton").AddComponent<LevelSelection>();
        });
    }

    static GameObject ShipPrefab(string name, int blaster, int rocket, int beam, int dron, int magnet, int live)
    {
        var ship = Host.Prefab(name);
        var stats = ship.AddComponent<PlayerStats>();
        stats.blasterLvl = blaster;
        stats.rocketLvl = rocket;
        stats.beamLvl = beam;
        stats.dronLvl = dron;
        stats.magnetLvl = magnet;
        ship.AddComponent<PlayerLive>().live = live;
        return ship;
    }

    /// <summary>The carousel with one ModelShip child per ship (named as in SpaceShipData) and the stats panel.</summary>
    static GameObject[] AddSelection()
    {
        // Stats are given in the order blaster, rocket, beam, dron, magnet, live, which is the
        // order Panel prints them.
        var prefabs = new[]
        {
            ShipPrefab("Falcon", 1, 0, 0, 0, 1, 3),
            ShipPrefab("Hornet", 2, 1, 0, 0, 1, 4),
            ShipPrefab("Viper", 3, 2, 1, 2, 2, 5),
        };
        Host.AddScene(Selection, () =>
        {
            var carousel = new GameObject("Ships");
            carousel.AddComponent<DOTweenAnimation>();
            var selection = carousel.AddComponent<CharacterSelection>();
            for (int i = 0; i < prefabs.Length; i++)
            {
                // Model names follow the same 1-based order as the SpaceShipData children, so an
                // unlocked key such as Model3 maps to the third prefab.
                var model = new GameObject("Model" + (i + 1));
                model.transform.SetParent(carousel.transform);
                var ship = model.AddComponent<ModelShip>();
                ship.ShipPrefab = prefabs[i];
                ship.nameShip = prefabs[i].name;
            }
            var panel = new GameObject("StatsPanel").AddComponent<StatsInterface>();
            panel.characterSelection = selection;
            panel.nameText = new GameObject("Name").AddComponent<Text>();
            panel.blasterText = new GameObject("Blaster").AddComponent<Text>();
            panel.rocketText = new GameObject("Rocket").AddComponent<Text>();
            panel.beamText = new GameObject("Beam").AddComponent<Text>();
            panel.dronText = new GameObject("Dron").AddComponent<Text>();
            panel.magnetText = new GameObject("Magnet").AddComponent<Text>();
            panel.liveText = new GameObject("Live").AddComponent<Text>();
        });
        return prefabs;
    }

    static void AddEmpty(string path)
    {
        Host.AddScene(path, () => new GameObject("Marker"));
    }

    /// <summary>Loads a build-list scene by path and runs the frame that starts its objects.</summary>
    static void Open(string path)
    {
        // The loaded scene's objects are only usable after later frames, so two frames are stepped
        // before any lookup.
        SceneManager.LoadScene(path);
        Host.Frame();
        Host.Frame();
    }

    static string Shown(CharacterSelection selection)
    {
        // Names of the carousel's active children, in order, joined by commas; only one is
        // expected to be active at a time.
        return string.Join(",", selection.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    static string Panel()
    {
        var p = Object.FindObjectOfType<StatsInterface>();
        return string.Join(" ", new[] { p.nameText, p.blasterText, p.rocketText, p.beamText, p.dronText, p.magnetText, p.liveText }.Select(t => t.text));
    }

    [Fact]
    public void ShipSelectionShowsUnlockedShipsAndStartsTheChosenLevel()
    {
        AddMenu();
        var prefabs = AddSelection();
        AddEmpty("Scenes/Levels/World1/World1_1");
        Open("Scenes/Menus/Menu");
        // Model3 is unlocked only once DataGame.instance exists, which is why Menu is opened
        // first; Model2 stays locked.
        DataGame.instance.PlayerShips["Model3"] = true;
        Object.FindObjectOfType<LevelSelection>().SelectLevel("World1_1");

        Open(Selection);
        var selection = Object.FindObjectOfType<CharacterSelection>();
        // Only the first ship is shown, and the panel shows its stats.
        Assert.Equal("Model1", Shown(selection));
        Assert.Equal("Falcon 1 0 0 0 1 3", Panel());

        // Moving right skips the locked Model2 and wraps from the last unlocked ship back to the
        // first; moving left wraps the other way.
        selection.ToggleRight();
        Assert.Equal("Model3", Shown(selection));
        Assert.Equal("Viper 3 2 1 2 2 5", Panel());
        selection.ToggleRight();
        Assert.Equal("Model1", Shown(selection));
        selection.ToggleLeft();
        Assert.Equal("Model3", Shown(selection));
        Assert.Equal("Viper 3 2 1 2 2 5", Panel());
        // One tween restart per toggle: three toggles give 3.
        Assert.Equal(3, selection.GetComponent<DOTweenAnimation>().restarts);

        Host.Frame();
        // ShipsList holds only the unlocked ships, each mapped to its prefab.
        Assert.Equal(new[] { "Model1", "Model3" }, DataGame.instance.ShipsList.Keys.OrderBy(k => k));
        Assert.Same(prefabs[2], DataGame.instance.ShipsList["Model3"]);

        selection.Started();
        Host.Frame();
        // The saved index is 1 because Model3 is the second unlocked ship; the level is found
        // under the folder named by its world.
        Assert.Equal(1, PlayerPrefs.GetInt("ShipSelected"));
        Assert.Equal("Model3", DataGame.instance.SelectShip);
        Assert.Equal("Scenes/Levels/World1/World1_1", SceneManager.GetActiveScene().path);
    }

    [Fact]
    public void SavedChoiceStaleIndexMissingLevelTenWorldFolderAndBackScene()
    {
        AddMenu();
        AddSelection();
        AddEmpty("Scenes/Worlds/World10");
        AddEmpty("Scenes/Levels/World10/World10_1");
        Open("Scenes/Menus/Menu");
        DataGame.instance.PlayerShips["Model3"] = true;
        Object.FindObjectOfType<LevelSelection>().SelectLevel("World10_1");

        // A saved index past the unlocked ships falls back to the first one.
        PlayerPrefs.SetInt("ShipSelected", 7);
        Open(Selection);
        var selection = Object.FindObjectOfType<CharacterSelection>();
        Assert.Equal("Model1", Shown(selection));
        selection.BackScene();
        Host.Frame();
        // Back goes to the world map that the level's name points to: World10_1 leads to World10,
        // not World1.
        Assert.Equal("Scenes/Worlds/World10", SceneManager.GetActiveScene().path);

        // The saved index counts unlocked ships only: 1 is the second unlocked, Model3.
        PlayerPrefs.SetInt("ShipSelected", 1);
        Open(Selection);
        selection = Object.FindObjectOfType<CharacterSelection>();
        Assert.Equal("Model3", Shown(selection));
        Assert.Equal("Viper 3 2 1 2 2 5", Panel());

        // A level missing from the build list is refused and the menu stays.
        DataGame.instance.SceneWorldSelected = "World2_1";
        // World2_1 was never added to the build list, so the load is refused with a logged error.
        string log = Captured(() => { selection.Started(); Host.Frame(); });
        Assert.Contains("Invalid scene index -1", log);
        Assert.Equal(Selection, SceneManager.GetActiveScene().path);

        DataGame.instance.SceneWorldSelected = "World10_1";
        selection.Started();
        Host.Frame();
        Assert.Equal("Scenes/Levels/World10/World10_1", SceneManager.GetActiveScene().path);
    }

    [Fact]
    public void SceneButtonsLoadByNumberAndNameRestartGoBackToTheWorldAndExit()
    {
        // Scenes are added in order, so Menu, World1 and World1_1 get build numbers 0, 1 and 2.
        foreach (string path in new[] { "Scenes/Menus/Menu", "Scenes/Worlds/World1", "Scenes/Levels/World1/World1_1" })
        {
            Host.AddScene(path, () =>
            {
                var buttons = new GameObject("Buttons");
                buttons.AddComponent<LoadTargetScreenButton>();
                buttons.AddComponent<ExitButton>();
            });
        }
        Open("Scenes/Menus/Menu");
        LoadTargetScreenButton Buttons() => Object.FindObjectOfType<LoadTargetScreenButton>();

        // 3 and -1 are outside 0..2; each only logs a warning, and the Menu scene stays.
        string log = Captured(() => { Buttons().LoadSceneNum(3); Buttons().LoadSceneNum(-1); Host.Frame(); });
        Assert.Contains("Warning: Can´t load scene num3, SceneManager only has3 scenes", log);
        Assert.Contains("Warning: Can´t load scene num-1", log);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Buttons().LoadSceneNum(2);
        Host.Frame();
        Assert.Equal("World1_1", SceneManager.GetActiveScene().name);
        Buttons().loadSceneWorldSelected();
        Host.Frame();
        Assert.Equal("World1", SceneManager.GetActiveScene().name);
        // Index 0 loads Menu; loadSceneStringNoLoading loads by name.
        Buttons().LoadSceneSinCarga(0);
        Host.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Buttons().loadSceneStringNoLoading("World1_1");
        Host.Frame();
        Assert.Equal("World1_1", SceneManager.GetActiveScene().name);

        var before = Buttons();
        before.RestartScene();
        Host.Frame();
        // After the reload, the old button is destroyed and compares equal to null under Unity's
        // == operator.
        Assert.True(before == null);
        Assert.Equal("World1_1", SceneManager.GetActiveScene().name);

        Assert.False(Host.Quitting);
        Buttons().GetComponent<ExitButton>().Exit();
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void PauseStallsTheGameTimersUntilUnpaused()
    {
        Host.AddScene("Scenes/Levels/World1/World1_1", () =>
        {
            new GameObject("PauseButton").AddComponent<LoadTargetScreenButton>();
            var floating = new GameObject("FloatingText");
            // The text hides 0.5 s after it is launched, but only while game time runs.
            floating.AddComponent<TextInterface>().timeVisible = 0.5f;
            new GameObject("Label").AddComponent<Text>().transform.SetParent(floating.transform);
        });
        Open("Scenes/Levels/World1/World1_1");
        var pause = Object.FindObjectOfType<LoadTargetScreenButton>();
        var text = Object.FindObjectOfType<TextInterface>();

        text.LaunchText("+100");
        pause.PauseTime();
        // 2 s of pause pass without the text hiding, so the pause stops its timer.
        Host.Run(2f);
        Assert.True(text.gameObject.activeSelf);
        Assert.Equal("+100", text.GetComponentInChildren<Text>().text);

        pause.UnPauseTime();
        // After the unpause, the text is still shown at 0.4 s and hidden by 0.6 s, so its 0.5 s
        // starts counting only then.
        Host.Run(0.4f);
        Assert.True(text.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(text.gameObject.activeSelf);
    }

    static SoundManager AddSoundManager(AudioClip[] clips)
    {
        var go = new GameObject("SoundManager");
        var music = go.AddComponent<SoundManager>();
        music.audioSource = go.AddComponent<AudioSource>();
        music.clips = clips;
        return music;
    }

    [Fact]
    public void MenuAndLevelMusicOnOneKeptSoundManager()
    {
        // Eleven named clips; the tests expect clip 0 for menus and the world number's clip for
        // levels.
        var clips = Enumerable.Range(0, 11).Select(i => new AudioClip { name = "Track" + i }).ToArray();
        SoundManager copy = null;
        AddMenu();
        Host.AddScene("Scenes/Menus/Title", () =>
        {
            AddSoundManager(clips);
            // The Title scene's SoundManager becomes the kept instance and starts clip 0.
            new GameObject("Music").AddComponent<ChangeMusicMenu>();
        });
        Host.AddScene("Scenes/Worlds/World1", () =>
        {
            // The world map makes its own SoundManager copy, which the kept instance replaces.
            copy = AddSoundManager(clips);
            new GameObject("Music").AddComponent<ChangeMusicMenu>();
            new GameObject("LevelButton").AddComponent<LevelSelection>();
        });
        Host.AddScene("Scenes/Levels/World1/World1_1", () => new GameObject("Music").AddComponent<ChangeMusicLevel>());
        Host.AddScene("Scenes/Levels/World10/World10_1", () => new GameObject("Music").AddComponent<ChangeMusicLevel>());

        Open("Scenes/Menus/Menu");
        Open("Scenes/Menus/Title");
        var music = SoundManager.instance;
        var source = music.audioSource;
        Assert.Same(clips[0], source.clip);
        Assert.Equal(1, source.playCount);

        // Kept across the load; the world map's own copy goes and the menu track is not restarted.
        Open("Scenes/Worlds/World1");
        // The copy is destroyed, and the menu clip already playing is not restarted, so playCount
        // stays at 1.
        Assert.True(copy == null);
        Assert.Same(music, SoundManager.instance);
        Assert.True(music != null);
        Assert.Equal(1, source.playCount);

        Object.FindObjectOfType<LevelSelection>().SelectLevel("World1_1");
        Open("Scenes/Levels/World1/World1_1");
        // Level World1_1 switches to clip 1, and returning to the map switches back to clip 0.
        Assert.Same(clips[1], source.clip);
        Assert.Equal(2, source.playCount);

        Open("Scenes/Worlds/World1");
        Assert.Same(clips[0], source.clip);
        Assert.Equal(3, source.playCount);

        Object.FindObjectOfType<LevelSelection>().SelectLevel("World10_1");
        Open("Scenes/Levels/World10/World10_1");
        // World10_1 gets clip 10, so the clip follows the full world number, not only its first
        // digit.
        Assert.Same(clips[10], source.clip);
        Assert.Equal(4, source.playCount);
    }

    static Slider VolumeSlider(string name)
    {
        var slider = new GameObject(name).AddComponent<Slider>();
        // Decibel range: -80 is the floor and 0 is full level.
        slider.minValue = -80;
        slider.maxValue = 0;
        return slider;
    }

    static float Level(AudioMixer mixer, string name)
    {
        // GetFloat returns false for a parameter the mixer doesn't expose, which fails the assert.
        Assert.True(mixer.GetFloat(name, out float value));
        return value;
    }

    [Fact]
    public void VolumeSlidersLoadSaveAndSetTheMixer()
    {
        var mixer = new AudioMixer();
        Host.AddScene("Scenes/Menus/Options", () =>
        {
            var mix = new GameObject("Options").AddComponent<MixState>();
            mix.sliderMusic = VolumeSlider("MusicSlider");
            mix.sliderEffects = VolumeSlider("EffectsSlider");
            mix.masterMixer = mixer;
        });
        // Values saved before the scene loads, which MixState reads when it starts.
        PlayerPrefs.SetFloat("MusicVolumen", -20);
        PlayerPrefs.SetFloat("EffectsVolumen", -35);

        Open("Scenes/Menus/Options");
        var state = Object.FindObjectOfType<MixState>();
        Assert.Equal(-20, state.sliderMusic.value);
        Assert.Equal(-35, state.sliderEffects.value);
        Assert.Equal(-20, Level(mixer, "Music"));
        Assert.Equal(-35, Level(mixer, "Effects"));

        // The sliders' value-changed events.
        state.sliderMusic.value = -10;
        state.SetVolumeMusic(-10);
        state.sliderEffects.value = -50;
        state.SetVolumeEffects(-50);
        Assert.Equal(-10, Level(mixer, "Music"));
        Assert.Equal(-50, Level(mixer, "Effects"));
        state.SaveVolumen();
        Assert.Equal(-10, PlayerPrefs.GetFloat("MusicVolumen"));
        Assert.Equal(-50, PlayerPrefs.GetFloat("EffectsVolumen"));

        // Next launch: a fresh mixer gets the saved levels.
        mixer = new AudioMixer();
        Open("Scenes/Menus/Options");
        Assert.Equal(-10, Level(mixer, "Music"));
        Assert.Equal(-50, Level(mixer, "Effects"));
    }
}
