/*
 * Runs a loading overlay around web-service requests for the dungeon list and for a single
 * dungeon, reacting to named EventManager events. Start subscribes the success and error handlers
 * and then asks for the list. On list success the overlay hides and the map markers are filled in.
 * LoadDungeon shows the overlay again and requests one dungeon, and on success the
 * DungeonSimulator scene loads. Each error records which request failed and shows the popup, so
 * ReConect can repeat that same request.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoLoading : MonoBehaviour {

    public enum ErrorType
    {
        None,
        LoadMap,
        LoadDungeon,
    }

    public MapDungeonListController mapDungeonListController;

    public UnityEngine.Events.UnityAction LoadDungeonListWSListener;
    public UnityEngine.Events.UnityAction LoadDungeonWSListener;

    public UnityEngine.Events.UnityAction LoadDungeonListErrorWSListener;
    public UnityEngine.Events.UnityAction LoadDungeonErrorWSListener;

    public GameObject ErrorPopup;

    /// <summary>
    /// Set by the error handlers and read by ReConect; while it is still None, ReConect matches no
    /// case and does nothing.
    /// </summary>
    private ErrorType LastError = ErrorType.None;

    /// <summary>
    /// Kept so ReConect can resend the request for the same dungeon after a failure.
    /// </summary>
    private int lastIdDungeon;

    // Use this for initialization
    void Start () 
    {
        LoadDungeonListWSListener = new UnityEngine.Events.UnityAction(FinishLoadMap);
        EventManager.StartListening("DungeonListWS", LoadDungeonListWSListener);

        LoadDungeonWSListener = new UnityEngine.Events.UnityAction(FinishLoadDungeon);
        EventManager.StartListening("DungeonWS", LoadDungeonWSListener);

        LoadDungeonListErrorWSListener = new UnityEngine.Events.UnityAction(ErrorLoadMap);
        EventManager.StartListening("DungeonListErrorWS", LoadDungeonListErrorWSListener);

        LoadDungeonErrorWSListener = new UnityEngine.Events.UnityAction(ErrorLoadDungeon);
        EventManager.StartListening("DungeonErrorWS", LoadDungeonErrorWSListener);
        

        // The handlers are subscribed before the request goes out, so they are in place when the
        // list response event arrives.
        WebServiceController.instance.DungeonList(4, "YOUR_API_TOKEN");
    }

    // Update is called once per frame
    void Update () 
    {
	
	}

    public void LoadDungeon(int idDungeon) {

        // Dungeon 5 skips the request and the overlay entirely and loads the Dojo scene directly.
        if (idDungeon != 5)
        {
            // Re-shows the overlay that FinishLoadMap hid.
            this.gameObject.SetActive(true);

            lastIdDungeon = idDungeon;

            // The previous dungeon model is cleared before every request, both here and in
            // ReConect.
            Database.instance.dungeonModel = null;
            WebServiceController.instance.Dungeon(idDungeon, 4, "YOUR_API_TOKEN");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Dojo");
        }
    }

    private void FinishLoadMap()
    {
        ErrorPopup.SetActive(false);
        mapDungeonListController.LoadMapMarkers();
        this.gameObject.SetActive(false);
    }

    private void FinishLoadDungeon()
    {
        ErrorPopup.SetActive(false);
        AnalyticsData.instance.StartTimeInside();
        FireBaseAnalyticsController.instance.InitDungeonEvent();
        UnityEngine.SceneManagement.SceneManager.LoadScene("DungeonSimulator");
    }

    private void ErrorLoadMap()
    {
        LastError = ErrorType.LoadMap;
        ErrorPopup.SetActive(true);
    }
    private void ErrorLoadDungeon()
    {
        LastError = ErrorType.LoadDungeon;
        ErrorPopup.SetActive(true);
    }

    public void ReConect()
    {
        // Only the request that failed last is repeated; the popup stays up until a success
        // handler hides it.
        switch(LastError)
        {
            case ErrorType.LoadDungeon:
                Database.instance.dungeonModel = null;
                WebServiceController.instance.Dungeon(lastIdDungeon, 4, "YOUR_API_TOKEN");
                break;

            case ErrorType.LoadMap:
                WebServiceController.instance.DungeonList(4, "YOUR_API_TOKEN");
                break;
        }
    }
}
