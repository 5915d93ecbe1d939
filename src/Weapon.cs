using UnityEngine;

/// <summary>
/// Type ID 5: damage only (DMG), no defence or vitality; a 0.3 money multiplier.
/// </summary>
[System.Serializable]
public class Weapon : Element
{
    public override int getDEF()
    {
        return 0;
    }

    public override int getVITExtra()
    {
        return 0;
    }
    public override string GetElementType()
    {
        return EquipType.Weapon.ToString();
    }
    /// <summary>
    /// The weapon slot; it is never left empty.
    /// </summary>
    public override int GetTypeID()
    {
        return 5;
    }

    public override float getMoneyMultiplier()
    {
        return .3f;
    }
}
