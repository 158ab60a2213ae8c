using UnityEngine;

/// <summary>
/// Beam Attack
/// </summary>
[System.Serializable]
public class test : AttackList
{
    /// <summary>
    /// Prefab beam
    /// </summary>
    public GameObject beamEnemy;
    /// <summary>
    /// Amount time that the beam active
    /// </summary>
    public float timeDisableBeam;
    /// <summary>
    /// Executes the pattern of attack
    /// </summary>
    /// <param name="spawnAttack">Position of the attack</param>
    /// <returns></returns>
    public override bool Execute(Transform spawnAttack)
    {

        // Unlike BeamOne, this beam gets no scheduled BeamDisable call, so it stays on unless
        // EnemyBeam turns itself off.
        PoolManager.ObjectInstance shotLaser = PoolManager.instance.ReuseObject(beamEnemy, spawnAttack.position, spawnAttack.rotation);
        shotLaser.gameObject.transform.SetParent(spawnAttack.transform);
        shotLaser.gameObject.GetComponent<EnemyBeam>().damage = damage;
        // The duration is only stored on the beam; no timer is started here.
        shotLaser.gameObject.GetComponent<EnemyBeam>().timeDisableBeam = timeDisableBeam;
        return true;
    }
}
