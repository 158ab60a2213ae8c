/*
 * Builds terrain scenes without a scene file: a PoolManager plus a PoolObjects whose GameObject[]
 * fields are all emptied by reflection and then filled with two module kinds (Rock, Sand), four
 * flora prefabs for each kind and one boss module. Random.InitState(5) fixes the layout, so the
 * seven starting module positions can be listed exactly. StageModule moves the modules at a set
 * speed, and boundary objects at z -80 send them back to the pool. Tests check that each column
 * stays one Row apart, that the boss module arrives once and halts, that flora hides past an edge,
 * that the boss wave swaps the boundaries, that the boundary's width follows the camera aspect and
 * that the view changes to the front.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TerrainTests : SceneTest
{
    /// <summary>
    /// Row is the z spacing within one column; Side is exactly half of it (26.728 × 2 = 53.456) and
    /// is the x offset of the side columns.
    /// </summary>
    const float Row = 53.456f;
    const float Side = 26.728f;
    static readonly string[] Kinds = { "Rock", "Sand" };

    static GameObject Module(string name, string tag, float speed)
    {
        // The object from Host.Prefab gets the tag, a body, a 20×20 box and a StageModule moving
        // at the given speed.
        var module = Host.Prefab(name);
        module.tag = tag;
        module.AddComponent<Rigidbody>();
        module.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        module.AddComponent<StageModule>().speed = speed;
        return module;
    }

    /// <summary>The level's pools and starting layout, two module types with four flora prefabs each.</summary>
    static void Level(float speed)
    {
        // A fixed seed makes the chosen module kinds and flora the same on every run.
        Random.InitState(5);
        new GameObject("PoolManager").AddComponent<PoolManager>();
        var go = Make("PoolObjects");
        var pools = go.AddComponent<PoolObjects>();
        // Every GameObject[] field starts as an empty array, so fields the test leaves alone are
        // not null; the four it needs are filled next.
        foreach (FieldInfo f in typeof(PoolObjects).GetFields().Where(f => f.FieldType == typeof(GameObject[])))
        {
            f.SetValue(pools, new GameObject[0]);
        }
        pools.modulesLevel = Kinds.Select(k => Module(k, "Terrain", speed)).ToArray();
        pools.floraLevel0 = Enumerable.Range(0, 4).Select(i => Host.Prefab("RockFlora" + i)).ToArray();
        pools.floraLevel1 = Enumerable.Range(0, 4).Select(i => Host.Prefab("SandFlora" + i)).ToArray();
        pools.bossModules = new[] { Module("BossModule", "Untagged", speed) };
        // Activated only after the arrays are filled; one frame then lets it lay out the starting
        // modules.
        go.SetActive(true);
        Host.Frame();
    }

    static Transform Holder(string prefab)
    {
        return GameObject.Find("/PoolManager/" + prefab + " pool").transform;
    }

    static List<Transform> ActiveModules()
    {
        return Kinds.SelectMany(k => Holder(k).Cast<Transform>()).Where(t => t.gameObject.activeSelf).ToList();
    }

    /// <summary>The module's flora: one of the first three prefabs of its own type.</summary>
    static Transform Flora(Transform module)
    {
        // Removes "(Clone)" to get the module's kind, e.g. Rock, so its flora must be RockFlora0,
        // 1 or 2; index 3 is never allowed.
        string kind = module.name.Replace("(Clone)", "");
        var allowed = new[] { 0, 1, 2 }.Select(i => kind + "Flora" + i + "(Clone)");
        Transform[] flora = module.Cast<Transform>().Where(f => f.gameObject.activeSelf).ToArray();
        Assert.NotEmpty(flora);
        Assert.All(flora, f => Assert.Contains(f.name, allowed));
        return flora[0];
    }

    static Transform At(float x, float z)
    {
        // Single also fails if two modules share a spot; x is compared exactly and z within 0.001.
        return ActiveModules().Single(t => t.position.x == x && System.Math.Abs(t.position.z - z) < 0.001f);
    }

    static void Boundary<T>() where T : MonoBehaviour
    {
        // A 100-wide, 2-deep edge at the modules' height of -35 and at z -80, behind the starting
        // rows.
        var edge = new GameObject(typeof(T).Name);
        edge.transform.position = new Vector3(0, -35, -80);
        edge.AddComponent<BoxCollider>().size = new Vector3(100, 10, 2);
        edge.AddComponent<T>();
    }

    static void RunUntil(System.Func<bool> done)
    {
        // At most 1200 frames, i.e. 20 s at 60 frames per second, then the test fails if the
        // condition still does not hold.
        for (int i = 0; i < 1200 && !done(); i++)
        {
            Host.Frame();
        }
        Assert.True(done());
    }

    [Fact]
    public void PoolObjectsLaysOutSevenModulesWithTheirFloraThatScrollTogether()
    {
        Level(10);

        // Centre and sides are staggered half a row apart: starting at -45, each step adds about
        // 26.728 in z, alternating between x 0 and x ±Side, up to 61.914.
        var expected = new[] { (0f, -45f), (Side, -18.2713f), (-Side, -18.2713f), (0f, 8.457001f), (Side, 35.186f), (-Side, 35.186f), (0f, 61.914f) };
        List<Transform> modules = ActiveModules();
        Assert.Equal(7, modules.Count);
        foreach (var (x, z) in expected)
        {
            Transform module = At(x, z);
            Assert.Equal(-35f, module.position.y);
            Assert.Single(module.Cast<Transform>());
            // Each module holds exactly one flora child, placed at the module's own position.
            Assert.Equal(module.position, Flora(module).position);
        }

        // At speed 10, half a second moves every module 5 toward -z, and its flora moves with it.
        Host.Run(0.5f);
        foreach (var (x, z) in expected)
        {
            Transform module = At(x, z - 5f);
            Assert.Equal(module.position, module.GetChild(0).position);
        }
    }

    [Fact]
    public void ModulesLeavingThroughTheBoundaryGoBackToThePoolAndReappearAheadOfTheirColumn()
    {
        Level(20);
        Boundary<BoundaryTerrain>();
        var firstRow = new[] { At(0, -45), At(Side, -18.2713f), At(-Side, -18.2713f) };

        // A side may take a module that already left back out of the pool, so each is noted as it leaves.
        var left = new HashSet<Transform>();
        // Finishes once all three first-row modules have each been inactive at least once.
        RunUntil(() => { left.UnionWith(firstRow.Where(t => !t.gameObject.activeSelf)); return left.Count == 3; });
        // Each one is parented back under its pool holder.
        Assert.All(firstRow, t => Assert.EndsWith(" pool", t.parent.name));
        AssertColumnsOneRowApart();
        for (int i = 0; i < 10; i++)
        {
            Host.Run(2f);
            AssertColumnsOneRowApart();
        }
    }

    /// <summary>Centre modules come back 3 rows ahead, sides 2, so each column stays one row apart.</summary>
    static void AssertColumnsOneRowApart()
    {
        foreach (var (x, count) in new[] { (0f, 3), (Side, 2), (-Side, 2) })
        {
            float[] column = ActiveModules().Where(t => t.position.x == x).Select(t => t.position.z).OrderBy(z => z).ToArray();
            Assert.Equal(count, column.Length);
            for (int i = 1; i < column.Length; i++)
            {
                Assert.InRange(column[i] - column[i - 1], Row - 0.02f, Row + 0.02f);
            }
        }
        // Every active module, reused ones included, carries flora of its own kind.
        Assert.All(ActiveModules(), t => Flora(t));
    }

    [Fact]
    public void TheBossBoundaryBringsTheBossModuleOnceAndHaltsIt()
    {
        Level(40);
        Boundary<BoundaryTerrainBoss>();
        // The last starting centre module; the boss module has to arrive one Row beyond it in z.
        Transform lastCentre = At(0, 61.914f);

        // The holder's only child is the single boss copy.
        Transform boss = Holder("BossModule").GetChild(0);
        RunUntil(() => boss.gameObject.activeSelf);
        Assert.Equal(0f, boss.position.x);
        Assert.InRange(boss.position.z - lastCentre.position.z, Row - 0.01f, Row + 0.01f);

        var stage = boss.GetComponent<StageModule>();
        // Waits for StageModule to be switched off, which is when the boss module stops moving.
        RunUntil(() => !stage.enabled);
        Assert.Equal(Vector3.zero, boss.GetComponent<Rigidbody>().velocity);
        float halted = boss.position.z;
        Host.Run(0.5f);
        // Half a second later it has not moved.
        Assert.Equal(halted, boss.position.z);
        Assert.True(boss.gameObject.activeSelf);

        // Every regular module has left since, and none was generated after the boss module.
        Assert.Empty(ActiveModules());
        // There is still only one boss copy, so it was brought in once.
        Assert.Equal(1, Holder("BossModule").childCount);
    }

    [Fact]
    public void FloraHidesPastTheEdgeAndTheBossWaveSwapsTheBoundaries()
    {
        var module = Make("Module");
        // At speed 20 the module reaches z -68 at 0.4 s and z -70 at 0.5 s; its flora is switched
        // off between those two moments while the module stays active.
        module.transform.position = new Vector3(0, -35, -60);
        module.AddComponent<Rigidbody>();
        module.AddComponent<StageModule>().speed = 20;
        var flora = Make("Flora", module.transform);
        flora.AddComponent<DisableFloraDetails>();
        flora.SetActive(true);
        module.SetActive(true);

        var edge = new GameObject("BoundaryTerrain");
        var bossEdge = Make("BoundaryTerrainBoss");
        var wave = Make("WaveBoss");
        wave.AddComponent<FormationSpawn>();
        var swap = wave.AddComponent<DisableTerrain>();
        swap.boundaryTerrain = edge;
        swap.boundaryTerrainBoss = bossEdge;
        swap.timeToDisable = 2;
        wave.GetComponent<FormationSpawn>().Spawn(3);

        Host.Run(0.4f);
        Assert.True(flora.activeSelf);
        Host.Run(0.1f);
        Assert.False(flora.activeSelf);
        Assert.True(module.activeSelf);

        Assert.True(edge.activeSelf);
        Host.Run(0.55f);
        // After 1.05 s in all, the regular edge is off, the boss edge is on and the wave object
        // has switched itself off.
        Assert.False(edge.activeSelf);
        Assert.True(bossEdge.activeSelf);
        Assert.False(wave.activeSelf);
    }

    static GameObject MainCamera()
    {
        var cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        cam.SetActive(true);
        return cam;
    }

    [Fact]
    public void BoundarySizeWidensWithTheCameraAspect()
    {
        Camera cam = MainCamera().GetComponent<Camera>();
        // Each aspect maps to a width: 0.5 gives 13, 0.5625 gives 15, 2/3 gives 17.5 and 0.75
        // gives 20; height 5, depth 24 and position z 7 stay fixed.
        foreach (var (aspect, width) in new[] { (0.5f, 13f), (0.5625f, 15f), (2f / 3f, 17.5f), (0.75f, 20f) })
        {
            cam.aspect = aspect;
            var boundary = Make("Boundary");
            boundary.AddComponent<BoundarySize>();
            boundary.SetActive(true);
            Assert.Equal(new Vector3(width, 5, 24), boundary.transform.localScale);
            Assert.Equal(new Vector3(0, 0, 7), boundary.transform.position);
        }
    }

    [Fact]
    public void ThePlaneAndTheCameraTurnToTheFrontView()
    {
        GameObject cam = MainCamera();
        var control = Make("ControlGame");
        control.AddComponent<ControlGame>().enabled = false;
        control.SetActive(true);
        var plane = Make("Plane");
        var top = Make("Top", plane.transform);
        // Top starts inactive and Front active, so after one frame PlaneTop has switched them to
        // the top view.
        var front = new GameObject("Front");
        front.transform.SetParent(plane.transform);
        var planes = plane.AddComponent<PlaneTop>();
        planes.planeTop = top;
        planes.planeFront = front;
        plane.SetActive(true);
        var boss = new GameObject("Boss").AddComponent<GoFinish>();
        Host.Frame();

        Assert.True(top.activeSelf);
        Assert.False(front.activeSelf);
        Assert.False(cam.GetComponent<Animator>().GetBool("Front"));

        // Together these two calls show the front plane and set the camera Animator's Front bool.
        planes.ChangeFront();
        boss.ActiveFrontCam();
        Assert.False(top.activeSelf);
        Assert.True(front.activeSelf);
        Assert.True(cam.GetComponent<Animator>().GetBool("Front"));
    }
}
