/*
 * Fills the store header from AppController at Start with the player's level, gold, experience
 * text and experience bar. ActualizeMoney refreshes only the gold, and the store calls it again
 * after each purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DemoStoreCanvasController : MonoBehaviour {
	public static DemoStoreCanvasController instance;

	public DemoStoreController demoStoreController;
	[Header("TextHeader")]
	public Text LevelPlayer;
	public Text Gold;
	public Text PlayerExp;

	[Header("EXP")]
	public Image PlayerEXPBar;
    public GameObject Close;

    /// <summary>
    /// Only the first instance registers itself; a duplicate removes just this component, not its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

	// Use this for initialization
	void Start () {
		InitElements ();
	}
	
	void FixedUpdate () {
		
	}

	void InitElements(){
		LevelPlayer.text = AppController.instance.PlayerStats._LVL.ToString ();
		ActualizeMoney ();
		PlayerExp.text = AppController.instance.PlayerStats._CURREXPLEVEL + "/" + AppController.instance.PlayerStats._EXPNEXTLEVEL;
		// The float casts avoid integer division, which would give 0 until the bar is full; for
		// example, 50 of 200 exp fills a quarter of the bar.
		PlayerEXPBar.fillAmount = (float)AppController.instance.PlayerStats._CURREXPLEVEL / (float)AppController.instance.PlayerStats.CalculateNextLevelExp (AppController.instance.PlayerStats._LVL);
	}

	public void GoToLobbyScene(){
		SceneManager.LoadScene ("ProvesChin");
	}
   
	public void ActualizeMoney(){
		Gold.text = AppController.instance._MoneyTotal.ToString ();
	}
}
