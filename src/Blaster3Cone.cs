using UnityEngine;

/// <summary>
/// Represents the Attack Blaster in Cone
/// </summary>
[System.Serializable]
public class Blaster3Cone : AttackList
{
    /// <summary>
    /// Prefab of the enemy blaster shot
    /// </summary>
    public GameObject blasterEnemy;
    /// <summary>
    /// The speed of the blaster shot
    /// </summary>
    public float speedBlaster;

    /// <summary>
    /// Executes the attack pattern
    /// </summary>
    /// <param name="spawnAttack">Position of the shot</param>
    /// <returns></returns>
    public override bool Execute(Transform spawnAttack)
    {

        // Three shots leave the same point in one call: this one straight along the spawn
        // rotation, the next two turned 10 degrees to either side about the Y axis.
        PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);

        // Velocity is read from the pooled object's own forward after placement, so the cone angle
        // set in the spawn rotation carries through to the flight direction.
        shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster.gameObject.transform.forward * speedBlaster;
        // Damage is written on every reuse because a pooled shot keeps whatever damage the last
        // pattern that used it gave it.
        shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        // Multiplying on the right turns the shot about its own local Y axis, so the -10 degree
        // offset follows however the spawn point is rotated.
        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, -10, 0));

        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 10, 0));

        shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
        shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        return true;
    }
}
