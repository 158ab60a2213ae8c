using UnityEngine;

/// <summary>
/// Represents Beam Attack pattern-change in inherited class
/// </summary>
[System.Serializable]
public class BeamDouble : AttackList2
{
    /// <summary>
    /// Prefab Beam 
    /// </summary>
    public GameObject beamEnemy;
    /// <summary>
    /// amount of time current
    /// </summary>
    public float timeDisableBeam;

    /// <summary>
    /// Executes the attack pattern 
    /// </summary>
    /// <param name="spawnAttack">Position of the shot 1</param>
    /// <param name="spawnAttack2">Position of the shot 2</param>
    /// <returns></returns>
    public override bool Execute2(Transform spawnAttack, Transform spawnAttack2)
    {

        // Each beam is put in place, timed, parented and given damage on its own; the two beams
        // share one duration.
        PoolManager.ObjectInstance shotBeam = PoolManager.instance.ReuseObject(beamEnemy, spawnAttack.position, spawnAttack.rotation);
        shotBeam.gameObject.GetComponent<EnemyBeam>().timeDisableBeam = timeDisableBeam;
        // The switch-off is scheduled by method name on EnemyBeam after timeDisableBeam seconds;
        // renaming that method breaks the disable without any error.
        shotBeam.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", timeDisableBeam);
        // Each beam is parented to its own spawn point so it follows that point while it is
        // active.
        shotBeam.gameObject.transform.SetParent(spawnAttack.transform);
        shotBeam.gameObject.GetComponent<EnemyBeam>().damage = damage;

        PoolManager.ObjectInstance shotBeam2 = PoolManager.instance.ReuseObject(beamEnemy, spawnAttack2.position, spawnAttack2.rotation);
        shotBeam2.gameObject.GetComponent<EnemyBeam>().timeDisableBeam = timeDisableBeam;
        shotBeam2.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", timeDisableBeam);
        shotBeam2.gameObject.transform.SetParent(spawnAttack2.transform);
        shotBeam2.gameObject.GetComponent<EnemyBeam>().damage = damage;

        return true;
    }
}
