using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Represents final boss Attack
/// </summary>
public class AttackFinalBossWorld1 : MonoBehaviour
{
    /// <summary>
    /// Spawn attack position
    /// </summary>
    public Transform spawnAtack;
    /// <summary>
    /// laser prefab
    /// </summary>
    public GameObject laser;
    /// <summary>
    /// bullet prefab
    /// </summary>
    public GameObject bullet;
    /// <summary>
    /// rocket prefab
    /// </summary>
    public GameObject rocket;
    /// <summary>
    /// Speed of the rocket
    /// </summary>
    public int speedRocket;
    /// <summary>
    /// Amount of damage of the rocket
    /// </summary>
    public int damageRockect;
    /// <summary>
    /// prefab explosion
    /// </summary>
    public GameObject explotionBullet;
    /// <summary>
    /// Speed of the bullet
    /// </summary>
    public int speedBlaster;
    /// <summary>
    /// Amount of damage of the bullet
    /// </summary>
    public int damageBlaster;
    /// <summary>
    /// variable of alert warning
    /// </summary>
    private GameObject alert;
    /// <summary>
    /// Boundary of the level
    /// </summary>
    GameObject boundary;
    /// <summary>
    /// variable of gameobject player
    /// </summary>
    GameObject player;
    /// <summary>
    /// Camera of the level
    /// </summary>
    Camera cam;
    /// <summary>
    /// Vertical aspect ratio
    /// </summary>
    float aspect;
    /// <summary>
    /// maximum of width
    /// </summary>
    float xMax;
    /// <summary>
    /// first point for rain rockets pattern 
    /// </summary>
    float p0;
    /// <summary>
    /// Second point for rain rockets pattern 
    /// </summary>
    float p33;
    /// <summary>
    /// Third point for rain rockets pattern 
    /// </summary>
    float p66;
    /// <summary>
    /// Slider of the boss
    /// </summary>
    UnityEngine.UI.Slider sliderEnemy;
    /// <summary>
    /// Plane background
    /// </summary>
    GameObject plane;
    /// <summary>
    /// variable of effect of atack
    /// </summary>
    AudioSource soundAttack;
    /// <summary>
    /// variable of effect of atack
    /// </summary>
    AudioSource soundAttackRocket;
    private void Start()
    {
        plane = GameObject.FindGameObjectWithTag("Plane");
        sliderEnemy = GetComponentInChildren<UnityEngine.UI.Slider>();
        // The health bar's parent is hidden at start and only shown again through EnabledBarLive.
        sliderEnemy.transform.parent.gameObject.SetActive(false);
        player = GameObject.FindGameObjectWithTag("Player");
        // This requires the boss to sit two levels under a FormationSpawn whose alert array has at
        // least two entries.
        alert = transform.parent.parent.GetComponent<FormationSpawn>().alert[1];
        boundary = FindObjectOfType<BoundarySize>().gameObject;
        Debug.Log(boundary);
        cam = Camera.main;
        UnityEngine.Debug.Log(cam.aspect);
        // Aspect is read only once here, so the limits do not change if the screen resizes later.
        aspect = cam.aspect;
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundAttackRocket = GameObject.Find("Sounds/SoundRocket").GetComponent<AudioSource>();
        // SelectXMax must run before SelectPointRain, because the rain points are fractions of
        // xMax.
        SelectXMax();
        SelectPointRain();
    }

    /// <summary>
    /// Beam Attack
    /// </summary>
    public void Laser()
    {
        PoolManager.ObjectInstance shotLaser = PoolManager.instance.ReuseObject(laser, spawnAtack.position, spawnAtack.rotation);
        // The laser switches off after a fixed 2.5 seconds and no damage is set here, so it keeps
        // whatever damage its pooled EnemyBeam last had.
        shotLaser.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", 2.5f);
        shotLaser.gameObject.transform.parent = spawnAtack;
    }

