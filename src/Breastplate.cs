/*
 * Breastplate armour piece with type ID 0 and a money multiplier of 0.25, the largest of the
 * armour pieces here; it returns its stored defence and vitality and no damage.
 */
using UnityEngine;

[System.Serializable]
public class Breastplate : Armour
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
        return EquipType.Breastplate.ToString();
    }
    public override int GetTypeID()
    {
        return 0;

    }

    public override float getMoneyMultiplier()
    {
        return .25f;
    }
}
