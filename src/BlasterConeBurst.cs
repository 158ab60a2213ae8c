/*
 * Fires a burst of pooled enemy blaster shots from one spawn transform in three waves. Execute
 * runs the Cone coroutine on PoolManager.instance and returns straight away. Cone plays a sound
 * and fires one straight shot. After 0.35 seconds it fires three shots at -15, 0 and +15 degrees
 * of yaw. After another 0.35 seconds it fires four shots at -30, -15, +15 and +30 degrees. Each
 * shot moves along its own forward axis and carries this attack's damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BlasterConeBurst
/// </summary>
[System.Serializable]
public class BlasterConeBurst : AttackList
{
    /// <summary>
    /// Blaster shot prefab
    /// </summary>
    public GameObject blasterEnemy;
    /// <summary>
    /// The speed of the blaster shot
    /// </summary>
    public float speedBlaster;
    /// <summary>
    /// Sound
    /// </summary>
    AudioSource soundBlaster;

    /// <summary>
    /// Executes the attack pattern
    /// </summary>
    /// <param name="spawnAttack">Position of the shot</param>
    /// <returns></returns>
    public override bool Execute(Transform spawnAttack)
    {
        // The coroutine runs on the pool manager, so it stops if that object is disabled or
        // destroyed. The caller gets true before the second and third waves spawn.
        PoolManager.instance.StartCoroutine(Cone(spawnAttack));
        return true;
    }

    /// <summary>
    /// Coroutine that spawns the pattern of shots
    /// </summary>
    /// <param name="spawnAttack">Position of the shot</param>
    private IEnumerator Cone(Transform spawnAttack)
    {
        // The sound source is looked up by scene path each time the burst starts, not cached
        // between runs.
        soundBlaster = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
        soundBlaster.Play();
        PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);
        // The velocity is set after spawning, so the rotation given at spawn sets the flight
        // direction.
        shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster.gameObject.transform.forward * speedBlaster;
        shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        // spawnAttack is read again after each wait, so later waves start from wherever the spawn
        // point has moved to.
        yield return new WaitForSeconds(0.35f);

        soundBlaster.Play();
        // Multiplying by the Euler offset on the right turns the shot about the spawn point's own
        // up axis. For example, a spawn facing straight down the world Z axis sends this shot 15
        // degrees off to one side.
        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, -15, 0));
        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster ;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 0, 0));
        shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
        shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 15, 0));
        shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
        shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        yield return new WaitForSeconds(0.35f);

        soundBlaster.Play();
        // The last wave has no centre shot: it repeats the ±15 degree angles and adds ±30.
        PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0f, -30f, 0));
        shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
        shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0f, -15f, 0));
        shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
        shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster6 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 15, 0));
        shotBlaster6.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster6.gameObject.transform.forward * speedBlaster;
        shotBlaster6.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster7 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 30, 0));
        shotBlaster7.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster7.gameObject.transform.forward * speedBlaster;
        shotBlaster7.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }
}
