using System.Collections.Generic;

/// <summary>
/// The one saved record, held by the offline save and the cloud save alike (LitJson). An empty
/// Inventory means a new game.
/// </summary>
public class SaveData
{
    public List<SaveItem> Inventory = new List<SaveItem>();
    /// <summary>
    /// Potions owned; those Equipped sit on the bar at their Position.
    /// </summary>
    public List<SaveItem> Potions = new List<SaveItem>();
    public int IDObject;
    public int IDPotion;

    public int Level = 1;
    public int CurrentEXP;
    public int TotalEXP;

    public int Money;
    /// <summary>
    /// 1 once the first tutorial is done (PlayerPrefs "Tutorial").
    /// </summary>
    public int Tutorial;
    /// <summary>
    /// The GameState (PlayerPrefs "GameState"); -1 when none was kept.
    /// </summary>
    public int State = -1;
}
