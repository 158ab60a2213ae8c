/*
 * Two rocket attacks built on AttackList: one fires a pooled rocket along the spawn transform's
 * facing with a set Rigidbody velocity, the other only configures a pooled homing rocket's speed,
 * damage and stop-rotate distance.
 */
using System;
using UnityEngine;


[Serializable]
public class RocketOne : AttackList
{
    public GameObject rocketEnemy;
    public float speedRocket;

    public override bool Execute(Transform spawnAttack)
    {
        var rocket = PoolManager.instance.ReuseObject(rocketEnemy, spawnAttack.position, spawnAttack.rotation);
        rocket.gameObject.GetComponent<Rigidbody>().velocity = rocket.gameObject.transform.forward * speedRocket;
        rocket.gameObject.GetComponent<EnemyRocket>().damage = damage;

        return true;
    }
}

[Serializable]
public class Rocket1Homing : AttackList
{
    public GameObject rocketHommingEnemy;
    public float speedRocket;
    public float distanceStopRotate;

    public override bool Execute(Transform spawnAttack)
    {
        var rocket = PoolManager.instance.ReuseObject(rocketHommingEnemy, spawnAttack.position, spawnAttack.rotation);
        // Unlike RocketOne, no velocity is set here; the speed is handed to the EnemyHomingRocket
        // component instead.
        rocket.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = speedRocket;
        rocket.gameObject.GetComponent<EnemyHomingRocket>().damage = damage;
        rocket.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = distanceStopRotate;

        return true;
    }
}
