/// <summary>
/// Room sides; the value indexes a room's transformList and the adjacency array.
/// </summary>
public enum RoomTransformEnum
{
    LEFT_TRANS,
    TOP_TRANS,
    RIGHT_TRANS,
    BOTTOM_TRANS
}
