/*
 * Drives a boss's attacks and phase actions: aimed blaster volleys from eight muzzles, eight
 * rockets aimed at points to either side, and a sequence of lane beams fired by paired drones.
 * Start caches scene objects and reads the camera aspect. It then derives xMax and, from that,
 * p90, which Rockets uses as its horizontal target distance, so SelectXMax must run before
 * SelectPointRain. The lane field carries each pick from Laser to LaserSelect, which starts one of
 * three beam coroutines. The other public methods toggle the health bar, the eye animation, an
 * alert blink and the arena boundary, and switch the player to a front view that clears pickups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class AttackFinalBossWorld6 : MonoBehaviour {
    [Header("Atack Spawn Position")]
    public Transform spawnAtackBullet1;
    public Transform spawnAtackBullet2;
    public Transform spawnAtackBullet3;
    public Transform spawnAtackBullet4;
    public Transform spawnAtackBullet5;
    public Transform spawnAtackBullet6;
    public Transform spawnAtackBullet7;
    public Transform spawnAtackBullet8;
    
    /// <summary>
    /// Beam origins, one per lane: 1 for lane 0, 2 for lane 1, 3 for lane 2; each spawned beam is
    /// parented to its origin.
    /// </summary>
    public Transform spawnAtackLaser1;
    public Transform spawnAtackLaser2;
    public Transform spawnAtackLaser3;

    /// <summary>
    /// Rockets 1, 2, 5 and 6 aim left at -p90, and rockets 3, 4, 7 and 8 aim right at +p90.
    /// </summary>
    public Transform spawnAtackRocket1;
    public Transform spawnAtackRocket2;
    public Transform spawnAtackRocket3;
    public Transform spawnAtackRocket4;
    public Transform spawnAtackRocket5;
    public Transform spawnAtackRocket6;
    public Transform spawnAtackRocket7;
    public Transform spawnAtackRocket8;

    [Header("Animators")]
    public Animator dron1;
    public Animator dron2;
    public Animator dron3;
    public Animator dron4;
    public Animator dron5;
    public Animator dron6;

    [Header("Prefabs")]
    public GameObject laser;
    public GameObject bulletNormal;
    /// <summary>
    /// rocketSpecialLeft is used for rockets aimed at -p90 and rocketSpecialRight for those aimed
    /// at +p90.
    /// </summary>
    public GameObject rocketSpecialLeft;
    public GameObject rocketSpecialRight;
    /// <summary>
    /// speedRocket and speedBlaster multiply unit direction vectors, so each one is the
    /// projectile's speed.
    /// </summary>
    public int speedRocket;
    public int damageRocket;
    public int speedBlaster;
    public int damageBlaster;

    GameObject alert;
    GameObject boundary;
    GameObject player;
    Slider sliderEnemy;
    GameObject plane;
    EnemyLive enemyLive;
    int maxLive;
    Animator animator;
    bool changeLaser;
    /// <summary>
    /// Lane last chosen by Laser and read by LaserSelect: 0, 1 or 2.
    /// </summary>
    int lane;
    Camera cam;
    float aspect;
    /// <summary>
    /// xMax is set once in Start from the camera aspect; p90 is 90% of it and is the horizontal
    /// distance Rockets aims at.
    /// </summary>
    float xMax;
    float p90;
    
    AudioSource soundAttack;
    AudioSource soundAttackRocket;
    void Start () {
        sliderEnemy = GetComponentInChildren<Slider>();
        animator = GetComponent<Animator>();
        plane = GameObject.FindGameObjectWithTag("Plane");
        player = GameObject.FindGameObjectWithTag("Player");
        // Requires the boss to sit two levels under an object with FormationSpawn, whose alert
        // array must hold at least two entries; index 1 is the one Alert blinks.
        alert = transform.parent.parent.GetComponent<FormationSpawn>().alert[1];
        boundary = FindObjectOfType<BoundarySize>().gameObject;
        Debug.Log(boundary);
        cam = Camera.main;
        Debug.Log(cam.aspect);
        aspect = cam.aspect;

        // Both sounds are looked up by scene path, so each must exist under Sounds when Start
        // runs.
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundAttackRocket = GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();

        // Order matters: aspect is read above, SelectXMax turns it into xMax, and SelectPointRain
        // derives p90 from xMax.
        SelectXMax();
        SelectPointRain();
        BoundaryBoss();
    }

    public void ShootX4()
    {
        // Each shot aims at this position plus its own fixed offset, so the eight bullets spread
        // around the player instead of converging on one point.
        Vector3 playerPos = player.transform.position;
        soundAttack.Play();

        // The direction points from the target to the muzzle, so the velocity uses its negation.
        // Example: muzzle at (0,5,0), player at the origin and offset (-2,0,0) give (2,5,0),
        // normalized to about (0.37,0.93,0), so the bullet moves along (-0.37,-0.93,0) toward
        // (-2,0,0).
        var directionPlayer1 = (spawnAtackBullet2.transform.position - (playerPos + new Vector3(-2,0,0))).normalized;
        PoolManager.ObjectInstance shotPlayer11 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet2.position, spawnAtackBullet2.rotation);
        shotPlayer11.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer1 * speedBlaster;

        var directionPlayer2 = (spawnAtackBullet3.transform.position - (playerPos + new Vector3(2,0,0))).normalized;
        PoolManager.ObjectInstance shotPlayer12 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet3.position, spawnAtackBullet3.rotation);
        shotPlayer12.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer2 * speedBlaster;

        var directionPlayer3 = (spawnAtackBullet6.transform.position - (playerPos + new Vector3(-1,0,0))).normalized;
        PoolManager.ObjectInstance shotPlayer21 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet6.position, spawnAtackBullet6.rotation);
        shotPlayer21.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer3 * speedBlaster;

        var directionPlayer4 = (spawnAtackBullet5.transform.position - (playerPos + new Vector3(1,0,0))).normalized;
        PoolManager.ObjectInstance shotPlayer22 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet5.position, spawnAtackBullet5.rotation);
        shotPlayer22.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer4 * speedBlaster;

        // These four shots use vertical offsets, +2 and +1 above the player and -2 and -1 below.
        var directionPlayer5 = (spawnAtackBullet1.transform.position - (playerPos + new Vector3(0,2,0))).normalized;
        PoolManager.ObjectInstance shotPlayer31 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet1.position, spawnAtackBullet1.rotation);
        shotPlayer31.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer5 * speedBlaster;

        var directionPlayer6 = (spawnAtackBullet4.transform.position - (playerPos + new Vector3(0,1,0))).normalized;
        PoolManager.ObjectInstance shotPlayer32 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet4.position, spawnAtackBullet4.rotation);
        shotPlayer32.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer6 * speedBlaster;

        var directionPlayer7 = (spawnAtackBullet7.transform.position - (playerPos + new Vector3(0,-2,0))).normalized;
        PoolManager.ObjectInstance shotPlayer41 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet7.position, spawnAtackBullet7.rotation);
        shotPlayer41.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer7 * speedBlaster;

        var directionPlayer8 = (spawnAtackBullet8.transform.position - (playerPos + new Vector3(0,-1,0))).normalized;
        PoolManager.ObjectInstance shotPlayer42 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet8.position, spawnAtackBullet8.rotation);
        shotPlayer42.gameObject.GetComponent<Rigidbody>().velocity = -directionPlayer8 * speedBlaster;
    }

    public void Rockets()
    {

        soundAttackRocket.Play();

        // Rocket targets ignore the player: x is ±p90 and y is a fixed height per rocket.
        // LookRotation(-direction) turns the rocket's forward axis along its flight. Example:
        // aspect 0.5625 gives xMax 3.2 and p90 2.88, so this rocket heads for (-2.88,4,0).
        var directionRocket1 = (spawnAtackRocket1.transform.position - new Vector3(-p90,4,0)).normalized;
        PoolManager.ObjectInstance shotRocket1 = PoolManager.instance.ReuseObject(rocketSpecialLeft, spawnAtackRocket1.position, Quaternion.LookRotation(-directionRocket1));
        shotRocket1.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket1 * speedRocket;

        var directionRocket2 = (spawnAtackRocket2.transform.position - new Vector3(-p90,5,0)).normalized;
        PoolManager.ObjectInstance shotRocket2 = PoolManager.instance.ReuseObject(rocketSpecialLeft, spawnAtackRocket2.position, Quaternion.LookRotation(-directionRocket2));
        shotRocket2.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket2 * speedRocket;

        var directionRocket3 = (spawnAtackRocket3.transform.position - new Vector3(p90,2,0)).normalized;
        PoolManager.ObjectInstance shotRocket3 = PoolManager.instance.ReuseObject(rocketSpecialRight, spawnAtackRocket3.position, Quaternion.LookRotation(-directionRocket3));
        shotRocket3.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket3 * speedRocket;

        var directionRocket4 = (spawnAtackRocket4.transform.position - new Vector3(p90,1,0)).normalized;
        PoolManager.ObjectInstance shotRocket4 = PoolManager.instance.ReuseObject(rocketSpecialRight, spawnAtackRocket4.position, Quaternion.LookRotation(-directionRocket4));
        shotRocket4.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket4 * speedRocket;

        var directionRocket5 = (spawnAtackRocket5.transform.position - new Vector3(-p90,-1,0)).normalized;
        PoolManager.ObjectInstance shotRocket5 = PoolManager.instance.ReuseObject(rocketSpecialLeft, spawnAtackRocket5.position, Quaternion.LookRotation(-directionRocket5));
        shotRocket5.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket5 * speedRocket;

        var directionRocket6 = (spawnAtackRocket6.transform.position - new Vector3(-p90,-2,0)).normalized;
        PoolManager.ObjectInstance shotRocket6 = PoolManager.instance.ReuseObject(rocketSpecialLeft, spawnAtackRocket6.position, Quaternion.LookRotation(-directionRocket6));
        shotRocket6.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket6 * speedRocket;

        var directionRocket7 = (spawnAtackRocket7.transform.position - new Vector3(p90,-5,0)).normalized;
        PoolManager.ObjectInstance shotRocket7 = PoolManager.instance.ReuseObject(rocketSpecialRight, spawnAtackRocket7.position, Quaternion.LookRotation(-directionRocket7));
        shotRocket7.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket7 * speedRocket;

        var directionRocket8 = (spawnAtackRocket8.transform.position - new Vector3(p90,-4,0)).normalized;
        PoolManager.ObjectInstance shotRocket8 = PoolManager.instance.ReuseObject(rocketSpecialRight, spawnAtackRocket8.position, Quaternion.LookRotation(-directionRocket8));
        shotRocket8.gameObject.GetComponent<Rigidbody>().velocity = -directionRocket8 * speedRocket;
    }

    /// <summary>
    /// Fires five beams 1.5 s apart in random lanes, with the same lane never picked twice in a
    /// row. Random.Range with ints excludes the max, so lane is 0, 1 or 2.
    /// </summary>
    IEnumerator Laser()
    {
        lane = Random.Range(0, 3);
        int lastLane = lane;
        LaserSelect();
        yield return new WaitForSeconds(1.5f);
        
        lane = Random.Range(0, 3);
        // Each re-roll succeeds with probability 2/3; after lane 1, for example, it repeats until
        // 0 or 2 comes up.
        while(lane == lastLane)
        {
            lane = Random.Range(0, 3);
        }
        lastLane = lane;
        LaserSelect();
        yield return new WaitForSeconds(1.5f);

        lane = Random.Range(0, 3);
        while (lane == lastLane)
        {
            lane = Random.Range(0, 3);
        }
        lastLane = lane;
        LaserSelect();
        yield return new WaitForSeconds(1.5f);

        lane = Random.Range(0, 3);
        while (lane == lastLane)
        {
            lane = Random.Range(0, 3);
        }
        lastLane = lane;
        LaserSelect();
        yield return new WaitForSeconds(1.5f);

        // lastLane is not stored after this last pick because no further pick is compared against
        // it.
        lane = Random.Range(0, 3);
        while (lane == lastLane)
        {
            lane = Random.Range(0, 3);
        }
        LaserSelect();
    }

    void LaserSelect()
    {
        // Any value outside 0 to 2 starts nothing; Laser only produces 0, 1 or 2.
        switch (lane)
        {
            case 0:
                StartCoroutine(LaserIzq());
                break;
            case 1:
                StartCoroutine(LaserMid());
                break;
            case 2:
                StartCoroutine(LaserDer());
                break;
        }
    }

    IEnumerator LaserIzq()
    {
        // The drone animations are triggered first, and the beam appears 0.1 s later.
        dron1.SetTrigger("Attack");
        dron2.SetTrigger("Attack");
        yield return new WaitForSeconds(0.1f);

        PoolManager.ObjectInstance instanceLaser1 = PoolManager.instance.ReuseObject(laser,
            spawnAtackLaser1.position, 
            spawnAtackLaser1.rotation);
        // BeamDisable is scheduled 2 s after the beam appears, which is longer than the 1.5 s gap
        // in Laser, so a beam's timer is still running when the next beam starts.
        instanceLaser1.gameObject.GetComponent<EnemyBeamBoss6>().Invoke("BeamDisable", 2.0f);
        // Assigning parent keeps the beam's world position, and from then on the beam moves with
        // its spawn point.
        instanceLaser1.gameObject.transform.parent = spawnAtackLaser1.transform;
    }

    IEnumerator LaserMid()
    {
        dron3.SetTrigger("Attack");
        dron4.SetTrigger("Attack");
        yield return new WaitForSeconds(0.1f);

        // Same steps as LaserIzq, for the middle lane with drones 3 and 4.
        PoolManager.ObjectInstance instanceLaser1 = PoolManager.instance.ReuseObject(laser,
            spawnAtackLaser2.position,
            spawnAtackLaser2.rotation);
        instanceLaser1.gameObject.GetComponent<EnemyBeamBoss6>().Invoke("BeamDisable", 2.0f);
        instanceLaser1.gameObject.transform.parent = spawnAtackLaser2.transform;
    }

    IEnumerator LaserDer()
    {
        dron5.SetTrigger("Attack");
        dron6.SetTrigger("Attack");
        yield return new WaitForSeconds(0.1f);

        // Same steps for the right lane with drones 5 and 6.
        PoolManager.ObjectInstance instanceLaser1 = PoolManager.instance.ReuseObject(laser,
            spawnAtackLaser3.position,
            spawnAtackLaser3.rotation);
        instanceLaser1.gameObject.GetComponent<EnemyBeamBoss6>().Invoke("BeamDisable", 2.0f);
        instanceLaser1.gameObject.transform.parent = spawnAtackLaser3.transform;
    }

    /// <summary>
    /// Takes xMax from the first aspect bound that holds, checked from narrowest up. Camera.aspect
    /// is width over height, so a 9:16 portrait screen gives 0.5625 and takes the second branch
    /// (3.2). Any aspect above 0.666667, including every landscape screen, gets 4.25.
    /// </summary>
    void SelectXMax()
    {
        //SetValue
        if (aspect <= 0.5f)
        {
            xMax = 2.8f;
        }
        else if (aspect <= 0.5625f)
        {
            xMax = 3.2f;
        }
        else if (aspect <= 0.666667f)
        {
            xMax = 3.75f;
        }
        else
        {
            xMax = 4.25f;
        }
    }

    /// <summary>
    /// Must run after SelectXMax; with xMax at 4.25, p90 is 3.825.
    /// </summary>
    void SelectPointRain()
    {
        p90 = xMax * 0.9f;
    }

    public void DiveAlert()
    {
        StartCoroutine(Alert());
    }
    IEnumerator Alert()
    {
        // The parent stays shown for 1.8 s while child 0 turns on at 0.3, 0.9 and 1.5 s and off at
        // 0.6, 1.2 and 1.8 s, and both end hidden; alert needs at least one child.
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
    public void BoundaryBoss()
    {
        // Overwrites the boundary's scale and moves it to y -5, z 12 while keeping its current x.
        boundary.transform.localScale = new Vector3(20, 45, 30);
        boundary.transform.position = new Vector3(boundary.transform.position.x, -5.0f, 12.0f);
    }
    /// <summary>
    /// The slider's parent is toggled, so the whole bar container shows or hides, not only the
    /// slider.
    /// </summary>
    public void EnabledBarLive()
    {
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }
    public void DisabledBarLive()
    {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both eye methods only set the Animator bool Open; the transition that follows comes from the
    /// controller.
    /// </summary>
    public void OpenEye()
    {
        animator.SetBool("Open", true);
    }

    public void CloseEye()
    {
        animator.SetBool("Open", false);
    }

    public void ActiveFrontCam()
    {
        // Player movement is switched off before the 0.5 s tweens to the origin and zero rotation;
        // EnabledPlayerMove is the counterpart that turns it back on.
        player.GetComponent<PlayerMovement>().enabled = false;
        player.transform.DOMove(Vector3.zero, 0.5f);
        player.transform.DORotate(Vector3.zero, 0.5f);
        // Needs PlaneTop on the plane and GoFinish on this object; the pickups are cleared after
        // both view switches.
        plane.GetComponent<PlaneTop>().ChangeFront();
        GetComponent<GoFinish>().ActiveFrontCam();
        DisableObjects();
    }
    void DisableObjects() {
        // FindGameObjectsWithTag returns only active objects, so pickups that are already hidden
        // are skipped, and an empty result leaves nothing to do.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        GameObject[] bills = GameObject.FindGameObjectsWithTag("Bill");
        GameObject[] powerUps = GameObject.FindGameObjectsWithTag("PowerUp");
        foreach (GameObject coin in coins) {
            coin.SetActive(false);
        }
        foreach (GameObject bill in bills) {
            bill.SetActive(false);
        }
        foreach (GameObject powerUp in powerUps) {
            powerUp.SetActive(false);
        }
    }
    
    void EnabledPlayerMove(){
        player.GetComponent<PlayerMovement>().enabled = true;
    }
    
    public void Nothing(){}
}
