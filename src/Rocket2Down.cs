using UnityEngine;

/// <summary>
/// Represents Rocket down pattern-change in inherited class
/// </summary>
[System.Serializable]
public class Rocket2Down : AttackList2
{
    /// <summary>
    /// Rocket prefab
    /// </summary>
    public GameObject rocketEnemy;
    /// <summary>
    /// Speed of the rocket
    /// </summary>
    public float speedRocket;
    /// <summary>
    /// Executes the attack pattern
    /// </summary>
    /// <param name="spawnAttack">Position of the shot 1</param>
    /// <param name="spawnAttack2">Position of the shot 2</param>
    /// <returns></returns>
    public override bool Execute2(Transform spawnAttack, Transform spawnAttack2)
    {
        // The rockets spawn with the spawn point's rotation but always move along world -Z, so a
        // turned rocket can fly sideways to the way it faces.
        PoolManager.ObjectInstance shotRocket = PoolManager.instance.ReuseObject(rocketEnemy, spawnAttack.position, spawnAttack.rotation);
        // Velocity is fixed to world back, whatever the enemy's heading is.
        shotRocket.gameObject.GetComponent<Rigidbody>().velocity = Vector3.back * speedRocket;
        shotRocket.gameObject.GetComponent<EnemyRocket>().damage = damage;

        // The second rocket behaves the same, starting from the second spawn point.
        PoolManager.ObjectInstance shotRocket1 = PoolManager.instance.ReuseObject(rocketEnemy, spawnAttack2.position, spawnAttack2.rotation);
        shotRocket1.gameObject.GetComponent<Rigidbody>().velocity = Vector3.back * speedRocket;
        shotRocket1.gameObject.GetComponent<EnemyRocket>().damage = damage;

        return true;
    }
}
