/*
 * Maps a combo name to a damage value taken from the player's getDMG. Any ID other than 0, or any
 * unknown name, returns 0.
 */
using UnityEngine;

public class AbilityComboController : MonoBehaviour {

    public ParticleController PCC;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public float ExecuteAbilityCombo(string name, int ID, int IDCharacter)
    {
        float Dmg = 0f;

        if (ID == 0) {

            switch (name)
            {
                case "NormalComboCenter":
                    Dmg = CombatGameController.instance._player.GetComponent<Player>().getDMG();
                    break;
                case "NormalComboUP":
                    Dmg = CombatGameController.instance._player.GetComponent<Player>().getDMG();
                    break;
                case "NormalComboDOWN":
                    Dmg = CombatGameController.instance._player.GetComponent<Player>().getDMG();
                    break;
                // Thunder is the only combo that passes an argument (30) to getDMG. The three
                // normal combos share the no-argument call.
                case "Thunder":
                    Dmg = CombatGameController.instance._player.GetComponent<Player>().getDMG(30);
                    break;
            }
        }

        return Dmg;
    }
}