    /// <summary>
    /// Blásteer Attack
    /// </summary>
    public void Shoot()
    {
        soundAttack.Play();
        // Direction points from the player to the cannon, so it is negated when the velocity is
        // set to aim the shot at the player's position at the moment of firing.
        Vector3 directionCanon = (spawnAtack.transform.position - player.transform.position).normalized;
        PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(bullet, spawnAtack.position, spawnAtack.rotation);
        shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = -directionCanon * speedBlaster;
        // The damage goes to the secondary field of BlasterExplodeBoss; the prefab must carry that
        // component.
        shotBlaster.gameObject.GetComponent<BlasterExplodeBoss>().damageSecundary = damageBlaster;
    }
    public void RocketUp()
    {
        soundAttackRocket.Play();
        // The spawn rotation comes from the bullet prefab, not the rocket prefab, turned -90
        // degrees about X; the rocket then flies at a fixed 15 rather than speedRocket.
        PoolManager.ObjectInstance shotrocket = PoolManager.instance.ReuseObject(rocket, spawnAtack.position, bullet.transform.rotation * Quaternion.Euler(new Vector3(-90, 0, 0)));
        shotrocket.gameObject.GetComponent<Rigidbody>().velocity = shotrocket.gameObject.transform.forward * 15;
    }
    /// <summary>
    /// Coroutine to spawn the rocket rain pattern
    /// </summary>
    private IEnumerator RainRockets()
    {
        soundAttackRocket.Play();
        // The rockets drop from a fixed height of 7 at z 0.8, facing the rocket prefab's rotation
        // turned 90 degrees about X, and fly along that facing.
        PoolManager.ObjectInstance shotRocket = PoolManager.instance.ReuseObject(rocket, new Vector3(p0, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        // Unparenting keeps the rocket from inheriting the movement of an earlier parent from a
        // previous use.
        shotRocket.gameObject.transform.parent = null;
        shotRocket.gameObject.GetComponent<Rigidbody>().velocity = shotRocket.gameObject.transform.forward * speedRocket;
        shotRocket.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        // Waves come 0.9 seconds apart: centre, then plus and minus p33, then -p66, centre and
        // p66, then plus and minus p33 again.
        yield return new WaitForSeconds(0.9f);
        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket1 = PoolManager.instance.ReuseObject(rocket, new Vector3(p33, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket1.gameObject.transform.parent = null;
        shotRocket1.gameObject.GetComponent<Rigidbody>().velocity = shotRocket1.gameObject.transform.forward * speedRocket;
        shotRocket1.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket2 = PoolManager.instance.ReuseObject(rocket, new Vector3(-p33, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket2.gameObject.transform.parent = null;
        shotRocket2.gameObject.GetComponent<Rigidbody>().velocity = shotRocket2.gameObject.transform.forward * speedRocket;
        shotRocket2.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        yield return new WaitForSeconds(0.9f);
        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket3 = PoolManager.instance.ReuseObject(rocket, new Vector3(-p66, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket3.gameObject.transform.parent = null;
        shotRocket3.gameObject.GetComponent<Rigidbody>().velocity = shotRocket3.gameObject.transform.forward * speedRocket;
        shotRocket3.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket4 = PoolManager.instance.ReuseObject(rocket, new Vector3(p0, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket4.gameObject.transform.parent = null;
        shotRocket4.gameObject.GetComponent<Rigidbody>().velocity = shotRocket4.gameObject.transform.forward * speedRocket;
        shotRocket4.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket5 = PoolManager.instance.ReuseObject(rocket, new Vector3(p66, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket5.gameObject.transform.parent = null;
        shotRocket5.gameObject.GetComponent<Rigidbody>().velocity = shotRocket5.gameObject.transform.forward * speedRocket;
        shotRocket5.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        yield return new WaitForSeconds(0.9f);
        soundAttackRocket.Play();
        PoolManager.ObjectInstance shotRocket6 = PoolManager.instance.ReuseObject(rocket, new Vector3(p33, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket6.gameObject.transform.parent = null;
        shotRocket6.gameObject.GetComponent<Rigidbody>().velocity = shotRocket6.gameObject.transform.forward * speedRocket;
        shotRocket6.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;

        PoolManager.ObjectInstance shotRocket7 = PoolManager.instance.ReuseObject(rocket, new Vector3(-p33, 7f, 0.8f), rocket.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        shotRocket7.gameObject.transform.parent = null;
        shotRocket7.gameObject.GetComponent<Rigidbody>().velocity = shotRocket7.gameObject.transform.forward * speedRocket;
        shotRocket7.gameObject.GetComponent<EnemyRocket>().damage = damageRockect;
    }
    /// <summary>
    /// Select the max width from the screen aspect
    /// </summary>
    private void SelectXMax()
    {
        // The width steps with the portrait aspect; for example, a 9:16 screen gives an aspect of
        // 0.5625, which results in 3.2.
        if(aspect <= 0.5f)
        {
            xMax = 2.8f;
        }
        else if(aspect<=0.5625f)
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
    /// Select the three points for the rain rockets pattern
    /// </summary>
    private void SelectPointRain()
    {
        p0 = 0;
        // For example, with xMax 3.2 the rockets land at 0, plus or minus 1.44, and plus or minus
        // 2.56.
        p33 = 0.45f * xMax;
        p66 = 0.8f * xMax;

    }
    /// <summary>
    /// Call the function that actives the alert
    /// </summary>
    public void DiveAlert()
    {
        // Each call starts its own coroutine, so overlapping calls can interleave the blinking.
        StartCoroutine(Alert());
    }
    /// <summary>
    /// Actives the alert
    /// </summary>
    private IEnumerator Alert()
    {
        // The alert root stays on for the whole sequence while its first child blinks three times,
        // 0.3 seconds at a time, so the sequence lasts 1.8 seconds.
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
    /// <summary>
    /// Set the boundary for the final boss
    /// </summary>
    public void BoundaryBoss()
    {
        // Only Y and Z change; X keeps the width that is already set.
        boundary.transform.localScale = new Vector3(boundary.transform.localScale.x, 60,60);
        boundary.transform.position = new Vector3(boundary.transform.position.x, -5, 20);
    }
    /// <summary>
    /// disable the objects when the final boss appears
    /// </summary>
    private void DisableObjects()
    {
        // Only objects that are active are found by tag, so pickups that are already hidden are
        // left as they are.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        GameObject[] bills = GameObject.FindGameObjectsWithTag("Bill");
        GameObject[] powerUp = GameObject.FindGameObjectsWithTag("PowerUp");
        foreach (GameObject coin in coins)
        {
            coin.SetActive(false);
        }
        foreach (GameObject bill in bills)
        {
            bill.SetActive(false);
        }
        foreach (GameObject power in powerUp)
        {
            power.SetActive(false);
        }
    }
    /// <summary>
    /// Activate the bar of live
    /// </summary>
    public void EnabledBarLive()
    {
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }
     /// <summary>
     /// Desactivate the bar of live
     /// </summary>
    public void DisabledBarLive()
    {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Actives the cam final boss
    /// </summary>
    public void ActiveFrontCam()
    {
        // The order matters: the plane and the camera switch first, then the pickups are cleared.
        plane.GetComponent<PlaneTop>().ChangeFront();
        GetComponent<GoFinish>().ActiveFrontCam();
        DisableObjects();
    }
}
