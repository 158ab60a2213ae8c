using UnityEngine;

/// <summary>
/// Represents Homing Rocket pattern-change in inherited class
/// </summary>
[System.Serializable]
public class Rocket2Homing : AttackList2
{
    /// <summary>
    /// Homing Rocket prefab
    /// </summary>
    public GameObject rocketHommingEnemy;
    /// <summary>
    /// Speed of the rocket
    /// </summary>
    public float speedRocket;
    /// <summary>
    /// Distance rocket to player to stop rotate
    /// </summary>
    public float distanceStopRotate;
    /// <summary>
    /// Executes the pattern attack
    /// </summary>
    /// <param name="spawnAttack">Position of the shot 1</param>
    /// <param name="spawnAttack2">Position of the shot 2</param>
    /// <returns></returns>
    public override bool Execute2(Transform spawnAttack, Transform spawnAttack2)
    {
        // No velocity is set here: speed, damage and the stop distance are handed to
        // EnemyHomingRocket, which is left to move the rocket.
        PoolManager.ObjectInstance shotRocketHoming = PoolManager.instance.ReuseObject(rocketHommingEnemy, spawnAttack.position, spawnAttack.rotation);
        shotRocketHoming.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocket;
        shotRocketHoming.gameObject.GetComponent<EnemyHomingRocket>().damage = damage;
        // The stop distance is set on every reuse so that a pooled rocket does not keep a value
        // from an earlier pattern.
        shotRocketHoming.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = distanceStopRotate;

        // The second rocket gets the same three settings from the second spawn point.
        PoolManager.ObjectInstance shotRocketHoming2 = PoolManager.instance.ReuseObject(rocketHommingEnemy, spawnAttack2.position, spawnAttack2.rotation);
        shotRocketHoming2.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocket;
        shotRocketHoming2.gameObject.GetComponent<EnemyHomingRocket>().damage = damage;
        shotRocketHoming2.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = distanceStopRotate;

        return true;
    }
}
