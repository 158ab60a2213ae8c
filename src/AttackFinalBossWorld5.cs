/*
 * Runs another boss's attacks and events: public methods fire pooled homing rockets, aimed shots,
 * parented beams and a repeating eight-way volley, blink one warning, set animator triggers and
 * switch the camera. Start caches the player, sounds, alert and boundary, then fixes the boundary
 * to a set size. Eight spawn transforms are shared by the attacks: odd ones carry homing rockets,
 * even ones carry aimed shots, and the circle volley uses all eight. changeLaser persists between
 * Laser calls to alternate muzzle sets, and the circle volley keeps repeating until
 * StopInvokeShotCircle cancels it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AttackFinalBossWorld5 : MonoBehaviour {

    [Tooltip("Transform con Desde donde instanciara el disparo del enemigo")]
    public Transform spawnAtackBullet1;
    public Transform spawnAtackBullet2;
    public Transform spawnAtackBullet3;
    public Transform spawnAtackBullet4;
    public Transform spawnAtackBullet5;
    public Transform spawnAtackBullet6;
    public Transform spawnAtackBullet7;
    public Transform spawnAtackBullet8;

    [Tooltip("prefab balas disparo")]
    public GameObject laser;
    public GameObject laser1;
    public GameObject bulletNormal;
    public GameObject rocketHomming;
    /// <summary>
    /// Written into each homing rocket's EnemyHomingRocket.speedRocket on every spawn.
    /// </summary>
    public int speedRocketHomming;
    public int damageRocketHomming;
    public int speedBlaster;
    public int damageBlaster;

    /// <summary>
    /// Set in Start from the alert array of the FormationSpawn two levels up.
    /// </summary>
    private GameObject alert;
    private GameObject boundary;

    private GameObject player;

    private Slider sliderEnemy;
    private GameObject plane;
    EnemyLive enemyLive;
    int maxLive;


    private Animator animator;

    /// <summary>
    /// False selects muzzle set {1,2,5,6} and true selects {3,4,7,8}; each Laser call flips it,
    /// starting from false.
    /// </summary>
    private bool changeLaser;

    private AudioSource soundAttack;
    private AudioSource soundAttackRocket;

    // Start is called before the first frame update
    void Start() {
        sliderEnemy = GetComponentInChildren<Slider>();

        animator = GetComponent<Animator>();
        plane = GameObject.FindGameObjectWithTag("Plane");

        player = GameObject.FindGameObjectWithTag("Player");
        // Needs this boss two levels under a FormationSpawn whose alert array has at least two
        // entries.
        alert = transform.parent.parent.GetComponent<FormationSpawn>().alert[1];

        // Takes the first BoundarySize in the scene; with none, this throws and the sounds and
        // boundary resize are skipped.
        boundary = FindObjectOfType<BoundarySize>().gameObject;
        Debug.Log(boundary);

        // GameObject.Find only finds active objects, so the Sounds hierarchy must be active here.
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundAttackRocket = GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();
        BoundaryBoss();

    }

    /// <summary>
    /// Spawns four rockets at the odd muzzles with their rotations. Speed and a stop-rotate
    /// distance of 4 are written after each reuse, so recycled rockets take the current values. No
    /// Rigidbody velocity is set here, unlike Shoot.
    /// </summary>
    public void HommingRocket() {
        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotHomming = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackBullet1.position, spawnAtackBullet1.rotation);
        shotHomming.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocketHomming;
        shotHomming.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

        PoolManager.ObjectInstance shotHomming2 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackBullet3.position, spawnAtackBullet3.rotation);
        shotHomming2.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocketHomming;
        shotHomming2.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

        PoolManager.ObjectInstance shotHomming3 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackBullet5.position, spawnAtackBullet5.rotation);
        shotHomming3.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocketHomming;
        shotHomming3.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

        PoolManager.ObjectInstance shotHomming4 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackBullet7.position, spawnAtackBullet7.rotation);
        shotHomming4.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocketHomming;
        shotHomming4.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;
    }

    public void Shoot() {
        soundAttack.Play();

        // Aims straight at the player's position with no offset. Spawn minus player, negated,
        // points from the muzzle toward the player, and the speed is speedBlaster.
        Vector3 directionShoot = (spawnAtackBullet2.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance shot2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet2.position, spawnAtackBullet2.rotation);
        shot2.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot * speedBlaster;

        Vector3 directionShoot2 = (spawnAtackBullet4.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance shot = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet4.position, spawnAtackBullet4.rotation);
        shot.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot2 * speedBlaster;

        Vector3 directionShoot3 = (spawnAtackBullet6.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance shot3 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet6.position, spawnAtackBullet6.rotation);
        shot3.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot3 * speedBlaster;

        Vector3 directionShoot4 = (spawnAtackBullet8.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance shot4 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet8.position, spawnAtackBullet8.rotation);
        shot4.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot4 * speedBlaster;
    }

    /// <summary>
    /// Each beam is parented to its muzzle, so it follows the boss. Two consecutive calls cover all
    /// eight muzzles. laser is used on the first two muzzles of a set and laser1 on the last two.
    /// </summary>
    public void Laser() {

        if (!changeLaser) {
            PoolManager.ObjectInstance shot = PoolManager.instance.ReuseObject(laser, spawnAtackBullet1.position, spawnAtackBullet1.rotation);
            // The method is looked up by name at run time after 8 s, so renaming BeamDisable in
            // EnemyBeam is not caught at compile time.
            shot.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot.gameObject.transform.parent = spawnAtackBullet1.transform;

            PoolManager.ObjectInstance shot2 = PoolManager.instance.ReuseObject(laser, spawnAtackBullet2.position, spawnAtackBullet2.rotation);
            shot2.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot2.gameObject.transform.parent = spawnAtackBullet2.transform;

            PoolManager.ObjectInstance shot3 = PoolManager.instance.ReuseObject(laser1, spawnAtackBullet5.position, spawnAtackBullet5.rotation);
            shot3.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot3.gameObject.transform.parent = spawnAtackBullet5.transform;

            PoolManager.ObjectInstance shot4 = PoolManager.instance.ReuseObject(laser1, spawnAtackBullet6.position, spawnAtackBullet6.rotation);
            shot4.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot4.gameObject.transform.parent = spawnAtackBullet6.transform;

            changeLaser = true;
        }
        else {
            PoolManager.ObjectInstance shot = PoolManager.instance.ReuseObject(laser, spawnAtackBullet3.position, spawnAtackBullet3.rotation);
            shot.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot.gameObject.transform.parent = spawnAtackBullet3.transform;

            PoolManager.ObjectInstance shot2 = PoolManager.instance.ReuseObject(laser, spawnAtackBullet4.position, spawnAtackBullet4.rotation);
            shot2.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot2.gameObject.transform.parent = spawnAtackBullet4.transform;

            PoolManager.ObjectInstance shot3 = PoolManager.instance.ReuseObject(laser1, spawnAtackBullet7.position, spawnAtackBullet7.rotation);
            shot3.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot3.gameObject.transform.parent = spawnAtackBullet7.transform;

            PoolManager.ObjectInstance shot4 = PoolManager.instance.ReuseObject(laser1, spawnAtackBullet8.position, spawnAtackBullet8.rotation);
            shot4.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 8f);
            shot4.gameObject.transform.parent = spawnAtackBullet8.transform;
            changeLaser = false;
        }
    }

    //--------------------- CIRCLE SHOT -------------------------
    public void InvokeShotCircle() {
        // Fires immediately, then every 0.5 s. Calling it twice stacks two schedules and doubles
        // the fire rate, and a single CancelInvoke by this name stops both.
        InvokeRepeating("ShotCircle", 0f, 0.5f);
    }

    public void StopInvokeShotCircle() {
        CancelInvoke("ShotCircle");
    }

    /// <summary>
    /// Each bullet flies along its own muzzle's forward, so the spread pattern comes entirely from
    /// how the eight muzzle transforms are rotated. One sound plays per volley of eight.
    /// </summary>
    private void ShotCircle() {
        soundAttack.Play();

        PoolManager.ObjectInstance shot = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet1.position, spawnAtackBullet1.rotation);
        shot.gameObject.GetComponent<Rigidbody>().velocity = shot.gameObject.transform.forward * speedBlaster;

        PoolManager.ObjectInstance shot2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet3.position, spawnAtackBullet3.rotation);
        shot2.gameObject.GetComponent<Rigidbody>().velocity = shot2.gameObject.transform.forward * speedBlaster;


        PoolManager.ObjectInstance shot3 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet5.position, spawnAtackBullet5.rotation);
        shot3.gameObject.GetComponent<Rigidbody>().velocity = shot3.gameObject.transform.forward * speedBlaster;

        PoolManager.ObjectInstance shot4 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet7.position, spawnAtackBullet7.rotation);
        shot4.gameObject.GetComponent<Rigidbody>().velocity = shot4.gameObject.transform.forward * speedBlaster;

        PoolManager.ObjectInstance shot5 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet2.position, spawnAtackBullet2.rotation);
        shot5.gameObject.GetComponent<Rigidbody>().velocity = shot5.gameObject.transform.forward * speedBlaster;

        PoolManager.ObjectInstance shot6 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet4.position, spawnAtackBullet4.rotation);
        shot6.gameObject.GetComponent<Rigidbody>().velocity = shot6.gameObject.transform.forward * speedBlaster;

        PoolManager.ObjectInstance shot7 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet6.position, spawnAtackBullet6.rotation);
        shot7.gameObject.GetComponent<Rigidbody>().velocity = shot7.gameObject.transform.forward * speedBlaster;

        PoolManager.ObjectInstance shot8 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet8.position, spawnAtackBullet8.rotation);
        shot8.gameObject.GetComponent<Rigidbody>().velocity = shot8.gameObject.transform.forward * speedBlaster;
    }

    //------------------------------------SUB ANIMATION---------------------//
    public void DiveAlert() {
        StartCoroutine(Alert());
    }
    /// <summary>
    /// Shows the alert, switches its first child on and off three times at 0.3 s steps (1.8 s in
    /// all), then hides everything; the alert must have a child.
    /// </summary>
    private IEnumerator Alert() {
        alert.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        alert.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        alert.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert.transform.GetChild(0).gameObject.SetActive(false);
        alert.SetActive(false);
    }
    public void BoundaryBoss() {
        // Overrides all three scale axes with (20,45,30), keeps x position and sets y -5 and z 12;
        // Start applies it once.
        boundary.transform.localScale = new Vector3(20f, 45f, 30f);
        boundary.transform.position = new Vector3(boundary.transform.position.x, -5f, 12f);
    }

    public void EnabledBarLive() {
        // Acts on the slider's parent, so the whole bar container shows or hides.
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }

    public void DisabledBarLive() {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }

    public void ActiveAttack() {
        // These trigger names must match parameters in this object's Animator controller.
        animator.SetTrigger("Attack");
    }
    public void ActiveLaser() {
        animator.SetTrigger("Drone_lasser");
    }
    public void ActiveCircle() {
        animator.SetTrigger("Drone_attack");
    }
    public void ActiveDamage() {
        animator.SetTrigger("Drone_deploy");
    }
    public void ActiveFrontCam() {
        // Needs PlaneTop on the tagged plane and GoFinish on this object; pickups are cleared
        // after the camera switch.
        plane.GetComponent<PlaneTop>().ChangeFront();
        GetComponent<GoFinish>().ActiveFrontCam();
        DisableObjects();
    }

    private void DisableObjects() {
        // Only active objects are found, so this hides the coins, bills and power-ups visible at
        // that moment.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        GameObject[] bills = GameObject.FindGameObjectsWithTag("Bill");
        GameObject[] powerups = GameObject.FindGameObjectsWithTag("PowerUp");
        foreach (var item in coins) {
            item.SetActive(false);
        }
        foreach (var item in bills) {
            item.SetActive(false);
        }
        foreach (var item in powerups) {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Empty body; calling it has no effect.
    /// </summary>
    public void Nothing() { }


}
