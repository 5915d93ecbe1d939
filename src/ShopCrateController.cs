/*
 * Runs a three-reward crate purchase sequence. BuyChest resets the counters, sets the reward
 * sprites and rarity indices, and starts the crate drop. OpenChest schedules timed Invoke calls
 * that release three rarity effects and spawn one gem per slot. RevealReward swaps each gem for
 * its item and shows Continue after the third reveal. Continue starts a dissolve that runs each
 * FixedUpdate and ends in CleanChestAndItems. These steps share the counters, rarityItems and
 * instantiatedGems, so BuyChest must run before OpenChest, and OpenChest before any RevealReward.
 */
using UnityEngine;

public class ShopCrateController : MonoBehaviour
{
    public DemoStoreCanvasController DSCC;

    public GameObject chest;
    public GameObject[] rarityGems;
    public GameObject[] instantiatedGems;

    [Header("PS")]
    public GameObject landPs;
    public GameObject openPs;

    public GameObject[] rarityReleasePS;
    public GameObject[] rarityRevealExplosion;
    public GameObject chestOpenPS;

    [Header("SpawnPos")]
    public Transform[] releaseItemSpawnPos;
    public Transform[] gemsSpawnPos;


    /// <summary>
    /// Slot index for the next ReleaseItem call; itemShowCounter plays the same role for ShowGem.
    /// BuyChest resets both to 0.
    /// </summary>
    private int itemReleaseCounter;
    private int itemShowCounter;

    /// <summary>
    /// Counts RevealReward calls; the Continue button is shown once it reaches 3.
    /// </summary>
    private int itemsRevealedCounter;

    /// <summary>
    /// Rarity index 0..4 for each of the three slots, filled by SetImagesAndBackgrounds. It indexes
    /// rarityReleasePS, rarityGems and rarityRevealExplosion, so those arrays need five entries if
    /// every rarity can occur.
    /// </summary>
    public int[] rarityItems;


    [Header("Renders")]
    public Sprite[] itemsSprites;
    public Sprite[] backgroundsSprites;

    public GameObject[] items;
    public GameObject[] icons;


    [Header("Buttons")]
    public GameObject buyBT;
    public GameObject continueBT;
    public GameObject openChestBT;
    public GameObject[] revealItemsBT;


    [Header("Fade Out")]
    private bool fading = false;
    /// <summary>
    /// Value written to _SliceAmount on chest and item materials: 0 after BuyChest and
    /// ChangeAllMatToToon, then rising by Time.deltaTime per fixed step while fading.
    /// </summary>
    public float sliceAmount;
    /// <summary>
    /// Alpha given to the item glow particles during the fade; it starts at 0.2 and drops three
    /// times as fast as sliceAmount rises.
    /// </summary>
    public float glowAmount;

    [Header("Shaders")]
    public Shader dissolve;
    public Texture burnMapTex;
    public Texture sliceGuideTex;


    void Start()
    {

    }

    void FixedUpdate()
    {
        if (fading)
        {
            FadeOutChestScene();
        }
    }


    public void BuyChest(Element[] Elements)
    {
        TutorialController.instance.CheckBuyTutorial();

        DSCC.Close.SetActive(false);
        itemReleaseCounter = 0;
        itemShowCounter = 0;
        itemsRevealedCounter = 0;
        sliceAmount = 0;
        glowAmount = 0.2f;
        chest.gameObject.SetActive(true);
        // DropChest sets the animator speed back to 1 after 0.2 s. Until then, speed 0 holds
        // CrateEnter at frame 0, as started below.
        Invoke("DropChest", 0.2f);
        chest.gameObject.GetComponent<Animator>().speed = 0;
        chest.gameObject.GetComponent<Animator>().Play("CrateEnter", -1, 0);
        buyBT.SetActive(false);
        // Reallocated before SetImagesAndBackgrounds writes into it; a rarity string the switch
        // does not match leaves that slot at 0.
        rarityItems = new int[3];
        SetImagesAndBackgrounds(Elements);
        openChestBT.SetActive(true);
        // The landing effect is spawned at 0.22 s, just after DropChest releases the animation at
        // 0.2 s.
        Invoke("InstantiateLandPs", 0.22f);


    }

    public void DropChest()
    {
        chest.gameObject.GetComponent<Animator>().speed = 1;
    }

    public void Continue()
    {
        // Tutorial analytics fire only when the purchase happens in the TutorialStore state.
        if (AppController.instance.GS == GameState.TutorialStore)
        {
            AnalyticsData.instance.StopTimeInside();
            FireBaseAnalyticsController.instance.CompleteTutorialPhase4Event();
        }
        TutorialController.instance.CheckTapTutorial();
        fading = true;
        // Shaders are swapped here, before the next FixedUpdate writes _SliceAmount during the
        // fade.
        ChangeAllMatToDissolve();
        DSCC.Close.SetActive(true);
        chest.gameObject.GetComponent<Animator>().speed = 0;

    }

