/*
 * Keeps one persistent set of play counters and a timer, which other code fills during play and
 * reads when it reports events. A copy created later destroys itself in Awake, so the static
 * instance stays the first one. The timer only advances while the flag is set, from
 * StartTimeInside until StopTimeInside.
 */
using UnityEngine;

public class AnalyticsData : MonoBehaviour {

    public static AnalyticsData instance;

#pragma warning disable
    [Header("Shared")]

    public float TimeInside;
    public bool bIsTimeInside;


    [Header("FirstTutorialDojo")]
    public int FastHitsCount;
    public int MediumHitsCount;
    public int StrongHitsCount;
    public int BlocksCount;
    public int SuccessBlocks;
    public int FullCounter;

    [Header("ThirdTutorialFirstDungeon")]
    public int UsedPotions;

    [Header("LevelUp")]
    public float TimeBeetweenPreviousLevel;

    [Header("ExitStore")]
    public int BoughtChest;

    [Header("OpenChest")]
    public int num_common;
    public int num_rare;
    public int num_enchanted;
    public int num_cursed;


    // Use this for initialization

    void Awake()
    {
        // A duplicate that arrives with a reloaded scene is removed, so the counters are never
        // split over two objects.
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

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        UpdateTimeInside();
    }

    void UpdateTimeInside()
    {
        if (bIsTimeInside)
        {
            TimeInside += Time.deltaTime;
        }
    }

    public void StartTimeInside()
    {
        // Starting resets the total to zero, so each measured span counts from its own start.
        TimeInside = 0.0f;
        bIsTimeInside = true;
    }
    public void StopTimeInside()
    {
        bIsTimeInside = false;
    }
}
