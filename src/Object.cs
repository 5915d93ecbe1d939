using UnityEngine;

/// <summary>
/// Plain data for a usable item; _function and PW apply to potions.
/// </summary>
public class Object {
    public string _name;
    public string _type;

    //IF IT's A POTION
    public string _function;
    public int PW;
    public int _position;
}
