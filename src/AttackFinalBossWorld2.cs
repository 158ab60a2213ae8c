/*
 * Runs a boss's attacks and phase changes through public methods. The class itself calls only
 * BoundaryBoss, from Start, so whatever triggers the other methods sets their order. Start caches
 * scene objects by tag, path and type, then resizes and moves the play boundary for the fight.
 * Each attack takes projectiles from PoolManager at fixed spawn transforms: two aimed bullets, one
 * aimed exploding bullet, four homing rockets, or four timed lasers. CheckLive compares current
 * life with the life read at Start to set animator phase flags. ActiveFrontCam switches to the
 * front view and deactivates pickups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// Expects an Animator, an EnemyLive and a GoFinish on the same object, a Slider among its children
/// and a FormationSpawn on its grandparent, because the methods below fetch these without null
/// checks.
/// </summary>
public class AttackFinalBossWorld2 : MonoBehaviour {
    //spawn, roquetes, tiros e laser
    public Transform spawnAtackBullet1;
    public Transform spawnAtackBullet2;
    public Transform spawnAtackRocket1;
    public Transform spawnAtackRocket2;
    public Transform spawnAtackRocket3;
    public Transform spawnAtackRocket4;
    public Transform spawnAtackLaser1;
    public Transform spawnAtackLaser2;
    public Transform spawnAtackLaser3;
    public Transform spawnAtackLaser4;
    public Transform spawnAtackCircle;

    //prefabs do laser, tiro, roquete e tiro explosivo
    public GameObject laser;
    public GameObject bulletNormal;
    public GameObject bulletCircle;
    public GameObject rocketHomming;
    public int speedRocket;
    public int damageRockect;
    public GameObject explotionBullet;
    /// <summary>
    /// Shared speed for both the normal and the circular bullets, while damageBlaster goes only to
    /// the circular bullet's BlasterExplodeBoss.
    /// </summary>
    public int speedBlaster;
    public int damageBlaster;

    /// <summary>
    /// Set in Start from the alert array of the FormationSpawn two levels up.
    /// </summary>
    private GameObject alert;
    private GameObject boundary;
    private GameObject player;
    private Camera cam;
    private Slider sliderEnemy;
    private GameObject plane;
    private EnemyLive enemyLive;
    /// <summary>
    /// Life read from EnemyLive once in Start and used as the 100% mark in CheckLive; it must be
    /// non-zero, or the integer division there throws.
    /// </summary>
    private int maxLive;
    private Animator animator;
    
    private AudioSource soundAttack;
    private AudioSource soundAttackRocket;



    void Start () {
        //Busca os componentes
        sliderEnemy = GetComponentInChildren<Slider>();
        animator = GetComponent<Animator>();
        enemyLive = GetComponent<EnemyLive>();
        // Captures starting life here, so EnemyLive must already hold full life when Start runs.
        maxLive = enemyLive.live;
        plane = GameObject.FindGameObjectWithTag("Plane");
        player = GameObject.FindGameObjectWithTag("Player");
        // Index 1 of the alert array is used, so that array needs at least two entries.
        alert = transform.parent.parent.GetComponent<FormationSpawn>().alert[1];
        // Takes the first BoundarySize found in the scene; BoundaryBoss then edits that object's
        // transform.
        boundary = FindObjectOfType<BoundarySize>().gameObject;
        Debug.Log(boundary);
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundAttackRocket= GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();
        // Runs last because it needs the boundary found above.
        BoundaryBoss();

    }
    public void Laser() {
        //Instancia e acitiva e desativa o Laser, depois de 3.5 seg o laser é desabilidado
        PoolManager.ObjectInstance laserObj = PoolManager.instance.ReuseObject(laser, spawnAtackLaser1.position,spawnAtackLaser1.rotation);
        // Invoke works by method name, so EnemyBeam.BeamDisable runs 3.5 seconds later; renaming
        // that method would stop the beam from switching off, with no compile error.
        laserObj.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 3.5f);
        // Parenting to the spawn's first child makes the beam move with the spawn while the tween
        // restarted on the next line animates it.
        laserObj.gameObject.transform.parent = spawnAtackLaser1.GetChild(0).transform;
        spawnAtackLaser1.gameObject.GetComponent<DOTweenAnimation>().DORestart();
       
        PoolManager.ObjectInstance laserObj2 = PoolManager.instance.ReuseObject(laser, spawnAtackLaser2.position, spawnAtackLaser2.rotation);
        laserObj2.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 3.5f);
        laserObj2.gameObject.transform.parent = spawnAtackLaser2.GetChild(0).transform;
        spawnAtackLaser2.gameObject.GetComponent<DOTweenAnimation>().DORestart();

        PoolManager.ObjectInstance laserObj3 = PoolManager.instance.ReuseObject(laser, spawnAtackLaser3.position, spawnAtackLaser3.rotation);
        laserObj3.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 3.5f);
        laserObj3.gameObject.transform.parent = spawnAtackLaser3.GetChild(0).transform;
        spawnAtackLaser3.gameObject.GetComponent<DOTweenAnimation>().DORestart();

        PoolManager.ObjectInstance laserObj4 = PoolManager.instance.ReuseObject(laser, spawnAtackLaser4.position, spawnAtackLaser4.rotation);
        laserObj4.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 3.5f);
        laserObj4.gameObject.transform.parent = spawnAtackLaser4.GetChild(0).transform;
        spawnAtackLaser4.gameObject.GetComponent<DOTweenAnimation>().DORestart();
    }


    public void Shoot(){
        //Instancia dois bullets normais no mesmo time
        soundAttack.Play();
        // Spawn minus player, normalized and then negated, points from the spawn to the player.
        // For example, a spawn at (0,5,0) and a player at (0,0,0) give direction (0,1,0) and
        // velocity (0,-speedBlaster,0). The aim is fixed at the moment of firing.
        Vector3 directionEnemy1 = (spawnAtackBullet1.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletNormalEnemy1 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet1.position, spawnAtackBullet1.rotation);
        bulletNormalEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedBlaster;

        Vector3 directionEnemy2 = (spawnAtackBullet2.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletNormalEnemy2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet2.position, spawnAtackBullet2.rotation);
        bulletNormalEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedBlaster;
       
    }

    public void ShootCircle() {
        //instancia bullet circular
        soundAttack.Play();
        Vector3 directionEnemy = (spawnAtackCircle.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletCircleEnemy = PoolManager.instance.ReuseObject(bulletCircle, spawnAtackCircle.position, spawnAtackCircle.rotation);
        bulletCircleEnemy.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy * speedBlaster;
        bulletCircleEnemy.gameObject.GetComponent<BlasterExplodeBoss>().damageSecundary = damageBlaster;

    }

    public void Rockect() {
        //Instancia quatro roquetes em quatro directions diferentes do boss
        soundAttackRocket.Play();
        PoolManager.ObjectInstance rocketHommingEnemy1 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackRocket1.position, spawnAtackRocket1.rotation);
        // No velocity is set here, unlike the bullets; each rocket starts with its spawn's
        // rotation and gets distanceStopRotate of 4.
        rocketHommingEnemy1.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

        PoolManager.ObjectInstance rocketHommingEnemy2 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackRocket2.position, spawnAtackRocket2.rotation);
        rocketHommingEnemy2.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

        PoolManager.ObjectInstance rocketHommingEnemy3 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackRocket3.position, spawnAtackRocket3.rotation);
        rocketHommingEnemy3.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

        PoolManager.ObjectInstance rocketHommingEnemy4 = PoolManager.instance.ReuseObject(rocketHomming, spawnAtackRocket4.position, spawnAtackRocket4.rotation);
        rocketHommingEnemy4.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 4f;

    }


    //animação de alerta para o player
    public void DiveAlert()
    {
        StartCoroutine(Alert());
    }

    /// <summary>
    /// Shows the alert, blinks its first child on and off three times in 0.3 second steps, then
    /// hides the alert, about 1.8 seconds in all. Calling DiveAlert again while this runs starts a
    /// second, overlapping coroutine.
    /// </summary>
    IEnumerator Alert()
    {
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

    // Habilita os boundarys adequando para o boss e baixa o player
    public void BoundaryBoss() {
        // Fixed size and placement for this fight: the boundary keeps its x position, and y and z
        // are set to -5 and 12.
        boundary.transform.localScale = new Vector3(20, 45, 40);
        boundary.transform.position = new Vector3(boundary.transform.position.x, -5, 12);
    }
    //controla a vida do boss e o bar de vida
    public void EnabledBarLive()
    {
        // Toggles the slider's parent, so the whole bar is shown or hidden, not only the slider.
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }

    public void DisabledBarLive()
    {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }


    public void CheckLive() {
        // Integer percentage of starting life, truncated. Live 65 of 100 gives 65, which takes the
        // middle branch; live 50 of 200 gives 25, which takes the first branch and sets all three
        // flags.
        int divisions = enemyLive.live * 100 / maxLive;
        // Flags are only ever set true here, so a lower phase stays on once reached; open_shield
        // is set in every branch and cleared only by CloseShield.
        if (divisions < 33) {
            animator.SetBool("live66", true);
            animator.SetBool("live33", true);
            animator.SetBool("open_shield", true);
        }
        else if (divisions < 66) {
            animator.SetBool("live66", true);
            animator.SetBool("open_shield", true);
        }
        else { animator.SetBool("open_shield", true); }
    }

    //closeShield é chamado apenas por animators
    public void Nothing() {
     
    }
    public void CloseShield() {
        animator.SetBool("open_shield", false);
    }
    

    //Acionado no evento do DIve -  belts ativa a camera de jogo frontal
    public void ActiveFrontCam() {
        // Switches the plane and GoFinish to the front view first, then deactivates pickups.
        plane.GetComponent<PlaneTop>().ChangeFront();
        GetComponent<GoFinish>().ActiveFrontCam();
        DisableObjects();
    }
    private void DisableObjects() {
        // FindGameObjectsWithTag returns only active objects, so pickups that are already inactive
        // are skipped, and an empty result leaves its loop doing nothing.
        GameObject[] objectCoins = GameObject.FindGameObjectsWithTag("Coin");
        GameObject[] objectBills = GameObject.FindGameObjectsWithTag("Bill");
        GameObject[] objectPowerUps = GameObject.FindGameObjectsWithTag("PowerUp");
        foreach (GameObject objectCoin in objectCoins) {
            objectCoin.SetActive(false);
        }
        foreach (GameObject objectBill in objectBills) {
            objectBill.SetActive(false);
        }
       
        foreach (GameObject objectPowerUp in objectPowerUps) {
            objectPowerUp.SetActive(false);
        }
    }

   
}
