/*
 * Tests each world's final boss by calling its animation-event methods directly. They then check
 * the shots, beams, sounds, alerts, play area and camera, and also test the boss movers and the
 * menu-independent Animator switches. Boss<T> loads the level and builds the boss. It also fills
 * the shared fields s, ship, boss and alerts, which the helpers and the Anim, ShipAt and Life
 * properties read, so it must run before any of them. Every pooled shot is tagged with its prefab
 * name, so All and At can find it by that name. Time advances in 60 fps frames: Until counts
 * frames and divides by 60.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The final bosses of worlds 1-6 in level World1_1, driven by their animation events, and the boss movers.</summary>
public class FinalBossTests : SceneTest
{
    /// <summary>
    /// The loaded level's scene references, set by Boss; Bomb, Homing, FrontCam and the tests read
    /// the explosion, trail, text and pick-up objects from it.
    /// </summary>
    Scenes s;
    GameObject ship, boss;
    GameObject[] alerts;
    /// <summary>
    /// These look up the component on each access, so they follow the current boss and ship; they
    /// are only usable after Boss has set both fields.
    /// </summary>
    Animator Anim => boss.GetComponent<Animator>();
    Vector3 ShipAt => ship.transform.position;
    PlayerLive Life => ship.GetComponent<PlayerLive>();

    /// <summary>
    /// The level, the ship past its grace on layer 9 (where beams cast), and formation (3 alerts) >
    /// holder > boss (model, bar, Animator, GoFinish, EnemyLive if given a life, T), filled, started.
    /// </summary>
    T Boss<T>(Action<T> fill, int live = 0, int blaster = 0) where T : MonoBehaviour
    {
        // The ship keeps blaster level 0 unless asked; only the shoot-down test passes 1, because
        // there the ship's own blasters must hit the boss.
        s = LoadLevel("Model1", x => x.Model1.GetComponent<PlayerStats>().blasterLvl = blaster);
        // The tests treat the ship as starting with 5 lives after this wait: World 3 still reads 5
        // at 1.4 s, and World 6 reads 4 after one 1-damage beam.
        Host.Run(2.1f);
        ship = GameObject.FindGameObjectWithTag("Player");
        // Layer 9 is the only bit in the beams' EnemyLayer mask (1 << 9 = 512), so without this no
        // beam cast would find the ship.
        ship.layer = 9;
        var formation = new GameObject("WaveFinalBoss");
        // Make("Blink", parent) returns the child, so .transform.parent.gameObject climbs back to
        // Alert0..Alert2; Blinks later reads child 0 as the blinking part.
        alerts = new[] { 0, 1, 2 }.Select(i => Make("Blink", Make("Alert" + i).transform).transform.parent.gameObject).ToArray();
        formation.AddComponent<FormationSpawn>().alert = alerts;
        // The object initializer parents the holder to the formation, so the boss sits two levels
        // below the FormationSpawn that owns the alerts.
        boss = Make("Boss", new GameObject("Holder") { transform = { parent = formation.transform } }.transform);
        boss.transform.position = Vector3.forward * 10;
        Scenes.Model(boss, "Model");
        Scenes.Add<Slider>(Scenes.Child(Scenes.Child(boss, "BarLive"), "Slider"));
        Scenes.Add<Animator>(boss);
        Scenes.Add<GoFinish>(boss);
        // EnemyLive is added only for a positive life; its coinsBoss of 100 is the amount the
        // shoot-down test expects to be added to the player's coins.
        if (live > 0)
        {
            Scenes.Add<EnemyLive>(boss, e => { e.live = live; e.coinsBoss = 100; e.explosionParticle = s.Explosion; e.TextScore = e.TextCoins = s.TextScore; });
        }
        // The attack is added and filled while the boss is still inactive, so every field the fill
        // sets is in place before SetActive(true) and the first Host.Frame.
        T attack = boss.AddComponent<T>();
        fill(attack);
        boss.SetActive(true);
        Host.Frame();
        return attack;
    }

    /// <summary>Spawn points (fields field+id) 2 apart along x at height y, 1 ahead of the boss, facing the ship.</summary>
    Transform[] Points(object attack, string field, float y, params string[] ids)
    {
        return ids.Select((id, i) =>
        {
            // The points are centred on x: with four ids, i = 0..3 gives (i - 1.5) * 2 = -3, -1,
            // 1, 3, and a single id gives 0. The 180° yaw makes each point face -z.
            Transform p = Scenes.Child(boss, field + id, new Vector3((i - (ids.Length - 1) / 2f) * 2, y, -1)).transform;
            p.rotation = Quaternion.Euler(0, 180, 0);
            // The point is written by reflection into the public field named field + id, for
            // example spawnAtackBullet + "2". A misspelt name makes GetField return null, and the
            // call then fails with a NullReferenceException.
            attack.GetType().GetField(field + id).SetValue(attack, p);
            return p;
        }).ToArray();
    }

    /// <summary>
    /// Ids "1".."n": N(4) gives "1", "2", "3", "4", which match the numbered spawn-point fields.
    /// </summary>
    static string[] N(int n) => Enumerable.Range(1, n).Select(i => i.ToString()).ToArray();

    static GameObject Pool(GameObject prefab)
    {
        // The tag is the prefab's name, so FindGameObjectsWithTag finds this prefab's pooled
        // copies, and only them.
        prefab.tag = prefab.name;
        PoolManager.instance.CreatePool(prefab, 1);
        return prefab;
    }

    static GameObject Bullet(string name) => Pool(Scenes.Shot<EnemyBlaster>(name, b => b.damage = 1));

    /// <summary>
    /// A bomb that explodes into secondary EnemyBlasterShot shots at speed 10; the tests read its
    /// damageSecundary after the boss has fired it.
    /// </summary>
    GameObject Bomb(string name) => Pool(Scenes.Shot<BlasterExplodeBoss>(name, b => { b.explosionParticle = s.Explosion; b.blaster = s.EnemyBlasterShot; b.speedBlasterSecundary = 10; }));

    GameObject Homing(string name) => Pool(Scenes.Shot<EnemyHomingRocket>(name, r => { r.damage = 1; r.trail = s.Trail; r.explosion = s.Explosion; }));

    /// <summary>An EnemyBeam, or EnemyBeamBoss6 with its sparkle control, casting at layer 9.</summary>
    static GameObject Beam(string name, int damage, bool boss6 = false)
    {
        GameObject go = Host.Prefab(name), line = Scenes.Child(go, "Line");
        Scenes.Add<LineRenderer>(line);
        // dynamic lets the same tuple assignment set fields on either beam type without a cast.
        dynamic b = go.AddComponent(boss6 ? typeof(EnemyBeamBoss6) : typeof(EnemyBeam));
        (b.damage, b.beam, b.beamStart, b.beamEnd, b.EnemyLayer, b.radiusCast, b.distanceLaser) = (damage, line, Scenes.Child(go, "Start"), Scenes.Child(go, "End"), (LayerMask)(1 << 9), 0.5f, 30f);
        if (boss6)
        {
            // The boss-6 beam also casts from its own root and drives a sparkle particle system
            // whose shape length World 6 checks.
            b.spawnLaser = go.transform;
            GameObject sparkles = Scenes.Child(go, "Sparkles");
            Scenes.Add<ParticleSystem>(sparkles);
            Scenes.Add<beam_control_enemyBoss6>(sparkles);
        }
        return Pool(go);
    }

    /// <summary>Steps frames until done (10 s at most); returns the seconds taken.</summary>
    static float Until(Func<bool> done)
    {
        int frames = 0;
        // The condition is tested before each frame, so an already-true condition returns 0; after
        // 600 frames (10 s) the loop stops and the assert below fails.
        for (; frames < 600 && !done(); frames++)
        {
            Host.Frame();
        }
        Assert.True(done());
        // Frames become seconds at 60 per second: 63 frames give 1.05 s, the top of the World 1
        // beam's accepted range.
        return frames / 60f;
    }

    static GameObject[] All(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Single requires exactly one tagged object within 0.001 of the point, so each new shot must
    /// be the only one of its tag sitting there.
    /// </summary>
    static GameObject At(string tag, Vector3 at) => All(tag).Single(g => Vector3.Distance(g.transform.position, at) < 1e-3f);

    static Vector3 Vel(GameObject g) => g.GetComponent<Rigidbody>().velocity;

    static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 1e-3f, want + " != " + got);

    /// <summary>The shot just fired from the point flies at the speed toward the target (facing it if asked).</summary>
    static GameObject Aimed(string tag, Transform from, Vector3 target, float speed, bool faces = false)
    {
        GameObject shot = At(tag, from.position);
        // The shot's velocity must equal the unit direction from the point to the target times the
        // speed; with faces, its forward must also match that direction.
        Near((target - from.position).normalized * speed, Vel(shot));
        Assert.True(!faces || Vector3.Distance(shot.transform.forward, Vel(shot).normalized) < 1e-3f);
        return shot;
    }

    /// <summary>The alerts show, blink their child three times 0.3 s apart, and hide after 1.8 s.</summary>
    static void Blinks(Action raise, params GameObject[] shown)
    {
        raise();
        var seen = new List<bool[]>();
        // Samples are taken at 0.15, 0.45, …, 1.95 s, halfway between the 0.3 s toggles, so each
        // sample sees a settled state. Seven samples cover the 1.8 s show plus the hidden state
        // after it.
        for (Host.Run(0.15f); seen.Count < 7; Host.Run(0.3f))
        {
            // Each shown alert adds two flags, its own active state and its first child's, so two
            // alerts give four flags per sample.
            seen.Add(shown.SelectMany(a => new[] { a.activeSelf, a.transform.GetChild(0).gameObject.activeSelf }).ToArray());
        }
        var want = new[] { (true, false), (true, true), (true, false), (true, true), (true, false), (true, true), (false, false) };
        // The expected pattern is repeated once per shown alert: the alert is on with its child
        // off, then on, alternating, and finally both are off.
        Assert.Equal(want.Select(w => shown.SelectMany(_ => new[] { w.Item1, w.Item2 }).ToArray()), seen);
    }

    static void Boundary(float x, float z, float y = 45, float at = 12)
    {
        Transform b = UnityEngine.Object.FindObjectOfType<BoundarySize>().transform;
        // Scale and position are compared together; the position is always (0, -5, at), so only x,
        // y, z of the scale and the depth change per boss.
        Assert.Equal((new Vector3(x, y, z), new Vector3(0, -5, at)), (b.localScale, b.position));
    }

    /// <summary>ActiveFrontCam: plane front, camera Animator Front, pick-ups hidden.</summary>
    void FrontCam(Action active)
    {
        // A coin and a bill are taken from the pool in front of the ship before the call, so the
        // call's hiding of pick-ups can be seen.
        GameObject[] pickups = new[] { s.Coin, s.Bill }.Select(p => PoolManager.instance.ReuseObject(p, new Vector3(6, 0, 15), Quaternion.identity).gameObject).ToArray();
        active();
        Transform plane = GameObject.Find("Plane").transform;
        Assert.Equal((false, true), (plane.Find("Top").gameObject.activeSelf, plane.Find("Front").gameObject.activeSelf));
        Assert.True(Camera.main.GetComponent<Animator>().GetBool("Front"));
        Assert.All(pickups, p => Assert.False(p.activeSelf));
    }

    void Switches(params (Action call, string name, bool value)[] calls)
    {
        foreach (var c in calls)
        {
            // Each event is checked right after its own call, so a later switch cannot hide a
            // wrong earlier value.
            c.call();
            Assert.Equal(c.value, Anim.GetBool(c.name));
        }
    }

    /// <summary>RainRockets by name: eight rockets in four waves 0.9 s apart on columns 0, ±0.45 and ±0.8 of xMax 3.2.</summary>
    static void Rain(MonoBehaviour attack, int damage)
    {
        // The coroutine is started by name; only rockets above y = 4 count as rain. The first
        // wave's rocket must appear at once, which separates the rain from rockets fired earlier.
        attack.StartCoroutine("RainRockets");
        Assert.Single(All("EnemyRocket"), r => r.transform.position.y > 4);
        // 2.8 s covers waves at 0, 0.9, 1.8 and 2.7 s.
        Host.Run(2.8f);
        GameObject[] rain = All("EnemyRocket").Where(r => r.transform.position.y > 4).ToArray();
        // Columns are fractions of xMax 3.2: 0.8 × 3.2 = 2.56 and 0.45 × 3.2 = 1.44. The x values
        // are rounded to two places and sorted, so the order of the waves doesn't matter.
        Assert.Equal(new[] { -2.56f, -1.44f, -1.44f, 0, 0, 1.44f, 1.44f, 2.56f }, rain.Select(r => (float)Math.Round(r.transform.position.x, 2)).OrderBy(x => x));
        // Every rain rocket falls straight down at speed 1 and carries the boss's rocket damage.
        Assert.All(rain, r => { Near(new Vector3(0, -1, 0), Vel(r)); Assert.Equal(damage, r.GetComponent<EnemyRocket>().damage); });
    }

    [Fact]
    public void World1BombsTheShipRainsRocketsBeamsAlertsAndTurnsToTheFront()
    {
        var w = Boss<AttackFinalBossWorld1>(b =>
        {
            // An empty id gives one point at x 0, stored in the field spawnAtack.
            Points(b, "spawnAtack", 0, "");
            (b.bullet, b.rocket, b.laser) = (Bomb("Bomb1"), s.EnemyRocketShot, Beam("Beam1", 1));
            (b.speedBlaster, b.damageBlaster, b.speedRocket, b.damageRockect) = (10, 2, 1, 3);
        });
        GameObject bar = boss.transform.Find("BarLive").gameObject;
        Assert.False(bar.activeSelf);
        w.EnabledBarLive();
        Assert.True(bar.activeSelf);
        w.DisabledBarLive();
        Assert.False(bar.activeSelf);

        w.Shoot();
        // The bomb flies at speedBlaster 10, and its damageSecundary is taken from damageBlaster
        // 2.
        Assert.Equal(2, Aimed("Bomb1", w.spawnAtack, ShipAt, 10).GetComponent<BlasterExplodeBoss>().damageSecundary);
        Host.Run(1.3f);
        // 1.3 s later the ship has lost 2 of its 5 lives, and the blaster sound has played once.
        Assert.Equal((3, 1), (Life.live, Sound("SoundBlasterEnemy").playCount));
        w.RocketUp();
        // RocketUp's rocket rises at 15 along +y whatever speedRocket is.
        Near(new Vector3(0, 15, 0), Vel(At("EnemyRocket", w.spawnAtack.position)));
        Rain(w, 3);
        // Five rocket sounds in all, counted across RocketUp and the rain.
        Assert.Equal(5, Sound("SoundRocket").playCount);

        // The beam warms up for 1 s, then hits the ship and ends at it; it is gone after 2.5 s.
        w.Laser();
        // The beam is spawned as a child of the spawn point.
        EnemyBeam beam = w.spawnAtack.GetComponentInChildren<EnemyBeam>();
        // A 1 s warm-up: the first hit lands between 60 and 63 frames after the call.
        Assert.InRange(Until(() => Life.live == 2), 1, 1.05f);
        // The line's second point stops at the hit, short of the full 30-unit cast.
        Assert.Equal(new Vector3(0, 0, -2.5f), beam.beam.GetComponent<LineRenderer>().GetPosition(1));
        Assert.True(beam.beamEnd.activeSelf);
        // 1 s warm-up plus 1.5 s puts the time past the beam's 2.5 s life.
        Host.Run(1.5f);
        Assert.False(beam.gameObject.activeSelf);

        Blinks(w.DiveAlert, alerts[1]);
        Assert.False(alerts[0].activeSelf || alerts[2].activeSelf);
        w.BoundaryBoss();
        // World 1 sets its play area only when BoundaryBoss is called: scale (15, 60, 60) at depth
        // 20.
        Boundary(15, 60, 60, 20);
        FrontCam(w.ActiveFrontCam);
    }

    [Fact]
    public void World2FiresPairsABombHomingRocketsAndFourSweepingBeamsAndAlerts()
    {
        Transform[] lasers = null;
        var w = Boss<AttackFinalBossWorld2>(b =>
        {
            Points(b, "spawnAtackBullet", 1, N(2));
            Points(b, "spawnAtackCircle", 2, "");
            Points(b, "spawnAtackRocket", 3, N(4));
            lasers = Points(b, "spawnAtackLaser", 0, N(4));
            // Each laser point gets a Pivot child and a tween; the check below expects the beam
            // under the pivot and one tween restart.
            Array.ForEach(lasers, l => { Scenes.Child(l.gameObject, "Pivot"); Scenes.Add<DG.Tweening.DOTweenAnimation>(l.gameObject); });
            (b.bulletNormal, b.bulletCircle, b.rocketHomming, b.laser) = (Bullet("Shot2"), Bomb("Bomb2"), Homing("Homing2"), Beam("Beam2", 0));
            (b.speedBlaster, b.damageBlaster) = (8, 2);
        }, live: 50);
        // World 2 has set the play area by its first frame, with the default height 45 at depth
        // 12.
        Boundary(20, 40);

        w.Shoot();
        w.ShootCircle();
        w.Rockect();
        Aimed("Shot2", w.spawnAtackBullet1, ShipAt, 8);
        Aimed("Shot2", w.spawnAtackBullet2, ShipAt, 8);
        // The circle bomb uses speedBlaster 8 and carries damageBlaster 2 as its damageSecundary.
        Assert.Equal(2, Aimed("Bomb2", w.spawnAtackCircle, ShipAt, 8).GetComponent<BlasterExplodeBoss>().damageSecundary);
        // Four homing rockets, each stopping its turn at distance 4.
        Assert.Equal(4, All("Homing2").Count(r => r.GetComponent<EnemyHomingRocket>().distanceStopRotate == 4));
        Assert.Equal((2, 1), (Sound("SoundBlasterEnemy").playCount, Sound("SoundRocket").playCount));

        // Each beam rides its spawn point's pivot, whose tween restarts, for 3.5 s.
        w.Laser();
        // GetChild(0).GetChild(0) walks point > Pivot > beam clone, so each beam must be placed
        // under its own pivot.
        Assert.All(lasers, l => Assert.Equal((1, "Beam2(Clone)"), (l.GetComponent<DG.Tweening.DOTweenAnimation>().restarts, l.GetChild(0).GetChild(0).name)));
        Host.Run(3.4f);
        // The four beams are still there at 3.4 s and gone at 3.6 s, which brackets their 3.5 s
        // life.
        Assert.Equal(4, All("Beam2").Length);
        Host.Run(0.2f);
        Assert.Empty(All("Beam2"));

        Blinks(w.DiveAlert, alerts[1]);
        FrontCam(w.ActiveFrontCam);
    }

    [Fact]
    public void World3FiresPairsXShotsAlternatingRocketsAndALaserThatFollowsTheShip()
    {
        Transform[] pairs = null;
        var w = Boss<AttackFinalBossWorld3>(b =>
        {
            // The eight points are four pairs: the first digit is the pair and the second the gun.
            pairs = Points(b, "spawnAtackBullet", 1, "11", "12", "21", "22", "31", "32", "41", "42");
            Points(b, "spawnAtackX", 2, N(2));
            Points(b, "spawnAtackRocket", 3, N(2));
            Transform laser = Points(b, "spawnAtackLaser", 0, "1")[0];
            // The laser's rest rotation; the test checks that the point is back to exactly this
            // pose after the beam.
            laser.rotation = Quaternion.Euler(180, 0, 180);
            // Following starts off; the boss turns it on only during the beam.
            Scenes.Add<LaserFollowLerp>(laser.gameObject).enabled = false;
            (b.bulletNormal, b.bulletX, b.rocketCircle, b.laser) = (Bullet("Shot3"), Bullet("X3"), Bullet("Rocket3"), Beam("Beam3", 1));
            (b.speedBlaster, b.speedRocket) = (8, 5);
        });
        Boundary(20, 30);

        Array.ForEach(new Action[] { w.Shoot1, w.Shoot2, w.Shoot3, w.Shoot4, w.ShootX }, shoot => shoot());
        Assert.All(pairs, p => Aimed("Shot3", p, ShipAt, 8));
        // The two X shots aim at (0, ±4.3, 0), above and below the centre, not at the ship.
        Aimed("X3", w.spawnAtackX1, new Vector3(0, 4.3f, 0), 8);
        Aimed("X3", w.spawnAtackX2, new Vector3(0, -4.3f, 0), 8);
        // up is 1 and then -1, with 0.05 s between calls; RocketX alternates, so the first call
        // fires upward and the second downward, each at (±1.5, 5·up).
        for (int up = 1; up >= -1; up -= 2, Host.Run(0.05f))
        {
            w.RocketX();
            Aimed("Rocket3", w.spawnAtackRocket1, new Vector3(-1.5f, 5 * up, 0), 5, true);
            Aimed("Rocket3", w.spawnAtackRocket2, new Vector3(1.5f, 5 * up, 0), 5, true);
        }
        Assert.Equal((5, 2), (Sound("SoundBlasterEnemy").playCount, Sound("SoundRocket").playCount));
        Switches((w.OpenMouth, "Mouth", true), (w.CloseMouth, "Mouth", false), (w.AnimRocket, "Shoulder", true),
            (w.AnimRocketFalse, "Shoulder", false), (w.AnimShootX, "Beam", true), (w.AnimShootXFalse, "Beam", false));

        // The ship is off the beam's line; from 1.5 s the spawn point turns to it and the beam hits
        // it; the beam ends at 5 s and the point turns back at 6.5 s.
        ship.transform.position = new Vector3(3, 0, -3);
        Transform spawn = w.spawnAtackLaser1;
        LaserFollowLerp follow = spawn.GetComponent<LaserFollowLerp>();
        w.Laser();
        GameObject beam = spawn.GetChild(0).gameObject;
        Host.Run(1.4f);
        // At 1.4 s the point has not yet turned, and the ship, off the line, is untouched.
        Assert.Equal((false, 5), (follow.enabled, Life.live));
        Assert.True(Quaternion.Euler(180, 0, 180) == spawn.rotation);
        Host.Run(2.6f);
        Assert.True(follow.enabled && Life.live < 5);
        // A dot product above 0.9998 means the point faces the ship within about 1.1°.
        Assert.True(Vector3.Dot(spawn.forward, (ShipAt - spawn.position).normalized) > 0.9998f);
        Host.Run(1.1f);
        // At 5.1 s the beam is off; at 6.6 s follow is off and the rest pose is back.
        Assert.False(beam.activeSelf);
        Host.Run(1.5f);
        Assert.False(follow.enabled);
        Assert.True(Quaternion.Euler(180, 0, 180) == spawn.rotation);

        Blinks(w.DiveAlert, alerts[1]);
        FrontCam(w.ActiveFrontCam);
    }

    [Fact]
    public void World4FiresAnXAroundTheShipCrossingRocketsRainAndTwoAlerts()
    {
        Transform[] guns = null, rockets = null;
        var w = Boss<AttackFinalBossWorld4>(b =>
        {
            guns = Points(b, "spawnAttack_Blaster", 1, N(4));
            rockets = Points(b, "spawnAttack_Rocket", 2, N(2));
            (b.bullet, b.rocketRainDown, b.rocketRainTop, b.rocket) = (Bullet("Shot4"), Bullet("Down4"), Bullet("Top4"), s.EnemyRocketShot);
            (b.speedBlaster, b.speedRocket, b.damageRockect) = (8, 1, 2);
        });
        Boundary(15, 60, 45, 20);

        w.Shootx4();
        for (int i = 0; i < 4; i++)
        {
            // The offsets are (-1, 1), (-1, -1), (1, -1), (1, 1): x is -1 for the first two guns,
            // and y is 1 where i % 3 == 0 (i = 0 and 3).
            Aimed("Shot4", guns[i], ShipAt + new Vector3(i < 2 ? -1 : 1, i % 3 == 0 ? 1 : -1, 0), 8);
        }
        w.Rocket();
        // The crossing rockets move at speedRocket 1: the first toward (2, 5.5), the second toward
        // the opposite corner.
        Aimed("Down4", rockets[0], new Vector3(2, 5.5f, 0), 1);
        Aimed("Top4", rockets[1], new Vector3(-2, -5.5f, 0), 1);
        // The points are turned ±20° so the test can see that RocketUp fires at 15 along each
        // point's own forward.
        rockets[0].rotation = Quaternion.Euler(0, 160, 0);
        rockets[1].rotation = Quaternion.Euler(0, 200, 0);
        w.RocketUp();
        Assert.All(rockets, r => Near(r.forward * 15, Vel(At("EnemyRocket", r.position))));
        Host.Run(0.5f);
        // The rain carries damageRockect 2.
        Rain(w, 2);
        Assert.Equal((1, 5), (Sound("SoundBlasterEnemy").playCount, Sound("SoundRocket").playCount));

        // Both alerts are raised together and blink in step.
        Blinks(() => { w.LateralAlert(); w.TopAlert(); }, alerts[1], alerts[2]);
        Switches((w.TriggerLateralAttack, "tackle", true), (w.TriggerDamageAndRain, "beamrain", true),
            (w.Attack1, "Attack1", true), (w.Attack2, "Attack2", true), (w.Attack3, "Attack3", true));
        FrontCam(w.ActiveFrontCam);
    }

    [Fact]
    public void World5FiresHomingRocketsAimedShotsAlternatingBeamSetsAndARepeatingRing()
    {
        Transform[] points = null;
        var w = Boss<AttackFinalBossWorld5>(b =>
        {
            points = Points(b, "spawnAtackBullet", 1, N(8));
            // Point i is turned 45·i degrees about y, so the ring's eight shots go in eight
            // different directions.
            Array.ForEach(points, pt => pt.rotation = Quaternion.Euler(0, 45 * Array.IndexOf(points, pt), 0));
            (b.bulletNormal, b.rocketHomming, b.laser, b.laser1) = (Bullet("Shot5"), Homing("Homing5"), Beam("Beam5", 0), Beam("Beam5b", 0));
            (b.speedBlaster, b.speedRocketHomming) = (8, 6);
        });
        Boundary(20, 30);

        // Homing rockets leave the odd points, aimed shots the even ones.
        w.HommingRocket();
        w.Shoot();
        for (int i = 0; i < 8; i += 2)
        {
            // Even indices are the points named 1, 3, 5, 7; their rockets take speedRocketHomming
            // 6 and stop turning at distance 4.
            EnemyHomingRocket r = At("Homing5", points[i].position).GetComponent<EnemyHomingRocket>();
            Assert.Equal((6f, 4f), (r.speedRocket, r.distanceStopRotate));
            Aimed("Shot5", points[i + 1], ShipAt, 8);
        }

        // Beams take points 1, 2 (laser) and 5, 6 (laser1), then 3, 4 and 7, 8; all end after 8 s.
        string Parents(string tag) => string.Concat(All(tag).Select(g => g.transform.parent.name.Last()).OrderBy(n => n));
        w.Laser();
        Assert.Equal(("12", "56"), (Parents("Beam5"), Parents("Beam5b")));
        w.Laser();
        Assert.Equal(("1234", "5678"), (Parents("Beam5"), Parents("Beam5b")));

        // The ring: every point fires along its own facing at once, then every 0.5 s until stopped.
        Host.Run(0.1f);
        // The ring fires at once, so one frame later every point has a shot moving along its
        // forward at 8.
        w.InvokeShotCircle();
        Host.Frame();
        Assert.All(points, pt => Near(pt.forward * 8, Vel(At("Shot5", pt.position))));
        // At 1.05 s the ring has fired at 0, 0.5 and 1.0 s; after the stop, no more rings follow.
        Host.Run(1.05f);
        w.StopInvokeShotCircle();
        Host.Run(1);
        Assert.Equal((4, 1), (Sound("SoundBlasterEnemy").playCount, Sound("SoundRocket").playCount));
        // 0.1 + 1.05 + 1 + 6 ≈ 8.15 s after the first Laser, both beam sets are gone.
        Host.Run(6);
        Assert.Empty(All("Beam5").Concat(All("Beam5b")));

        Blinks(w.DiveAlert, alerts[1]);
        Switches((w.ActiveAttack, "Attack", true), (w.ActiveLaser, "Drone_lasser", true), (w.ActiveCircle, "Drone_attack", true), (w.ActiveDamage, "Drone_deploy", true));
        FrontCam(w.ActiveFrontCam);
    }

    [Fact]
    public void World6FiresACrossRocketsToTheEdgesDroneBeamLanesAndTakesTheShipToTheFront()
    {
        Transform[] guns = null, rockets = null, lanes = null;
        Animator[] drones = null;
        var w = Boss<AttackFinalBossWorld6>(b =>
        {
            guns = Points(b, "spawnAtackBullet", 1, N(8));
            rockets = Points(b, "spawnAtackRocket", 2, N(8));
            lanes = Points(b, "spawnAtackLaser", 0, N(3));
            // The six drones are assigned by reflection to dron1..dron6; lane i belongs to drones
            // 2i and 2i+1.
            drones = N(6).Select(i => Scenes.Add<Animator>(Scenes.Child(boss, "Dron" + i), d => b.GetType().GetField("dron" + i).SetValue(b, d))).ToArray();
            (b.bulletNormal, b.rocketSpecialLeft, b.rocketSpecialRight, b.laser) = (Bullet("Shot6"), Bullet("Left6"), Bullet("Right6"), Beam("Beam6", 1, true));
            (b.speedBlaster, b.speedRocket) = (8, 5);
        });
        Boundary(20, 30);

        // Bullets aim around the ship; rockets at the edges x = ±0.9 xMax, facing their flight.
        w.ShootX4();
        w.Rockets();
        int[] aimX = { 0, -2, 2, 0, 1, -1, 0, 0 }, aimY = { 2, 0, 0, 1, 0, 0, -2, -1 }, edgeY = { 4, 5, 2, 1, -1, -2, -5, -4 };
        for (int i = 0; i < 8; i++)
        {
            Aimed("Shot6", guns[i], ShipAt + new Vector3(aimX[i], aimY[i], 0), 8);
            // Indices with i % 4 < 2 (0, 1, 4, 5) go to the left edge; 0.9 × xMax 3.2 = 2.88.
            float x = i % 4 < 2 ? -2.88f : 2.88f;
            Aimed(x < 0 ? "Left6" : "Right6", rockets[i], new Vector3(x, edgeY[i], 0), 5, true);
        }
        Assert.Equal((1, 1), (Sound("SoundBlasterEnemy").playCount, Sound("SoundRocket").playCount));

        // Five beams 1.5 s apart, each 0.1 s after its lane's two drones attack, never the same lane
        // twice running; the boss beam hurts at once and its sparkles take the cast's distance.
        ship.transform.position = new Vector3(6, 0, -3);
        w.StartCoroutine("Laser");
        Host.Run(0.2f);
        var picked = new List<int>();
        for (int k = 0; k < 5; k++, Host.Run(1.5f))
        {
            // The lane is the one whose two drones both have Attack set; Single fails if no lane
            // or more than one lane qualifies.
            int lane = Enumerable.Range(0, 3).Single(i => drones[2 * i].GetBool("Attack") && drones[2 * i + 1].GetBool("Attack"));
            picked.Add(lane);
            // Clearing every trigger makes the next iteration see only the next beam's drones.
            Array.ForEach(drones, d => d.ResetTrigger("Attack"));
            EnemyBeamBoss6 beam = lanes[lane].GetComponentInChildren<EnemyBeamBoss6>();
            Assert.NotNull(beam);
            if (k == 0)
            {
                ship.transform.position = new Vector3(lanes[lane].position.x, 0, -3);
                // The boss-6 beam hurts within 0.01–0.05 s of the ship entering its lane, with no
                // warm-up; the life goes from 5 to 4.
                Assert.InRange(Until(() => Life.live == 4), 0.01f, 0.05f);
                // The sparkles' shape length is set to the cast's hit distance, 11.
                Assert.Equal(11f, beam.GetComponentInChildren<ParticleSystem>().shape.length, 3);
                // The ship moves back off the lanes, so the life stays at 4 through the later
                // beams.
                ship.transform.position = new Vector3(6, 0, -3);
            }
        }
        // Each pick is zipped with the one before it; no lane may come twice running.
        Assert.All(picked.Skip(1).Zip(picked), pair => Assert.NotEqual(pair.First, pair.Second));
        Host.Run(0.5f);
        Assert.All(lanes, l => Assert.Null(l.GetComponentInChildren<EnemyBeamBoss6>()));
        Assert.Equal(4, Life.live);

        Switches((w.OpenEye, "Open", true), (w.CloseEye, "Open", false));
        Blinks(w.DiveAlert, alerts[1]);
        // The front view takes the ship from the arrows and glides it to the origin in 0.5 s.
        ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Keys.Add(KeyCode.RightArrow);
        // The right arrow is held while the front view starts, so the check shows the ship
        // ignoring input.
        FrontCam(w.ActiveFrontCam);
        Assert.False(ship.GetComponent<PlayerMovement>().enabled);
        Host.Run(0.25f);
        // At 0.25 s the ship is halfway from (6, 0, -3) to the origin, so the glide is linear over
        // 0.5 s.
        Near(new Vector3(3, 0, -1.5f), ShipAt);
        Host.Run(0.5f);
        // The glide ends exactly at the origin, with the yaw reset as well.
        Assert.True(ShipAt == Vector3.zero && ship.transform.rotation == Quaternion.identity);
    }

    [Fact]
    public void ABossTheShipShootsDownShowsItsPhasesAndFinishesTheLevel()
    {
        var w = Boss<AttackFinalBossWorld2>(b =>
        {
            GameObject core = Scenes.Child(boss, "Core");
            // The core is on layer 14 with a 2-unit box; hits on it must take life from the
            // EnemyLive on its parent, the boss.
            core.layer = 14;
            Scenes.Box(core, 2, 2, 2);
        }, live: 6, blaster: 1);
        EnemyLive life = boss.GetComponent<EnemyLive>();
        Slider bar = boss.GetComponentInChildren<Slider>();
        // The coins before the kill; the boss adds its coinsBoss of 100 when it dies.
        float coins = DataGame.instance.CoinsPlayer;

        // The ship's blasters hit the boss-layer core, whose parent holds the life.
        Until(() => life.live == 4);
        w.CheckLive();
        // At 4 of 6 lives, CheckLive opens the shield but does not yet set live66; the slider's
        // maximum is the starting life.
        Assert.Equal((true, false, 6f, 4f), (Anim.GetBool("open_shield"), Anim.GetBool("live66"), bar.maxValue, bar.value));
        Switches((w.CloseShield, "open_shield", false));
        Until(() => life.live == 3);
        w.CheckLive();
        // At 3 of 6 lives, the shield opens again and live66 is set; live33 waits until the life
        // drops further.
        Assert.Equal((true, true, false), (Anim.GetBool("open_shield"), Anim.GetBool("live66"), Anim.GetBool("live33")));
        Until(() => life.live == 1);
        w.CheckLive();
        Assert.True(Anim.GetBool("live33"));

        GameObject finish = GameObject.Find("Canvas").transform.Find("Finish").gameObject;
        Assert.False(finish.activeSelf);
        // At zero life the boss object goes inactive, and the level's Finish panel then shows.
        Until(() => !boss.activeSelf);
        Assert.True(finish.activeSelf);
        Assert.Equal(coins + 100, DataGame.instance.CoinsPlayer);
    }

    [Fact]
    public void BossMoversAndTheAnimatorSwitchesDoWhatTheySay()
    {
        // Each mover gets an Animator before its behaviour is added and is activated only once set
        // up.
        GameObject Mover<T>(Vector3 at, Action<T> set = null) where T : MonoBehaviour
        {
            GameObject go = Make(typeof(T).Name);
            go.transform.position = at;
            Scenes.Add<Animator>(go);
            Scenes.Add(go, set);
            go.SetActive(true);
            return go;
        }
        // The only Player-tagged object, which LookAtPlayer turns toward.
        GameObject player = new GameObject("Ship") { tag = "Player", transform = { position = new Vector3(3, 4, 1) } };
        // Stored in the boss field so that Anim and Switches read this object's Animator.
        boss = Mover<BossA6Animator>(Vector3.zero);
        GameObject m12 = Mover<BossMovement12>(new Vector3(0, 0, 10), m => (m.speed, m.target1, m.target2) = (2, new Vector3(2, 0, 10), new Vector3(-2, 0, 10)));
        var sway = new Vector3(1, 0, 8);
        // BossMovement13 first moves from z 12 to target1 at initialSpeed 4, then sways about
        // startPos.
        GameObject m13 = Mover<BossMovement13>(new Vector3(0, 0, 12), m => (m.initialSpeed, m.target1, m.startPos, m.delta, m.speed) = (4, new Vector3(0, 0, 8), sway, 1.5f, 2));
        GameObject look = Mover<LookAtPlayer>(new Vector3(0, 0, 5));
        Host.Frame();

        var a6 = boss.GetComponent<BossA6Animator>();
        Switches((a6.CoreTrue, "IddleCore", true), (a6.CoreFalse, "IddleCore", false), (a6.ArmsTrue, "IddleArms", true),
            (a6.ArmsFalse, "IddleArms", false), (a6.DroneTrue, "IddleDrone", true), (a6.DroneFalse, "IddleDrone", false));
        // The looker turns about the vertical only, toward the ship's x and z.
        Near(new Vector3(0.6f, 0, -0.8f), look.transform.forward);
        player.transform.position = new Vector3(-3, 2, 9);
        Host.Frame();
        Near(new Vector3(-0.6f, 0, 0.8f), look.transform.forward);

        Host.Run(1.5f);
        // Both movers cover their distance in about 1 s (2 units at speed 2, and 4 units at speed
        // 4), so by 1.5 s they are stopped at their targets.
        Near(new Vector3(2, 0, 10), m12.transform.position);
        Near(new Vector3(0, 0, 8), m13.transform.position);
        // After 2 s the second mover sways ±delta along x around its start.
        Host.Run(1.5f);
        // The sway is x = 1.5 · sin(2t) about startPos: delta gives the amplitude and speed the
        // rate.
        Near(sway + new Vector3(1.5f * Mathf.Sin(Time.time * 2), 0, 0), m13.transform.position);
        // After 8 s the first heads for target2, and 8 s later back.
        Host.Run(7.5f);
        // At about 10.5 s m12 has left at 8 s and has covered the 4 units to target2 at speed 2.
        Near(new Vector3(-2, 0, 10), m12.transform.position);
        Host.Run(8);
        Near(new Vector3(2, 0, 10), m12.transform.position);
    }
}
