/*
 * Holds one ready-made instance of every attack class and returns the one picked by the serialized
 * Type enum, so a single inspector field both selects and configures an attack. Callers get the
 * stored instance, not a fresh object, so repeated CreateAttack calls share that attack's settings
 * and any state it keeps between Execute calls.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackFactory
{
    /// <summary>
    /// Unity stores enum fields by their underlying value, so inserting or reordering members
    /// changes which attack existing saved selections point to.
    /// </summary>
    public enum AttackType
    {
        BlasterOneDown,
        Blaster1ShipLookAt,
        Blaster1LookAt,
        Blaster3Cone,
        RocketOne,
        Rocket1Homing,
        BeamOne,
        BlasterConeBurst,
        test
    }

    public AttackType Type;

    public BlasterOneDown BlasterOneDown = new BlasterOneDown();
    public Blaster1LookAt Blaster1LookAt = new Blaster1LookAt();
    public Blaster1ShipLookAt Blaster1ShipLookAt = new Blaster1ShipLookAt();
    public RocketOne RocketOne = new RocketOne();
    public Rocket1Homing Rocket1Homing = new Rocket1Homing();
    public Blaster3Cone Blaster3Cone = new Blaster3Cone();
    public BeamOne BeamOne = new BeamOne();
    public BlasterConeBurst BlasterConeBurst = new BlasterConeBurst();
    public test test = new test();


    public AttackList CreateAttack()
    {
        return GetAttackFromType(Type);
    }

    public Type GetClassType(AttackType attackType)
    {
        return GetAttackFromType(attackType).GetType();
    }

    private AttackList GetAttackFromType(AttackType type)
    {
        switch (type)
        {
            case AttackType.BlasterOneDown:
                return BlasterOneDown;
            case AttackType.Blaster1ShipLookAt:
                return Blaster1ShipLookAt;
            case AttackType.Blaster1LookAt:
                return Blaster1LookAt;
            case AttackType.RocketOne:
                return RocketOne;
            case AttackType.Rocket1Homing:
                return Rocket1Homing;
            case AttackType.Blaster3Cone:
                return Blaster3Cone;
            case AttackType.BeamOne:
                return BeamOne;
            case AttackType.BlasterConeBurst:
                return BlasterConeBurst;
            case AttackType.test:
                return test;
        }

        // Every enum member has a case above, so this is reached only for a value outside the
        // enum, such as a cast integer.
        return BlasterOneDown;
    }
}
