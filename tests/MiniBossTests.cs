/*
 * Tests mini-boss scripts in the loaded level. Each boss is built with its fields filled by
 * reflection, the frame loop is stepped with Host.Run, and the test reads which pooled shot clones
 * have left their pool holder or been switched on. Used, Origin and Fired turn those clones into a
 * sorted "spawn:angle" string, which the theory compares with its expected first and later
 * volleys. The MiniBoss61 tests build a boss with towers through Boss61 and fly ship blaster shots
 * at the towers through Shoot and Kill. Each test calls LoadLevel first, because Build needs
 * PoolManager.instance and Boss61 needs the level's explosion and blaster.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The mini-bosses in level World1_1, driven by the frame loop.</summary>
public class MiniBossTests : SceneTest
{
    /// <summary>
    /// Every int field of a boss gets Damage, and every float field whose name starts with "speed"
    /// gets Speed; the theory checks that each blaster shot carries both values.
    /// </summary>
    const int Damage = 7;
    const float Speed = 5;

    /// <summary>A built mini-boss with the clones of the pool it fires from.</summary>
    sealed class Boss
    {
        public MonoBehaviour script;
        /// <summary>
        /// Parent of the pool's clones under PoolManager; Used counts a clone as fired once it is
        /// no longer a child of this transform or is active.
        /// </summary>
        public Transform holder;
        /// <summary>
        /// A fixed array of the holder's children taken at build time; Used and the theory look
        /// only at these clones.
        /// </summary>
        public GameObject[] shots;
        /// <summary>
        /// Index i is SpawnAttack for 0 and SpawnAttack{i} otherwise, so Fired's names can be read
        /// back to a child.
        /// </summary>
        public Transform[] spawns;
    }

    /// <summary>
    /// Builds the beam prefab: a "Line" child with a LineRenderer, and an EnemyBeam wired to Line,
    /// Start and End with a distanceLaser of 10.
    /// </summary>
    static GameObject BeamShot()
    {
        GameObject go = Host.Prefab("MiniBeam");
        GameObject line = Scenes.Child(go, "Line");
        Scenes.Add<LineRenderer>(line);
        Scenes.Add<EnemyBeam>(go, b => { b.beam = line; b.beamStart = Scenes.Child(go, "Start"); b.beamEnd = Scenes.Child(go, "End"); b.distanceLaser = 10; });
        return go;
    }

    /// <summary>
    /// A mini-boss as a level holds it, built inactive far off the play area (no ship or boundary
    /// touches its shots), with children SpawnAttack and SpawnAttack1-8 at their own heights and
    /// headings; its inspector values: delays 1 s, periods 4 s, beam times 1 s, speed 5, damage 7,
    /// the pooled shot, then the "field=value" overrides. Then it is activated.
    /// </summary>
    static Boss Build(Type type, bool beam, string overrides = "")
    {
        GameObject shot = beam ? BeamShot() : Scenes.Shot<EnemyBlaster>("MiniShot");
        // Forty clones per boss; the test reads every clone it holds.
        PoolManager.instance.CreatePool(shot, 40);
        // The pool holder is found by the name "PoolManager/<prefab name> pool", the same pattern
        // Pool uses in the pick-up tests.
        var b = new Boss { holder = GameObject.Find("PoolManager/" + shot.name + " pool").transform };
        b.shots = b.holder.Cast<Transform>().Select(t => t.gameObject).ToArray();
        GameObject root = Make(type.Name);
        root.transform.position = new Vector3(500, 0, 20);
        b.spawns = Enumerable.Range(0, 9).Select(i =>
        {
            Transform spawn = Scenes.Child(root, i == 0 ? "SpawnAttack" : "SpawnAttack" + i, new Vector3(0, i, 0)).transform;
            // Each spawn point sits at height i and is yawed 180 + 25·i degrees. For example,
            // SpawnAttack4 stands at y 4 and faces 280°, so no two spawn points share a height or
            // a heading.
            spawn.rotation = Quaternion.Euler(0, 180 + 25 * i, 0);
            return spawn;
        }).ToArray();
        b.script = (MonoBehaviour)root.AddComponent(type);
        // GetFields with no arguments returns only public fields. Each one is filled by its type:
        // int gets Damage, GameObject gets the pooled shot, Transform[] gets four null slots, and
        // any other non-float type is left alone.
        foreach (FieldInfo f in type.GetFields())
        {
            string n = f.Name.ToLowerInvariant();
            // Float fields are chosen by name: "speed…" gets 5, "delay…" and "timedisable…" get 1,
            // and any other float gets 4. The (object) cast on the last branch makes the whole
            // conditional chain an object, so int, GameObject, array and float results can mix.
            object v = f.FieldType == typeof(int) ? Damage
                : f.FieldType == typeof(GameObject) ? shot
                : f.FieldType == typeof(Transform[]) ? new Transform[4]
                : f.FieldType != typeof(float) ? null
                : n.StartsWith("speed") ? Speed
                : n.StartsWith("delay") || n.StartsWith("timedisable") ? 1f : (object)4f;
            if (v != null)
            {
                f.SetValue(b.script, v);
            }
        }
        // Overrides are space-separated "field=value" pairs applied after the defaults, so they
        // win. GetField matches the name exactly, including case, and invariant parsing reads
        // "1.5" as one and a half in any locale.
        foreach (string[] kv in overrides.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(o => o.Split('=')))
        {
            type.GetField(kv[0]).SetValue(b.script, float.Parse(kv[1], CultureInfo.InvariantCulture));
        }
        // The boss is activated only after every field is set, so its Unity callbacks run with the
        // values already in place.
        root.SetActive(true);
        return b;
    }

    /// <summary>The clones that have been fired: taken out of the pool's holder or switched on.</summary>
    static GameObject[] Used(Boss b)
    {
        // Beam shots are reparented to their spawn point, while blaster shots are switched on;
        // checking both cases catches either kind.
        return b.shots.Where(s => s.transform.parent != b.holder || s.activeSelf).ToArray();
    }

    /// <summary>The spawn point on whose line of fire a shot lies, and the shot's yaw off that spawn point's heading.</summary>
    static (string spawn, int angle) Origin(Boss b, GameObject shot)
    {
        Vector3 pos = shot.transform.position, fwd = shot.transform.forward;
        // A spawn point matches when the shot lies on the ray from it along the shot's forward. A
        // near-zero cross product means the shot is on that line, and a dot product of at least
        // -0.01 means it is ahead rather than behind. Single throws if no spawn point matches or
        // if more than one does.
        Transform spawn = b.spawns.Single(s => Vector3.Cross(pos - s.position, fwd).magnitude < 0.01f && Vector3.Dot(pos - s.position, fwd) > -0.01f);
        // Rotating the shot's forward into the spawn point's frame makes the yaw relative to that
        // spawn point's heading. For example, straight ahead gives local (0,0,1) and angle 0, and
        // a shot turned 20° right gives x≈0.34, z≈0.94, so atan2 returns 20.
        Vector3 local = Quaternion.Inverse(spawn.rotation) * fwd;
        return (spawn.name, (int)Math.Round(Math.Atan2(local.x, local.z) * 180 / Math.PI));
    }

    /// <summary>The shots as "spawn:angle" (xN when repeated), by spawn point and angle.</summary>
    static string Fired(Boss b, IEnumerable<GameObject> shots)
    {
        // Equal (spawn, angle) pairs merge into one entry with "xN", sorted by spawn name and then
        // by angle. For example, three straight shots plus two at ±20 read "SpawnAttack:-20
        // SpawnAttack:0x3 SpawnAttack:20". Ordinal ordering puts "SpawnAttack" before
        // "SpawnAttack1".
        return string.Join(" ", shots.Select(s => Origin(b, s)).GroupBy(o => o)
            .OrderBy(g => g.Key.spawn, StringComparer.Ordinal).ThenBy(g => g.Key.angle)
            .Select(g => g.Key.spawn + ":" + g.Key.angle + (g.Count() > 1 ? "x" + g.Count() : "")));
    }

    /// <summary>
    /// Each row gives the boss type, whether it fires beams, its overrides, the burst length after
    /// the first shots, the number of blaster sounds per volley, the shots expected within 0.1 s of
    /// the 1 s delay, and the rest of the volley.
    /// </summary>
    [Theory]
    [InlineData(typeof(MiniBoss31), false, "", 0.9f, 4, "SpawnAttack:0", "SpawnAttack:-20 SpawnAttack:0x3 SpawnAttack:20")]
    [InlineData(typeof(MiniBoss32), false, "delayAttack3=1.5", 0.5f, 3, "SpawnAttack1:0 SpawnAttack2:0", "SpawnAttack3:0")]
    [InlineData(typeof(MiniBoss41), false, "", 1.2f, 3, "SpawnAttack:-25 SpawnAttack:-15 SpawnAttack:0 SpawnAttack:15 SpawnAttack:25",
        "SpawnAttack:-25x2 SpawnAttack:-15x2 SpawnAttack:0x2 SpawnAttack:15x2 SpawnAttack:25x2")]
    [InlineData(typeof(MiniBoss42), false, "", 0.6f, 0, "SpawnAttack1:0 SpawnAttack2:0", "SpawnAttack1:0x2 SpawnAttack2:0x2")]
    [InlineData(typeof(MiniBoss43), true, "delayBeamBig=1.5", 0.5f, 0, "SpawnAttack1:0 SpawnAttack3:0", "SpawnAttack2:0")]
    [InlineData(typeof(MiniBoss51), false, "delayAttackCircle=0.5", 0.5f, 2, "SpawnAttack:-30 SpawnAttack:-15 SpawnAttack:0 SpawnAttack:15 SpawnAttack:30",
        "SpawnAttack1:0 SpawnAttack2:0 SpawnAttack3:0 SpawnAttack4:0 SpawnAttack5:0 SpawnAttack6:0 SpawnAttack7:0 SpawnAttack8:0")]
    [InlineData(typeof(MiniBoss52), false, "delayAttack4=1.5", 0.5f, 4, "SpawnAttack1:0 SpawnAttack2:0 SpawnAttack3:0",
        "SpawnAttack4:-30 SpawnAttack4:-15 SpawnAttack4:0 SpawnAttack4:15 SpawnAttack4:30")]
    [InlineData(typeof(MiniBoss53), true, "", 0f, 0, "SpawnAttack1:0 SpawnAttack2:0 SpawnAttack3:0 SpawnAttack4:0", "")]
    [InlineData(typeof(MiniBoss61levels), false, "", 0.5f, 0, "SpawnAttack1:-15 SpawnAttack1:0 SpawnAttack1:15", "SpawnAttack2:-15 SpawnAttack2:0 SpawnAttack2:15")]
    public void MiniBossFiresItsVolleyAfterItsDelayStopsWhenDisabledAndRestartsWhenEnabled(Type type, bool beam, string overrides, float burst, int sounds, string first, string rest)
    {
        LoadLevel();
        AudioSource sound = Sound("SoundBlasterEnemy");
        Boss b = Build(type, beam, overrides);
        // Holds every clone fired in earlier rounds, so each round compares only the shots that
        // are new.
        GameObject[] seen = new GameObject[0];
        // The second round runs the same checks after the boss has been switched off and on again.
        for (int round = 0; round < 2; round++)
        {
            float start = Time.time;
            int played = sound.playCount;
            // At 0.95 s, just before the 1 s delay, nothing new may have fired.
            Host.Run(0.95f);
            Assert.Equal(seen, Used(b));
            Host.Run(0.1f);
            GameObject[] early = Used(b).Except(seen).ToArray();
            Assert.Equal(first, Fired(b, early));
            // Waits the row's burst length plus a margin so the whole volley is out; MiniBoss53's
            // burst of 0 expects no later shots.
            Host.Run(burst + 0.1f);
            GameObject[] volley = Used(b).Except(seen).ToArray();
            Assert.Equal(rest, Fired(b, volley.Except(early)));
            Assert.Equal(sounds, sound.playCount - played);
            foreach (GameObject shot in volley)
            {
                Assert.True(shot.activeInHierarchy);
                if (beam)
                {
                    Assert.Equal(Origin(b, shot).spawn, shot.transform.parent.name);
                }
                else
                {
                    Assert.Equal(Damage, shot.GetComponent<EnemyBlaster>().damage);
                    // Unity's Vector3 == compares within a small tolerance, so float rounding in
                    // the velocity does not fail the check.
                    Assert.True(shot.GetComponent<Rigidbody>().velocity == shot.transform.forward * Speed);
                }
            }
            if (beam)
            {
                // 43's beams go out after their 1 s, 53's after 1 s more than its TimeDisableBeam.
                Host.Run(1.9f);
                Assert.All(volley, s => Assert.False(s.activeSelf));
            }

            // Off over its next volley (due at 5 s), back on at 8.5 s: a schedule left running
            // would fire at 9 s, before the restarted delay.
            b.script.gameObject.SetActive(false);
            // Runs to 8.5 s after the round's start, whatever time the burst and beam checks have
            // already used.
            Host.Run(start + 8.5f - Time.time);
            seen = Used(b);
            // The count of fired clones must be exactly one volley per finished round, so nothing
            // fired while the boss was switched off.
            Assert.Equal(volley.Length * (round + 1), seen.Length);
            Assert.Equal(sounds, sound.playCount - played);
            b.script.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A boss whose blasters are disabled straight away fires nothing for 2 s. EnableBlasters
    /// restarts the 1 s delay, after which the three single shots and SpawnAttack4's five-way fan
    /// all appear. Disabling again keeps the count at 8 across a whole 4 s period.
    /// </summary>
    [Fact]
    public void MiniBoss52BlasterSwitchesStopItsTurretsAndStartThemAgainAfterTheirDelays()
    {
        LoadLevel();
        Boss b = Build(typeof(MiniBoss52), false);
        var boss = (MiniBoss52)b.script;

        boss.DisableBlasters();
        Host.Run(2);
        Assert.Empty(Used(b));
        boss.EnableBlasters();
        Host.Run(0.9f);
        Assert.Empty(Used(b));
        Host.Run(0.2f);
        Assert.Equal("SpawnAttack1:0 SpawnAttack2:0 SpawnAttack3:0 SpawnAttack4:-30 SpawnAttack4:-15 SpawnAttack4:0 SpawnAttack4:15 SpawnAttack4:30", Fired(b, Used(b)));
        boss.DisableBlasters();
        Host.Run(5);
        Assert.Equal(8, Used(b).Length);
    }

    /// <summary>
    /// MiniBoss61 far off the play area: Animator, two core boxes, health bar BarLive/Slider, and
    /// under Towers three left, three right and one middle tower (layer 16, box, own material,
    /// an EnemyAttack switched off, MiniBoss61LivePart with live 2 and the level's explosion).
    /// </summary>
    static MiniBoss61 Boss61(Scenes s)
    {
        // The root sits at x 500 like the other bosses; both core boxes are what
        // DisableColliderMid and ActiveColliderMid act on.
        GameObject root = Make("MiniBoss61");
        root.transform.position = new Vector3(500, 0, 20);
        Scenes.Add<Animator>(root);
        Scenes.Box(root, 1, 1, 1);
        Scenes.Box(root, 3, 1, 1);
        Scenes.Add<Slider>(Scenes.Child(Scenes.Child(root, "BarLive"), "Slider"));
        GameObject towers = Scenes.Child(root, "Towers");
        GameObject Tower(string name, Vector3 at)
        {
            GameObject t = Scenes.Child(towers, name, at);
            t.layer = 16;
            Scenes.Box(t, 1, 1, 1);
            // Each tower gets a material of its own, so the test can check that the explosion
            // reuses that tower's material.
            Scenes.Add<MeshRenderer>(t, r => r.sharedMaterial = new Material((Shader)null) { name = name });
            // Each tower's EnemyAttack starts disabled; ActiveMidAttack is expected to enable it
            // on every tower.
            Scenes.Add<EnemyAttack>(t, a => { a.PrimaryAttack = new AttackFactory(); a.enabled = false; });
            Scenes.Add<MiniBoss61LivePart>(t, p => { p.live = 2; p.explosionParticle = s.Explosion; });
            return t;
        }
        // Towers i = 1..3 stand at x = sign·2·i, giving -2, -4 and -6 on the left and 2, 4 and 6
        // on the right; the middle tower is at z 4.
        GameObject[] Side(string side, int sign) => Enumerable.Range(1, 3).Select(i => Tower(side + i, new Vector3(sign * 2 * i, 0, 0))).ToArray();
        MiniBoss61 boss = Scenes.Add<MiniBoss61>(root, m =>
        {
            m.TowersLeft = Side("Left", -1);
            m.TowersRight = Side("Right", 1);
            m.TowersMid = new[] { Tower("Mid", new Vector3(0, 0, 4)) };
        });
        root.SetActive(true);
        // One frame is stepped after activation, so the test acts only after the boss's first
        // update.
        Host.Frame();
        return boss;
    }

    /// <summary>One of the ship's blaster shots flown at a tower through the physics step; true if it struck.</summary>
    static bool Shoot(Scenes s, GameObject tower)
    {
        // The shot starts 3 units in front of the tower on -z and flies toward it at 30 units per
        // second.
        GameObject shot = Object.Instantiate(s.Blaster, tower.transform.position + new Vector3(0, 0, -3), Quaternion.identity);
        shot.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
        // Stops as soon as the shot is switched off by a hit, or after 12 frames; a shot still
        // active at the end means it passed through.
        for (int i = 0; i < 12 && shot.activeSelf; i++)
        {
            Host.Frame();
        }
        return !shot.activeSelf;
    }

    static void Kill(Scenes s, GameObject tower)
    {
        // Every shot must hit; a tower that starts with live 2 needs two.
        while (tower.activeSelf)
        {
            Assert.True(Shoot(s, tower));
        }
    }

    [Fact]
    public void TowersTakeTheShipsShotsExplodeAndLosingASideMovesTheBossToItsNextPhase()
    {
        Scenes s = LoadLevel();
        MiniBoss61 boss = Boss61(s);
        Animator animator = boss.GetComponent<Animator>();
        GameObject tower = boss.TowersLeft[0];
        Material mat = tower.GetComponent<MeshRenderer>().material;

        // One hit leaves live 1 and sets the flash values _TintRange 1 and _EmissionInt 5, which
        // are back to 0 by 0.1 s later.
        Assert.True(Shoot(s, tower));
        Assert.Equal(1, tower.GetComponent<MiniBoss61LivePart>().live);
        Assert.Equal(1f, mat.GetFloat("_TintRange"));
        Assert.Equal(5f, mat.GetFloat("_EmissionInt"));
        Host.Run(0.1f);
        Assert.Equal(0f, mat.GetFloat("_TintRange"));
        Assert.Equal(0f, mat.GetFloat("_EmissionInt"));

        Assert.True(Shoot(s, tower));
        Assert.False(tower.activeSelf);
        GameObject explosion = GameObject.Find("/Explosion(Clone)");
        Assert.True(explosion.transform.position == tower.transform.position);
        // The explosion clone must share the dead tower's material instance, not a copy of it.
        Assert.Same(mat, explosion.GetComponent<ParticleSystemRenderer>().material);
        Assert.False(animator.GetBool("Mid"));

        // The second loss on a side moves the boss on.
        Kill(s, boss.TowersLeft[1]);
        Assert.True(animator.GetBool("Mid"));
        Assert.False(animator.GetBool("Der"));
        // One loss on the right does not set "Der"; only the second does.
        Kill(s, boss.TowersRight[0]);
        Assert.False(animator.GetBool("Der"));
        Kill(s, boss.TowersRight[1]);
        Assert.True(animator.GetBool("Der"));
    }

    [Fact]
    public void AnimationEventsSwitchTheTowersTheCoreCollidersAndTheHealthBar()
    {
        Scenes s = LoadLevel();
        MiniBoss61 boss = Boss61(s);
        GameObject left = boss.TowersLeft[0], right = boss.TowersRight[0];

        // With both side colliders disabled, shots fly through the towers and live stays at 2.
        boss.DisableColliderLeft();
        boss.DisableColliderRight();
        Assert.False(Shoot(s, left));
        Assert.False(Shoot(s, right));
        Assert.Equal(2, left.GetComponent<MiniBoss61LivePart>().live);
        boss.ActiveColliderLeft();
        boss.ActiveColliderRight();
        boss.ActiveMidAttack();
        Assert.True(Shoot(s, left));
        Assert.True(Shoot(s, right));
        Assert.All(boss.TowersLeft.Concat(boss.TowersRight).Concat(boss.TowersMid), t => Assert.True(t.GetComponent<EnemyAttack>().enabled));

        boss.DisableColliderMid();
        // DisableColliderMid switches off both core boxes, and ActiveColliderMid switches both
        // back on.
        Assert.All(boss.GetComponents<BoxCollider>(), c => Assert.False(c.enabled));
        boss.ActiveColliderMid();
        Assert.All(boss.GetComponents<BoxCollider>(), c => Assert.True(c.enabled));

        GameObject bar = boss.transform.Find("BarLive").gameObject;
        boss.DisabledBarLive();
        Assert.False(bar.activeSelf);
        boss.EnabledBarLive();
        Assert.True(bar.activeSelf);
    }
}
