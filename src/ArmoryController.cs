/*
 * Rebuilds the character's worn equipment when the scene starts. Each of the first five stored
 * elements that is marked equipped is put on through EC by type ID, object ID and set, then gets
 * its armour material by slot index; the weapon is equipped last.
 */
using UnityEngine;

public class ArmoryController : MonoBehaviour {

    public EquipController EC;

	// Use this for initialization
	void Awake () {

	}

    // Use this for initialization
    void Start () {
        Equipment();
    }

	// Update is called once per frame
	void Update () {
	
	}
    public void Equipment()
    {
        // Loop index i is the slot passed to ChangeMaterialArmour, so _Elements needs at least
        // five entries.
        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped == true)
            {
                
                EC.EquipElement(AppController.instance._Elements[i].GetTypeID(), AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);

                EC.ChangeMaterialArmour(i, AppController.instance._Elements[i].GetElementType(), AppController.instance._Elements[i]._Name, AppController.instance._Elements[i].SET);
            }
        }
        EC.EquipWeapon();
    }


}