    public void CleanChestAndItems()
    {
        buyBT.SetActive(true);
        continueBT.SetActive(false);
        // Resets the crate model's open flag and Idle pose so the next purchase starts with a
        // closed crate.
        chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open", false);
        chest.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("Idle", -1, 0);
        chest.SetActive(false);
        for (int a = 0; a < 3; a++)
        {
            items[a].SetActive(false);
            icons[a].gameObject.SetActive(false);
        }
        ChangeAllMatToToon();
    }

    /// <summary>
    /// Gives the crate model (child 0) and its first 12 children the dissolve shader, the slice
    /// guide and the burn ramp, so the model needs at least 12 children. Items only get
    /// _SliceAmount reset here, not a new shader.
    /// </summary>
    public void ChangeAllMatToDissolve() //pra usar o dissolve
    {
        chest.transform.GetChild(0).GetComponent<Renderer>().material.shader = dissolve;
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_SliceGuide", sliceGuideTex);
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_BurnRamp", burnMapTex);
        for (int a = 0; a < 12; a++)
        {
            chest.transform.GetChild(0).transform.GetChild(a).GetComponent<Renderer>().material.shader = dissolve;
            chest.transform.GetChild(0).transform.GetChild(a).GetComponent<Renderer>().material.SetTexture("_SliceGuide", sliceGuideTex);
            chest.transform.GetChild(0).transform.GetChild(a).GetComponent<Renderer>().material.SetTexture("_BurnRamp", burnMapTex);
        }
        for (int b = 0; b < 3; b++)
        {
            items[b].gameObject.GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
            items[b].transform.GetChild(0).gameObject.GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        }


    }

    /// <summary>
    /// Uses Shader.Find at runtime, so "Custom/Cartoon" must be included in the build. It also
    /// resets the slice to 0 and clears each icon's Disolve flag.
    /// </summary>
    public void ChangeAllMatToToon()
    {
        sliceAmount = 0;
        chest.transform.GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Custom/Cartoon");
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        for (int a = 0; a < 12; a++)
        {
            chest.transform.GetChild(0).transform.GetChild(a).GetComponent<Renderer>().material.shader = Shader.Find("Custom/Cartoon");
            chest.transform.GetChild(0).transform.GetChild(a).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        }
        for (int b = 0; b < 3; b++)
        {
            items[b].gameObject.GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
            items[b].transform.GetChild(0).gameObject.GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
            icons[b].gameObject.GetComponent<Animator>().SetBool("Disolve", false);
        }
    }

