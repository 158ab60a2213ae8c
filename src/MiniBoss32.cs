/*
 * Runs three independent fire timers, one per spawn point. Each BlasterN shoots one bullet from
 * SpawnN, first after delayAttackN and then every TimeSpawnN seconds while enabled. For example,
 * delays of 0, 0.5 and 1 with every period at 1.5 make the three points fire in turn every half
 * second.
 */
using UnityEngine;

public class MiniBoss32 : MonoBehaviour
{
    public int damage;

    public float delayAttack1,delayAttack2,delayAttack3;

    public GameObject blasterEnemy;

    public float speedBlaster;

    public float TimeSpawn1, TimeSpawn2, TimeSpawn3;

    public Transform Spawn1;
    public Transform Spawn2;
    public Transform Spawn3;

    AudioSource soundAttack;

    // Start is called before the first frame update
    void Start()
    {
        // The three spawn fields are replaced by children named SpawnAttack1 to SpawnAttack3, even
        // if they were set in the inspector.
        Spawn1 = transform.Find("SpawnAttack1");
        Spawn2 = transform.Find("SpawnAttack2");
        Spawn3 = transform.Find("SpawnAttack3");
        soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        InvokeRepeating("Blaster1", delayAttack1, TimeSpawn1);
        InvokeRepeating("Blaster2", delayAttack2, TimeSpawn2);
        InvokeRepeating("Blaster3", delayAttack3, TimeSpawn3);
    }

    private void OnDisable()
    {
        // Each timer is cancelled by name, so re-enabling restarts all three from their delays.
        CancelInvoke("Blaster1");
        CancelInvoke("Blaster2");
        CancelInvoke("Blaster3");
    }

    void Blaster1()
    {
        soundAttack.Play();

        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, Spawn1.position, Spawn1.rotation);
        // The direction comes from the bullet's forward axis after spawning, and damage is set per
        // shot because the bullet comes from a pool.
        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }

    void Blaster2()
    {
        soundAttack.Play();

        PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, Spawn2.position, Spawn2.rotation);
        shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
        shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }

    void Blaster3()
    {
        soundAttack.Play();

        PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, Spawn3.position, Spawn3.rotation);
        shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
        shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;      
    }
}
