using UnityEngine;

/// <summary>
/// Beam Attack
/// </summary>
[System.Serializable]
public class BeamOne : AttackList
{
    /// <summary>
    /// Beam Prefab
    /// </summary>
    public GameObject beamEnemy;
    /// <summary>
    /// Amount time current the Beam
    /// </summary>
    public float timeDisableBeam;

    /// <summary>
    /// Executes the attack pattern
    /// </summary>
    /// <param name="spawnAttack">Position of the beam</param>
    /// <returns></returns>
    public override bool Execute(Transform spawnAttack)
    {

        PoolManager.ObjectInstance shotLaser = PoolManager.instance.ReuseObject(beamEnemy, spawnAttack.position, spawnAttack.rotation);
        shotLaser.gameObject.GetComponent<EnemyBeam>().timeDisableBeam = timeDisableBeam;
        // The disable is scheduled on the beam itself by method name, so renaming BeamDisable on
        // EnemyBeam silently stops the beam from ever switching off.
        shotLaser.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", timeDisableBeam);
        // Parenting to the spawn point makes the beam move and turn with the enemy while it is
        // active.
        shotLaser.gameObject.transform.SetParent(spawnAttack.transform);
        shotLaser.gameObject.GetComponent<EnemyBeam>().damage = damage;

        return true;
    }
}
