/*
 * Runs one boss's attacks and scene events: public methods fire pooled projectiles, flash warning
 * objects, set animator triggers, resize the play boundary and switch the camera. Start must run
 * before any attack. It caches the player, the sounds, the two alerts and the boundary. It also
 * reads the main camera's aspect ratio and turns it into xMax and then into the rain x-positions
 * p0, p33 and p66, which RainRockets reads. None of the public methods is called inside this
 * class, and RainRockets is a coroutine, so it only runs when started with StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AttackFinalBossWorld4 : MonoBehaviour {

    [Tooltip("Transform con Desde donde instanciara el disparo del enemigo")]
    public Transform spawnAttack_Blaster1;
    public Transform spawnAttack_Blaster2;
    public Transform spawnAttack_Blaster3;
    public Transform spawnAttack_Blaster4;
    public Transform spawnAttack_Rocket1;
    public Transform spawnAttack_Rocket2;

    [Tooltip("prefab balas disparo")]
    public GameObject bullet;
    public GameObject rocketRainTop;
    public GameObject rocketRainDown;
    public GameObject rocket;
    /// <summary>
    /// Speed for Rocket and RainRockets; RocketUp uses a fixed 15 instead.
    /// </summary>
    public int speedRocket;
    /// <summary>
    /// Copied onto every rocket's EnemyRocket in RainRockets; the other rocket methods leave damage
    /// as the pooled object had it.
    /// </summary>
    public int damageRockect;
    public int speedBlaster;
    public int damageBlaster;

    /// <summary>
    /// Warning objects taken from FormationSpawn.alert: index 1 is flashed by LateralAlert, index 2
    /// by TopAlert.
    /// </summary>
    private GameObject alert;
    private GameObject alert1;
    private GameObject boundary;

    private GameObject player;

    private Camera cam;
    /// <summary>
    /// Camera width divided by height, read once in Start; the screen thresholds in SelectXMax
    /// compare against it.
    /// </summary>
    private float aspect;
    private float xMax;
    /// <summary>
    /// World x-coordinates where RainRockets drops rockets, mirrored with a minus sign for the left
    /// side.
    /// </summary>
    private float p0;
    private float p33;
    private float p66;

    private Slider sliderEnemy;
    private GameObject plane;
    private Animator animator;


    private AudioSource soundAttack;
    private AudioSource soundAttackRocket;

    // Start is called before the first frame update
    void Start() {
        // Order matters: aspect must be read before SelectXMax, and SelectXMax must run before
        // SelectPointRain, because p33 and p66 scale xMax.
        animator = GetComponent<Animator>();
        plane = GameObject.FindGameObjectWithTag("Plane");

        sliderEnemy = GetComponentInChildren<Slider>();

        player = GameObject.FindGameObjectWithTag("Player");
        // Needs this boss nested exactly two levels under an object with FormationSpawn whose
        // alert array holds at least three entries.
        alert = transform.parent.parent.GetComponent<FormationSpawn>().alert[1];
        alert1 = transform.parent.parent.GetComponent<FormationSpawn>().alert[2];

        // Takes the first BoundarySize in the scene; with none, reading .gameObject throws and the
        // rest of Start is skipped.
        boundary = FindObjectOfType<BoundarySize>().gameObject;
        Debug.Log(boundary);

        cam = Camera.main;
        Debug.Log(cam.aspect);
        aspect = cam.aspect;

        // GameObject.Find only returns active objects, so the Sounds hierarchy must be active when
        // the boss starts.
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundAttackRocket = GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();

        SelectXMax();
        SelectPointRain();

        BoundaryBoss();

    }

    /// <summary>
    /// Each shot aims at the player plus one corner of a 2x2 square: (-1,1), (-1,-1), (1,-1),
    /// (1,1). The direction is spawn minus target, so negating it points from spawn toward target.
    /// Example: spawn (0,5,0), player at origin, offset (-1,1): spawn minus target = (1,4,0), which
    /// normalizes to about (0.24,0.97), and the velocity is about (-0.24,-0.97) times speedBlaster.
    /// One sound plays for all four shots.
    /// </summary>
    public void Shootx4() {
        Vector3 directionShoot1 = (spawnAttack_Blaster1.transform.position - (player.transform.position + new Vector3(-1f, 1f, 0f))).normalized;
        soundAttack.Play();

        PoolManager.ObjectInstance shot1 = PoolManager.instance.ReuseObject(bullet, spawnAttack_Blaster1.position, spawnAttack_Blaster1.rotation);
        shot1.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot1 * speedBlaster;

        Vector3 directionShoot2 = (spawnAttack_Blaster2.transform.position - (player.transform.position + new Vector3(-1f, -1f, 0f))).normalized;
        PoolManager.ObjectInstance shot2 = PoolManager.instance.ReuseObject(bullet, spawnAttack_Blaster2.position, spawnAttack_Blaster2.rotation);
        shot2.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot2 * speedBlaster;

        Vector3 directionShoot3 = (spawnAttack_Blaster3.transform.position - (player.transform.position + new Vector3(1f, -1f, 0f))).normalized;
        PoolManager.ObjectInstance shot3 = PoolManager.instance.ReuseObject(bullet, spawnAttack_Blaster3.position, spawnAttack_Blaster3.rotation);
        shot3.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot3 * speedBlaster;

        Vector3 directionShoot4 = (spawnAttack_Blaster4.transform.position - (player.transform.position + new Vector3(1f, 1f, 0f))).normalized;
        PoolManager.ObjectInstance shot4 = PoolManager.instance.ReuseObject(bullet, spawnAttack_Blaster4.position, spawnAttack_Blaster4.rotation);
        shot4.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot4 * speedBlaster;
    }

    public void Rocket() {

        // Aims at fixed world points (2,5.5,0) and (-2,-5.5,0) rather than at the player, uses the
        // two rain prefabs, and plays no sound.
        Vector3 directionShoot1 = (spawnAttack_Rocket1.transform.position - new Vector3(2f, 5.5f, 0f)).normalized;
        PoolManager.ObjectInstance shot1 = PoolManager.instance.ReuseObject(rocketRainDown, spawnAttack_Rocket1.position, spawnAttack_Rocket1.rotation);
        shot1.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot1 * speedRocket;

        Vector3 directionShoot2 = (spawnAttack_Rocket2.transform.position - new Vector3(-2f, -5.5f, 0f)).normalized;
        PoolManager.ObjectInstance shot2 = PoolManager.instance.ReuseObject(rocketRainTop, spawnAttack_Rocket2.position, spawnAttack_Rocket2.rotation);
        shot2.gameObject.GetComponent<Rigidbody>().velocity = -directionShoot2 * speedRocket;
    }

    /// <summary>
    /// Velocity follows the pooled object's forward, which comes from the spawn rotation given to
    /// ReuseObject, at a fixed speed of 15.
    /// </summary>
    public void RocketUp() {
        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket1 = PoolManager.instance.ReuseObject(rocket, spawnAttack_Rocket1.position, spawnAttack_Rocket1.rotation);
        shotRocket1.gameObject.GetComponent<Rigidbody>().velocity = shotRocket1.gameObject.transform.forward * 15f;

        PoolManager.ObjectInstance shotRocket2 = PoolManager.instance.ReuseObject(rocket, spawnAttack_Rocket2.position, spawnAttack_Rocket2.rotation);
        // Each rocket flies along its own muzzle's forward.
        shotRocket2.gameObject.GetComponent<Rigidbody>().velocity = shotRocket2.gameObject.transform.forward * 15f;

    }

    /// <summary>
    /// Drops four waves 0.9 s apart, all at y 7 and z 0.8: x = p0; then ±p33; then -p66, p0 and
    /// p66; then ±p33 again. The extra 90° turn about X changes a forward of +Z into -Y when the
    /// prefab rotation is identity, so the rockets fall.
    /// </summary>
    IEnumerator RainRockets() {
        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket = PoolManager.instance.ReuseObject(rocket, new Vector3(p0, 7f, 0.8f),
            rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        // Clearing the parent makes the rocket move in world space, free of any object the pool
        // had parented it to.
        shotRocket.gameObject.transform.parent = null;
        shotRocket.gameObject.GetComponent<Rigidbody>().velocity = shotRocket.gameObject.transform.forward * speedRocket;
        // Set on every reuse so a recycled rocket never keeps damage from an earlier use.
        shotRocket.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        yield return new WaitForSeconds(0.9f);

        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket1 = PoolManager.instance.ReuseObject(rocket, new Vector3(p33, 7f, 0.8f),
            rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket1.gameObject.transform.parent = null;
        shotRocket1.gameObject.GetComponent<Rigidbody>().velocity = shotRocket1.gameObject.transform.forward * speedRocket;
        shotRocket1.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket2 = PoolManager.instance.ReuseObject(rocket, new Vector3(-p33, 7f, 0.8f),
          rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket2.gameObject.transform.parent = null;
        shotRocket2.gameObject.GetComponent<Rigidbody>().velocity = shotRocket2.gameObject.transform.forward * speedRocket;
        shotRocket2.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        yield return new WaitForSeconds(0.9f);

        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket3 = PoolManager.instance.ReuseObject(rocket, new Vector3(-p66, 7f, 0.8f),
           rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket3.gameObject.transform.parent = null;
        shotRocket3.gameObject.GetComponent<Rigidbody>().velocity = shotRocket3.gameObject.transform.forward * speedRocket;
        shotRocket3.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket4 = PoolManager.instance.ReuseObject(rocket, new Vector3(p0, 7f, 0.8f),
            rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket4.gameObject.transform.parent = null;
        shotRocket4.gameObject.GetComponent<Rigidbody>().velocity = shotRocket4.gameObject.transform.forward * speedRocket;
        shotRocket4.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket5 = PoolManager.instance.ReuseObject(rocket, new Vector3(p66, 7f, 0.8f),
          rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket5.gameObject.transform.parent = null;
        shotRocket5.gameObject.GetComponent<Rigidbody>().velocity = shotRocket5.gameObject.transform.forward * speedRocket;
        shotRocket5.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        yield return new WaitForSeconds(0.9f);

        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket6 = PoolManager.instance.ReuseObject(rocket, new Vector3(p33, 7f, 0.8f),
          rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket6.gameObject.transform.parent = null;
        shotRocket6.gameObject.GetComponent<Rigidbody>().velocity = shotRocket6.gameObject.transform.forward * speedRocket;
        shotRocket6.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket7 = PoolManager.instance.ReuseObject(rocket, new Vector3(-p33, 7f, 0.8f),
         rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket7.gameObject.transform.parent = null;
        shotRocket7.gameObject.GetComponent<Rigidbody>().velocity = shotRocket7.gameObject.transform.forward * speedRocket;
        shotRocket7.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;
    }

    private void SelectXMax() {
        // Thresholds are portrait ratios (1:2, 9:16, 2:3), and each comparison includes its bound.
        // Example: 1080x1920 gives 0.5625, so xMax is 3.2; an aspect of 0.6 gives 3.75, and
        // anything wider than 2:3 gives 4.25.
        if (aspect <= 0.5f) {
            xMax = 2.8f;
        }
        else if (aspect <= 0.5625f) {
            xMax = 3.2f;
        }
        else if (aspect <= 0.666667f) {
            xMax = 3.75f;
        }
        else {
            xMax = 4.25f;
        }
    }


    private void SelectPointRain() {
        // With xMax 3.2: p33 = 1.44 and p66 = 2.56, so the rain spans x from -2.56 to 2.56.
        p0 = 0f;
        p33 = 0.45f * xMax;
        p66 = 0.8f * xMax;
    }

    //------------------------------------SUB ANIMATION---------------------//
    public void LateralAlert() {
        // Each call starts a separate coroutine, so overlapping calls blink the same alert at the
        // same time.
        StartCoroutine(Alert());
    }
    private IEnumerator Alert() {
        // Shows the alert, then switches its first child on and off three times at 0.3 s steps,
        // 1.8 s in all, and ends with both hidden. The alert needs at least one child.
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

    public void TopAlert() {
        StartCoroutine(Alert2());
    }
    private IEnumerator Alert2() {
        // Same 1.8 s blink sequence as Alert, applied to the top warning alert1.
        alert1.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert1.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert1.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        alert1.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert1.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        alert1.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        alert1.transform.GetChild(0).gameObject.SetActive(false);
        alert1.SetActive(false);
    }

    public void BoundaryBoss() {
        // Keeps the boundary's x scale and x position, and sets y scale 45, z scale 60, y -5 and z
        // 20. Start applies it once.
        boundary.transform.localScale = new Vector3(boundary.transform.localScale.x, 45f, 60f);
        boundary.transform.position = new Vector3(boundary.transform.position.x, -5f, 20f);
    }

    public void EnabledBarLive() {
        // Toggles the slider's parent, so the whole bar container appears or hides.
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }

    public void DisabledBarLive() {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }

    public void TriggerLateralAttack() {
        // Trigger names must match parameters in this object's Animator controller.
        animator.SetTrigger("tackle");
    }

    public void TriggerDamageAndRain() {
        animator.SetTrigger("beamrain");
    }

    public void Attack1() {
        animator.SetTrigger("Attack1");
    }
    public void Attack2() {
        animator.SetTrigger("Attack2");
    }

    public void Attack3() {
        animator.SetTrigger("Attack3");
    }
    public void ActiveFrontCam() {
        // Requires PlaneTop on the tagged plane and GoFinish on this object; pickups are cleared
        // after the camera switch.
        plane.GetComponent<PlaneTop>().ChangeFront();
        GetComponent<GoFinish>().ActiveFrontCam();
        DisableObjects();
    }

    private void DisableObjects() {
        // FindGameObjectsWithTag returns only active objects, so this hides every coin, bill and
        // power-up that is visible right now.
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
