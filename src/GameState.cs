/// <summary>
/// Game and tutorial state kept by AppController.GS; the tutorial runs roughly in this order.
/// </summary>
public enum GameState
{
    Normal,
    MapDojo,
    TutorialBasic,
    MapGoTavern,
    TutorialEquipWeapon,
    MapGoFirstDungeon,
    TutorialNavigation,
    MapGoStore,
    TutorialStore,
    SecondDungeon,
    MapDojoFullCounter,
    TutorialFullCounter
}
