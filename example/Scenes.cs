/*
 * Builds in code the objects the game's scene and prefab files would hold, setting the fields an
 * inspector would set. Register makes every prefab first, then hands the three scene-building
 * methods to Host.AddScene. Because of that order, the builders can use the prefab fields whenever
 * a scene is later loaded. BuildLevel also stores the two formations in Wave1 and WaveBoss, which
 * the caller spawns after the level loads. The static helpers create objects through Host.Prefab
 * and set component fields through an optional callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs a player goes through, as the scene and prefab files would hold them:
/// the project's own components with their inspector values, and blank placeholders for art.
/// </summary>
public class Scenes
{
    public const string WorldScene = "Scenes/Worlds/World1";
    public const string SelectionScene = "Scenes/ShipSelection";
    public const string LevelScene = "Scenes/Levels/World1/World1_1";

    public GameObject Model1, Model2;
    public GameObject EnemyBlasterShot, EnemyRocketShot, Enemy, Boss, Coin, Bill, TextScore, Explosion, Trail;
    public GameObject Blaster, Module, Flora;
    /// <summary>
    /// These stay null until BuildLevel runs, which happens only when the level scene is loaded.
    /// </summary>
    public FormationSpawn Wave1, WaveBoss;

    /// <summary>Makes the prefabs and appends the three scenes to the host's build list.</summary>
    public static Scenes Register()
    {
        var scenes = new Scenes();
        // The prefabs must exist before any scene is loaded, because the builders read these
        // fields.
        scenes.MakePrefabs();
        Host.AddScene(WorldScene, scenes.BuildWorld);
        Host.AddScene(SelectionScene, scenes.BuildSelection);
        Host.AddScene(LevelScene, scenes.BuildLevel);
        return scenes;
    }

    // ---- helpers for prefabs and scene objects ----

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition = default(Vector3))
    {
        GameObject go = Host.Prefab(name, parent.transform);
        // localPosition defaults to zero, so a child placed without one sits on its parent's
        // origin.
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        // The callback runs right after AddComponent. A null callback leaves the component with
        // its default values.
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        // Returns the collider so callers can set more on it, as BeamOverdrivePrefab does with
        // center.
        return Add<BoxCollider>(go, b => b.size = new Vector3(x, y, z));
    }

    /// <summary>A shot: a moving body with a small box and its script.</summary>
    public static GameObject Shot<T>(string name, Action<T> set = null) where T : MonoBehaviour
    {
        GameObject go = Host.Prefab(name);
        // The Rigidbody is added before the script because Rocket's Awake looks up its Rigidbody.
        Add<Rigidbody>(go);
        Box(go, 0.3f, 0.3f, 0.6f);
        Add(go, set);
        return go;
    }

    /// <summary>A blank model: a renderer with a material of its own, as EnemyLive and PlayerLive read it.</summary>
    public static GameObject Model(GameObject parent, string name)
    {
        GameObject model = Child(parent, name);
        Add<MeshRenderer>(model, r => r.sharedMaterial = new Material((Shader)null) { name = name });
        return model;
    }

    public static Text Label(GameObject parent, string name)
    {
        return Add<Text>(Child(parent, name));
    }

    // ---- prefabs ----

    void MakePrefabs()
    {
        Explosion = Host.Prefab("Explosion");
        // The particle renderer sits on the same object as the ExplosionShip that refers to it.
        Add<ExplosionShip>(Explosion, e => e.particle = Add<ParticleSystemRenderer>(Explosion));
        Trail = Host.Prefab("Enemy_rocket_smoke_trail");
        TextScore = Host.Prefab("TextScore");
        // The Text child exists before TextInterface is added.
        Label(TextScore, "Text");
        Add<TextInterface>(TextScore);
        Coin = Pickup("Coin");
        Bill = Pickup("Bill");

        EnemyBlasterShot = Shot<EnemyBlaster>("EnemyBlaster");
        EnemyBlasterShot.tag = "EnemyAttack";
        EnemyRocketShot = Shot<EnemyRocket>("EnemyRocket", r => { r.trail = Trail; r.explosion = Explosion; });
        EnemyRocketShot.tag = "EnemyRocket";
        Blaster = Shot<Blaster>("Blaster", b => b.damage = 1);

        // A regular enemy has 3 life and gives 100 score. Its primary attack fires a blaster shot
        // after 1 second and then again every 2.5 seconds.
        Enemy = EnemyShip("Enemy1", 3, 100);
        Add<EnemyAttack>(Enemy, a =>
        {
            a.PrimaryAttack = new AttackFactory { Type = AttackFactory.AttackType.BlasterOneDown };
            a.PrimaryAttack.BlasterOneDown = new BlasterOneDown { blasterEnemy = EnemyBlasterShot, speedBlaster = 8, damage = 1, delayAttack = 1, timeRepeatingAttack = 2.5f };
        });
        // The attack spawn point sits 1 unit behind the enemy on z.
        Child(Enemy, "SpawnAttack", new Vector3(0, 0, -1));
        Boss = EnemyShip("Boss1", 12, 1000);
        // This is set after EnemyShip returns, so it overrides the value EnemyLive received in its
        // callback.
        Boss.GetComponent<EnemyLive>().coinsBoss = 100;
        Add<GoFinish>(Boss);
        Add<EnemyAttackRocket1Normal>(Boss, a => { a.rocketEnemy = EnemyRocketShot; a.damage = 1; a.speedRocket = 6; a.delayRocket = 1; a.timeRepeatingRocket = 3; });
        // The boss's spawn point is also turned half around on y.
        Child(Boss, "SpawnAttack", new Vector3(0, 0, -1.5f)).transform.rotation = Quaternion.Euler(0, 180, 0);

        Module = Host.Prefab("Module0");
        Module.tag = "Terrain";
        Add<Rigidbody>(Module);
        // Each terrain module is 26.7 units square and has speed 5.
        Box(Module, 26.7f, 1, 26.7f);
        Add<StageModule>(Module, m => m.speed = 5);
        Flora = Host.Prefab("Flora0");
        Add<DisableFloraDetails>(Flora);

        Model1 = Ship("Model1", 1, 0, 0, 0);
        // Model2 starts with blaster level 3 and rocket level 1, while Model1 has blaster 1 and no
        // rocket.
        Model2 = Ship("Model2", 3, 1, 0, 0);
    }

    GameObject Pickup(string tag)
    {
        GameObject go = Host.Prefab(tag);
        // The tag equals the prefab name. Magnet pulls objects by exactly these Coin and Bill
        // tags.
        go.tag = tag;
        Box(go, 0.8f, 0.8f, 0.8f);
        return go;
    }

    GameObject EnemyShip(string name, int live, int score)
    {
        GameObject go = Host.Prefab(name);
        // Every enemy is tagged Enemy and left on the default layer, so Rocket's first hit branch
        // applies to it. HomingRocket also finds its targets by this tag.
        go.tag = "Enemy";
        Model(go, "Model");
        Box(go, 1.5f, 1, 1.5f);
        Add<EnemyLive>(go, e =>
        {
            e.live = live;
            e.score = score;
            e.explosionParticle = Explosion;
            e.dropEnemyCoin = Coin;
            e.TextScore = TextScore;
            // Both the score popup and the coins popup use the same TextScore prefab.
            e.TextCoins = TextScore;
        });
        return go;
    }

    /// <summary>A ship prefab with every weapon prefab its Weapons script pools.</summary>
    GameObject Ship(string name, int blaster, int rocket, int beam, int dron)
    {
        GameObject ship = Host.Prefab(name);
        // The Player tag is what LaserFollowLerp and the caller use to find the ship.
        ship.tag = "Player";
        GameObject body = Child(ship, "SpaceShip");
        Model(body, "Hull");
        Child(body, "Shield").SetActive(false);
        foreach (string spawn in new[] { "SpawnBlaster", "SpawnBlasterLeft", "SpawnBlasterRight", "SpawnRocket1", "SpawnRocket2", "SpawnBeam", "SpawnDron1", "SpawnDron2" })
        {
            // Names containing Left or ending in 1 go to x -0.5, and names containing Right or
            // ending in 2 go to x 0.5. All others sit at x 0, and every point sits at z 0.8. For
            // example, SpawnRocket1 is at -0.5, SpawnDron2 at 0.5 and SpawnBeam at 0.
            Child(ship, spawn, new Vector3(spawn.Contains("Left") || spawn.EndsWith("1") ? -0.5f : spawn.Contains("Right") || spawn.EndsWith("2") ? 0.5f : 0, 0, 0.8f));
        }
        GameObject barrier = Child(ship, "BarrierDron");
        Add<Rigidbody>(barrier);
        Box(barrier, 3, 1, 3);
        Add<BarrierDron>(barrier);
        // The drone barrier and the shield start inactive.
        barrier.SetActive(false);
        Add<Slider>(Child(Child(ship, "BarLive"), "Slider"));
        Add<Rigidbody>(ship);
        Box(ship, 1, 1, 1);

        // Each ship gets its own rocket, homing rocket and drone prefabs, named with its prefix,
        // for example Model1Rocket. Rocket needs both trail and explosion: OnEnable instantiates
        // the trail, and Explode reuses the explosion from the pool.
        GameObject rocketShot = Shot<Rocket>(name + "Rocket", r => { r.damage = 1; r.trail = Trail; r.explosion = Explosion; });
        GameObject homing = Shot<HomingRocket>(name + "HomingRocket", r => { r.damage = 1; r.trail = Trail; r.explosion = Explosion; });
        GameObject drone = Host.Prefab(name + "Dron");
        Child(drone, "SpawnBlaster", new Vector3(0, 0, 0.5f));
        GameObject droneRocket = Shot<DronAttackRocket>(name + "DronRocket");
        // PlayerStats is added after the drone prefab exists so it can refer to it. Magnet level 1
        // with Magnet's default radiusStep of 2 gives a pull radius of 2.
        Add<PlayerStats>(ship, s => { s.blasterLvl = blaster; s.rocketLvl = rocket; s.beamLvl = beam; s.dronLvl = dron; s.magnetLvl = 1; s.dron = drone; });
        Add<PlayerLive>(ship, p => { p.live = 5; p.explosionParticle = Explosion; });
        Add<Weapons>(ship, w =>
        {
            w.blaster = Blaster;
            w.blasterOverdrive = Blaster;
            w.rocket = rocketShot;
            w.homingRocket = homing;
            // All four beam levels share one prefab.
            w.beamlvl1 = w.beamlvl2 = w.beamlvl3 = w.beamlvl4 = Beam(name + "Beam");
            w.beamlvlOverdrive = BeamOverdrivePrefab(name + "BeamOverdrive");
            w.blasterDron = Blaster;
            w.rocketDron = droneRocket;
        });
        // PlayerMovement's speed of 6 replaces its default of 10. An arrow held for one second
        // moves the ship about 6 units on x.
        Add<PlayerMovement>(ship, m => m.speed = 6);
        Add<Magnet>(ship);
        Add<EnableDisableColliderShip>(ship, e => e.timeActiveColliders = 2);
        return ship;
    }

    public static GameObject Beam(string name)
    {
        GameObject go = Host.Prefab(name);
        GameObject line = Child(go, "Line");
        Add<LineRenderer>(line);
        GameObject start = Child(go, "Start");
        GameObject end = Child(go, "End");
        // The layer mask 1 << 8 selects layer 8 only, which is the value 256.
        Add<Beam>(go, b => { b.damage = 2; b.beam = line; b.beamStart = start; b.beamEnd = end; b.EnemyLayer = 1 << 8; b.radiusCast = 0.5f; });
        GameObject sparkles = Child(go, "Sparkles");
        Add<beam_control>(sparkles);
        Add<ParticleSystem>(Child(sparkles, "Particles"));
        return go;
    }

    public static GameObject BeamOverdrivePrefab(string name)
    {
        GameObject go = Host.Prefab(name);
        GameObject line = Child(go, "Line");
        Add<LineRenderer>(line);
        // The overdrive beam's end is a separate top-level prefab, not a child of the beam.
        GameObject end = Host.Prefab("BeamLaserEndOverdrive");
        Add<Rigidbody>(go);
        // A 30-unit-long box centred at z 15 covers the space from the beam's origin to 30 units
        // ahead of it.
        Box(go, 1, 1, 30).center = new Vector3(0, 0, 15);
        Add<BeamOverdrive>(go, b => { b.damage = 2; b.beam = line; b.beamStart = Child(go, "Start"); b.beamEnd = end; });
        return go;
    }

    // ---- scenes ----

    /// <summary>The world map: progress, music, and the button of level 1 of world 1.</summary>
    void BuildWorld()
    {
        var ships = new GameObject("SpaceShipData");
        new GameObject("Model1").transform.SetParent(ships.transform);
        // The ship entries are named like the ship prefabs.
        new GameObject("Model2").transform.SetParent(ships.transform);
        var worlds = new GameObject("WorldsData");
        new GameObject("World1").transform.SetParent(worlds.transform);
        new GameObject("World2").transform.SetParent(worlds.transform);
        Add<DataGame>(new GameObject("DataGame"), d => { d.SpaceShipData = ships; d.WorldsData = worlds; });

        var music = new GameObject("SoundManager");
        // Twelve clips are created, named Music0 to Music11.
        var clips = new AudioClip[12];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = new AudioClip { name = "Music" + i };
        }
        Add<SoundManager>(music, s => { s.audioSource = Add<AudioSource>(music); s.clips = clips; });
        Add<ChangeMusicMenu>(new GameObject("Music"));
        // The caller finds the button by this exact name.
        var button = new GameObject("ButtonWorld1_1");
        Add<LevelSelection>(button);
        Add<LoadTargetScreenButton>(button);
    }

    /// <summary>The hangar: the ship carousel with its stats panel and the start button.</summary>
    void BuildSelection()
    {
        var carousel = new GameObject("Ships");
        Add<DOTweenAnimation>(carousel);
        foreach (GameObject prefab in new[] { Model1, Model2 })
        {
            // The displayed name comes from the prefab name after its first five characters. For
            // example, Model1 becomes "Ship 1".
            Add<ModelShip>(Child(carousel, prefab.name), m => { m.ShipPrefab = prefab; m.nameShip = "Ship " + prefab.name.Substring(5); });
        }
        // CharacterSelection is added only after the carousel already holds both ModelShip
        // children.
        var selection = Add<CharacterSelection>(carousel);
        var panel = new GameObject("Stats");
        Add<StatsInterface>(panel, s =>
        {
            s.characterSelection = selection;
            s.nameText = Label(panel, "Name");
            s.blasterText = Label(panel, "Blaster");
            s.rocketText = Label(panel, "Rocket");
            s.beamText = Label(panel, "Beam");
            s.dronText = Label(panel, "Dron");
            s.magnetText = Label(panel, "Magnet");
            s.liveText = Label(panel, "Live");
        });
        Add<LoadTargetScreenButton>(new GameObject("ButtonBack"));
    }

    /// <summary>Level 1 of world 1: camera, sounds, pools, terrain, HUD, ship spawn, waves and boss.</summary>
    void BuildLevel()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        Add<Camera>(camera);
        Add<Animator>(camera);
        var sounds = new GameObject("Sounds");
        // The caller reads the play count of SoundBlaster under Sounds to count volleys.
        foreach (string sound in new[] { "SoundBlaster", "SoundRocket", "SoundHurt", "SoundHurtShield", "SoundCoin", "SoundBill", "SoundPowerUp", "SoundChip", "SoundBlasterEnemy" })
        {
            Add<AudioSource>(Child(sounds, sound));
        }
        Add<ChangeMusicLevel>(new GameObject("Music"));
        Add<PoolManager>(new GameObject("PoolManager"));

        var terrainEnd = new GameObject("BoundaryTerrain");
        // The end-of-terrain boundary sits at (0, -35, -85). The boss boundary shares this
        // position and stays inactive; DisableTerrain is given both.
        terrainEnd.transform.position = new Vector3(0, -35, -85);
        Box(terrainEnd, 200, 20, 2);
        Add<BoundaryTerrain>(terrainEnd);
        var terrainBossEnd = new GameObject("BoundaryTerrainBoss");
        terrainBossEnd.transform.position = terrainEnd.transform.position;
        Box(terrainBossEnd, 200, 20, 2);
        Add<BoundaryTerrainBoss>(terrainBossEnd);
        terrainBossEnd.SetActive(false);
        // Unused pool slots get a shared empty array rather than null.
        var empty = new GameObject[0];
        Add<PoolObjects>(new GameObject("PoolObjects"), p =>
        {
            p.modulesLevel = new[] { Module };
            p.floraLevel0 = new[] { Flora, Flora, Flora };
            p.floraLevel1 = p.floraLevel2 = p.floraLevel3 = p.floraLevel4 = empty;
            p.datailsLevel0 = p.datailsLevel1 = p.datailsLevel2 = p.datailsLevel3 = p.datailsLevel4 = empty;
            p.bossModules = new[] { Module };
            // Explosion is pooled here, which Rocket.Explode relies on when it reuses that prefab.
            p.particles = new[] { Explosion, TextScore };
            p.enemys = new[] { Enemy, Boss };
            p.drops = new[] { Coin, Bill };
            p.enemysWeapons = new[] { EnemyBlasterShot, EnemyRocketShot };
        });

        var plane = new GameObject("Plane") { tag = "Plane" };
        Add<PlaneTop>(plane, p => { p.planeTop = Child(plane, "Top"); p.planeFront = Child(plane, "Front"); });
        var boundary = new GameObject("Boundary");
        Add<Rigidbody>(boundary);
        Add<BoxCollider>(boundary);
        Add<BoundarySize>(boundary);
        Add<DestroyByBoundary>(boundary);

        var canvas = new GameObject("Canvas");
        var hud = Child(canvas, "Interface");
        Add<Interface>(hud, i => { i.scoreText = Label(hud, "Score"); i.coinsText = Label(hud, "Coins"); i.overdriveText = Label(hud, "Overdrive"); });
        var bar = Child(canvas, "HealthBar");
        Add<HealthBar>(bar);
        ColorUtility.TryParseHtmlString("#39FF0DFF", out Color green);
        // Six health pips are created, each inactive, with a Fill image in the parsed color.
        for (int i = 0; i < 6; i++)
        {
            var pip = Child(bar, "Pip" + i);
            Add<Image>(Child(pip, "Fill"), image => image.color = green);
            pip.SetActive(false);
        }
        var gameOver = Child(canvas, "GameOver");
        var finish = Child(canvas, "Finish");
        // Both end panels start hidden. ControlGame shows them, and the caller's loop watches
        // activeSelf to stop.
        gameOver.SetActive(false);
        finish.SetActive(false);
        var control = new GameObject("ControlGame");
        // ControlGame.Start spawns the chosen ship at this transform, so the ship starts at z -3.
        control.transform.position = new Vector3(0, 0, -3);
        Add<ControlGame>(control, c => { c.gameOverPanel = gameOver; c.finishPanel = finish; });

        // Wave1 places three enemies at x -3, 0 and 3 on z 12. The boss spawns alone at z 14.
        Wave1 = Formation("Wave1", Enemy, new Vector3(-3, 0, 12), new Vector3(0, 0, 12), new Vector3(3, 0, 12)).GetComponent<FormationSpawn>();
        var bossWave = Formation("WaveBoss", Boss, new Vector3(0, 0, 14));
        Add<DisableTerrain>(bossWave, d => { d.boundaryTerrain = terrainEnd; d.boundaryTerrainBoss = terrainBossEnd; d.timeToDisable = 2; });
        WaveBoss = bossWave.GetComponent<FormationSpawn>();
    }

    /// <summary>An inactive formation with one SpawnShip child per position, started by the level's animation.</summary>
    public static GameObject Formation(string name, GameObject enemy, params Vector3[] positions)
    {
        var formation = new GameObject(name);
        // The formation is deactivated before its components are added, so their Awake waits until
        // the formation is activated.
        formation.SetActive(false);
        Add<FormationSpawn>(formation, f => f.alert = new GameObject[0]);
        for (int i = 0; i < positions.Length; i++)
        {
            var spawn = Child(formation, "Spawn" + i, positions[i]);
            // Each spawn point is turned half around on y so it faces toward negative z, where the
            // ship starts.
            spawn.transform.rotation = Quaternion.Euler(0, 180, 0);
            Add<SpawnShip>(spawn, s => s.enemy = enemy);
        }
        return formation;
    }
}
