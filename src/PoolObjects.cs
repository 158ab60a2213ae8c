/*
 * Creates pools for every prefab array at start and then lays out the opening stretch of seven
 * level modules, each with a random flora object. Module prefabs get eight pooled copies and every
 * other prefab gets one, and PoolManager adds copies on demand. The flora and details arrays are
 * also gathered into per-level lists, and the same random index picks both the module and the
 * flora list. Two fields carry the latest random picks from the helper methods to the spawn calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolObjects : MonoBehaviour
{
    #region Array of Objects

    /// <summary>
    /// Their index also picks the flora list in Start, so entry i is paired with floraLevel i and
    /// at most five entries can be used.
    /// </summary>
    public GameObject[] modulesLevel;

    public GameObject[] floraLevel0;
    public GameObject[] datailsLevel0;

    public GameObject[] floraLevel1;
    public GameObject[] datailsLevel1;

    public GameObject[] floraLevel2;
    public GameObject[] datailsLevel2;

    public GameObject[] floraLevel3;
    public GameObject[] datailsLevel3;

    public GameObject[] floraLevel4;
    public GameObject[] datailsLevel4;

    public GameObject[] bossModules;

    public GameObject[] particles;

    public GameObject[] enemys;

    public GameObject[] enemysWeapons;

    public GameObject[] drops;

    #endregion

    #region lists
    //list for store the flor and Details objects

    List<GameObject[]> floras = new List<GameObject[]>();
    /// <summary>
    /// Index i of floras and details holds the level i arrays, added in Start in order 0 to 4.
    /// </summary>
    List<GameObject[]> details = new List<GameObject[]>();
    #endregion

    //Variables for randon flores and detetails objects
    int numberRandomModule;
    /// <summary>
    /// Set by the two random helpers just before each spawn call reads them.
    /// </summary>
    int numberRandonFloraDetails;

    void Start()
    {
        foreach (var item in modulesLevel)
        {
            // Eight copies per module prefab; because ReuseObject grows a pool when its head is
            // busy, these sizes are starting counts, not limits.
            PoolManager.instance.CreatePool(item, 8);
        }
        foreach (var item in particles)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in enemys)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in drops)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in enemysWeapons)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in floraLevel0)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in datailsLevel0)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in floraLevel1)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in datailsLevel1)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in floraLevel2)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in datailsLevel2)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in floraLevel3)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in datailsLevel3)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in floraLevel4)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in datailsLevel4)
        {
            PoolManager.instance.CreatePool(item, 1);
        }
        foreach (var item in bossModules)
        {
            // Every pool is created before any spawn below, because ReuseObject needs the pool
            // holder to exist.
            PoolManager.instance.CreatePool(item, 1);
        }

        #region Created List
        //Created lists for implement FLOT and details objects
        floras.Add(floraLevel0);
        floras.Add(floraLevel1);
        floras.Add(floraLevel2);
        floras.Add(floraLevel3);
        floras.Add(floraLevel4);

        details.Add(datailsLevel0);
        details.Add(datailsLevel1);
        details.Add(datailsLevel2);
        details.Add(datailsLevel3);
        details.Add(datailsLevel4);
        #endregion

        #region Spawning and Reusing level 0 modules with flores and details objects

        //spawn and reuse level 0 module 1
        RandonNumberModules();
        // The module index drawn here is reused for the flora list on the next lines, so the flora
        // always comes from the level matching the module's array position; the module keeps its
        // prefab's own rotation.
        var module00 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(0, -35, -45), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        // The flora is placed at the module's pose and made its child, so it moves with the module
        // and goes inactive in the hierarchy when the module is deactivated.
        var flor00 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module00.gameObject.transform.position, module00.gameObject.transform.rotation);
        flor00.gameObject.transform.SetParent(module00.gameObject.transform);

        //spawn and reuse level 0 module 2
        RandonNumberModules();
        // Module centres alternate between x = 0 and a pair at x = ±26.728, with z rising by about
        // 26.73 per row: -45, -18.27, 8.46, 35.19, 61.91.
        var module01 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(26.728f, -35, -18.2713f), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        // Each flora prefab starts with one copy, so picking the same one twice makes its pool add
        // a copy.
        var flor01 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module01.gameObject.transform.position, module01.gameObject.transform.rotation);
        flor01.gameObject.transform.SetParent(module01.gameObject.transform);

        //spawn and reuse level 0 module 3
        RandonNumberModules();
        var module02 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(-26.728f, -35, -18.2713f), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        var flor02 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module02.gameObject.transform.position, module02.gameObject.transform.rotation);
        flor02.gameObject.transform.SetParent(module02.gameObject.transform);

        //spawn and reuse level 0 module 4
        RandonNumberModules();
        var module03 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(0, -35, 8.457001f), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        var flor03 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module03.gameObject.transform.position, module03.gameObject.transform.rotation);
        flor03.gameObject.transform.SetParent(module03.gameObject.transform);

        //spawn and reuse level 0 module 5
        RandonNumberModules();
        var module04 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(26.728f, -35, 35.186f), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        var flor04 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module04.gameObject.transform.position, module04.gameObject.transform.rotation);
        flor04.gameObject.transform.SetParent(module04.gameObject.transform);

        //spawn and reuse level 0 module 6
        RandonNumberModules();
        var module05 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(-26.728f, -35, 35.186f), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        var flor05 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module05.gameObject.transform.position, module05.gameObject.transform.rotation);
        flor05.gameObject.transform.SetParent(module05.gameObject.transform);

        //spawn and reuse level 0 module 7
        RandonNumberModules();
        // Even if all seven draws pick the same module prefab, its eight copies cover them without
        // growing the pool.
        var module06 = PoolManager.instance.ReuseObject(modulesLevel[numberRandomModule], new Vector3(0, -35, 61.914f), modulesLevel[numberRandomModule].transform.rotation);
        RandonNumberFloraDetails();
        var flor06 = PoolManager.instance.ReuseObject(floras[numberRandomModule][numberRandonFloraDetails], module06.gameObject.transform.position, module06.gameObject.transform.rotation);
        flor06.gameObject.transform.SetParent(module06.gameObject.transform);

        #endregion
    }

    //Methods to genereta randon number for all array of objetc

    void RandonNumberModules()
    {
        // Integer Random.Range excludes the upper bound, so with four module prefabs the result is
        // 0 to 3.
        numberRandomModule = Random.Range(0, modulesLevel.Length);
    }

    void RandonNumberFloraDetails()
    {
        // Gives 0, 1 or 2, so every flora array that can be picked must hold at least three
        // prefabs.
        numberRandonFloraDetails = Random.Range(0, 3);
    }
}
