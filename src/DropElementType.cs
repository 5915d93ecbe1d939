/// <summary>
/// What an enemy or chest drops (ChestController.DropElements).
/// </summary>
public enum DropElementType
{
    COINS_AND_POTION,
    COINS_AND_EQUIPMENT,
    EQUIPMENT
}
