/*
 * Lets the player assign potions to slots before entering a dungeon, and shows that dungeon's
 * details. Start and CheckSlots draw each filled slot of the active inventory kept by
 * AppController. A slot button opens a popup and remembers the slot. A potion button then puts an
 * unslotted potion of that name from InventoryPotions into the slot, redraws the slots, closes the
 * popup, refreshes the counts and saves through Database. The count beside each potion type is the
 * number not yet placed in a slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class EnterDungeonScreen : MonoBehaviour 
{

    public Image[] ImageSlots;
    int TotalDEF =0;
    int TotalVITExtra =0;
    int WeaponDMG =0;
    public GameObject PopUp;
    public GameObject ButtonTavern;
    public Text DungeonTitle;
    public Text DungeonDescription;
    public Text DungeonDuration;
    public Text DungeonLVL;    
    bool Equipped;
    int PotionPos;
    int IDObjectAnt;
    bool PopUpActive = false;
    /// <summary>
    /// Marks which slot indices hold a potion, indexed by an item's _position, so positions must be
    /// 0 to 3.
    /// </summary>
    bool[] SlotsUsed = new bool[4];
    public Text LittlePotionText;
    public Text MediumPotionText;
    public Text HighPotionText;
    public Image LittlePotionImage; 
    public Image MediumPotionImage; 
    public Image HighPotionImage;

    void Start()
    {
        // Any state other than Normal hides the tavern button, and the slots are drawn in every
        // state.
        if(AppController.instance.GS != GameState.Normal)
        {
            ButtonTavern.SetActive(false);
        }
        CheckSlots();
    }

    void Update()
    {      
    }

    public void ShowInfo(int idDungeon)
    {
        DungeonListRowModel result = Database.instance.GetDungeonListInfo(idDungeon);
        // When the database returns null, the text fields keep their previous values, but the
        // potion counts are still refreshed.
        if (result != null)
        {
            DungeonTitle.text = result.name;
            DungeonDescription.text = result.description;
            DungeonLVL.text = result.level.ToString();
            DungeonDuration.text = result.duration;
        }

        UpdatePotionText();
    }

    void CheckSlots()
    {
        // Each non-null active entry puts its icon at the ImageSlots index given by its own
        // _position, not by i. The sprite is loaded by potion name from the Icons/Potions
        // resources folder. Slots whose entry is null are left as they were.
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if (AppController.instance.GetInventoryActive()[i] != null)
            {
                int pos = AppController.instance.GetInventoryActive()[i]._position;
                Debug.Log("ImageSlots[position]: " + pos + "// Icons / Potions / " + AppController.instance.GetInventoryActive()[i]._Name);
                ImageSlots[pos].sprite = Resources.Load<Sprite>("Icons/Potions/" + AppController.instance.GetInventoryActive()[i]._Name);
                SlotsUsed[pos] = true;
            }
        }
    }

    public void PressButtonInventory(int position)
    {
        // The popup is activated only if it is not already open, so clicking another slot while it
        // is open just retargets PotionPos.
        if (!PopUpActive)
        {
            PopUp.SetActive(true);
            PopUpActive = true;
        }
        PotionPos = position;
        Equipped = CheckisEquipped(position);
        // Stays -1 when no active entry sits at this position; otherwise it ends as the IDObject
        // of the last matching entry.
        IDObjectAnt = -1;

        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if (AppController.instance.GetInventoryActive()[i] != null)
            {
                if (AppController.instance.GetInventoryActive()[i]._position == position)
                {
                    IDObjectAnt = AppController.instance.GetInventoryActive()[i].IDObject;
                }
            }
        }            
    }

    /// <summary>
    /// True only when an active entry at this position also has _Equipped set, so an empty slot
    /// gives false.
    /// </summary>
    bool CheckisEquipped(int position)
    {
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if (AppController.instance.GetInventoryActive()[i] != null && AppController.instance.GetInventoryActive()[i]._position == position && AppController.instance.GetInventoryActive()[i]._Equipped)
            {
                return true;
            }
        }
        return false;
    }

    public void PressButtonPotion(string potionType)
    {
        // The slot is changed first so that CheckSlots and UpdatePotionText read the new state,
        // and saving comes last.
        EquippedPotion(potionType);
        CheckSlots();
        ClosePopUp();
        UpdatePotionText();
        Database.instance.SaveUsableItem();
    }

    void ClosePopUp()
    {
        PopUp.SetActive(false);
        PopUpActive = false;
    }

    void EquippedPotion(string potionType)
    {
        for (int i = 0; i < AppController.instance.InventoryPotions.Count; i++)
        {
            // Only potions of the chosen name that are not already equipped qualify. Before one
            // takes the slot, the slot's current occupant is marked unequipped and reset to
            // position 0. The new potion then gets PotionPos and is stored in the active array.
            if (AppController.instance.InventoryPotions[i]._Name == potionType && AppController.instance.InventoryPotions[i]._Equipped == false)
            {

                if (AppController.instance.GetInventoryActive()[PotionPos] != null)
                {
                    AppController.instance.GetInventoryActive()[PotionPos]._Equipped = false;
                    AppController.instance.GetInventoryActive()[PotionPos]._position = 0;
                }
                AppController.instance.InventoryPotions[i]._Equipped = true;
                AppController.instance.InventoryPotions[i]._position = PotionPos;
                AppController.instance.GetInventoryActive()[PotionPos] = AppController.instance.InventoryPotions[i];
            }
        }
    }

    /// <summary>
    /// Does the same as ClosePopUp, but can be called from outside.
    /// </summary>
    public void CloseScreen()
    {
        PopUp.SetActive(false);
        PopUpActive = false;
    }

    void UpdatePotionText()
    {
        int littleP = 0;
        int mediumP = 0;
        int highP = 0;

        // Counts every owned potion per name, then the second loop subtracts those sitting in
        // active slots. Example: three Potion entries with one slotted gives 3 - 1 = 2, shown as
        // x2.
        for (int i = 0; i < AppController.instance.InventoryPotions.Count; i++)
        {
            EquipableObject potion = AppController.instance.InventoryPotions[i];
            if (potion._Name.Equals("Potion"))
            {
                littleP++;
            }
            else if (potion._Name.Equals("UltraPotion"))
            {
                mediumP++;
            }
            else if (potion._Name.Equals("HiperPotion"))
            {
                highP++;
            }
        }

        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if (AppController.instance.GetInventoryActive()[i] != null)
            {
                switch (AppController.instance.GetInventoryActive()[i]._Name)
                {
                    case "Potion":
                        littleP -= 1;
                        break;
                    case "UltraPotion":
                        mediumP -= 1;
                        break;
                    case "HiperPotion":
                        highP -= 1;
                        break;
                }
            }
        }

        LittlePotionText.text = "x" + littleP;
        MediumPotionText.text = "x" + mediumP;
        HighPotionText.text = "x" + highP;

        // A type with none left is drawn at 40% opacity; otherwise full opacity is restored.
        if (littleP <= 0)
        {
            LittlePotionImage.color = new Color(1f, 1f, 1f, 0.4f);
        }
        else
        {
            LittlePotionImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }

        if (mediumP <= 0)
        {
            MediumPotionImage.color = new Color(1f, 1f, 1f, 0.4f);
        }
        else
        {
            MediumPotionImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }

        if (highP <= 0)
        {
            HighPotionImage.color = new Color(1f, 1f, 1f, 0.4f);
        }
        else
        {
            HighPotionImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
