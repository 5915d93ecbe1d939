/// <summary>
/// Directions of a move between rooms; the value indexes PositionScenario.
/// </summary>
public enum DungeonCamDirEnum
{
    LEFT,
    TOP,
    RIGHT,
    BOTTOM
}
