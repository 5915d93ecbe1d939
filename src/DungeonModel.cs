using System.Collections.Generic;

/// <summary>
/// One dungeon as the web service sends it (JsonMapper reads the fields by their JSON keys).
/// </summary>
public class DungeonModel {
    public int id;
    public int level;
    public int min_enemy_room;
    public int max_enemy_room;
    public int min_item_room;
    public int max_item_room;
    public List<FloorModel> floor_list;
}
