/*
 * Holds one character's stats as serializable fields: bonus values, base stats, per-level growth,
 * position multipliers and level or experience counters. Player reads and changes them through its
 * Stats reference.
 */
using UnityEngine;

[System.Serializable]
public class Stats{
    #region Stats
    
    //Bonus

    public int _STRB;
    public int _VTB;
    public int _DEFB;
    public float _PRB;
    public float _AGB;
    public int _LCKB;
    public int _EVB;
    public float _MCB;

    //Stats
    public int _STR;
    public int _VT;
    public int _DEF;
    public float _PR;
    public float _AG;
    public int _PW;
    public int _LCK;
    public int _EV;
    public float _MC;

    //Grow

    public int _GROWSTR;
    public int _GROWVT;
    public int _GROWDEF;
    public float _GROWPR;
    public float _GROWAG;
    public int _GROWLCK;
    public int _GROWEV;
    public float _GROWMC;

    //Multiply For Critc or Position

    public float _UP;
    public float _CENTER;
    public float _DOWN;

    //Level
    public int _LVL;
    public int _EXPTOTAL;
    public int _EXPNEXTLEVEL;
    public int _CURREXPLEVEL;
    #endregion
    #region[Once Method]
    void Start () {
    
    }

    void Update () {
    
    }
    #endregion
    #region[Best Get and Set For Every Case]

    public int getVT()
    {
        return _VT;
    }

    public int getDEF()
    {
        return _DEF;
    }

    /// <summary>
    /// Player sets power only for a single calculation and then writes 20 back.
    /// </summary>
    public void setPW(int value)
    {
        _PW = value;
    }


    #endregion
}
