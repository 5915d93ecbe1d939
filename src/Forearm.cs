/*
 * Forearm armour piece with type ID 4 and a money multiplier of 0.03; it returns no damage and its
 * stored defence and extra vitality unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Forearm : Armour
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

        return EquipType.Forearm.ToString();
    }
    public override int GetTypeID()
    {
        return 4;

    }

    public override float getMoneyMultiplier()
    {
        return .03f;
    }
}
