/*
 * Runs the ship's automatic weapons (blaster, rockets, beam and drones), each firing on a timer
 * whose interval and pattern depend on its level. Start reads the four levels from the PlayerStats
 * singleton, creates a pool for every projectile prefab, and finds the spawn points under this
 * transform. It then calls the Launcher method of each weapon whose level is not zero. Each
 * Launcher picks an interval for the level and schedules the matching LvlN method by a name built
 * as a string, so every LvlN method name must match that string. Reaching a weapon's top level
 * starts an overdrive coroutine that raises OnTakeOverdrive, waits, steps the level down by one
 * and reschedules.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapons : MonoBehaviour
{
    /// <summary>
    /// Seconds between repeated calls for each weapon's current level, set by the SelectFireRate
    /// methods; timeLiveBeam is how long each beam stays active before it is deactivated.
    /// </summary>
    private float fireRateBlaster, fireRateRocket, fireRateBeam, timeLiveBeam, fireRateBlasterDron;

    public GameObject blaster, blasterOverdrive, rocket, homingRocket;
    public GameObject beamlvl1, beamlvl2, beamlvl3, beamlvl4, beamlvlOverdrive;
    public GameObject blasterDron, rocketDron;
    /// <summary>
    /// Drone prefab read from PlayerStats in Start rather than assigned on this component.
    /// </summary>
    private GameObject dron;

    /// <summary>
    /// The two spawnBlasterDron fields are not found here but on spawned drones. They stay null
    /// until a drone exists, and DronLvl2 to DronLvl5 test spawnBlasterDron1 for null to learn
    /// whether the first drone has been created.
    /// </summary>
    private Transform spawnBlaster, spawnBlasterLeft, spawnBlasterRight, spawnRocket1, spawnRocket2, spawnBeam, spawnDron1, spawnDron2, spawnBlasterDron1, spawnBlasterDron2;

    // Obtener los niveles de los armas y las habilidades
    public int blasterLvl, rocketLvl, beamLvl, dronLvl;

    // Delegado
    public delegate void OverdriveAction(float time, string weapon);
    /// <summary>
    /// Raised with the overdrive length in seconds and a weapon key ("blaster", "rocket", "beam" or
    /// "dron") when a weapon reaches its top level; being static, it reports overdrives from every
    /// Weapons instance.
    /// </summary>
    public static event OverdriveAction OnTakeOverdrive;

    //Target enemy
    private GameObject target;
    // Sound
    private AudioSource soundBlaster, soundRocket;

    private void Start()
    {
        // Sounds
        soundBlaster = GameObject.Find("Sounds/SoundBlaster").GetComponent<AudioSource>();
        soundRocket = GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();

        // Nivel de las armas
        blasterLvl = PlayerStats.Instance.blasterLvl;
        rocketLvl = PlayerStats.Instance.rocketLvl;
        beamLvl = PlayerStats.Instance.beamLvl;
        dronLvl = PlayerStats.Instance.dronLvl;

        // Dron
        dron = PlayerStats.Instance.dron;

        // Crear pools
        PoolManager.instance.CreatePool(blaster, 4);
        // Pools are created before any Launcher runs, because every firing method fetches its
        // projectile through ReuseObject.
        PoolManager.instance.CreatePool(blasterOverdrive, 8);
        PoolManager.instance.CreatePool(rocket, 2);
        PoolManager.instance.CreatePool(homingRocket, 2);
        PoolManager.instance.CreatePool(beamlvl1, 1);
        PoolManager.instance.CreatePool(beamlvl2, 1);
        PoolManager.instance.CreatePool(beamlvl3, 1);
        PoolManager.instance.CreatePool(beamlvl4, 1);
        PoolManager.instance.CreatePool(beamlvlOverdrive, 1);
        PoolManager.instance.CreatePool(dron, 1);
        PoolManager.instance.CreatePool(blasterDron, 1);
        PoolManager.instance.CreatePool(rocketDron, 2);

        // Asignar localizaciones de los spawn
        spawnBlaster = this.transform.Find("SpawnBlaster");
        // Spawn points are looked up by child name under this ship; a missing child leaves its
        // field null, and any firing method reading .position from it throws.
        spawnBlasterLeft = this.transform.Find("SpawnBlasterLeft");
        spawnBlasterRight = this.transform.Find("SpawnBlasterRight");
        spawnRocket1 = this.transform.Find("SpawnRocket1");
        spawnRocket2 = this.transform.Find("SpawnRocket2");
        spawnBeam = this.transform.Find("SpawnBeam");
        spawnDron1 = this.transform.Find("SpawnDron1");
        spawnDron2 = this.transform.Find("SpawnDron2");

        // Ejecutar arma segun su nivel
        if (blasterLvl != 0)
        {
            // Launching here goes through the same path as a later upgrade; with nothing scheduled
            // yet, the CancelInvoke for the previous level simply finds nothing to cancel.
            LauncherBlaster();
        }
        if (rocketLvl != 0)
        {
            LauncherRocket();
        }
        if (beamLvl != 0)
        {
            LauncherBeam();
        }
        if (dronLvl != 0)
        {
            LauncherDron();
        }
    }

    #region BLASTER
    /// <summary>
    /// Called at Start and whenever blasterLvl has been raised from outside. The else branch
    /// cancels only the schedule named for blasterLvl - 1, so it expects the level to have risen by
    /// one step since the last call.
    /// </summary>
    public void LauncherBlaster()
    {
        // Above 9 the level is pinned at 9, and both the running level-9 schedule and the
        // overdrive timer are stopped so that both restart. Example: at level 9 with 4 s of
        // overdrive left, setting blasterLvl to 10 gives 9 again and a fresh 10 s window.
        // StopCoroutine by name works here because the coroutine was started by name.
        if (blasterLvl > 9)
        {
            blasterLvl = 9;
            SelectFireRateBlaster();
            CancelInvoke("BlasterLvl" + blasterLvl);
            StopCoroutine("CancelBlasterOverdrive");
            InvokeRepeating("BlasterLvl" + blasterLvl, 0, fireRateBlaster);
        }
        else
        {
            SelectFireRateBlaster();
            // Example: raising 3 to 4 cancels "BlasterLvl3" and schedules "BlasterLvl4" every 0.35
            // s, with the first volley at once (delay 0).
            CancelInvoke("BlasterLvl" + (blasterLvl - 1));
            InvokeRepeating("BlasterLvl" + blasterLvl, 0, fireRateBlaster);
        }

        // Invocar Overdrive
        if(blasterLvl == 9)
        {
            // Reached both on first arrival at 9 and after the clamp above, so each entry into
            // level 9 runs one overdrive timer.
            StartCoroutine("CancelBlasterOverdrive");
        }
    }

    /// <summary>
    /// Maps blasterLvl to the interval in seconds between volleys; values outside 1 to 9 match no
    /// case and leave fireRateBlaster unchanged. Level 9 fires every 0.15 s, about 6.7 volleys per
    /// second, against 0.4 s at levels 1 to 3.
    /// </summary>
    private void SelectFireRateBlaster()
    {
        switch (blasterLvl)
        {
            case 9:
                fireRateBlaster = 0.15f;
                break;
            case 8:
                fireRateBlaster = 0.25f;
                break;
            case 7:
                fireRateBlaster = 0.25f;
                break;
            case 6:
                fireRateBlaster = 0.35f;
                break;
            case 5:
                fireRateBlaster = 0.35f;
                break;
            case 4:
                fireRateBlaster = 0.35f;
                break;
            case 3:
                fireRateBlaster = 0.4f;
                break;
            case 2:
                fireRateBlaster = 0.4f;
                break;
            case 1:
                fireRateBlaster = 0.4f;
                break;
        }
    }

    // Modos de disparo.
    private void BlasterLvl1()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation);
        // Speed comes from the projectile's own forward once the pool has placed it, so it flies
        // along spawnBlaster's facing at 20 units per second.
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = disparo1.gameObject.transform.forward * 20;
    }

    private void BlasterLvl2()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation);
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = disparo1.gameObject.transform.forward * 20;

        // Disparo izq
        PoolManager.ObjectInstance disparoIzq = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -5, 0));
        // Multiplying the spawn rotation by Euler(0, -5, 0) turns the shot 5 degrees about the
        // spawn point's local Y axis, and the velocity reads that turned forward, so the side
        // shots fan outward; the right shot mirrors it with +5.
        disparoIzq.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq.gameObject.transform.forward * 20;

        // Disparo der
        PoolManager.ObjectInstance disparoDer = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 5, 0));
        disparoDer.gameObject.GetComponent<Rigidbody>().velocity = disparoDer.gameObject.transform.forward * 20;
    }

    /// <summary>
    /// Four shots: the single centre shot of level 2 becomes a pair offset 0.15 units either side
    /// along world X, and this pair takes its velocity from the ship's transform.forward rather
    /// than from the projectile's own forward.
    /// </summary>
    private void BlasterLvl3()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position + new Vector3(0.15f, 0, 0), spawnBlaster.rotation);
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 20;

        PoolManager.ObjectInstance disparo2 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position + new Vector3(-0.15f, 0, 0), spawnBlaster.rotation);
        disparo2.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 20;

        // Disparo izq
        PoolManager.ObjectInstance disparoIzq = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -5, 0));
        disparoIzq.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq.gameObject.transform.forward * 20;

        // Disparo der
        PoolManager.ObjectInstance disparoDer = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 5, 0));
        disparoDer.gameObject.GetComponent<Rigidbody>().velocity = disparoDer.gameObject.transform.forward * 20;
    }

    /// <summary>
    /// Same pattern as level 3; only the interval changes (0.35 s instead of 0.4 s).
    /// </summary>
    private void BlasterLvl4()
    {
        BlasterLvl3();
    }

    /// <summary>
    /// Five shots: a centre fan at 0 and ±2.5 degrees from spawnBlaster, plus the ±5 degree side
    /// shots.
    /// </summary>
    private void BlasterLvl5()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation);
        disparo.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 20;

        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, -2.5f, 0));
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = disparo1.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparo2 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, 2.5f, 0));
        disparo2.gameObject.GetComponent<Rigidbody>().velocity = disparo2.gameObject.transform.forward * 20;

        // Disparo izq
        PoolManager.ObjectInstance disparoIzq = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -5, 0));
        disparoIzq.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq.gameObject.transform.forward * 20;

        // Disparo der
        PoolManager.ObjectInstance disparoDer = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 5, 0));
        disparoDer.gameObject.GetComponent<Rigidbody>().velocity = disparoDer.gameObject.transform.forward * 20;

    }

    /// <summary>
    /// Seven shots: the level 5 centre fan, with the side shots now in two pairs at ±4 and ±6
    /// degrees.
    /// </summary>
    private void BlasterLvl6()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation);
        disparo.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 20;

        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, -2.5f, 0));
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = disparo1.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparo2 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, 2.5f, 0));
        disparo2.gameObject.GetComponent<Rigidbody>().velocity = disparo2.gameObject.transform.forward * 20;

        // Disparo izq
        PoolManager.ObjectInstance disparoIzq = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -4, 0));
        disparoIzq.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq.gameObject.transform.forward * 20;

        // Disparo der
        PoolManager.ObjectInstance disparoDer = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 4, 0));
        disparoDer.gameObject.GetComponent<Rigidbody>().velocity = disparoDer.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparoIzq2 = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -6, 0));
        disparoIzq2.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq2.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparoDer2 = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 6, 0));
        disparoDer2.gameObject.GetComponent<Rigidbody>().velocity = disparoDer2.gameObject.transform.forward * 20;

    }

    /// <summary>
    /// Same pattern as level 6, fired every 0.25 s instead of 0.35 s.
    /// </summary>
    private void BlasterLvl7()
    {
        BlasterLvl6();
    }

    /// <summary>
    /// Nine shots. The centre fan widens to 0, ±1.5 and ±3 degrees, with speeds of 21, 20.5 and 20,
    /// so the inner shots pull slightly ahead of the outer ones.
    /// </summary>
    private void BlasterLvl8()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation);
        disparo.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 21;

        PoolManager.ObjectInstance disparo3 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, -1.5f, 0));
        disparo3.gameObject.GetComponent<Rigidbody>().velocity = disparo3.gameObject.transform.forward * 20.5f;

        PoolManager.ObjectInstance disparo4 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, 1.5f, 0));
        disparo4.gameObject.GetComponent<Rigidbody>().velocity = disparo4.gameObject.transform.forward * 20.5f;

        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, -3f, 0));
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = disparo1.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparo2 = PoolManager.instance.ReuseObject(blaster, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, 3f, 0));
        disparo2.gameObject.GetComponent<Rigidbody>().velocity = disparo2.gameObject.transform.forward * 20;

        // Disparo izq
        PoolManager.ObjectInstance disparoIzq = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -4, 0));
        disparoIzq.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq.gameObject.transform.forward * 20;

        // Disparo der
        PoolManager.ObjectInstance disparoDer = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 4, 0));
        disparoDer.gameObject.GetComponent<Rigidbody>().velocity = disparoDer.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparoIzq2 = PoolManager.instance.ReuseObject(blaster, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -6, 0));
        disparoIzq2.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq2.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparoDer2 = PoolManager.instance.ReuseObject(blaster, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 6, 0));
        disparoDer2.gameObject.GetComponent<Rigidbody>().velocity = disparoDer2.gameObject.transform.forward * 20;
    }

    /// <summary>
    /// Same nine-shot layout as level 8 but with the blasterOverdrive prefab, repeated every 0.15 s
    /// while overdrive lasts.
    /// </summary>
    private void BlasterLvl9()
    {
        // Sonido
        soundBlaster.Play();

        // Disparo
        PoolManager.ObjectInstance disparo = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlaster.position, spawnBlaster.rotation);
        disparo.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * 21;

        PoolManager.ObjectInstance disparo3 = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, -1.5f, 0));
        disparo3.gameObject.GetComponent<Rigidbody>().velocity = disparo3.gameObject.transform.forward * 20.5f;

        PoolManager.ObjectInstance disparo4 = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, 1.5f, 0));
        disparo4.gameObject.GetComponent<Rigidbody>().velocity = disparo4.gameObject.transform.forward * 20.5f;

        PoolManager.ObjectInstance disparo1 = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, -3f, 0));
        disparo1.gameObject.GetComponent<Rigidbody>().velocity = disparo1.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparo2 = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlaster.position, spawnBlaster.rotation * Quaternion.Euler(0, 3f, 0));
        disparo2.gameObject.GetComponent<Rigidbody>().velocity = disparo2.gameObject.transform.forward * 20;

        // Disparo izq
        PoolManager.ObjectInstance disparoIzq = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -4, 0));
        disparoIzq.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq.gameObject.transform.forward * 20;

        // Disparo der
        PoolManager.ObjectInstance disparoDer = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 4, 0));
        disparoDer.gameObject.GetComponent<Rigidbody>().velocity = disparoDer.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparoIzq2 = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlasterLeft.position, spawnBlasterLeft.rotation * Quaternion.Euler(0, -6, 0));
        disparoIzq2.gameObject.GetComponent<Rigidbody>().velocity = disparoIzq2.gameObject.transform.forward * 20;

        PoolManager.ObjectInstance disparoDer2 = PoolManager.instance.ReuseObject(blasterOverdrive, spawnBlasterRight.position, spawnBlasterRight.rotation * Quaternion.Euler(0, 6, 0));
        disparoDer2.gameObject.GetComponent<Rigidbody>().velocity = disparoDer2.gameObject.transform.forward * 20;
    }

    /// <summary>
    /// Started by LauncherBlaster at level 9. It announces a 10 s overdrive, waits that long, then
    /// stops the level-9 schedule and restarts one level lower.
    /// </summary>
    IEnumerator CancelBlasterOverdrive()
    {
        float time = 10;
        OnTakeOverdrive(time, "blaster");
        yield return new WaitForSeconds(time);
        // blasterLvl is read after the wait, so this cancels whatever level is scheduled at that
        // moment, normally 9.
        CancelInvoke("BlasterLvl" + blasterLvl);

        // Dropping from 9 to 8 selects the 0.25 s interval and restarts level 8 with no delay. The
        // level 8 schedule was already cancelled when level 9 began, so only one blaster pattern
        // runs afterwards.
        blasterLvl--;

        SelectFireRateBlaster();
        InvokeRepeating("BlasterLvl" + blasterLvl, 0, fireRateBlaster);
    }
    #endregion

    #region ROCKETS
    /// <summary>
    /// Same upgrade scheme as the blaster, with a cap of 5. InvokeRepeating gets fireRateRocket as
    /// both delay and period, so the first volley comes only after one full interval; at level 1
    /// the first pair leaves 3 s after the call.
    /// </summary>
    public void LauncherRocket()
    {
        // Above 5 the level is pinned at 5, and both the level-5 schedule and the 13.5 s overdrive
        // timer restart.
        if (rocketLvl > 5)
        {
            rocketLvl = 5;
            SelectFireRateRocket();
            CancelInvoke("RocketLvl" + rocketLvl);
            StopCoroutine("CancelRocketOverdrive");
            InvokeRepeating("RocketLvl" + rocketLvl, fireRateRocket, fireRateRocket);
            
        }
        else
        {
            SelectFireRateRocket();
            CancelInvoke("RocketLvl" + (rocketLvl - 1));
            InvokeRepeating("RocketLvl" + rocketLvl, fireRateRocket, fireRateRocket);
        }

        // Invocar Overdrive
        if (rocketLvl == 5)
        {
            StartCoroutine("CancelRocketOverdrive");
        }
    }

    /// <summary>
    /// Interval in seconds per rocket level: 3 s at level 1, 2 s at levels 2 to 4 and 1 s at level
    /// 5; unmatched values leave fireRateRocket unchanged.
    /// </summary>
    private void SelectFireRateRocket()
    {
        switch (rocketLvl)
        {
            case 6:
                fireRateRocket = .5f;
                break;
            case 5:
                fireRateRocket = 1f;
                break;
            case 4:
                fireRateRocket = 2f;
                break;
            case 3:
                fireRateRocket = 2f;
                break;
            case 2:
                fireRateRocket = 2f;
                break;
            case 1:
                fireRateRocket = 3f;
                break;
        }
    }

    // Modos de disparo
    private void RocketLvl1()
    {
        // Sonido
        soundRocket.Play();

        // One rocket from each rocket spawn with identity rotation. No velocity is set here, so
        // any motion must come from the rocket prefab's own components.
        PoolManager.instance.ReuseObject(rocket, spawnRocket1.position, Quaternion.identity);
        PoolManager.instance.ReuseObject(rocket, spawnRocket2.position, Quaternion.identity);
    }

    /// <summary>
    /// Same volley as level 1, fired every 2 s instead of 3 s.
    /// </summary>
    private void RocketLvl2()
    {
        RocketLvl1();
    }

    /// <summary>
    /// From level 3 the pair switches to the homingRocket prefab.
    /// </summary>
    private void RocketLvl3()
    {
        // Sonido
        soundRocket.Play();

        PoolManager.instance.ReuseObject(homingRocket, spawnRocket1.position, Quaternion.identity);
        PoolManager.instance.ReuseObject(homingRocket, spawnRocket2.position, Quaternion.identity);
    }
    
    private void RocketLvl4()
    {
        // Sonido
        soundRocket.Play();

        // Level 4 writes damage = 2 on each reused homing rocket every time it fires.
        PoolManager.ObjectInstance rocket1 = PoolManager.instance.ReuseObject(homingRocket, spawnRocket1.position, Quaternion.identity);
        rocket1.gameObject.GetComponent<HomingRocket>().damage = 2;
        PoolManager.ObjectInstance rocket2 = PoolManager.instance.ReuseObject(homingRocket, spawnRocket2.position, Quaternion.identity);
        rocket2.gameObject.GetComponent<HomingRocket>().damage = 2;
    }

    /// <summary>
    /// Level 5 fires the level 4 volley, but every 1 s.
    /// </summary>
    private void RocketLvl5()
    {
        RocketLvl4();
    }

    /// <summary>
    /// After 13.5 s the level drops from 5 to 4 and restarts with the 2 s interval, again waiting
    /// one interval before the first volley.
    /// </summary>
    IEnumerator CancelRocketOverdrive()
    {
        float time = 13.5f;
        OnTakeOverdrive(time, "rocket");
        yield return new WaitForSeconds(time);
        CancelInvoke("RocketLvl" + rocketLvl);

        rocketLvl--;

        SelectFireRateRocket();
        InvokeRepeating("RocketLvl" + rocketLvl, fireRateRocket, fireRateRocket);
    }
    #endregion

    #region BEAM
    /// <summary>
    /// Same scheme as the blaster with a cap of 5; beams fire at once (delay 0) and then every
    /// fireRateBeam seconds.
    /// </summary>
    public void LauncherBeam()
    {
        if (beamLvl > 5)
        {
            beamLvl = 5;
            SelectFireRateBeam();
            CancelInvoke("BeamLvl" + beamLvl);
            StopCoroutine("CancelBeamOverdrive");
            InvokeRepeating("BeamLvl" + beamLvl, 0, fireRateBeam);

        }
        else
        {
            SelectFireRateBeam();
            CancelInvoke("BeamLvl" + (beamLvl - 1));
            InvokeRepeating("BeamLvl" + beamLvl, 0, fireRateBeam);
        }

        // Invocar Overdrive
        if (beamLvl == 5)
        {
            StartCoroutine("CancelBeamOverdrive");
        }
    }

    /// <summary>
    /// The interval is 5 s at levels 1 to 4 and 3 s at level 5, and every level keeps each beam
    /// alive for 1.5 s. The beam is therefore on for 1.5 s out of each 5 s cycle, or out of each 3
    /// s cycle in overdrive.
    /// </summary>
    private void SelectFireRateBeam()
    {
        switch (beamLvl)
        {
            case 5:
                fireRateBeam = 3f;
                timeLiveBeam = 1.5f;
                break;
            case 4:
                fireRateBeam = 5f;
                timeLiveBeam = 1.5f;
                break;
            case 3:
                fireRateBeam = 5f;
                timeLiveBeam = 1.5f;
                break;
            case 2:
                fireRateBeam = 5f;
                timeLiveBeam = 1.5f;
                break;
            case 1:
                fireRateBeam = 5f;
                timeLiveBeam = 1.5f;
                break;
        }
    }

    // Modos de disparo
    private void BeamLvl1()
    {
        // Parenting to spawnBeam makes the beam follow the ship while it is active.
        PoolManager.ObjectInstance beam1 = PoolManager.instance.ReuseObject(beamlvl1, spawnBeam.position, Quaternion.identity);
        beam1.SetParent(spawnBeam);
        // This calls the class's own Destroy(GameObject, float). C# overload resolution prefers it
        // to the inherited Object.Destroy, so the beam is deactivated after timeLiveBeam seconds
        // rather than destroyed.
        Destroy(beam1.gameObject, timeLiveBeam);
    }

    private void BeamLvl2()
    {
        // Higher levels use their own prefab and spawn further ahead along world Z: +0.2 at level
        // 2, +0.3 at level 3, +0.4 at level 4 and +0.6 in overdrive.
        PoolManager.ObjectInstance beam1 = PoolManager.instance.ReuseObject(beamlvl2, spawnBeam.position + new Vector3(0, 0, 0.2f), Quaternion.identity);
        beam1.SetParent(spawnBeam);
        Destroy(beam1.gameObject, timeLiveBeam);
    }

    private void BeamLvl3()
    {
        PoolManager.ObjectInstance beam1 = PoolManager.instance.ReuseObject(beamlvl3, spawnBeam.position + new Vector3(0, 0, 0.3f), Quaternion.identity);
        beam1.SetParent(spawnBeam);
        Destroy(beam1.gameObject, timeLiveBeam);
    }

    private void BeamLvl4()
    {
        PoolManager.ObjectInstance beam1 = PoolManager.instance.ReuseObject(beamlvl4, spawnBeam.position + new Vector3(0, 0, 0.4f), Quaternion.identity);
        beam1.SetParent(spawnBeam);
        Destroy(beam1.gameObject, timeLiveBeam);
    }

    private void BeamLvl5()
    {
        // Overdrive uses the beamlvlOverdrive prefab, repeated every 3 s.
        PoolManager.ObjectInstance beam1 = PoolManager.instance.ReuseObject(beamlvlOverdrive, spawnBeam.position + new Vector3(0, 0, 0.6f), Quaternion.identity);
        beam1.SetParent(spawnBeam);
        Destroy(beam1.gameObject, timeLiveBeam);
    }

    /// <summary>
    /// After 13.5 s the level drops to 4. Unlike LauncherBeam, this restart waits one full
    /// interval, so the next level-4 beam comes 5 s later rather than at once.
    /// </summary>
    IEnumerator CancelBeamOverdrive()
    {
        float time = 13.5f;
        OnTakeOverdrive(time, "beam");
        yield return new WaitForSeconds(time);
        CancelInvoke("BeamLvl" + beamLvl);

        beamLvl--;

        SelectFireRateBeam();
        InvokeRepeating("BeamLvl" + beamLvl, fireRateBeam, fireRateBeam);
    }
    #endregion

    #region DRON

    /// <summary>
    /// Unlike the other weapons, each drone level has a one-time setup method: DronLvlN is invoked
    /// once with zero delay and starts its own repeating shots. The interval is chosen before that
    /// invoke, so the setup method reads the new fireRateBlasterDron.
    /// </summary>
    public void LauncherDron()
    {
        // Above 5 the level is pinned and the shield timer stopped; DronLvl5 then restarts it,
        // giving a fresh 7 s.
        if (dronLvl > 5)
        {
            dronLvl = 5;

            StopCoroutine("CancelDronOverdrive");
        }

        SelectFireRateBlasterDron();
        Invoke("DronLvl" + dronLvl, 0);
    }

    private void DronLvl1()
    {
        // The drone is parented to spawnDron1 so it moves with the ship. Its "SpawnBlaster" child
        // becomes the muzzle for BlasterDron1 and for the first drone's rocket check.
        PoolManager.ObjectInstance dron1 = PoolManager.instance.ReuseObject(dron, spawnDron1.position, spawnDron1.rotation);
        dron1.SetParent(spawnDron1);

        // Obtener el spawn del blaster del dron
        spawnBlasterDron1 = dron1.gameObject.transform.Find("SpawnBlaster");

        InvokeRepeating("BlasterDron1", 0, fireRateBlasterDron);
    }

    private void DronLvl2()
    {
        // A null first muzzle means level 2 was reached without level 1 having run, for example
        // when starting at level 2, so the first drone and its blaster are created here as well.
        if (spawnBlasterDron1 == null)
        {
            PoolManager.ObjectInstance dron1 = PoolManager.instance.ReuseObject(dron, spawnDron1.position, spawnDron1.rotation);
            dron1.SetParent(spawnDron1);

            // Obtener el spawn del blaster del dron
            spawnBlasterDron1 = dron1.gameObject.transform.Find("SpawnBlaster");

            InvokeRepeating("BlasterDron1", 0, fireRateBlasterDron);
        }

        // The second drone is set up the same way at spawnDron2 and drives BlasterDron2.
        PoolManager.ObjectInstance dron2 = PoolManager.instance.ReuseObject(dron, spawnDron2.position, spawnDron2.rotation);
        dron2.SetParent(spawnDron2);

        // Obtener el spawn del blaster del dron
        spawnBlasterDron2 = dron2.gameObject.transform.Find("SpawnBlaster");

        InvokeRepeating("BlasterDron2", 0, fireRateBlasterDron);
    }

    /// <summary>
    /// Makes sure both drones exist, then cancels and reschedules both blasters at 0.8 s. The
    /// cancel is needed because InvokeRepeating adds a new schedule rather than replacing one, and
    /// earlier levels or DronLvl2 already started these; without it each drone would fire twice.
    /// Each drone also checks for a rocket target every 3 s.
    /// </summary>
    private void DronLvl3()
    {
        if (spawnBlasterDron1 == null)
        {
            DronLvl2();
        }

        CancelInvoke("BlasterDron1");
        CancelInvoke("BlasterDron2");

        InvokeRepeating("BlasterDron1", 0, fireRateBlasterDron);
        InvokeRepeating("BlasterDron2", 0, fireRateBlasterDron);
        InvokeRepeating("CheckRocketEnemyAndLaunch1", 0, 3);
        InvokeRepeating("CheckRocketEnemyAndLaunch2", 0, 3);
    }

    /// <summary>
    /// Level 4 also cancels the 3 s rocket checks before restarting them every 2 s, with blasters
    /// every 0.6 s.
    /// </summary>
    private void DronLvl4()
    {
        if (spawnBlasterDron1 == null)
        {
            DronLvl2();
        }

        CancelInvoke("BlasterDron1");
        CancelInvoke("BlasterDron2");
        CancelInvoke("CheckRocketEnemyAndLaunch1");
        CancelInvoke("CheckRocketEnemyAndLaunch2");

        InvokeRepeating("BlasterDron1", 0, fireRateBlasterDron);
        InvokeRepeating("BlasterDron2", 0, fireRateBlasterDron);
        InvokeRepeating("CheckRocketEnemyAndLaunch1", 0, 2);
        InvokeRepeating("CheckRocketEnemyAndLaunch2", 0, 2);
    }

    /// <summary>
    /// Overdrive: blasters every 0.4 s, rocket checks every 2 s, the BarrierDron child of this ship
    /// switched on, and the 7 s timer started.
    /// </summary>
    private void DronLvl5()
    {
        if (spawnBlasterDron1 == null)
        {
            DronLvl2();
        }

        CancelInvoke("BlasterDron1");
        CancelInvoke("BlasterDron2");
        CancelInvoke("CheckRocketEnemyAndLaunch1");
        CancelInvoke("CheckRocketEnemyAndLaunch2");

        InvokeRepeating("BlasterDron1", 0, fireRateBlasterDron);
        InvokeRepeating("BlasterDron2", 0, fireRateBlasterDron);
        InvokeRepeating("CheckRocketEnemyAndLaunch1", 0, 2);
        InvokeRepeating("CheckRocketEnemyAndLaunch2", 0, 2);

        // Activa el escudo
        this.transform.Find("BarrierDron").gameObject.SetActive(true);

        StartCoroutine("CancelDronOverdrive");
    }

    /// <summary>
    /// After 7 s this switches BarrierDron off and drops to level 4 through LauncherDron, so
    /// DronLvl4 replaces the 0.4 s blaster schedules with 0.6 s ones.
    /// </summary>
    IEnumerator CancelDronOverdrive()
    {
        float time = 7;
        
        OnTakeOverdrive(time, "dron");
        yield return new WaitForSeconds(time);

        // Desactiva el escudo
        this.transform.Find("BarrierDron").gameObject.SetActive(false);

        dronLvl--;
        LauncherDron();
    }

    private void BlasterDron1()
    {
        PoolManager.ObjectInstance blaster1 = PoolManager.instance.ReuseObject(blasterDron, spawnBlasterDron1.position, spawnBlasterDron1.rotation);
        // Velocity is a fixed world vector of 15 along +Z, so the drone's rotation sets only the
        // shot's orientation, not its direction of travel.
        blaster1.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0,15);
    }

    private void BlasterDron2()
    {
        PoolManager.ObjectInstance blaster2 = PoolManager.instance.ReuseObject(blasterDron, spawnBlasterDron2.position, spawnBlasterDron2.rotation);
        blaster2.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 15);
    }

    /// <summary>
    /// Spawns one rocketDron from the first drone's muzzle only when GetTarget finds an active
    /// enemy; the found target is not handed to the rocket here.
    /// </summary>
    public void CheckRocketEnemyAndLaunch1()
    {
        GetTarget();
        if (target != null)
        {
            PoolManager.instance.ReuseObject(rocketDron, spawnBlasterDron1.position, spawnBlasterDron1.rotation);
        } 
    }

    /// <summary>
    /// Same check for the second drone's muzzle; each check calls GetTarget again, so both scan the
    /// scene separately.
    /// </summary>
    public void CheckRocketEnemyAndLaunch2()
    {
        GetTarget();
        if (target != null)
        {
            PoolManager.instance.ReuseObject(rocketDron, spawnBlasterDron2.position, spawnBlasterDron2.rotation);
        }
    }

    /// <summary>
    /// Scans every object tagged "EnemyRocket" and keeps the active one closest to this ship,
    /// skipping inactive ones. The start value 9999999 means no enemy yet, so an enemy farther away
    /// than that is never chosen. target ends null when nothing qualifies, which is what the rocket
    /// checks test.
    /// </summary>
    void GetTarget()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyRocket");
        GameObject nearestEnemy = null;
        float minDistance = 9999999f;

        foreach (GameObject enemy in enemies)
        {
            if (enemy.activeSelf)
            {
                Vector3 diff = (enemy.transform.position - transform.position);
                float distance = diff.magnitude;
                if (distance < minDistance)
                {
                    nearestEnemy = enemy;
                    minDistance = distance;
                }
            }
        }
        if (nearestEnemy != null)
        {
            target = nearestEnemy;
        }
        else
        {
            target = null;
        }
    }

    /// <summary>
    /// Drone blaster interval: 1 s at levels 1 and 2, 0.8 s at 3, 0.6 s at 4 and 0.4 s at 5.
    /// </summary>
    private void SelectFireRateBlasterDron()
    {
        switch (dronLvl)
        {
            case 5:
                fireRateBlasterDron = .4f;
                break;
            case 4:
                fireRateBlasterDron = .6f;
                break;
            case 3:
                fireRateBlasterDron = .8f;
                break;
            case 2:
                fireRateBlasterDron = 1;
                break;
            case 1:
                fireRateBlasterDron = 1;
                break;
        }
    }
#endregion

    // Detiene los disparos automaticos
    public void StopWeapons()
    {
        // CancelInvoke with no name cancels every Invoke and InvokeRepeating on this component,
        // stopping all four weapons. Coroutines such as the overdrive timers are not stopped by
        // it.
        CancelInvoke();
    }

    private void OnDisable()
    {
        // Disabling the component therefore leaves no shots scheduled. Nothing here restarts them
        // on enable, since weapons are launched only from Start or by calling a Launcher method.
        StopWeapons();
    }

    #region Destroy
    /// <summary>
    /// Used by the beam methods in place of Object.Destroy: it starts a coroutine on this component
    /// that deactivates the object after timeLive seconds.
    /// </summary>
    public void Destroy(GameObject instance, float timeLive)
    {
        StartCoroutine(TimerToDisable(instance, timeLive));
    }
    IEnumerator TimerToDisable(GameObject instance, float timeLive)
    {
        yield return new WaitForSeconds(timeLive);
        // instance is already a GameObject, so .gameObject returns the same object, and this only
        // deactivates it.
        instance.gameObject.SetActive(false);
    }
    #endregion
}
