/*
 * Switches the lobby between the map, tavern and dungeon-entry screens by toggling their
 * GameObjects, and loads the store or dojo scenes. The chosen dungeon id is stored by
 * GotoEnterDungeon and later passed to the loading screen by GOTODUNGEONDEBUG.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasLobbyController : MonoBehaviour
{
    public GameObject EnterDungeon, TavernScreen, TavernCanvasScreen,MapScreen, DemoLoadingScreen, NewObjectIcon;
    public TutorialController TC;
    public TavernScreen TS;
    public EnterDungeonScreen EDS;
    /// <summary>
    /// Stays -1 until GotoEnterDungeon stores a choice. GOTODUNGEONDEBUG passes whatever value is
    /// here.
    /// </summary>
    public int CurrentIdDungeon = -1;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GotoEnterDungeon(int idDungeon)
    {
        CurrentIdDungeon = idDungeon;
        EnterDungeon.SetActive(true);
        EDS.ShowInfo(idDungeon);
        // Tavern elements are cleared before the tavern screens are hidden; GoMapScreen does the
        // same.
        TS.EC.ClearAllElements();
        TavernScreen.SetActive(false);
        TavernCanvasScreen.SetActive(false);
    }

    public void GotoTavernScreen()
    {
        EnterDungeon.SetActive(false);
        MapScreen.SetActive(false);
        TavernScreen.SetActive(true);
        TavernCanvasScreen.SetActive(true);
        TS.Equipment();
        TC.CheckEquipmentTutorial();
        MapScreen.SetActive(false);
    }

    public void GoMapScreen()
    {
        // The inventory is saved first, then the new-item icon is refreshed from AppController's
        // inventory state.
        Database.instance.SaveAllInventory();
        CheckHasNewItems();
        EDS.CloseScreen();
        EnterDungeon.SetActive(false);
        TS.EC.ClearAllElements();
        TavernScreen.SetActive(false);
        TavernCanvasScreen.SetActive(false);
        MapScreen.SetActive(true);
    }

    public void GOTODUNGEONDEBUG()
    {
        EnterDungeon.SetActive(false);
        DemoLoadingScreen.GetComponent<DemoLoading>().LoadDungeon(CurrentIdDungeon);
    }

    public void CheckHasNewItems()
    {
        NewObjectIcon.SetActive(AppController.instance.HasInventoryNewObjects());
    }

    public void GoToStore()
    {
        // Advances the tutorial state only when it is MapGoStore. Any other state is left
        // unchanged before the store scene loads.
        if (AppController.instance.GS == GameState.MapGoStore)
        {
            AppController.instance.GS = GameState.TutorialStore;
        }
        DemoLoadingScreen.SetActive(true);
        SceneManager.LoadScene("DemoStore");
    }

    public void GoToDojo()
    {
        TC.CheckPopUpEnterDungeon();
        DemoLoadingScreen.SetActive(true);
        SceneManager.LoadScene("Dojo");
    }
}
