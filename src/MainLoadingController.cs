using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Drives the startup sequence through named events: time fetch, then local load and social login,
/// then online data load, then the lobby scene (ProvesChin).
/// </summary>
public class MainLoadingController : MonoBehaviour {
    
    UnityAction successGetTimeListener;
    UnityAction failGetTimeListener;

    UnityAction successLoadDataListener;
    UnityAction failLoadDataListener;

    UnityAction successLoginListener;
    UnityAction failLoginListener;

    /// <summary>
    /// Delegates are built once so the same instances can be removed in OnDisable; a fresh delegate
    /// there would not match the registered one.
    /// </summary>
    void Awake()
    {
        successGetTimeListener = new UnityAction (SuccessGetTime);
        failGetTimeListener = new UnityAction(FailGetTime);

        successLoadDataListener = new UnityAction(SuccessLoadData);
        failLoadDataListener = new UnityAction(FailLoadData);

        successLoginListener = new UnityAction(SucccesLogin);
        failLoginListener = new UnityAction(FailLogin);
    }

    void OnEnable()
    {
        EventManager.StartListening("SuccessGetTime", successGetTimeListener);
        EventManager.StartListening("FailGetTime", failGetTimeListener);

        EventManager.StartListening("SuccessLoadData", successLoadDataListener);
        EventManager.StartListening("FailLoadData", failLoadDataListener);

        EventManager.StartListening("SuccessLogin", successLoginListener);
        EventManager.StartListening("FailLogin", failLoginListener);
    }

    /// <summary>
    /// Every StartListening in OnEnable has a matching StopListening here, so a disabled loader
    /// never reacts to late events.
    /// </summary>
    void OnDisable()
    {
        EventManager.StopListening("SuccessGetTime", successGetTimeListener);
        EventManager.StopListening("FailGetTime", failGetTimeListener);

        EventManager.StopListening("SuccessLoadData", successLoadDataListener);
        EventManager.StopListening("FailLoadData", failLoadDataListener);

        EventManager.StopListening("SuccessLogin", successLoginListener);
        EventManager.StopListening("FailLogin", failLoginListener);
    }

	// Use this for initialization
	void Start () {
	
    }
	
    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// The offline save is loaded and copied into AppController before login, so play can continue
    /// with local data if login fails.
    /// </summary>
    void SuccessGetTime()
    {
        Debug.Log("SuccessGetTime");
        SaveOfflineController.instance.Load();
        AppController.instance.saveData = SaveOfflineController.instance.saveData;
        AppController.instance.LoginSocial();
    }

    void FailGetTime()
    {
        Debug.Log("FailGetTime: Hay que poner popup de que falla internet");
    }

    /// <summary>
    /// Both outcomes of the data load enter the lobby scene; only success sets bFirstLoad.
    /// </summary>
    void SuccessLoadData()
    {
        Debug.Log("SuccessLoadData");
        AppController.instance.bFirstLoad = true;
        SceneManager.LoadScene("ProvesChin");
    }

    void FailLoadData()
    {
        Debug.Log("FailLoadData");
        SceneManager.LoadScene("ProvesChin");
    }

    /// <summary>
    /// Only a successful login requests the online data, which in turn raises SuccessLoadData or
    /// FailLoadData.
    /// </summary>
    void SucccesLogin()
    {
        Debug.Log("SucccesLogin");
        AppController.instance.gpsController.LoadData();
    }

    /// <summary>
    /// A failed login goes on to the lobby scene with the offline save loaded in SuccessGetTime.
    /// </summary>
    void FailLogin()
    {
        Debug.Log("FailLogin, hay que poner popup de avisar q los datos no se guardaran en online y podria perder al cambiar de mobile");
        SceneManager.LoadScene("ProvesChin");
    }
}
