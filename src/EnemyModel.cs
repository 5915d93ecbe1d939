/// <summary>
/// An enemy of a floor: asset_name is its prefab under Enemies/, id_difficulty 1..3 (Enemy uses it minus 1).
/// </summary>
public class EnemyModel {
    public string asset_name;
    public bool is_boss;
    public int id_difficulty;
}
