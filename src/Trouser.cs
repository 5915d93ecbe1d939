using UnityEngine;

/// <summary>
/// Type ID 2 ("Trousers") with a 0.15 money multiplier.
/// </summary>
[System.Serializable]
public class Trouser : Armour
{
    public override string GetElementType()
    {
        return EquipType.Trousers.ToString();
    }
    /// <summary>
    /// Distinct type ID used when equipping.
    /// </summary>
    public override int GetTypeID()
    {
        return 2;
    }

    public override float getMoneyMultiplier()
    {
        return .15f;
    }
}
