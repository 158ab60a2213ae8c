using UnityEngine;

/// <summary>
/// Represents Rocket forward pattern-change in inherited class
/// </summary>
[System.Serializable]
public class Rocket2Forward : AttackList2
{
  
    /// <summary>
    /// Rocket prefab
    /// </summary>
    public GameObject rocketEnemy;
    /// <summary>
    /// Speed of rocket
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
        // Both rockets fly along the forward direction of their own spawn points, so a turned
        // spawn point sends its rocket in a different direction.
        PoolManager.ObjectInstance shotRocket = PoolManager.instance.ReuseObject(rocketEnemy, spawnAttack.position, spawnAttack.rotation);
        shotRocket.gameObject.GetComponent<Rigidbody>().velocity = shotRocket.gameObject.transform.forward * speedRocket;
        // This requires the rocket prefab to carry EnemyRocket; a blaster prefab here would throw
        // at this call.
        shotRocket.gameObject.GetComponent<EnemyRocket>().damage = damage;

        // The second rocket uses the second spawn point's own position and rotation.
        PoolManager.ObjectInstance shotRocket1 = PoolManager.instance.ReuseObject(rocketEnemy, spawnAttack2.position, spawnAttack2.rotation);
        shotRocket1.gameObject.GetComponent<Rigidbody>().velocity = shotRocket1.gameObject.transform.forward * speedRocket;
        shotRocket1.gameObject.GetComponent<EnemyRocket>().damage = damage;

        return true;
    }
}
