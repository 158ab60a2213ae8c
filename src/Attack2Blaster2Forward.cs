using UnityEngine;

/// <summary>
/// Represents blaster shoot pattern-change in inherited class
/// </summary>
[System.Serializable]
public class Attack2Blaster2Forward : AttackList2
{
    /// <summary>
    /// Blaster Shot Prefab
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

        // Each shot takes both position and rotation from its own spawn point, so the two points
        // can aim in different directions.
        PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);

        // Speed is applied along the pooled shot's forward after placement, which is the spawn
        // point's forward.
        shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster.gameObject.transform.forward * speedBlaster;
        shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation);

        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
        // Damage is reset on each reuse so that a pooled shot does not carry the value from its
        // previous pattern.
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        return true;
    }
}
