/*
 * Fires repeated fan volleys while enabled: OnEnable schedules LaunchAttack after delayAttack and
 * then every timeRepeatingAttack seconds, and OnDisable stops the schedule. Each LaunchAttack runs
 * BlasterX3, which calls Blaster three times 0.6 s apart. Each Blaster fires five bullets turned
 * -25, -15, 0, 15 and 25 degrees about the spawn point's up axis, so one attack puts out 15
 * bullets over 1.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoss41 : MonoBehaviour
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
        // Replaced at Start by the child named SpawnAttack.
        spawnAttack = transform.Find("SpawnAttack");
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        InvokeRepeating("LaunchAttack", delayAttack, timeRepeatingAttack);
    }

    private void OnDisable()
    {
        // Stops only future LaunchAttack calls; a BlasterX3 already in progress continues unless
        // the object is deactivated.
        CancelInvoke("LaunchAttack");
    }

    void LaunchAttack()
    {
        // If timeRepeatingAttack is below 1.2 s, consecutive BlasterX3 runs overlap.
        StartCoroutine(BlasterX3());
    }

    IEnumerator BlasterX3()
    {
        Blaster();
        yield return new WaitForSeconds(0.6f);
        Blaster();
        yield return new WaitForSeconds(0.6f);
        Blaster();
    }

    void Blaster()
    {
        // One sound plays for the whole five-bullet fan.
        soundAttack.Play();

        // Each bullet's velocity follows its own forward axis, taken from the rotated spawn
        // rotation, and damage is set per shot on the pooled bullet.
        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation*Quaternion.Euler(0,-25,0));
        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, -15, 0));
        shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
        shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 15, 0));
        shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
        shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 25, 0));
        shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
        shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        // The zero rotation is the straight shot; it is created last but flies in the middle of
        // the fan.
        PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 0, 0));
        shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
        shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }
}
