/*
 * One map marker: a click is forwarded only when idDungeon is positive, and SetLevel writes the
 * level into a Text on child 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapMarker : MonoBehaviour {

    public MapDungeonListController mapDungeonListController;
    public int idDungeon = -1;

    public void OnClickMarker()
    {
        if (idDungeon > 0)
        {
            mapDungeonListController.ShowEnterDungeon(idDungeon);
        }
    }

    public void SetLevel(int level)
    {
        this.transform.GetChild(0).GetComponent<Text>().text = "" + level;
    }
}
