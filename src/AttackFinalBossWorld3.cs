/*
 * Runs another boss's attacks and animation flags through public methods, with Start caching scene
 * objects and resizing the play boundary. Four Shoot methods each fire a pair of bullets aimed at
 * the player from their own spawn pair. ShootX fires two bullets at fixed points above and below
 * the origin. RocketX alternates between an upper and a lower pair of targets using the topRocket
 * flag. Laser fires a pooled beam and, by name, schedules LaserFollowLerp to switch on and later
 * off. The rest only flip animator bools, toggle the life bar, or switch to the front camera and
 * deactivate pickups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// Expects an Animator on this object, a Slider in its children, a FormationSpawn on its
/// grandparent and, for ActiveFrontCam, a GoFinish on this object.
/// </summary>
public class AttackFinalBossWorld3 : MonoBehaviour {
    //spawn, roquetes, tiros e laser
    public Transform spawnAtackBullet11;
    public Transform spawnAtackBullet21;
    public Transform spawnAtackBullet31;
    public Transform spawnAtackBullet41;
    public Transform spawnAtackBullet12;
    public Transform spawnAtackBullet22;
    public Transform spawnAtackBullet32;
    public Transform spawnAtackBullet42;
    public Transform spawnAtackRocket1;
    public Transform spawnAtackRocket2;
    public Transform spawnAtackX1;
    public Transform spawnAtackX2;
    public Transform spawnAtackLaser1;
    
    //prefabs laser, tiro, roquete, tiro X
    public GameObject laser;
    public GameObject bulletNormal;
    public GameObject rocketCircle;
    public GameObject bulletX;
    /// <summary>
    /// speedRocket sets the RocketX velocity, while speedBlaster is shared by every Shoot method
    /// and by ShootX.
    /// </summary>
    public int speedRocket;
    public int damageRocket;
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
    private EnemyLive enemyLive;
    private int maxLive;
    private Animator animator;
    /// <summary>
    /// Starts false, so the first RocketX aims at the upper targets; each call flips it.
    /// </summary>
    private bool topRocket;
    private AudioSource soundAttack;
    private AudioSource soundAttackRocket;



    // Busca os componentes
	void Start () {
        sliderEnemy = GetComponentInChildren<Slider>();
        animator = GetComponent<Animator>();
        plane = GameObject.FindGameObjectWithTag("Plane");
        player = GameObject.FindGameObjectWithTag("Player");
        // Index 1 of the alert array is used, so that array needs at least two entries.
        alert = transform.parent.parent.GetComponent<FormationSpawn>().alert[1];
        boundary = FindObjectOfType<BoundarySize>().gameObject;
        Debug.Log(boundary);
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundAttackRocket = GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();
        // Last step, because it uses the boundary found above.
        BoundaryBoss();
    }

    public void Shoot1()
    {
        //Instancia dois bullets NORMAIS no mesmo time
        soundAttack.Play();
        // Negating the normalized spawn-minus-player vector sends the bullet toward where the
        // player is at firing time; the bullet does not track the player afterwards.
        Vector3 directionEnemy1 = (spawnAtackBullet11.transform.position - player.transform.position).normalized;

        PoolManager.ObjectInstance bulletNormalEnemy1 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet11.position, spawnAtackBullet11.rotation);
        bulletNormalEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedBlaster;

        Vector3 directionEnemy2 = (spawnAtackBullet12.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletNormalEnemy2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet12.position, spawnAtackBullet12.rotation);
        bulletNormalEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedBlaster;
    }

    public void Shoot2()
    {
        //Instancia dois bullets NORMAIS no mesmo time

        soundAttack.Play();
        // Shoot1 to Shoot4 differ only in their spawn pair: ShootN uses spawnAtackBulletN1 and
        // spawnAtackBulletN2.
        Vector3 directionEnemy1 = (spawnAtackBullet21.transform.position - player.transform.position).normalized;

        PoolManager.ObjectInstance bulletNormalEnemy1 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet21.position, spawnAtackBullet21.rotation);
        bulletNormalEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedBlaster;

        Vector3 directionEnemy2 = (spawnAtackBullet22.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletNormalEnemy2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet22.position, spawnAtackBullet22.rotation);
        bulletNormalEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedBlaster;
    }

    public void Shoot3()
    {
        //Instancia dois bullets NORMAIS no mesmo time

        soundAttack.Play();
        Vector3 directionEnemy1 = (spawnAtackBullet31.transform.position - player.transform.position).normalized;

        PoolManager.ObjectInstance bulletNormalEnemy1 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet31.position, spawnAtackBullet31.rotation);
        bulletNormalEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedBlaster;

        Vector3 directionEnemy2 = (spawnAtackBullet32.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletNormalEnemy2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet32.position, spawnAtackBullet32.rotation);
        bulletNormalEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedBlaster;
    }

    public void Shoot4()
    {
        //Instancia dois bullets NORMAIS no mesmo time

        soundAttack.Play();
        Vector3 directionEnemy1 = (spawnAtackBullet41.transform.position - player.transform.position).normalized;

        PoolManager.ObjectInstance bulletNormalEnemy1 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet41.position, spawnAtackBullet41.rotation);
        bulletNormalEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedBlaster;

        Vector3 directionEnemy2 = (spawnAtackBullet42.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance bulletNormalEnemy2 = PoolManager.instance.ReuseObject(bulletNormal, spawnAtackBullet42.position, spawnAtackBullet42.rotation);
        bulletNormalEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedBlaster;
    }

    public void ShootX()
    {
        //Instancia dois bullets X no mesmo time

        soundAttack.Play();
        // Targets are fixed world points, not the player. For example, a spawn at (0,0,0) gives
        // direction (0,-1,0), so the bullet moves straight up at speedBlaster toward (0,4.3,0).
        Vector3 directionEnemy1 = (spawnAtackX1.transform.position - new Vector3(0,4.3f,0)).normalized;

        PoolManager.ObjectInstance bulletXEnemy1 = PoolManager.instance.ReuseObject(bulletX, spawnAtackX1.position, spawnAtackX1.rotation);
        bulletXEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedBlaster;

        // The second bullet aims at the mirrored point below the origin, (0,-4.3,0).
        Vector3 directionEnemy2 = (spawnAtackX2.transform.position - new Vector3(0, -4.3f, 0)).normalized;
        PoolManager.ObjectInstance bulletXEnemy2 = PoolManager.instance.ReuseObject(bulletX, spawnAtackX2.position, spawnAtackX2.rotation);
        bulletXEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedBlaster;
    }
    //Instancia roquetes de em duas direções diferentes, dependem do boleano topRocket
    public void RocketX()
    {
        // The upper pair aims at (-1.5,5,0) and (1.5,5,0). For example, spawnAtackRocket1 at
        // (-1.5,0,0) gives direction (0,-1,0), so the rocket faces and moves along (0,1,0) at
        // speedRocket.
        if (!topRocket) { 
            soundAttackRocket.Play();
            Vector3 directionEnemy1 = (spawnAtackRocket1.transform.position - new Vector3(-1.5f, 5,0 )).normalized;
            // LookRotation of the travel direction turns the rocket to face where it flies,
            // instead of using the spawn's rotation.
            PoolManager.ObjectInstance rocketCircleEnemy1 = PoolManager.instance.ReuseObject(rocketCircle, spawnAtackRocket1.position, Quaternion.LookRotation(-directionEnemy1));
            rocketCircleEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedRocket;

            Vector3 directionEnemy2 = (spawnAtackRocket2.transform.position - new Vector3(1.5f, 5, 0)).normalized;
            PoolManager.ObjectInstance rocketCircleEnemy2 = PoolManager.instance.ReuseObject(rocketCircle, spawnAtackRocket2.position, Quaternion.LookRotation(-directionEnemy2));
            rocketCircleEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedRocket;

            // Flipping the flag here makes the next call use the lower pair.
            topRocket = true;
        }

        else { 
            soundAttackRocket.Play();
            // The lower pair mirrors the targets to y = -5, at (-1.5,-5,0) and (1.5,-5,0).
            Vector3 directionEnemy1 = (spawnAtackRocket1.transform.position - new Vector3(-1.5f, -5, 0)).normalized;
            PoolManager.ObjectInstance rocketCircleEnemy1 = PoolManager.instance.ReuseObject(rocketCircle, spawnAtackRocket1.position, Quaternion.LookRotation(-directionEnemy1));
            rocketCircleEnemy1.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy1 * speedRocket;

            Vector3 directionEnemy2 = (spawnAtackRocket2.transform.position - new Vector3(1.5f, -5, 0)).normalized;
            PoolManager.ObjectInstance rocketCircleEnemy2 = PoolManager.instance.ReuseObject(rocketCircle, spawnAtackRocket2.position, Quaternion.LookRotation(-directionEnemy2));
            rocketCircleEnemy2.gameObject.GetComponent<Rigidbody>().velocity = -directionEnemy2 * speedRocket;
            topRocket = false;
        }

    }

    /// <summary>
    /// Timeline from the call: the beam appears at 0 s, LaserFollowLerp turns on at 1.5 s, the beam
    /// is disabled at 5 s, and at 6.5 s the follow turns off and the rotation resets. Both Invoke
    /// calls name methods as strings, so renaming those methods breaks them with no compile error.
    /// </summary>
    public void Laser() {
        //Instancia e acitiva e desativa o Laser, depois de 5 seg o laser é desabilidado
        //Invoca e da um delay em ActiveFollowLerp para ativar a transição de ROTAÇÃO do laser
        Invoke("ActiveFollowLerp", 1.5f);
        Invoke("DisableFollowLaser", 6.5f);

        PoolManager.ObjectInstance laserObj = PoolManager.instance.ReuseObject(laser, spawnAtackLaser1.position, spawnAtackLaser1.rotation);
        laserObj.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 5f);
        // The beam is parented directly to spawnAtackLaser1, so when LaserFollowLerp rotates that
        // transform the beam turns with it.
        laserObj.gameObject.transform.parent = spawnAtackLaser1.transform;
    }

    // ativa a transição de rotação do laser;
    public void ActiveFollowLerp() {
        spawnAtackLaser1.GetComponent<LaserFollowLerp>().enabled = true;
    }
    // desativa a transição de rotação do laser e volta a rotação original;
    public void DisableFollowLaser() {
        spawnAtackLaser1.GetComponent<LaserFollowLerp>().enabled = false;
        // Resets the spawn to Euler (180,0,180), so the next Laser starts from the same aim
        // whatever rotation the follow left behind.
        spawnAtackLaser1.rotation = Quaternion.Euler(new Vector3(180, 0, 180));
    }
    //animação de alerta para o player
    public void DiveAlert()
    {
        // Each call starts its own coroutine, so overlapping calls interleave their SetActive
        // steps on the same alert.
        StartCoroutine(Alert());
    }

    IEnumerator Alert()
    {
        // Blinks the alert's first child three times in 0.3 s steps, about 1.8 s in all, with the
        // alert itself shown throughout.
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
        // Keeps the boundary's x position and sets y and z to -5 and 12, with a depth scale of 30.
        boundary.transform.localScale = new Vector3(20, 45, 30);
        boundary.transform.position = new Vector3(boundary.transform.position.x, -5, 12);
    }
    //controla a vida do boss e o bar de vida
    public void EnabledBarLive() {
        // Toggles the slider's parent, so the whole bar is shown or hidden.
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }
    public void DisabledBarLive() {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }
    //funções enviadas pelos animators para sinalizar algo na animação
    public void OpenMouth() {
        // Each bool set here has a matching method that clears it: Mouth by CloseMouth, Shoulder
        // by AnimRocketFalse and Beam by AnimShootXFalse.
        animator.SetBool("Mouth", true);
    }
    public void AnimRocket() {
         animator.SetBool("Shoulder", true);
    }
    public void AnimShootX() {
         animator.SetBool("Beam", true);
    }
    public void CloseMouth() {
         animator.SetBool("Mouth", false);
    }
    public void AnimRocketFalse() {
         animator.SetBool("Shoulder", false);
    }
    public void AnimShootXFalse(){
         animator.SetBool("Beam", false);
    }


    //Acionado no evento do DIve -  belts ativa a camera de jogo frontal
    public void ActiveFrontCam() {
        // Switches the plane and GoFinish to the front view, then deactivates the coins, bills and
        // power-ups that are active.
        plane.GetComponent<PlaneTop>().ChangeFront();
        GetComponent<GoFinish>().ActiveFrontCam();
        DisableObjects();
    }
    private void DisableObjects() {
        // Only active tagged objects are found, and nothing happens for a tag with no matches.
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

    /// <summary>
    /// Empty, so a call or animation event that lands here has no effect.
    /// </summary>
    public void Nothing() {

    }
}
