/*
 * Handles a click on one item button in the tavern. It finds the item's inventory position from
 * its ID, clears the item's new flag and the badge shown for it, saves the whole inventory, and
 * then asks the tavern screen to show that item.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTavernScreen : MonoBehaviour, IPointerClickHandler
{

    public int IDObject;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData p)
    {
        ShowStats();
    }

    public void ShowStats()
    {

        int IndexObject = AppController.instance.getPositionByID(IDObject);
        AppController.instance._Inventory[IndexObject].IsNew = false;
        // The fourth child is the marker hidden together with IsNew, so the flag and the badge
        // stay in step.
        transform.GetChild(3).gameObject.SetActive(false);
        GameObject TavernCanvas = GameObject.FindGameObjectWithTag("TavernCanvas");
        Database.instance.SaveAllInventory();
        TavernCanvas.GetComponent<TavernScreen>().ShowElement(IndexObject,gameObject);

    }


    void OnMouseOver()
    {
        Debug.Log("Mouse is over GameObject.");
    }

    void OnMouseExit()
    {
        Debug.Log("Mouse is no longer on GameObject.");
    }

    public void ActivatePopUpLootScreen()
    {

    }

    public void ActivatePopUpLootStoreScreen()
    {

    }

}
