/*
 * Drives level World1_1 to check enemy waves and every enemy attack. Arm loads the level with the
 * ship unable to fire, puts the ship on layer 10 and pools one of each shot prefab. Fill then sets
 * a shooter's or shot's fields by name from a Kit, and Shooter builds an enemy with three spawn
 * points and one attack script. The tests step the host at 60 frames a second, watch pooled shots
 * appear or disappear through their tags, and compare sorted text labels of time, spawn point and
 * heading, or lives lost and bursts made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyWavesTests : SceneTest
{
    /// <summary>Pooled shots (damage 0: the firing script sets it) and the speed Fill gives.</summary>
    class Kit
    {
        public GameObject Blaster, Rocket, Homing, Beam, Blast, Trail;
        public float Speed;
    }

    /// <summary>Level World1_1 with a ship that does not shoot back.</summary>
    static Scenes Unarmed() => LoadLevel("Model1", s => s.Model1.GetComponent<PlayerStats>().blasterLvl = 0);

    /// <summary>The level with the ship on layer 10, the one the beam looks for, and the shots pooled.</summary>
    static Kit Arm(float speed)
    {
        Scenes level = Unarmed();
        // The beam prefab's mask below is 1 << 10, so the ship must sit on layer 10 for beams to
        // find it.
        GameObject.FindGameObjectWithTag("Player").layer = 10;
        var k = new Kit { Speed = speed, Trail = level.Trail, Blast = Host.Prefab("Blast"), Blaster = Scenes.Shot<EnemyBlaster>("Bolt"), Beam = Host.Prefab("Ray") };
        k.Rocket = Scenes.Shot<EnemyRocket>("Missile", r => { r.trail = k.Trail; r.explosion = k.Blast; });
        k.Homing = Scenes.Shot<EnemyHomingRocket>("Seeker", r => { r.trail = k.Trail; r.explosion = k.Blast; });
        GameObject line = Scenes.Child(k.Beam, "Line");
        Scenes.Add<LineRenderer>(line);
        Scenes.Add<EnemyBeam>(k.Beam, b => { b.beam = line; b.beamStart = Scenes.Child(k.Beam, "Start"); b.beamEnd = Scenes.Child(k.Beam, "End"); b.EnemyLayer = 1 << 10; b.radiusCast = 0.3f; b.distanceLaser = 20; });
        // The tags decide what the helpers see: Shots() gathers "EnemyAttack" and "EnemyRocket",
        // and bursts are counted through "Blast"; each pool starts with one instance.
        foreach (GameObject p in new[] { k.Blast, k.Blaster, k.Rocket, k.Homing, k.Beam })
        {
            p.tag = p == k.Blast ? "Blast" : p == k.Rocket || p == k.Homing ? "EnemyRocket" : "EnemyAttack";
            PoolManager.instance.CreatePool(p, 1);
        }
        return k;
    }

    /// <summary>Sets the inspector fields of a shooter, an attack pattern or a shot by their names.</summary>
    static void Fill(object o, Kit k)
    {
        // Only public fields whose names match are set; other fields keep their defaults, except
        // that any name starting with "speed" gets Kit.Speed.
        foreach (FieldInfo f in o.GetType().GetFields())
        {
            object v = f.Name switch
            {
                "blasterEnemy" or "blaster" => o is BulletRainx4Down or BulletRainX4Top ? k.Rocket : k.Blaster,
                "rocketEnemy" or "rocket" => k.Rocket,
                "rocketHommingEnemy" or "rocketHomming" => k.Homing,
                "beamEnemy" => k.Beam,
                "explosion" or "explosionParticle" => k.Blast,
                "trail" => k.Trail,
                "damage" or "damageSecundary" => 2,
                "delayAttack" or "delayBlaster" or "delayRocket" => 0.5,
                "timeRepeatingAttack" or "timeRepeatingBlaster" or "timeRepeatingRocket" => 2,
                "timeDisableBeam" => 1.5,
                "distanceStopRotate" => 1,
                _ => f.Name.StartsWith("speed") ? k.Speed : null
            };
            if (v != null)
            {
                // Convert.ChangeType fits each number to the field, so 0.5 becomes a float delay
                // and 2 becomes an int damage; GameObjects are assigned as they are.
                f.SetValue(o, v is GameObject ? v : Convert.ChangeType(v, f.FieldType));
            }
        }
    }

    /// <summary>
    /// An enemy with SpawnAttack (yaw 160), SpawnAttack1 (x -1, yaw 170) and SpawnAttack2 (x +1,
    /// yaw 190), armed with "EnemyAttack.Pattern", "EnemyAttack2.Pattern" or a shooter class.
    /// </summary>
    static GameObject Shooter(string shooter, Kit k, Vector3 at, bool tagged)
    {
        GameObject enemy = Make("Shooter");
        enemy.tag = tagged ? "Enemy" : "Untagged";
        enemy.transform.position = at;
        foreach (var (name, x, yaw) in new[] { ("", 0, 160), ("1", -1, 170), ("2", 1, 190) })
        {
            GameObject spawn = Make("SpawnAttack" + name, enemy.transform);
            spawn.transform.localPosition = new Vector3(x, 0, -1);
            spawn.transform.localRotation = Quaternion.Euler(0, yaw, 0);
            spawn.SetActive(true);
        }
        // "EnemyAttack.BeamOne" splits into the component type "EnemyAttack" and the pattern
        // "BeamOne"; a name with no dot leaves one part, which suits shooters that have no
        // PrimaryAttack field.
        string[] part = shooter.Split('.');
        Component c = enemy.AddComponent(typeof(EnemyAttack).Assembly.GetType(part[0]));
        FieldInfo primary = c.GetType().GetField("PrimaryAttack");
        if (primary == null)
        {
            Fill(c, k);
        }
        else
        {
            // The pattern factory gets its Type enum parsed from the pattern name, and the pattern
            // object held in the field of that same name is filled before the factory goes on the
            // component.
            object factory = Activator.CreateInstance(primary.FieldType);
            FieldInfo type = primary.FieldType.GetField("Type");
            type.SetValue(factory, Enum.Parse(type.FieldType, part[1]));
            Fill(primary.FieldType.GetField(part[1]).GetValue(factory), k);
            primary.SetValue(c, factory);
        }
        // The AudioSource lets the pattern test count how often a volley plays a sound.
        enemy.AddComponent<AudioSource>();
        enemy.SetActive(true);
        return enemy;
    }

    static GameObject[] Shots() => GameObject.FindGameObjectsWithTag("EnemyAttack").Concat(GameObject.FindGameObjectsWithTag("EnemyRocket")).ToArray();

    /// <summary>
    /// Each pool is a child of PoolManager named after its prefab plus " pool", and its children
    /// are the pooled instances.
    /// </summary>
    static Transform[] Pool(string prefab) => GameObject.Find("/PoolManager/" + prefab + " pool").transform.Cast<Transform>().ToArray();

    static PlayerLive Ship() => GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerLive>();

    static GameObject Fire(GameObject prefab, Vector3 at, Vector3 velocity)
    {
        // The pooled shot is placed facing along its velocity, so Heading agrees whichever it
        // reads.
        GameObject shot = PoolManager.instance.ReuseObject(prefab, at, Quaternion.LookRotation(velocity)).gameObject;
        shot.GetComponent<Rigidbody>().velocity = velocity;
        return shot;
    }

    /// <summary>A shot's velocity, or its facing while it has none (beams, homing rockets before their first step).</summary>
    static Vector3 Heading(GameObject shot)
    {
        Rigidbody body = shot.GetComponent<Rigidbody>();
        return body != null && body.velocity != Vector3.zero ? body.velocity : shot.transform.forward;
    }

    /// <summary>
    /// A homing rocket reports its speedRocket field; beams have no velocity, so their forward
    /// vector gives a speed of 1.
    /// </summary>
    static float Speed(GameObject shot) => shot.GetComponent<EnemyHomingRocket>()?.speedRocket ?? Heading(shot).magnitude;

    /// <summary>
    /// Returns the angle of (b, a) measured from b toward a, in whole degrees from 0 to 359; with
    /// (x, z), forward (0, 0, -1) gives atan2(0, -1) = 180, and (-0.5, -0.866) gives -150, wrapped
    /// to 210.
    /// </summary>
    static int Angle(float a, float b) => ((int)Math.Round(Math.Atan2(a, b) * 180 / Math.PI) + 360) % 360;

    static int Damage(GameObject shot)
    {
        // Takes the first script that has a public field named damage, which must hold an int for
        // the cast.
        MonoBehaviour m = shot.GetComponents<MonoBehaviour>().First(c => c.GetType().GetField("damage") != null);
        return (int)m.GetType().GetField("damage").GetValue(m);
    }

    [Fact]
    public void FormationsSpawnTheirPooledEnemiesOnTimeWhileAlertsBlink()
    {
        Scenes level = Unarmed();
        var swap = level.WaveBoss.GetComponent<DisableTerrain>();
        GameObject[] alerts = new GameObject[4];
        for (int i = 0; i < alerts.Length; i++)
        {
            alerts[i] = Make("Alert" + i);
            new GameObject("Sign").transform.SetParent(alerts[i].transform);
        }
        var alerter = new GameObject("Alerts").AddComponent<AlertSpawn>();

        // Wave1 spawns at 1 s and the boss wave at 2.5 s; two regular alerts start after 0.5 s and
        // two boss alerts after 2 s.
        level.Wave1.Spawn(1);
        level.WaveBoss.Spawn(2.5f);
        alerter.LaunchAlert(alerts.Take(2).ToArray(), 0.5f);
        alerter.LaunchAlertBoss(alerts.Skip(2).ToArray(), 2);

        // Every 0.3 s from 0.35 s, between the toggles: two alerts (- hidden, 1 sign on, 0 sign
        // off), first boss alert, boss terrain boundary in place, active Enemy1 and Boss1.
        var trace = new List<string>();
        for (int i = 0; i < 9; i++)
        {
            Host.Run(i == 0 ? 0.35f : 0.3f);
            trace.Add(string.Concat(alerts.Take(2).Select(a => !a.activeSelf ? "-" : a.transform.GetChild(0).gameObject.activeSelf ? "1" : "0"))
                + (alerts[2].activeSelf ? "B" : "-") + (swap.boundaryTerrainBoss.activeSelf && !swap.boundaryTerrain.activeSelf ? "T" : "-")
                + Pool("Enemy1").Count(t => t.gameObject.activeSelf) + Pool("Boss1").Count(t => t.gameObject.activeSelf));
        }
        // Read as: the regular alerts show by 0.65 s with their signs blinking each sample until
        // hidden by 2.45 s; the boss boundary is in by 0.65 s, three Enemy1 by 1.25 s, the boss
        // alert by 2.15 s and Boss1 by 2.75 s.
        Assert.Equal("----00 11-T00 00-T00 11-T30 00-T30 11-T30 00BT30 --BT30 --BT31", string.Join(" ", trace));
        // Only the first boss alert is ever shown.
        Assert.False(alerts[3].activeSelf);

        // The formation places Enemy1 three units apart at z 12, all facing -z (180), with the
        // boss two units further back.
        Assert.Equal(new[] { new Vector3(-3, 0, 12), new Vector3(0, 0, 12), new Vector3(3, 0, 12) }, Pool("Enemy1").Select(t => t.position));
        Assert.All(Pool("Enemy1"), t => Assert.Equal(180, Angle(t.forward.x, t.forward.z)));
        Assert.Equal(new Vector3(0, 0, 14), Pool("Boss1")[0].position);
    }

    /// <summary>
    /// Shots noted "time:spawn@yaw" (time after the first shot; SpawnAttack "", SpawnAttack1 "1",
    /// SpawnAttack2 "2"; P: aimed at the ship), each volley again 2 s later. Factory shooters get a
    /// silent untagged twin and play their AudioSource with each volley.
    /// </summary>
    [Theory]
    [InlineData("EnemyAttack.BlasterOneDown", "0:@180")]
    [InlineData("EnemyAttack.Blaster1ShipLookAt", "0:@180")]
    [InlineData("EnemyAttack.Blaster1LookAt", "0:@P")]
    [InlineData("EnemyAttack.Blaster3Cone", "0:@150 0:@160 0:@170")]
    [InlineData("EnemyAttack.RocketOne", "0:@160")]
    [InlineData("EnemyAttack.Rocket1Homing", "0:@160")]
    [InlineData("EnemyAttack.BeamOne", "0:@160")]
    [InlineData("EnemyAttack.BlasterConeBurst", "0:@160 0.35:@145 0.35:@160 0.35:@175 0.7:@130 0.7:@145 0.7:@175 0.7:@190")]
    [InlineData("EnemyAttack.test", "0:@160")]
    [InlineData("EnemyAttack2.Attack2Blaster2Down", "0:1@180 0:2@180")]
    [InlineData("EnemyAttack2.Attack2Blaster2Forward", "0:1@170 0:2@190")]
    [InlineData("EnemyAttack2.Rocket2Forward", "0:1@170 0:2@190")]
    [InlineData("EnemyAttack2.Rocket2Down", "0:1@180 0:2@180")]
    [InlineData("EnemyAttack2.Rocket2Homing", "0:1@170 0:2@190")]
    [InlineData("EnemyAttack2.BeamDouble", "0:1@170 0:2@190")]
    [InlineData("EnemyAttack1Blaster", "0:@180")]
    [InlineData("EnemyAttack1BlasterLookAt", "0:@180")]
    [InlineData("EnemyAttackBlaster3Cone", "0:@150 0:@160 0:@170")]
    [InlineData("EnemyAttackRocket1Normal", "0:@160")]
    public void EveryShooterFiresItsPatternOnItsDelayAndPeriodUntilDisabled(string shooter, string volley)
    {
        // Arm(2) gives every shot speed 2, and Fill gives damage 2, a 0.5 s delay and a 2 s
        // period.
        Kit k = Arm(2);
        bool factory = shooter.Contains('.');
        float start = Time.time;
        GameObject enemy = Shooter(shooter, k, new Vector3(2, 0, 10), true);
        if (factory)
        {
            // A shot from the untagged twin would match none of the enemy's spawn points and be
            // labelled "?", so the exact comparison below shows the twin fires nothing.
            Shooter(shooter, k, new Vector3(-4, 0, 10), false);
        }
        // "P" in a label stands for the yaw from SpawnAttack to the ship, computed here before
        // anything moves.
        Vector3 aim = GameObject.FindGameObjectWithTag("Player").transform.position - enemy.transform.Find("SpawnAttack").position;

        var fired = new List<string>();
        float first = -1;
        var seen = new HashSet<GameObject>();
        // Each frame records shots that are active now but were not in the previous frame; the
        // time is measured from the first shot and rounded to 0.05 s, and the spawn name drops the
        // 11 characters of "SpawnAttack", leaving "", "1" or "2".
        void Watch(float seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                Host.Frame();
                GameObject[] now = Shots();
                foreach (GameObject shot in now.Except(seen))
                {
                    first = first < 0 ? Time.time : first;
                    Transform spawn = enemy.transform.Cast<Transform>().FirstOrDefault(c => (c.position - shot.transform.position).magnitude < 0.01f);
                    Vector3 h = Heading(shot);
                    fired.Add(Math.Round((Time.time - first) * 20) / 20 + ":" + (spawn == null ? "?" : spawn.name.Substring(11)) + "@" + Angle(h.x, h.z));
                    Assert.Equal(2, Damage(shot));
                    Assert.Equal(shot.GetComponent<EnemyBeam>() ? 1 : 2, Speed(shot), 3);
                }
                // The seen set is rebuilt from this frame's shots, so a pooled shot that went
                // inactive and is reused later counts as a new shot.
                seen = new HashSet<GameObject>(now);
            }
        }

        Watch(3.4f);
        // The first volley comes after the 0.5 s delayAttack, within three frames.
        Assert.InRange(first - start, 0.5f, 0.55f);
        string[] labels = volley.Replace("P", Angle(aim.x, aim.z).ToString()).Split(' ');
        // 3.4 s of watching covers two volleys 2 s apart, so each label is expected again with 2
        // added; "0.35:@145" also yields "2.35:@145". Ordinal sorting ignores the order of shots
        // within a frame.
        var expected = labels.Concat(labels.Select(l => (double.Parse(l.Split(':')[0]) + 2) + ":" + l.Split(':')[1]));
        Assert.Equal(expected.OrderBy(l => l, StringComparer.Ordinal), fired.OrderBy(l => l, StringComparer.Ordinal));
        // BeamOne and BeamDouble switch off after timeDisableBeam (1.5 s), before the next volley.
        Assert.Equal(shooter.EndsWith("BeamOne") || shooter.EndsWith("BeamDouble") ? labels.Length : 2 * labels.Length, Shots().Length);
        // Only the factory shooters play a sound, once for each of the two volleys.
        Assert.Equal(factory ? 2 : 0, enemy.GetComponent<AudioSource>().playCount);

        int count = fired.Count;
        // Once the enemy is disabled, 2.5 s, longer than one period, passes without any new shot.
        enemy.SetActive(false);
        Watch(2.5f);
        Assert.Equal(count, fired.Count);
    }

    /// <summary>
    /// A shot fired at the ship past its grace period (a homing one from aside, so it must steer);
    /// secondaries noted "dx@angle" (x offset from the burst, direction in the x-y plane). Shots
    /// that react to the Plane are then fired at one.
    /// </summary>
    [Theory]
    [InlineData("EnemyBlaster", 2, "", 0)]
    [InlineData("EnemyRocket", 2, "", 0)]
    [InlineData("EnemyHomingRocket", 2, "", 0)]
    [InlineData("EnemyBlasterBoss", 2, "", 0)]
    [InlineData("ExplodeX", 2, "0@45 0@135 0@225 0@315", 2)]
    [InlineData("ExplodeXRocket", 1, "0@90 0@270", 0)]
    [InlineData("ExplodeRocket1Left", 1, "0@0", 0)]
    [InlineData("ExplodeRocket1Right", 1, "0@180", 0)]
    [InlineData("BulletRainx4Down", 2, "-1@270 -0.3@270 0.3@270 1@270", 2)]
    [InlineData("BulletRainX4Top", 2, "-1@90 -0.3@90 0.3@90 1@90", 2)]
    [InlineData("BlasterExplodeBoss", 2, "0@0 0@45 0@90 0@135 0@180 0@225 0@270 0@315", 2)]
    public void AShotHurtsTheShipItReachesAndBurstingShotsBurstThereAndOnThePlane(string type, int damage, string burst, int burstDamage)
    {
        // Speed 6 matches the velocity of each fired shot; the 2.05 s run outlasts the ship's 2 s
        // grace after the level loads.
        Kit k = Arm(6);
        PlayerLive player = Ship();
        GameObject prefab = Host.Prefab(type);
        prefab.tag = "EnemyAttack";
        Scenes.Add<Rigidbody>(prefab);
        Scenes.Box(prefab, 0.3f, 0.3f, 0.6f);
        Fill(prefab.AddComponent(typeof(EnemyAttack).Assembly.GetType(type)), k);
        PoolManager.instance.CreatePool(prefab, 1);
        // Bursting shots react to objects tagged "Plane"; this box sits at x 5, away from the
        // ship's lane.
        var plane = new GameObject("Ground") { tag = "Plane" };
        plane.transform.position = new Vector3(5, 0, 0);
        Scenes.Box(plane, 2, 2, 0.4f);
        Host.Run(2.05f);

        int blasts = 0;
        // Each hit fires a pooled shot down -z and waits up to 1.5 s for it to go inactive. The
        // ship must have lost exactly damage of its 5 lives, and one more "Blast" must exist when
        // the shot explodes.
        void Hit(Vector3 from, bool explodes)
        {
            GameObject shot = Fire(prefab, from, new Vector3(0, 0, -6));
            for (int i = 0; i < 90 && shot.activeSelf; i++)
            {
                Host.Frame();
            }
            Assert.False(shot.activeSelf);
            Assert.Equal(5 - damage, player.live);
            Assert.Equal(blasts += explodes ? 1 : 0, GameObject.FindGameObjectsWithTag("Blast").Length);
            Vector3 at = shot.transform.position;
            // Secondaries are the shots within 1.5 units of where the fired shot ended, each
            // labelled by x offset and by its heading's angle measured from +x toward +y.
            GameObject[] made = Shots().Where(s => (s.transform.position - at).magnitude < 1.5f).ToArray();
            // Adding 0.0 turns a rounded -0 into 0, so a centred secondary prints "0" rather than
            // "-0".
            Assert.Equal(burst, string.Join(" ", made.Select(s => (dx: s.transform.position.x - at.x, angle: Angle(Heading(s).y, Heading(s).x)))
                .OrderBy(p => p.angle).ThenBy(p => p.dx).Select(p => Math.Round(p.dx, 1) + 0.0 + "@" + p.angle)));
            // Every secondary appears 0.7 further along z than the burst point.
            Assert.All(made, s => Assert.Equal(at.z + 0.7f, s.transform.position.z, 3));
            Assert.All(made, s => Assert.Equal(burstDamage, Damage(s)));
            Assert.All(made, s => Assert.Equal(type == "ExplodeXRocket" ? 5 : 6, Speed(s), 3));
        }

        // The homing rocket starts 2 units to the side, so it can only reach the ship by steering;
        // the two blasters hit without exploding.
        Hit(new Vector3(type == "EnemyHomingRocket" ? 2 : 0, 0, 1), type != "EnemyBlaster" && type != "EnemyBlasterBoss");
        if (type is "EnemyRocket" or "EnemyHomingRocket")
        {
            // A rocket's smoke trail is left at the scene root when the rocket is pooled, and it
            // is gone within 1.05 s.
            GameObject trail = GameObject.Find("/Enemy_rocket_smoke_trail(Clone)");
            Assert.NotNull(trail);
            Host.Run(1.05f);
            Assert.False(trail);
        }
        else if (type != "EnemyBlaster")
        {
            Host.Run(1);
            // Fired from (5, 0, 3), the shot meets the Plane box; lives still equal 5 - damage, so
            // it bursts there without hurting the ship again.
            Hit(new Vector3(5, 0, 3), true);
        }
    }

    [Fact]
    public void ABeamHurtsTheShipItTouchesAfterItsWarmUpUntilItSwitchesOff()
    {
        Kit k = Arm(2);
        GameObject enemy = Shooter("EnemyAttack.BeamOne", k, new Vector3(0, 0, 6), true);
        // Pointing SpawnAttack to yaw 180 aims the beam straight down -z, and the 10 s period
        // keeps a second volley out of this test.
        enemy.transform.Find("SpawnAttack").rotation = Quaternion.Euler(0, 180, 0);
        BeamOne attack = enemy.GetComponent<EnemyAttack>().PrimaryAttack.BeamOne;
        attack.delayAttack = 1.5f;
        attack.timeRepeatingAttack = 10;
        attack.timeDisableBeam = 2.4f;
        PlayerLive player = Ship();

        // On at 1.5 s; hurts from 2.5 s, once the ship's 2 s grace is over.
        Host.Run(2.45f);
        GameObject beam = enemy.transform.Find("SpawnAttack/Ray(Clone)").gameObject;
        Assert.True(beam.activeSelf);
        Assert.Equal(5, player.live);
        // After the 2.45 s run the first hit comes within nine frames and costs the beam's damage
        // of 2.
        for (int i = 0; i < 9 && player.live == 5; i++)
        {
            Host.Frame();
        }
        Assert.Equal(3, player.live);
        Assert.Equal(new Vector3(0, 0, -2.5f), beam.transform.Find("Line").GetComponent<LineRenderer>().GetPosition(1));
        // The beam could hurt every 0.5 s, but the ship is untouchable for 1 s after each hit.
        Host.Run(0.85f);
        Assert.Equal(3, player.live);
        Host.Run(0.25f);
        Assert.Equal(1, player.live);
        // The beam came on at 1.5 s and lasts timeDisableBeam of 2.4 s, so it is off by 3.9 s;
        // more than 4.5 s have passed by here.
        Host.Run(1);
        Assert.False(beam.activeSelf);
        Assert.Equal(1, player.live);
    }

    [Fact]
    public void TheBoundaryMarksEnemiesComingInAndPoolsWhatLeavesButThePlayerAndLayer14()
    {
        // Arm(10) gives the rockets speed 10, and the run outlasts the ship's grace period.
        Kit k = Arm(10);
        Host.Run(2.05f);
        var bodies = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            bodies[i] = Make("Enemy" + i);
            bodies[i].tag = "Enemy";
            // Enemy0 stays on layer 0 and Enemy1 on layer 14; both start at z 21 and move down at
            // 20 units a second.
            bodies[i].layer = 14 * i;
            bodies[i].transform.position = new Vector3(6 * i - 3, 0, 21);
            Scenes.Add<Rigidbody>(bodies[i]).velocity = new Vector3(0, 0, -20);
            Scenes.Box(bodies[i], 1, 1, 1);
            bodies[i].SetActive(true);
        }
        // Both rockets fly away from the ship toward +z; the rocket reaches z 22 after 0.5 s.
        GameObject rocket = Fire(k.Rocket, new Vector3(0, 0, 17), new Vector3(0, 0, 10));
        // A homing rocket told to stop steering from further than the ship keeps its heading.
        GameObject seeker = Fire(k.Homing, new Vector3(5, 0, 17), new Vector3(0, 0, 10));
        seeker.GetComponent<EnemyHomingRocket>().speedRocket = 10;
        seeker.GetComponent<EnemyHomingRocket>().distanceStopRotate = 30;
        GameObject ship = GameObject.FindGameObjectWithTag("Player");
        // At z -8 the ship is further than the seeker's distanceStopRotate of 30 only when
        // measured from beyond z 22, so this placement sits within the seeker's path of 30 units.
        ship.transform.position = new Vector3(0, 0, -8);

        Host.Run(0.5f);
        // Crossing the boundary moves the layer-0 enemy to layer 8 while the layer-14 one keeps
        // its layer; both rockets are pooled and have left their trails behind.
        Assert.Equal(new[] { 8, 14 }, bodies.Select(b => b.layer));
        Assert.All(new[] { rocket, seeker }, r => Assert.False(r.activeSelf || r.transform.Find("Enemy_rocket_smoke_trail(Clone)")));
        Assert.Equal(5, seeker.transform.position.x);
        GameObject trail = GameObject.Find("/Enemy_rocket_smoke_trail(Clone)");
        Assert.NotNull(trail);
        Assert.True(ship.activeSelf);

        Host.Run(1.2f);
        // By 1.7 s the enemies are near z -13: the layer-8 one has been pooled, while the layer-14
        // one stays active.
        Assert.Equal(new[] { false, true }, bodies.Select(b => b.activeSelf));
        Assert.Equal(14, bodies[1].layer);
        Assert.False(trail);
        // The only instance in the rocket pool comes back from ReuseObject, so the boundary
        // returned it to its pool.
        Assert.Same(rocket, PoolManager.instance.ReuseObject(k.Rocket, Vector3.zero, Quaternion.identity).gameObject);
    }
}
