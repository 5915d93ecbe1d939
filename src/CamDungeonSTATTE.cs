/// <summary>
/// Combat camera state while moving to the next room (DungeonCombatController).
/// </summary>
public enum CamDungeonSTATTE
{
    STOP,
    MOVING
}
