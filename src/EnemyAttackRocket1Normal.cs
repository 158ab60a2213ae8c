/*
 * Fires one pooled rocket from a child named SpawnAttack every timeRepeatingRocket seconds, after
 * a first wait of delayRocket, and sets its speed and damage. The timer stops when the object is
 * disabled.
 */
using UnityEngine;

public class EnemyAttackRocket1Normal : MonoBehaviour
{
    public GameObject rocketEnemy;
    public float speedRocket = 20f;
    public int damage;
    public float delayRocket;
    public float timeRepeatingRocket;
    Transform spawnAtack;

    private void Start()
    {
        spawnAtack = transform.Find("SpawnAttack");
        InvokeRepeating("LauncherBlaster", delayRocket, timeRepeatingRocket);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void LauncherBlaster()
    {
        var rocket1 = PoolManager.instance.ReuseObject(rocketEnemy, spawnAtack.position, spawnAtack.rotation);
        rocket1.gameObject.GetComponent<Rigidbody>().velocity = rocket1.gameObject.transform.forward * speedRocket;
        // The rocket prefab needs EnemyRocket and a Rigidbody for these lookups.
        rocket1.gameObject.GetComponent<EnemyRocket>().damage = damage;
    }
}
