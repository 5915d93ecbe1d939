/// <summary>
/// Minimap camera state (DungeonCamera).
/// </summary>
public enum DungeonCamStateEnum
{
    STOP,
    MOVING
}
