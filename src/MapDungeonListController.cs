/*
 * Fills the lobby map's markers from the Database dungeon list, matching markers to list entries
 * by position. It then hides or shows markers according to AppController's game state. Marker
 * clicks come back through ShowEnterDungeon to the canvas and tutorial controllers.
 */
using UnityEngine;

public class MapDungeonListController : MonoBehaviour {

    public MapMarker[] mapMarkerList;

    public CanvasLobbyController CLC;
    public TutorialController TC;
	// Use this for initialization
	void Start () {
	
	}

    public void LoadMapMarkers()
    {
        CLC.CheckHasNewItems();

        // A null or empty list skips marker setup and the state filters, leaving markers as they
        // were. The Normal-state block below still runs.
        if (Database.instance.dungeonListModel != null && Database.instance.dungeonListModel.dungeon_list.Count > 0)
        {
            for (int i = 0; i < mapMarkerList.Length; i++)
            {
                // For example, with 3 dungeons and 5 markers, markers 0 to 2 are shown with ids
                // and levels. Markers 3 and 4 are hidden with id -1, which MapMarker ignores on
                // click.
                if (i < Database.instance.dungeonListModel.dungeon_list.Count)
                {
                    mapMarkerList[i].gameObject.SetActive(true);
                    mapMarkerList[i].idDungeon = Database.instance.dungeonListModel.dungeon_list[i].id;
                    mapMarkerList[i].SetLevel(Database.instance.dungeonListModel.dungeon_list[i].level);
                }
                else
                {
                    mapMarkerList[i].gameObject.SetActive(false);
                    mapMarkerList[i].idDungeon = -1;
                }
            }

            // In MapDojo and TutorialFullCounter only dungeon 5 stays visible, because every other
            // marker is hidden.
            if (AppController.instance.GS == GameState.MapDojo || AppController.instance.GS == GameState.TutorialFullCounter)
            {
                for (int i = 0; i < mapMarkerList.Length; i++)
                {
                    if(mapMarkerList[i].idDungeon != 5)
                        HiddenMapMarker(i);
                }
            }
            else if (AppController.instance.GS == GameState.MapGoTavern || AppController.instance.GS == GameState.MapGoStore || AppController.instance.GS == GameState.TutorialStore)
            {
                // These states hide every marker.
                for (int i = 0; i < mapMarkerList.Length; i++)
                {
                    HiddenMapMarker(i);
                }
            }
            else if (AppController.instance.GS == GameState.SecondDungeon)
            {
                // SecondDungeon is consumed here. Because the state is now Normal, the block at
                // the end of this method also runs in the same call and removes any marker with
                // dungeon id 6.
                AppController.instance.GS = GameState.Normal;

                for (int i = 0; i < mapMarkerList.Length; i++)
                {
                    HiddenMapMarker(i);
                }

                ShowMapMarker(1);

            }
            else if (AppController.instance.GS == GameState.MapGoFirstDungeon)
            {
                for (int i = 0; i < mapMarkerList.Length; i++)
                {
                    HiddenMapMarker(i);
                }

                // Only markers whose dungeon id is 6 remain visible.
                ShowMapMarker(6);
            }
        }

        // In the Normal state the dungeon 6 marker is hidden and its id reset to -1, so a later
        // ShowMapMarker(6) finds nothing.
        if (AppController.instance.GS == GameState.Normal)
        {
            for (int i = 0; i < mapMarkerList.Length; i++)
            {
                if (mapMarkerList[i].idDungeon == 6)
                {
                    mapMarkerList[i].gameObject.SetActive(false);
                    mapMarkerList[i].idDungeon = -1;
                }
            }
        }
    }

    public void ShowEnterDungeon(int id)
    {
        CLC.GotoEnterDungeon(id);
        TC.CheckPopUpEnterDungeon();
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Takes an array index and only hides the marker. idDungeon is kept, so ShowMapMarker can
    /// bring the marker back.
    /// </summary>
    public void HiddenMapMarker(int pos)
    {
        mapMarkerList[pos].gameObject.SetActive(false);
    }
    /// <summary>
    /// Takes a dungeon id, not an array index; every marker with that id is shown.
    /// </summary>
    public void ShowMapMarker(int idDungeon)
    {
        for (int i = 0; i < mapMarkerList.Length; i++)
        {
            if (mapMarkerList[i].idDungeon == idDungeon)
            {
                mapMarkerList[i].gameObject.SetActive(true);
            }
        }
    }
}
