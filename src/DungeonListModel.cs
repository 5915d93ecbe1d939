using System.Collections.Generic;

/// <summary>
/// The dungeon list of the web service, in map marker order.
/// </summary>
public class DungeonListModel {
    public List<DungeonListRowModel> dungeon_list;
}
