/*
 * Serializable record for each dropped or owned item: identifiers, rarity, name, level, equipped
 * flag and three stats, with virtual getters that subclasses override. The base returns the stored
 * stats, an empty type string, type ID 0 and no money multiplier.
 */
using UnityEngine;

[System.Serializable]
public class Element {
    public int IDObject;
    public int ID;

    public string _Rarity;
    public string _Name;
    public int _LVL;

    public bool _Equipped;

    public int DEFBase;
    public int VITExtra;
    public int DMG; 

    public int SET;
    /// <summary>
    /// Starts true for each newly created element.
    /// </summary>
    public bool IsNew = true;

    public virtual float getMoneyMultiplier()
    {
        return 0f;
    }

    public virtual int getDMG()
    {
        return DMG;

    }

    public virtual int getDEF()
    {
       return DEFBase;
    }

    public virtual int getVITExtra()
    {
        return VITExtra;
    }

    public virtual string GetElementType()
    {
        return string.Empty;
    }

    public virtual bool getSheath()
    {
        return false;
    }
    public virtual int GetTypeID()
    {
        return 0;
    }
}
