/*
 * Manages the four quick-use potion slots. Awake keeps one static instance, and Start restores
 * slot icons from the saved active inventory. AddObject places a new potion in the first free slot
 * and records it in AppController's potion list. ExecuteAbility applies the potion at a slot to
 * the player and clears that slot. Used and InventoryImage are parallel four-entry arrays indexed
 * by slot position.
 */
using UnityEngine;
using UnityEngine.UI;


public class ObjectManager : MonoBehaviour {
    public static ObjectManager instance;
    public GameObject[] InventoryImage = new GameObject[4];
    public bool[] Used = new bool[4];
    void Awake () {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second manager removes only this component; its GameObject stays in the scene.
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start () {
        CheckUsedInventory();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public bool IsInventoryFull()
    {
        // The inventory counts as full when the active inventory array has no null entry.
        if (System.Array.IndexOf(AppController.instance.GetInventoryActive(), null) < 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AddObject(EquipableObject objecte)
    {

        objecte._function = "CureObject";


        bool add = false;
        // Only the first free slot is taken, because add stops later iterations from claiming
        // more. If every slot is used, the potion is neither slotted nor marked equipped, but it
        // is still added to InventoryPotions below.
        for (int i = 0; i < Used.Length; i++)
        {
            if (add == false && Used[i] == false)
            {
                objecte._position = i;
                InventoryImage[i].SetActive(true);
                InventoryImage[objecte._position].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Potions/" + objecte._Name);
                add = true;
                Used[i] = true;
                objecte._Equipped = true;
                AppController.instance.AddInventoryActive(objecte);
            }
        }
        AppController.instance.InventoryPotions.Add(objecte);
    }


    public void ExecuteAbility(int pos)
    {
        // Potion use is counted for analytics only in these two game states.
        if(AppController.instance.GS == GameState.TutorialNavigation || AppController.instance.GS == GameState.MapGoStore)
        {
            AnalyticsData.instance.UsedPotions++;
        }

        if (CombatGameController.instance.CanUseObject())
        {
            // id stays -1 if no active entry sits at pos; the slot is still cleared below.
            int id = -1;
            for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
            {
                if (AppController.instance.GetInventoryActive()[i] != null)
                {

                    if (AppController.instance.GetInventoryActive()[i]._position == pos)
                    {
                        id = AppController.instance.GetInventoryActive()[i].IDObject;
                        CombatGameController.instance._player.GetComponent<Character>().executeAbility(AppController.instance.GetInventoryActive()[i]._function, AppController.instance.GetInventoryActive()[i].PW) ;
                        AppController.instance.RemoveInventoryActive(i); 
                    }
                }
            }
            for (int i = 0; i < AppController.instance.InventoryPotions.Count; i++)
            {
                if (AppController.instance.InventoryPotions[i].IDObject == id)
                {
                    AppController.instance.InventoryPotions.RemoveAt(i);
                }
            }

            Used[pos] = false;
            InventoryImage[pos].SetActive(false);
        }
    }

    void CheckUsedInventory()
    {
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if (AppController.instance.GetInventoryActive()[i] != null)
            {
                // Each saved entry's _position picks the slot to mark as used and show with its
                // potion icon.
                Used[AppController.instance.GetInventoryActive()[i]._position] = true;
                InventoryImage[AppController.instance.GetInventoryActive()[i]._position].SetActive(true);
                InventoryImage[AppController.instance.GetInventoryActive()[i]._position].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Potions/" + AppController.instance.GetInventoryActive()[i]._Name);
            }
        }
    }

    public bool GetIsnotEmpty()
    {
        // Counts every stored potion, including those that found no free slot.
        if (AppController.instance.InventoryPotions.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
