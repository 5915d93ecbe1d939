/*
 * Serializable holder for the floor index, experience counters, player life and money.
 */
using UnityEngine;

[System.Serializable]
public class DungeonInformation
{
    public int _Floor;
    public int _CURREXP, _TOTALEXP, _EXPDungeon;
    public float _LifePlayer;
    public int _Money;
}
