using UnityEngine;

public class EnemyAttackBlaster3Cone : MonoBehaviour
{
    public GameObject blasterEnemy;
    public float speedBlaster = 20f;
    public int damage;
    public float delayBlaster;
    public float timeRepeatingBlaster;
    Transform spawnAtack;

    private void Start()
    {
        spawnAtack = transform.Find("SpawnAttack");
        InvokeRepeating("LauncherBlaster", delayBlaster, timeRepeatingBlaster);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Fires three pooled shots from one spawn point: straight ahead, and turned -10 and +10
    /// degrees around Y, giving a 20-degree fan.
    /// </summary>
    private void LauncherBlaster()
    {
        var rocket1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, spawnAtack.rotation);
        // Pooled objects keep their old velocity, so it is set again on every reuse, along the
        // rotated forward.
        rocket1.gameObject.GetComponent<Rigidbody>().velocity = rocket1.gameObject.transform.forward * speedBlaster;
        // Damage is written on each reuse because the pooled shot may still hold a value from
        // another shooter.
        rocket1.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        var rocket2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, spawnAtack.rotation * Quaternion.Euler(new Vector3(0, -10, 0)));
        rocket2.gameObject.GetComponent<Rigidbody>().velocity = rocket2.gameObject.transform.forward * speedBlaster;
        rocket2.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        var rocket3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, spawnAtack.rotation * Quaternion.Euler(new Vector3(0, 10, 0)));
        rocket3.gameObject.GetComponent<Rigidbody>().velocity = rocket3.gameObject.transform.forward * speedBlaster;
        rocket3.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }
}
