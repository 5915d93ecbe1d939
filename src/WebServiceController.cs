using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

/// <summary>
/// Talks to the game's web server; each answer is stored in Database and announced by an
/// EventManager event (the error event on a network or HTTP error).
/// </summary>
public class WebServiceController : MonoBehaviour {

    public static WebServiceController instance;

    // The server's address with a trailing slash, set in the scene.
    public string baseUrl;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    /// <summary>
    /// The server time opens the boot chain; MainLoadingController listens from its OnEnable.
    /// </summary>
    void Start()
    {
        StartCoroutine(Request("time", null, "SuccessGetTime", "FailGetTime"));
    }

    public void DungeonList(int version, string token)
    {
        StartCoroutine(Request("dungeons" + Query(version, token),
            text => Database.instance.dungeonListModel = JsonMapper.ToObject<DungeonListModel>(text),
            "DungeonListWS", "DungeonListErrorWS"));
    }

    public void Dungeon(int id, int version, string token)
    {
        StartCoroutine(Request("dungeons/" + id + Query(version, token),
            text => Database.instance.dungeonModel = JsonMapper.ToObject<DungeonModel>(text),
            "DungeonWS", "DungeonErrorWS"));
    }

    string Query(int version, string token)
    {
        return "?version=" + version + "&token=" + System.Uri.EscapeDataString(token);
    }

    IEnumerator Request(string path, System.Action<string> read, string successEvent, string errorEvent)
    {
        string url = baseUrl + path;
        Debug.Log("web: GET " + url);
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("web: " + path + " failed: " + www.responseCode + " " + www.error);
            EventManager.TriggerEvent(errorEvent);
        }
        else
        {
            Debug.Log("web: " + path + " " + www.responseCode + " " + www.downloadHandler.text.Length + " bytes");
            if (read != null)
            {
                read(www.downloadHandler.text);
            }
            EventManager.TriggerEvent(successEvent);
        }
    }
}
