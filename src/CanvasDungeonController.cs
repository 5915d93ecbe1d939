/*
 * Drives the dungeon screens: the stay-or-leave prompt with its countdown after a floor, the
 * end-of-run loot screen with its paged item grid and animated experience bar, and the pause menu.
 * ActiveLoot is the entry point for the end screen. It reads the dungeon state from
 * CombatGameController to choose the title, the crosses, the reward image and how experience is
 * shown. FixedUpdate drives both the bar animation and the countdown, gated by StopUpdateBar and
 * ActiveCD. Stay, Leave and Escape hand control back to CombatGameController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

/// <summary>
/// Create a horizontal scroll snap from code
/// </summary>
public class CanvasDungeonController : MonoBehaviour {
#pragma warning disable

    public GameObject Stay_Leave;
    public GameObject Combat;
    public GameObject Header;
    public GameObject NPCDialog;
    public GameObject YouDied;
    public GameObject Reward;
    public GameObject Inventory;
    public Text _TextCountdown;
    public Text _LVLStay;
    public Text _LVLLoot;

    [Header("Stay")]

    public Button GoHomeButton;
    public GameObject CounterStay;


    /// <summary>
    /// Set together with inStay by ActiveAskFinalFloor; while it is true, FixedUpdate counts
    /// timeLeft down and shows it.
    /// </summary>
    private bool ActiveCD;
    /// <summary>
    /// True only while the stay-or-leave prompt is up; ActiveLoot clears it, so an expiring
    /// countdown no longer disables the home button.
    /// </summary>
    private bool inStay;


    [Header("LootObjects")]
    public Sprite LootDiedImage;
    public Sprite LootFleeImage;
    public Text TextTitle;
    public GameObject TitleGoHome;
    public GameObject TitleDungeonClear;
    public Text Gold;
    public GameObject CrossBonus;
    public GameObject CrossGold;
    
    [Header("XP")]
    private int LVLActual;
    private int LVLObjective;
    /// <summary>
    /// CURREXP is the experience already inside the current level before the run's gain; EXP is the
    /// gain still to animate.
    /// </summary>
    private int CURREXP;
    private int EXP;

    private int ACTEXP;
    /// <summary>
    /// Speed is how much experience per second the bar fills; EXPCounter is the part of the gain
    /// animated so far within the current level.
    /// </summary>
    private float Speed;
    private float EXPCounter;

    /// <summary>
    /// Experience that finishes level LVLActual; it is recomputed after each level up.
    /// </summary>
    private int EXPNextLVL;
    public Image _ExpBarFinishOld;
    public Image _ExpBarFinishNew;
    public Text LVLFinish;
    public GameObject ButtonContinue;

    public Transform PosCanvasPSLvlUP;

    public Text EXPUPText;



    [Header("LootScreen")]
    public GameObject ElementButton;
    public GameObject ElementButtonPotion;
    public GameObject Page;
    public List<GameObject> ListPages;
    public GameObject Content; // the object that will contain the pages (needs a horizontal layout group)
    public GameObject HSSContent; // the object that will contain the HSS (needs a rect mask 2d)
    public HorizontalScrollSnap HSS; // The script that enables you to scroll and snap


    [Header("Coin & Bag")]
    public Transform CoinPosition;
    public Transform BagPosition;
    public GameObject PopUpLoot;
    /// <summary>
    /// Seconds left on the stay prompt, counted down in FixedUpdate.
    /// </summary>
    private float timeLeft = 30f;

    /// <summary>
    /// The whole gain is spread over about this many seconds, whatever its size, because Speed is
    /// derived from it.
    /// </summary>
    private int Seconds = 4;
    /// <summary>
    /// Starts true, so the bar stays idle until SetBarExp has loaded its values.
    /// </summary>
    private bool StopUpdateBar = true;

    [Header("Pause")]
    public GameObject PauseGameObject;

    //number of elements to create
    private int numberElements = 8;

    // Use this for initialization
    void Start () {
        
    }


    // Update is called once per frame
    void Update () {

    }
    /// <summary>
    /// initializes the pages
    /// </summary>
    void InitPages()
    {
        // Eight elements per page, as InitButtons fills them: 9 elements need Ceil(9/8f) = 2 pages;
        // an empty drop list creates none.
        int pages = (int)Mathf.Ceil(numberElements / 8f); //calculates how many pages you need

        for (int i = 0; i < pages; i++)
        {
            GameObject page = Instantiate(Page); //create a new page
            page.transform.parent = Content.transform; // add the page object as a child to the content
            // Reparenting keeps the world transform and adjusts the local scale, so the scale is
            // reset to one to keep the page at its prefab size.
            page.transform.localScale = new Vector3(1, 1, 1);
            ListPages.Add(page);
        }
        HSSContent.SetActive(true);
        // Scrolling starts only after every page has been added, so the snap begins with the full
        // set.
        HSS.StartScroll();
    }
    /// <summary>
    /// Creates one button per dropped element, one every 0.1 s, and needs InitPages to have built
    /// the pages first. Element i goes to slot i % 8 of page i / 8, so element 10 lands in slot 2
    /// of page 1.
    /// </summary>
    IEnumerator InitButtons()
    {
        for (int i = 0; i < numberElements; i++)
        {
            int pageIndex = (int)Mathf.Floor(i/8);

           
                GameObject ButtonTemp = Instantiate(ElementButton); // create the button
                ButtonTemp.transform.parent = ListPages[pageIndex].transform.GetChild(i % 8); //Add the button as a child of the content
                // The button is placed exactly on its slot's position as well as parented to it.
                ButtonTemp.transform.position = ListPages[pageIndex].transform.GetChild(i % 8).position;
                ButtonTemp.transform.localScale = new Vector3(1, 1, 1);


                string type = AppController.instance._DropedElements[i].GetElementType();
                string name = AppController.instance._DropedElements[i]._Name;
                // The icon path is built from the element's type, set and name; the button
                // background is chosen by rarity.
                ButtonTemp.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + type + "/Set" + AppController.instance._DropedElements[i].SET+"/" + name);
                ButtonTemp.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._DropedElements[i]._Rarity);
            // For a death or a flee, each button's second child is switched on, matching the
            // crossed-out gold and bonus set in ChangeScreenDungeonState.
            if (CombatGameController.instance._DungeonState == DungeonState.Dead || CombatGameController.instance._DungeonState == DungeonState.Leave)
            {
                ButtonTemp.transform.GetChild(1).gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(.1f);
        }

    }


    public void ActiveLoot()
    {
        Gold.text = DungeonCombatController.instance._Money.ToString();
        inStay = false;
        Reward.SetActive(true);
        Header.SetActive(false);
        Combat.SetActive(false);
        Inventory.SetActive(false);
        // The drop count must be set before InitPages and InitButtons, which size the pages and
        // loop on it.
        numberElements = AppController.instance._DropedElements.Count;

            InitPages();
            StartCoroutine(InitButtons());


        // SetBarExp and CoolDownLVLUP write into LVLFinish, so it is pointed at the loot screen's
        // level text before ChangeScreenDungeonState runs them.
        LVLFinish = _LVLLoot;

        ChangeScreenDungeonState();
    }

    void ChangeScreenDungeonState()
    {
        // Each state picks its title, crosses and bar mode. Only Leave skips the experience gain,
        // only Winner calls CheckLootReward, and any other state leaves the screen unchanged.
        switch (CombatGameController.instance._DungeonState)
        {
            case DungeonState.Dead:
                ChangeTitleText("Defeated");
                CrossGold.SetActive(true);
                CrossBonus.SetActive(true);
                SetBarExp();
                ChangeImageLoot("Dead");
                break;
            case DungeonState.GoHome:
                TitleGoHome.SetActive(true);
                CrossBonus.SetActive(true);
                SetBarExp();
                break;
            case DungeonState.Leave:
                ChangeTitleText("You ran away");
                CrossGold.SetActive(true);
                CrossBonus.SetActive(true);
                SetBarExpNoLEVEL();
                ChangeImageLoot("Flee");
                break;
            case DungeonState.Winner:
                TitleDungeonClear.SetActive(true);
                SetBarExp();
                CheckLootReward();
                ChangeImageLoot("Winner");
                break;
        }
    }

    void ChangeTitleText(string text)
    {
        TextTitle.text = text;
        if(text == "Defeated")
        {
            // Only the Defeated title gets this size; other titles keep the current one.
            TextTitle.fontSize = 180;
        }
    }

    void ChangeImageLoot(string name)
    {

        if (name == "Dead")
        {
            // The Reward's second child holds the large reward image; for Winner, its own first
            // child shows the item icon over the rarity frame.
            Reward.transform.GetChild(1).GetComponent<Image>().sprite = LootDiedImage;
            Reward.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(2, 2, 2);
        }
        else if (name == "Flee")
        {
            Reward.transform.GetChild(1).GetComponent<Image>().sprite = LootFleeImage;
            Reward.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        else if(name == "Winner")
        {
            Reward.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance.RewardDungeon._Rarity);
            Reward.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
            Reward.transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/"+ AppController.instance.RewardDungeon.GetElementType()+"/Set"+ AppController.instance.RewardDungeon.SET+"/"+AppController.instance.RewardDungeon._Name);
        }
    }

    void CheckLootReward()
    {
        // The dungeon id picks the reward routine; ids with no case, such as 4 and 5, grant
        // nothing here.
        switch (Database.instance.dungeonModel.id)
        {
            case 1:
                AppController.instance.AddLevel1Dungeon();
                break;
            case 2:
                AppController.instance.AddLevel5Dungeon();
                break;
            case 3:
                AppController.instance.AddLevel10Dungeon();
                break;
            case 6:
                AppController.instance.AddLevelTutorialDungeon();
                break;
            case 7:
                AppController.instance.AddLevel3Dungeon();
                break;
            case 8:
                AppController.instance.AddLevel7Dungeon();
                break;
            default:
                break;
        }
    }

    void FixedUpdate()
    {
        // This runs on the physics step, so UpdateExperienceBar advances with fixedDeltaTime to
        // match.
        if (!StopUpdateBar)
        {
            UpdateExperienceBar();
        }
        if (ActiveCD)
        {
            timeLeft -= Time.deltaTime;
            _TextCountdown.text = Mathf.Round(timeLeft).ToString();
            if (timeLeft < 0&&inStay)
            {
                // ActiveCD is cleared before TimeOut, so the timeout fires once.
                ActiveCD = false;
                TimeOut();
            }
        }
    }

    void TimeOut()
    {
        // After the countdown runs out, going home can no longer be chosen from the prompt.
        GoHomeButton.interactable = false;
            GoHomeButton.transform.GetChild(0).GetComponent<Text>().color = Color.grey;
        CounterStay.SetActive(false);
    }

    public void AskFinalFloor()
    {
        // The prompt appears three seconds after this call.
        Invoke("ActiveAskFinalFloor", 3f);
        
    }

    void ActiveAskFinalFloor()
    {
        inStay = true;
        ActiveCD = true;
        NPCDialog.SetActive(false);
        Header.SetActive(true);
        Combat.SetActive(false);
        Stay_Leave.SetActive(true);
        // The floor is shown one-based: _Floor 0 in a five-floor dungeon reads "FLOOR 1/5
        // COMPLETED".
        _LVLStay.text = "FLOOR "+(AppController.instance._DInf._Floor + 1)+"/"+Database.instance.dungeonModel.floor_list.Count+" COMPLETED";
    }

    public void Stay()
    {
        StartCoroutine(CooldownStay());
        
    }
    IEnumerator CooldownStay()
    {
        // Both choices wait a quarter second in a coroutine before handing control to
        // CombatGameController.
        yield return new WaitForSeconds(0.25f);
        CombatGameController.instance.NextDungeon();
    }

    public void Leave()
    {
        StartCoroutine(CooldownLeave());
    }
    IEnumerator CooldownLeave()
    {
        yield return new WaitForSeconds(0.25f);
        CombatGameController.instance.SetStateDungeon((int)DungeonState.GoHome);
    }
    /// <summary>
    /// Fills the bar level by level. Example: CURREXP 80, EXPNextLVL 100, EXP 50 and Seconds 4 give
    /// Speed 12.5. The counter stops at 20, the fill reaches 1 and a level up follows. EXP becomes
    /// 30, the counter and CURREXP reset, and filling resumes until the counter reaches 30 at the
    /// target level.
    /// </summary>
    void UpdateExperienceBar()
    {
        EXPCounter += Time.fixedDeltaTime * Speed;
        // The counter never passes the remaining gain or the experience left in this level, so a
        // large step cannot skip a level up.
        if(EXPCounter > EXP)
        {
            EXPCounter = EXP;
        }else if(EXPCounter > EXPNextLVL - CURREXP)
        {
            EXPCounter = EXPNextLVL - CURREXP;
        }
        _ExpBarFinishNew.fillAmount = (EXPCounter + CURREXP) / EXPNextLVL;
        if ((EXPCounter + CURREXP) >= EXPNextLVL )
        {
            _ExpBarFinishOld.fillAmount = 0;
            _ExpBarFinishNew.fillAmount = 0;
            EXP -= (EXPNextLVL - CURREXP);
            EXPCounter = 0;
            CURREXP = 0;
            LVLActual++;
            // Level 10 is the cap: the bar stops and Continue is shown even if gain remains.
            if (LVLActual>=10)
            {
                LVLActual = 10;
                ButtonContinue.SetActive(true);
                StopUpdateBar = true;
            }
            // The level text changes half a second after the bar empties, while the particles
            // play.
            Invoke("CoolDownLVLUP", .5f);
            // The requirement is recomputed for the new level after CURREXP is reset, so the next
            // fill starts from empty.
            EXPNextLVL = CombatGameController.instance._player.GetComponent<Character>().Stats.CalculateNextLevelExp(LVLActual);
            OverlayParticles.ShowParticles("LevelUP", PosCanvasPSLvlUP.position);
        }
        // The animation ends only when the gain is used up and the shown level has reached
        // LVLObjective.
        if(EXPCounter >= EXP && LVLActual==LVLObjective)
        {
            ButtonContinue.SetActive(true);
            StopUpdateBar = true;
        }
    }

    void CoolDownLVLUP()
    {
        LVLFinish.text = LVLActual.ToString();
    }

    /// <summary>
    /// Reads the level before and after CheckUPLevel(EXP), so the bar animates from the old level
    /// to whatever level Stats holds afterwards; the reads must stay in this order.
    /// </summary>
    void SetBarExp()
    {
        EXP = CombatGameController.instance._player.GetComponent<Character>().Stats.EXPTOUP;
        LVLActual = CombatGameController.instance._player.GetComponent<Character>().Stats._LVL;
        LVLFinish.text = LVLActual.ToString();
        CURREXP = CombatGameController.instance._player.GetComponent<Character>().Stats._CURREXPLEVEL;
        CombatGameController.instance._player.GetComponent<Character>().Stats.CheckUPLevel(EXP);
        LVLObjective = CombatGameController.instance._player.GetComponent<Character>().Stats._LVL;
        // The requirement is taken for the starting level, not the target level.
        EXPNextLVL = CombatGameController.instance._player.GetComponent<Character>().Stats.CalculateNextLevelExp(LVLActual);
        _ExpBarFinishNew.fillAmount = (float)CURREXP / EXPNextLVL;
        _ExpBarFinishOld.fillAmount = (float)CURREXP / EXPNextLVL;
        // 200 XP over 4 seconds gives 50 XP per second; 2 XP gives 0.5.
        Speed =(float)EXP/ Seconds;
        // With no gain, or at level 10 already, nothing is animated and Continue shows at once.
        if (EXP > 0&& LVLActual<10)
        {
            StopUpdateBar = false;
        }
        else
        {
            ButtonContinue.SetActive(true);
        }
        EXPUPText.text = "+ " + EXP.ToString() + " EXP";
    }
    /// <summary>
    /// Used for a flee: the bar shows the current progress without any gain, and Continue shows at
    /// once.
    /// </summary>
    void SetBarExpNoLEVEL()
    {
        LVLActual = CombatGameController.instance._player.GetComponent<Character>().Stats._LVL;
        LVLFinish.text = LVLActual.ToString();
        CURREXP = CombatGameController.instance._player.GetComponent<Character>().Stats._CURREXPLEVEL;
        EXPNextLVL = CombatGameController.instance._player.GetComponent<Character>().Stats.CalculateNextLevelExp(LVLActual);
        _ExpBarFinishNew.fillAmount = (float)CURREXP / EXPNextLVL;
        _ExpBarFinishOld.fillAmount = (float)CURREXP / EXPNextLVL;
        ButtonContinue.SetActive(true);
    }

    public void ActivatePopupLoot(int IDObject)
    {
        PopUpLoot.SetActive(true);
        // IDObject is used as an index into _DropedElements.
        Element _element = AppController.instance._DropedElements[IDObject];
        PopUpLoot.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Canvas/LootScreen/" + _element._Rarity);
        PopUpLoot.transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/"+_element.GetElementType() + "/Set" + _element.SET + "/" + _element._Name);
        PopUpLoot.transform.GetChild(2).transform.GetChild(1).GetComponent<Text>().text = _element._Name;
        // The three stat texts are damage, defence and extra vitality, in child order.
        PopUpLoot.transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = _element.getDMG().ToString();
        PopUpLoot.transform.GetChild(3).transform.GetChild(2).GetComponent<Text>().text = _element.getDEF().ToString();
        PopUpLoot.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = _element.getVITExtra().ToString();
    }

    public void ClosePopUpLot()
    {
        PopUpLoot.SetActive(false);
    }

    public void ActivePause()
    {
        // Pausing sets the time scale to zero, which stops FixedUpdate, so the countdown and the
        // bar freeze; it is refused once the dungeon has ended.
        if (!CombatGameController.instance.EndDungeon)
        {
            Time.timeScale = 0.0f;
            PauseGameObject.SetActive(true);
            CombatGameController.instance.Paused = true;
        }
    }

    public void ClosePause()
    {
        Time.timeScale = 1.0f;
        PauseGameObject.SetActive(false);
        CombatGameController.instance.Paused = false;
    }

    public void Escape()
    {
        Time.timeScale = 1.0f;
        PauseGameObject.SetActive(false);
        CombatGameController.instance.Paused = false;
        // EndDungeon is set before the state change, so ActivePause refuses to reopen the pause
        // menu afterwards.
        CombatGameController.instance.EndDungeon = true;
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Leave);

    }

}
