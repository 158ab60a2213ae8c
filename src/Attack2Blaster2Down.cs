using UnityEngine;

/// <summary>
/// Represents blaster down pattern-change in inherited class
/// </summary>
[System.Serializable]
public class Attack2Blaster2Down : AttackList2
{
    /// <summary>
    /// Blaster Shot prefab
    /// </summary>
    public GameObject blasterEnemy;
    /// <summary>
    /// Speed of the shot
    /// </summary>
    public float speedBlaster;

    /// <summary>
    /// Executes the attack pattern
    /// </summary>
    /// <param name="spawnAttack">Position of the shot 1</param>
    /// <param name="spawnAttack2">Position of the shot 2</param>
    /// <returns></returns>
    public override bool Execute2(Transform spawnAttack, Transform spawnAttack2)
    {

        // Both shots ignore the spawn points' rotation: they face a fixed 180 degrees about Y and
        // fly along world -Z at the given speed.
        PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, Quaternion.Euler(0, 180, 0));

        // Velocity is set in world space, so the shots go straight down the screen even when the
        // enemy is turned.
        shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = Vector3.back * speedBlaster;
        shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        // The second shot mirrors the first, only from the second spawn point.
        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, Quaternion.Euler(0, 180, 0));

        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = Vector3.back * speedBlaster;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        return true;
    }
}
