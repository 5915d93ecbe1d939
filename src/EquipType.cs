/// <summary>
/// Equipment slots by item type ID. The canonical names come first so ToString() always gives
/// them; Chest, Head, Feet and Arms are the tavern's aliases of the same slots.
/// </summary>
public enum EquipType
{
    Breastplate = 0,
    Helmet = 1,
    Trousers = 2,
    Legs = 3,
    Forearm = 4,
    Weapon = 5,

    Chest = 0,
    Head = 1,
    Feet = 2,
    Arms = 4
}
