/*
 * Defines the shared attack contract and three blaster attacks. Each attack takes a pooled
 * projectile from PoolManager at the spawn transform, sets its Rigidbody velocity and copies its
 * damage onto EnemyBlaster. They differ only in direction: fixed world back, the projectile's own
 * forward after a 180° yaw, or straight at the Player-tagged object.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AttackList
{
    /// <summary>
    /// Each Execute shown here and in the rocket attacks copies this value onto the spawned
    /// projectile's component.
    /// </summary>
    public int damage;
    public float delayAttack;
    public float timeRepeatingAttack;
    public abstract bool Execute(Transform spawnAttack);
}

[Serializable]
public class BlasterOneDown : AttackList
{
    public GameObject blasterEnemy;
    public float speedBlaster;

    public override bool Execute(Transform spawnAttack)
    {
        var blaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, Quaternion.Euler(0, 180, 0));
        blaster.gameObject.GetComponent<Rigidbody>().velocity = Vector3.back * speedBlaster;
        blaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        return true;
    }
}

[Serializable]
public class Blaster1ShipLookAt : AttackList
{
    public GameObject blasterEnemy;
    public float speedBlaster;

    public override bool Execute(Transform spawnAttack)
    {
        var blaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, Quaternion.Euler(0, 180, 0));
        // Unlike BlasterOneDown, the direction comes from the pooled object's transform rather
        // than a fixed world axis.
        blaster.gameObject.GetComponent<Rigidbody>().velocity = blaster.gameObject.transform.forward * speedBlaster;
        blaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        return true;
    }

}

[Serializable]
public class Blaster1LookAt : AttackList
{
    public GameObject blasterEnemy;
    public float speedBlaster;

    Transform player;
    Vector3 dir;

    public override bool Execute(Transform spawnAttack)
    {
        // Needs an object tagged Player, looked up on every call so the aim tracks the player's
        // current position; if the player sits exactly on the spawn point, dir is zero and the
        // blaster gets no speed.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        dir = (player.position - spawnAttack.position).normalized;
        var blaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, Quaternion.LookRotation(dir));
        blaster.gameObject.GetComponent<Rigidbody>().velocity = dir * speedBlaster;
        blaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        return true;
    }
}
