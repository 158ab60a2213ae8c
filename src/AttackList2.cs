using UnityEngine;

/// <summary>
/// AttackList2 - Represents a list of attack and your delays for attack Miniboss, boss and muti-shoot
/// </summary>
[System.Serializable]
public abstract class AttackList2
{
    /// <summary>
    /// Amount of damage
    /// </summary>
    public int damage;
    /// <summary>
    /// Delay to execute the attack
    /// </summary>
    public float delayAttack;
    /// <summary>
    /// Delay to do the repeat the pattern of the attack
    /// </summary>
    public float timeRepeatingAttack;

    /// <summary>
    /// Executes the pattern of the attack
    /// </summary>
    /// <param name="spawnAttack">Position of the pattern 1</param>
    /// <param name="spawnAttack2">Position of the pattern 2</param>
    /// <returns></returns>
    public abstract bool Execute2(Transform spawnAttack, Transform spawnAttack2);
}
