/*
 * Fires a three-shot spread from a child named SpawnAttack on a repeating timer. One pooled
 * blaster goes straight ahead and one is turned 10 degrees to each side in yaw. Each is given
 * speedBlaster and damage.
 */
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
        // The string must match LauncherBlaster exactly. A rename would leave nothing scheduled,
        // with no compile error.
        InvokeRepeating("LauncherBlaster", delayBlaster, timeRepeatingBlaster);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void LauncherBlaster()
    {
        var blaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, spawnAtack.rotation);
        blaster1.gameObject.GetComponent<Rigidbody>().velocity = blaster1.gameObject.transform.forward * speedBlaster;
        blaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        // The side shots yaw -10 and +10 degrees about spawnAtack's rotation, so the cone spans 20
        // degrees.
        var blaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, spawnAtack.rotation * Quaternion.Euler(new Vector3(0, -10, 0)));
        blaster2.gameObject.GetComponent<Rigidbody>().velocity = blaster2.gameObject.transform.forward * speedBlaster;
        blaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;
        var blaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, spawnAtack.rotation * Quaternion.Euler(new Vector3(0, 10, 0)));
        blaster3.gameObject.GetComponent<Rigidbody>().velocity = blaster3.gameObject.transform.forward * speedBlaster;
        blaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;
    }
}
