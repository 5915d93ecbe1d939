/*
 * Base class for armour pieces: they give their stored defence and extra vitality but no damage
 * and no money multiplier, and report the type "Armour".
 */
using UnityEngine;

[System.Serializable]
public class Armour : Element{




    public override float getMoneyMultiplier()
    {
        return 0;
    }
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
        return "Armour";
    }
}
