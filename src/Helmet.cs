/*
 * Helmet armour piece with type ID 1 and a money multiplier of 0.2; it returns no damage and its
 * stored defence and extra vitality unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Helmet : Armour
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
        return EquipType.Helmet.ToString();

    }
    public override int GetTypeID()
    {
        return 1;

    }

    public override float getMoneyMultiplier()
    {
        return .2f;
    }
}
