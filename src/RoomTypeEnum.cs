/// <summary>
/// Room kinds; GenerateRoomType draws them by value 0..3.
/// </summary>
public enum RoomTypeEnum
{
    START_ROOM,
    ENEMY_ROOM,
    ITEM_ROOM,
    BOSS_ROOM
}
