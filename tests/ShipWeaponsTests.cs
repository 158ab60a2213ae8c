/*
 * Loads level World1_1 through LoadLevel, with Model1 at chosen weapon levels or with Model2,
 * places still targets tagged Enemy and then drives the frame loop to check what the ship's
 * blaster, rocket, beam and drone weapons do. Shots are found by walking the children of each
 * prefab's holder under PoolManager, and Active keeps only those switched on, so counts reflect
 * copies out of the pool rather than every copy made. Enemy attacks are imitated by taking shots
 * from the same pool and giving them a velocity by hand. Host.Run and RunUntil advance time, and
 * assertions fall either side of timers such as the 2 s grace or the 0.5 s beam tick.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The chosen ship in level World1_1 and its weapons.</summary>
public class ShipWeaponsTests : SceneTest
{
    /// <summary>
    /// Looked up by the Player tag on each use, so it always finds the ship instance currently in
    /// the scene.
    /// </summary>
    static GameObject Ship => GameObject.FindGameObjectWithTag("Player");
    /// <summary>
    /// The HUD's overdriveText holds one countdown line per active overdrive, and is empty when
    /// there is none.
    /// </summary>
    static Interface Hud => Object.FindObjectOfType<Interface>();

    /// <summary>The level with Model1 at the given weapon levels (all others 0).</summary>
    static Scenes Level(int blaster = 0, int rocket = 0, int beam = 0, int dron = 0, Action<Scenes> prepare = null)
    {
        // The levels are written onto the Model1 prefab's PlayerStats before the level scene
        // loads, so the ship spawned from it starts with them.
        return LoadLevel("Model1", s =>
        {
            var stats = s.Model1.GetComponent<PlayerStats>();
            (stats.blasterLvl, stats.rocketLvl, stats.beamLvl, stats.dronLvl) = (blaster, rocket, beam, dron);
            // The caller's prepare runs after the levels are set, so it can add fields such as an
            // overdrive shot on the same prefab.
            prepare?.Invoke(s);
        });
    }

    /// <summary>A still enemy: tagged Enemy, a model with its material, a box and EnemyLive.</summary>
    static EnemyLive Target(Scenes s, Vector3 at, float width = 1.5f)
    {
        GameObject go = Make("Target");
        go.tag = "Enemy";
        go.transform.position = at;
        Scenes.Model(go, "Model");
        Scenes.Box(go, width, 1, 1.5f);
        // The 100 live is the baseline the tests subtract from: blaster shots and rockets take 1
        // each below and a beam tick takes 2.
        EnemyLive enemy = Scenes.Add<EnemyLive>(go, e => { e.live = 100; e.score = 10; e.explosionParticle = s.Explosion; e.TextScore = s.TextScore; });
        go.SetActive(true);
        return enemy;
    }

    static GameObject[] Pool(string prefab)
    {
        // Each prefab's copies sit under a root object named after the prefab plus " pool", so
        // this lists every copy made so far, whether active or not.
        return GameObject.Find("/PoolManager/" + prefab + " pool").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
    }

    static GameObject[] Active(string prefab)
    {
        return Pool(prefab).Where(g => g.activeSelf).ToArray();
    }

    /// <summary>An enemy shot from the level's pool, fired toward the ship as an enemy's attack does.</summary>
    static GameObject EnemyShot(GameObject prefab, Vector3 at, float speed)
    {
        // A 180° turn about y points forward toward -z, at the ship, so forward * speed sends the
        // shot down the level as an enemy attack would.
        GameObject shot = PoolManager.instance.ReuseObject(prefab, at, Quaternion.Euler(0, 180, 0)).gameObject;
        shot.GetComponent<Rigidbody>().velocity = shot.transform.forward * speed;
        return shot;
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Allows 60 frames per second of the given time, so RunUntil(done, 1) steps at most 60
        // frames and stops early once done is true; it doesn't fail on timeout, so callers assert
        // afterwards.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Host.Frame();
        }
    }

    [Fact]
    public void ChosenShipSpawnsAtControlGameWithItsLevelsMovesOnArrowsAndIsUnhittableForItsGrace()
    {
        Scenes s = LoadLevel("Model2");
        // Assert.Single also proves that only one object carries the Player tag.
        GameObject ship = Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal("Model2(Clone)", ship.name);
        Assert.Equal(new Vector3(0, 0, -3), ship.transform.position);
        Weapons weapons = ship.GetComponent<Weapons>();
        // No levels are set for Model2 here, so these are its own; blaster level 3 shows as 4
        // active Blaster shots right after spawn.
        Assert.Equal((3, 1, 0, 0), (weapons.blasterLvl, weapons.rocketLvl, weapons.beamLvl, weapons.dronLvl));
        Assert.Equal(4, Active("Blaster").Length);

        // Host.Keys holds the keys read as pressed: 1 s right and then 0.5 s up take the ship from
        // (0, 0, -3) to x 6, z 0, a speed of 6 per second on each axis.
        Host.Keys.Add(KeyCode.RightArrow);
        Host.Run(1);
        Host.Keys.Clear();
        Host.Keys.Add(KeyCode.UpArrow);
        Host.Run(0.5f);
        Host.Keys.Clear();
        Vector3 at = ship.transform.position;
        Assert.Equal((6f, 0f), (MathF.Round(at.x, 3), MathF.Round(at.z, 3)));

        // An enemy body on the ship at 1.5 s: no hit until the 2 s grace ends.
        var box = ship.GetComponent<BoxCollider>();
        var live = ship.GetComponent<PlayerLive>();
        GameObject bar = ship.transform.Find("BarLive").gameObject;
        Target(s, at);
        Host.Run(0.3f);
        // At about 1.8 s the ship's box is still disabled and its bar hidden; by 2.1 s, past the
        // grace, contact has cost one of its 5 lives and shows the bar.
        Assert.Equal((false, false, 5), (box.enabled, bar.activeSelf, live.live));
        Host.Run(0.3f);
        Assert.Equal((true, 4), (bar.activeSelf, live.live));
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(9, 9)]
    public void BlasterVolleyFliesFromItsPoolAndDamagesAnEnemy(int level, int shots)
    {
        Scenes s = Level(blaster: level);
        EnemyLive enemy = Target(s, new Vector3(0, 0, 8), width: 6);
        GameObject[] volley = Active("Blaster");
        Assert.Equal(shots, volley.Length);
        // Every shot flies along +z at close to 20; the range accepts small differences between
        // shots.
        Assert.All(volley, shot => Assert.InRange(shot.GetComponent<Rigidbody>().velocity.z, 19.8f, 21f));

        // Waits up to 1 s for the first hit, then 0.1 s more so the rest of the volley lands
        // before live is counted, one point per shot.
        RunUntil(() => enemy.live < 100, 1);
        Host.Run(0.1f);
        Assert.Equal(100 - shots, enemy.live);
        // A shot is spent on its hit (back to the pool): none flies on past the enemy.
        Assert.All(Active("Blaster"), shot => Assert.True(shot.transform.position.z < 7.5f));
    }

    [Fact]
    public void OverdrivesAreShownOnTheHudAndTheBlasterFallsBackToLevel8After10Seconds()
    {
        Scenes s = Level(blaster: 9, rocket: 5, prepare: x => x.Model1.GetComponent<Weapons>().blasterOverdrive = Scenes.Shot<Blaster>("BlasterOverdrive"));
        // An enemy ahead soaks up the shots, so fewer are in flight.
        Target(s, new Vector3(0, 0, 8), 8).live = 1 << 20;
        // At blaster level 9 the whole 9-shot volley uses BlasterOverdrive, and none of it uses
        // the plain Blaster.
        Assert.Equal(9, Active("BlasterOverdrive").Length);
        Assert.Empty(Active("Blaster"));
        // Whole-second countdowns: 10 and 14 after load, then 5 and 9 five seconds later.
        Assert.Equal("Blaster Overdrive 10\nRocket Overdrive 14", Hud.overdriveText.text);
        Host.Run(5);
        Assert.Equal("Blaster Overdrive 5\nRocket Overdrive 9", Hud.overdriveText.text);

        // 11.5 s in total passes the blaster's 10 s, so it drops to level 8 and off the HUD, while
        // the rocket overdrive still shows 2.
        Host.Run(6.5f);
        Assert.Equal(8, Ship.GetComponent<Weapons>().blasterLvl);
        Assert.Equal("Rocket Overdrive 2", Hud.overdriveText.text);
        Assert.Empty(Active("BlasterOverdrive"));
        Assert.NotEmpty(Active("Blaster"));
    }

    [Theory]
    [InlineData(1, "Model1Rocket", 0)]
    [InlineData(3, "Model1HomingRocket", 4)]
    public void RocketVolleyHitsAnEnemy(int level, string rocket, float enemyX)
    {
        Scenes s = Level(rocket: level);
        EnemyLive enemy = Target(s, new Vector3(enemyX, 0, 10));
        // Waits up to 3.2 s until two rockets are out at once; the level 3 homing rocket is tested
        // on a target set 4 off the centre line.
        RunUntil(() => Active(rocket).Length == 2, 3.2f);
        GameObject[] volley = Active(rocket);
        Assert.Equal(2, volley.Length);

        RunUntil(() => enemy.live == 98, 2);
        Assert.Equal(98, enemy.live);
        Assert.All(volley, r => Assert.False(r.activeSelf));
        // Each rocket hit leaves an active Explosion from the pool near the target (z above 8),
        // two in all.
        Assert.Equal(2, Active("Explosion").Count(e => e.transform.position.z > 8));
    }

    [Fact]
    public void BeamDamagesTheFirstLayer8EnemyInItsSphereCastEveryHalfSecond()
    {
        Scenes s = Level(beam: 1);
        GameObject beam = GameObject.Find("SpawnBeam/Model1Beam(Clone)");
        LineRenderer line = beam.transform.Find("Line").GetComponent<LineRenderer>();
        Host.Frame();
        // Nothing hit: the line is drawn 60 ahead, the sparkles 30 (the cast's reach).
        Assert.Equal((57.8f, 30f, false), (line.GetPosition(1).z, beam.GetComponentInChildren<ParticleSystem>().shape.length, beam.transform.Find("End").gameObject.activeSelf));

        EnemyLive near = Target(s, new Vector3(0, 0, 8));
        EnemyLive far = Target(s, new Vector3(0, 0, 12));
        Host.Run(0.1f);
        // The near target, on layer 8 inside the boundary, takes a 2-point tick, while the far one
        // behind it on the same line keeps 100.
        Assert.Equal((8, 98, 100), (near.gameObject.layer, near.live, far.live));
        // The line now ends at 7.25, the near target's front face: its z of 8 minus half of its
        // 1.5 depth.
        Assert.Equal(7.25f, line.GetPosition(1).z);
        // The sparkles take the cast's distance from the muzzle (z -2.2), not the hit's z.
        Assert.Equal(8.95f, beam.GetComponentInChildren<ParticleSystem>().shape.length, 3);
        // At 0.45 s after the first tick there has been no second tick yet; by 0.65 s the 0.5 s
        // tick has taken 2 more.
        Host.Run(0.35f);
        Assert.Equal(98, near.live);
        Host.Run(0.2f);
        Assert.Equal(96, near.live);

        // The beam lives 1.5 s, then goes back to its pool until the next one at 5 s.
        Host.Run(1);
        // Recorded once the beam is back in its pool, so an unchanged value a second later shows
        // no damage between beams.
        int live = near.live;
        Assert.False(beam.activeSelf);
        Host.Run(1);
        Assert.Equal(live, near.live);
    }

    [Fact]
    public void BeamOverdriveDamagesEachLayer8EnemyInsideItEveryHalfSecond()
    {
        // Beam level 5 is the overdrive, which hits every layer-8 enemy inside it rather than only
        // the first.
        Scenes s = Level(beam: 5);
        EnemyLive near = Target(s, new Vector3(0, 0, 4));
        EnemyLive far = Target(s, new Vector3(0, 0, 10));
        // Past the Boundary the enemy keeps layer 0, so the beam leaves it alone.
        EnemyLive outside = Target(s, new Vector3(0, 0, 24));
        Host.Run(0.1f);
        // Near and far both lose 2, while the target at z 24 keeps 100 and stays on layer 0.
        Assert.Equal((98, 98, 100, 0), (near.live, far.live, outside.live, outside.gameObject.layer));
        // The overdrive's end effect is created as a child of the enemy it touches.
        Transform end = near.transform.Find("BeamLaserEndOverdrive(Clone)");
        Assert.True(end.gameObject.activeSelf);
        Host.Run(0.35f);
        Assert.Equal((98, 98), (near.live, far.live));
        Host.Run(0.2f);
        Assert.Equal((96, 96), (near.live, far.live));
        Assert.Equal(5, Ship.GetComponent<PlayerLive>().live);

        // An enemy crossing the beam inside one physics step gets no stay, so no end effect, and
        // leaves it without an error.
        EnemyLive fast = Target(s, new Vector3(-3, 0, 6), 0.5f);
        Scenes.Add<Rigidbody>(fast.gameObject).velocity = new Vector3(75, 0, 0);
        // Console output is captured during the crossing so that the assertion below can check
        // that no exception was logged.
        string log = Captured(() => RunUntil(() => fast.transform.position.x > 3, 1));
        // It entered layer 8 while crossing but took no damage.
        Assert.Equal((8, 100), (fast.gameObject.layer, fast.live));
        Assert.DoesNotContain("Exception", log);

        Host.Run(1);
        // A second later the end effect on the near target has been switched off.
        Assert.False(end.gameObject.activeSelf);
    }

    [Fact]
    public void DronesSpawnFireAndTheirRocketsDestroyEnemyRockets()
    {
        Scenes s = Level(dron: 3);
        // Drone level 3 puts one drone under each of SpawnDron1 and SpawnDron2.
        Assert.True(GameObject.Find("SpawnDron1/Model1Dron(Clone)").activeSelf);
        Assert.True(GameObject.Find("SpawnDron2/Model1Dron(Clone)").activeSelf);
        Host.Frame();
        // With blaster level 0 the ship fires nothing, so the two shots come from the drones, each
        // flying straight at 15 along z.
        GameObject[] shots = Active("Blaster");
        Assert.Equal(2, shots.Length);
        Assert.All(shots, shot => Assert.Equal(new Vector3(0, 0, 15), shot.GetComponent<Rigidbody>().velocity));

        // The drones look for enemy rockets every 3 s.
        Host.Run(2.5f);
        // Taken 14 ahead and moving at the ship at 6; damage 1 means a hit on the ship would leave
        // 4 lives.
        GameObject rocket = EnemyShot(s.EnemyRocketShot, new Vector3(0, 0, 14), 6);
        rocket.GetComponent<EnemyRocket>().damage = 1;
        RunUntil(() => !rocket.activeSelf, 1.5f);
        Assert.False(rocket.activeSelf);
        // Stopped above z 5, well short of the ship at -3.
        Assert.True(rocket.transform.position.z > 5);
        // The drone rocket that hit it is spent where they met.
        Assert.Contains(Pool("Model1DronRocket"), r => !r.activeSelf && r.transform.position.z > 5);
        Assert.Equal(5, Ship.GetComponent<PlayerLive>().live);
        // The barrier belongs to the drone overdrive and stays off at level 3.
        Assert.False(Ship.transform.Find("BarrierDron").gameObject.activeSelf);
    }

    [Fact]
    public void DronOverdriveBarrierClearsEnemyShotsAndRocketsForSevenSeconds()
    {
        Scenes s = Level(dron: 5);
        GameObject barrier = Ship.transform.Find("BarrierDron").gameObject;
        Assert.True(barrier.activeSelf);
        // Drone level 5 starts the overdrive: the barrier is on and the countdown shows 7.
        Assert.Equal("Dron Overdrive 7", Hud.overdriveText.text);
        Host.Run(2.2f);

        // Both shots move toward the ship at 8, so in 1.5 s they would cover 12 units, past the
        // ship at z -3; being inactive above -2 shows they were stopped before reaching it.
        GameObject shot = EnemyShot(s.EnemyBlasterShot, new Vector3(0, 0, 6), 8);
        shot.GetComponent<EnemyBlaster>().damage = 1;
        GameObject rocket = EnemyShot(s.EnemyRocketShot, new Vector3(1, 0, 8), 8);
        rocket.GetComponent<EnemyRocket>().damage = 1;
        Host.Run(1.5f);
        Assert.Equal((false, false), (shot.activeSelf, rocket.activeSelf));
        Assert.True(shot.transform.position.z > -2);
        Assert.True(rocket.transform.position.z > -2);
        Assert.Equal(5, Ship.GetComponent<PlayerLive>().live);

        // About 7.2 s in, the 7 s overdrive is over: the barrier is off and the HUD text is empty.
        Host.Run(3.5f);
        Assert.False(barrier.activeSelf);
        Assert.Equal("", Hud.overdriveText.text);
    }
}
