/*
 * Legs armour piece with type ID 3 and a money multiplier of 0.1; it returns no damage and its
 * stored defence and extra vitality unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Legs :Armour
{
    public override int getDMG()
    {
        return 0;
    }

    public override int getDEF()
    {
        return DEFBase;
    }

    public override int getVITExtra()
    {
        return VITExtra;
    }
    public override string GetElementType()
    {
        return EquipType.Legs.ToString();
    }
    public override int GetTypeID()
    {
        return 3;

    }

    public override float getMoneyMultiplier()
    {
        return .1f;
    }



}
