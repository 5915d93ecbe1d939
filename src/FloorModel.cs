using System.Collections.Generic;

/// <summary>
/// One floor of a DungeonModel: its enemies, one of them the boss.
/// </summary>
public class FloorModel {
    public List<EnemyModel> enemies;
}
