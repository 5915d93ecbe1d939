/// <summary>
/// One entry of the dungeon list: what the map marker and the enter screen show.
/// </summary>
public class DungeonListRowModel {
    public int id;
    public string name;
    public string description;
    public int level;
    public string duration;
}
