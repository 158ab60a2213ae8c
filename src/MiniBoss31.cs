/*
 * Fires a repeating burst while the component is enabled: OnEnable schedules Attack after
 * delayAttack and then every timeRepeatingAttack seconds, and OnDisable cancels that schedule.
 * Each Attack starts BlasterPlusCone, which shoots three single bullets 0.3 s apart and then a fan
 * at 0 and ±20 degrees. That makes six bullets over 0.9 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoss31 : MonoBehaviour
{
    public int damage;

    public float delayAttack;

    public float timeRepeatingAttack;

    public GameObject blasterEnemy;
    
    public float speedBlaster;

    public Transform spawnAttack;
    
    AudioSource soundAttack;
    // Start is called before the first frame update
    void Start()
    {
        // Overrides any inspector value with the child named SpawnAttack.
        spawnAttack = transform.Find("SpawnAttack");
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // If timeRepeatingAttack is under 0.9 s, a new burst starts before the previous one ends
        // and the two overlap.
        InvokeRepeating("Attack", delayAttack, timeRepeatingAttack);
    }

    private void OnDisable()
    {
        // Only future calls are cancelled; a burst already running continues unless the object
        // itself is deactivated.
        CancelInvoke("Attack");
    }

    void Attack()
    {
        StartCoroutine(BlasterPlusCone());
    }

    IEnumerator BlasterPlusCone()
    {
        soundAttack.Play();

        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);
        // The velocity follows the new bullet's forward axis, so the rotation passed to
        // ReuseObject sets its direction; damage is written on every shot so that a reused bullet
        // carries this boss's value.
        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward*speedBlaster;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        yield return new WaitForSeconds(0.3f);

        soundAttack.Play();
        PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);
        shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
        shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        yield return new WaitForSeconds(0.3f);

        soundAttack.Play();
        PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);
        shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
        shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        yield return new WaitForSeconds(0.3f);

        soundAttack.Play();
        PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);
        shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
        shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        // Multiplying on the right turns the shot about the spawn point's own up axis, so the -20
        // and 20 degree shots flank the straight one whichever way the boss faces.
        PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, -20, 0));
        shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
        shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster6 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 20, 0));
        shotBlaster6.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster6.gameObject.transform.forward * speedBlaster;
        shotBlaster6.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }
}
