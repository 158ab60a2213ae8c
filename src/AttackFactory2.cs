/*
 * Same selection scheme as AttackFactory for the AttackList2 family: one stored instance per
 * attack kind, picked by the serialized Type, with GetClassType reporting the runtime class of the
 * chosen instance.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackFactory2
{
    public enum AttackType
    {
        Attack2Blaster2Down,
        Attack2Blaster2Forward,
        Rocket2Forward,
        Rocket2Down,
        Rocket2Homing,
        BeamDouble
    }

    public AttackType Type;

    public Attack2Blaster2Down Attack2Blaster2Down = new Attack2Blaster2Down();
    public Attack2Blaster2Forward Attack2Blaster2Forward = new Attack2Blaster2Forward();
    public Rocket2Forward Rocket2Forward = new Rocket2Forward();
    public Rocket2Down Rocket2Down = new Rocket2Down();
    public Rocket2Homing Rocket2Homing = new Rocket2Homing();
    public BeamDouble BeamDouble = new BeamDouble();

    /// <summary>
    /// Returns the stored field itself, so changes made through the result alter this factory's
    /// configured attack.
    /// </summary>
    public AttackList2 CreateAttack()
    {
        return GetAttackFromType(Type);
    }

    public Type GetClassType(AttackType attackType)
    {
        return GetAttackFromType(attackType).GetType();
    }

    private AttackList2 GetAttackFromType(AttackType type)
    {
        switch (type)
        {
            case AttackType.Attack2Blaster2Down:
                return Attack2Blaster2Down;
            case AttackType.Attack2Blaster2Forward:
                return Attack2Blaster2Forward;
            case AttackType.Rocket2Forward:
                return Rocket2Forward;
            case AttackType.Rocket2Down:
                return Rocket2Down;
            case AttackType.Rocket2Homing:
                return Rocket2Homing;
            case AttackType.BeamDouble:
                return BeamDouble;
            // Each enum member has its own case, so only out-of-range values land here and fall
            // back to Attack2Blaster2Down.
            default:
                return Attack2Blaster2Down;
        }
    }
}
