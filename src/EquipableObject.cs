/*
 * A serializable Element subclass that reports the type string "Object" and the type id 6.
 */
using UnityEngine;

[System.Serializable]
public class EquipableObject : Element {

    public string _function;
    public int PW;
    public int _position;

    #region implemented abstract members of Element

    public override string GetElementType ()
    {
        return "Object";
    }

    public override int GetTypeID ()
    {
        return 6;
    }

    #endregion
}
