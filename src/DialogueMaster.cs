/*
 * Handles a shopkeeper purchase in the dungeon. The named object is bought if money and inventory
 * space allow, and only while the combat controller's shopkeeper flag is unset. The dialog then
 * closes and the combat interface returns.
 */
using UnityEngine;

public class DialogueMaster : MonoBehaviour {

    public DungeonStore DS;
    public bool OnceActive = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetOptions(string name)
    {
       
        // A purchase needs the shopkeeper flag unset, enough money and a free slot. Exit runs
        // whether or not anything is bought.
        if (!CombatGameController.instance.OnceShoopKeeper
            && DS.GetPriceObject(name) <= DungeonCombatController.instance._Money
            && !ObjectManager.instance.IsInventoryFull())
        {
            DungeonCombatController.instance._Money -= DS.GetPriceObject(name);
            DungeonCombatController.instance.AddMoney(0);
            EquipableObject potion = new EquipableObject();
            potion._Name = name;
            potion.PW = DS.GetPowerObject(name);
            // IDPotion is post-incremented, so this object takes the current id and the counter
            // moves on for the next one.
            potion.IDObject = AppController.instance.IDPotion++;
            ObjectManager.instance.AddObject(potion);
            CombatGameController.instance.OnceShoopKeeper = true;
        }
        Exit();
    }

    public void Exit()
    {
        // Needs a CombatCanvas-tagged object with children named NPCDialog and Combat.
        GameObject CombatCanvasDungeon = GameObject.FindGameObjectWithTag("CombatCanvas");
        GameObject NPCDialog = CombatCanvasDungeon.transform.Find("NPCDialog").gameObject;
        NPCDialog.SetActive(false);
        GameObject CombatInterface = CombatCanvasDungeon.transform.Find("Combat").gameObject;
        CombatInterface.SetActive(true);
        DungeonController.instance.camera.SetInput();
    }
}