    /// <summary>
    /// Called from FixedUpdate, where Time.deltaTime is the fixed step. sliceAmount reaches 1.2
    /// after about 1.2 s of game time, while glowAmount (0.2 - 3t) hits 0 after about 0.067 s.
    /// </summary>
    public void FadeOutChestScene()
    {
        sliceAmount += Time.deltaTime;
        glowAmount -= Time.deltaTime * 3;
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        for (int a = 0; a < 12; a++)
        {
            chest.transform.GetChild(0).transform.GetChild(a).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        }
        for (int b = 0; b < 3; b++)
        {
            items[b].gameObject.GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);

            icons[b].gameObject.GetComponent<Animator>().SetBool("Disolve", true);
            // Keeps the current RGB of the glow's start colour and replaces only its alpha with
            // glowAmount.
            var GlowColor = items[b].transform.GetChild(1).GetComponent<ParticleSystem>().main;
            GlowColor.startColor = new Color(GlowColor.startColor.color.r, GlowColor.startColor.color.g, GlowColor.startColor.color.b, glowAmount);
        }
        if (sliceAmount >= 1.2f)
        {
            CleanChestAndItems();
            fading = false;
        }
    }


    public void OpenChest()
    {
        TutorialController.instance.CloseTapChest();
        openChestBT.SetActive(false);
        chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open", true);
        // A fresh array, so RevealReward destroys only the gems spawned by this opening.
        instantiatedGems = new GameObject[3];
        // The burst plays at 1 s and the first release at 1.6 s after the open flag is set.
        Invoke("ShowopenChestPs", 1f);
        Invoke("ReleaseItem", 1.6f);
    }

    public void ReleaseItem()
    {
        // Spawns the release effect for the current slot, picked by that slot's rarity. Each call
        // schedules ShowGem 1.3 s later and the next ReleaseItem 0.2 s later until three slots are
        // done. Example: releases happen at 1.6, 1.8 and 2.0 s after OpenChest, and gems appear at
        // 2.9, 3.1 and 3.3 s.
        GameObject instantiatedPS = Instantiate(rarityReleasePS[rarityItems[itemReleaseCounter]], releaseItemSpawnPos[itemReleaseCounter].position, Quaternion.identity);
        instantiatedPS.transform.rotation = releaseItemSpawnPos[itemReleaseCounter].rotation;
        Invoke("ShowGem", 1.3f);
        itemReleaseCounter += 1;
        if (itemReleaseCounter < 3)
        {
            Invoke("ReleaseItem", 0.2f);
        }

    }

    public void ShowGem()
    {
        // ShowGem keeps its own counter, so gems appear in the same slot order as the releases.
        // Each one enables that slot's reveal button.
        instantiatedGems[itemShowCounter] = Instantiate(rarityGems[rarityItems[itemShowCounter]], gemsSpawnPos[itemShowCounter].position, Quaternion.identity);
        instantiatedGems[itemShowCounter].transform.rotation = gemsSpawnPos[itemShowCounter].rotation;
        Instantiate(rarityRevealExplosion[rarityItems[itemShowCounter]], gemsSpawnPos[itemShowCounter].position, Quaternion.identity);
        revealItemsBT[itemShowCounter].SetActive(true);
        itemShowCounter += 1;
    }

    public void InstantiateLandPs()
    {
        // Spawns a copy at the prefab's own position and lays it flat with a 90° X rotation.
        GameObject instantiatedPS = Instantiate(landPs, landPs.transform.position, Quaternion.identity);
        instantiatedPS.transform.eulerAngles = new Vector3(90, 0, 0);

    }
    public void ShowopenChestPs()
    {
        chestOpenPS.GetComponent<ParticleSystem>().Play();
    }

    public void SetImagesAndBackgrounds(Element[] itemsGained)
    {
        for (int a = 0; a < 3; a++)
        {
            // Loads the icon from Resources at "Icons/<type>/Set<SET>/<_Name>" and the rarity
            // frame at "Icons/Rarity/<_Rarity>". itemsGained needs at least three entries.
            icons[a].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Icons/" + itemsGained[a].GetElementType() + "/Set" + itemsGained[a].SET + "/" + itemsGained[a]._Name);
            items[a].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + itemsGained[a]._Rarity);
            // Maps rarity names to indices 0..4, used for effect arrays and glow colours.
            switch (itemsGained[a]._Rarity)
            {
                case "Normal":
                    rarityItems[a] = 0;
                    break;
                case "Rare":
                    rarityItems[a] = 1;
                    break;
                case "Encanted":
                    rarityItems[a] = 2;
                    break;
                case "Damned":
                    rarityItems[a] = 3;
                    break;
                case "Divine":
                    rarityItems[a] = 4;
                    break;
            }
            
        }
    }

    /// <summary>
    /// slot is the reward slot 0..2 tied to revealItemsBT; Continue appears only once all three are
    /// revealed.
    /// </summary>
    public void RevealReward(int slot)
    {
        items[slot].gameObject.SetActive(true);
        icons[slot].gameObject.SetActive(true);
        icons[slot].gameObject.GetComponent<Animator>().Play("FadeIn", -1, 0);
        items[slot].gameObject.GetComponent<Animator>().Play("ItemRevealAnim", -1, 0);
        var GlowColor = items[slot].transform.GetChild(1).GetComponent<ParticleSystem>().main;
        // Tints the glow by rarity, always with alpha 0.2, the value glowAmount starts from.
        switch (rarityItems[slot])
        {
            case 0:
                GlowColor.startColor = new Color(1, 1, 1, 0.2f);
                break;
            case 1:
                GlowColor.startColor = new Color(0, 0, 1, 0.2f);
                break;
            case 2:
                GlowColor.startColor = new Color(0.75f, 0.6f, 0.3f, 0.2f);
                break;
            case 3:
                GlowColor.startColor = new Color(0.8f, 0.3f, 0.8f, 0.2f);
                break;
            case 4:
                GlowColor.startColor = new Color(1, 0.85f, 0.2f, 0.2f);
                break;
        }
        Instantiate(rarityRevealExplosion[rarityItems[slot]], gemsSpawnPos[slot].position, Quaternion.identity);
        // Removes this slot's gem from ShowGem now that the item is visible.
        Destroy(instantiatedGems[slot]);
        revealItemsBT[slot].SetActive(false);
        itemsRevealedCounter += 1;
        if (itemsRevealedCounter >= 3)
        {
            continueBT.SetActive(true);
        }
    }
}
