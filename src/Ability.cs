/*
 * Applies a named item effect to a character. The only handled name is "CureObject", which heals
 * by a percentage of the character's VT, plays the "Potion" particle, switches the low-life fade
 * and paints the amount.
 */
using UnityEngine;

[System.Serializable]
public class Ability {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AbilityExecute(string name, Character _ch, int value)
    {
        switch (name)
        {
            case "CureObject":
                CureObject(_ch, value);
                CombatGameController.instance.PC.ExecuteParticle("Potion");
                break;
        }
    }

    void CureObject(Character _ch, int value)
    {
        int HP = _ch.Stats.getVT();
        // value is a percent of VT: 50 with VT 200 gives 100, truncated to int.
        int neweHP = (int)((value / 100.0f) * HP);
        _ch.Stats.CalculateCurrentHP(neweHP, 3);
        if (_ch.Stats.GetGoodLife())
        {
            CombatGameController.instance._UICController.ActivateFadeLife(false);
        }
        else
        {
            CombatGameController.instance._UICController.ActivateFadeLife(true);
        }
        _ch.PaintDamage(neweHP, false);

    }
}
