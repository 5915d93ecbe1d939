/*
 * Drives the player's combat HUD: attack cooldown bars, the two-layer life bar, the low-life
 * pulse, the screen fade, money text and loot bag icons. Combat code calls in at events such as
 * Fail, Succes, UpdateCooldown, InitFullCounter and EndFC. These swap bar sprites and set fill
 * amounts from the player's CharacterStats. The green life bar jumps at once, while the red one
 * drains later in FixedUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UICombatController : MonoBehaviour
{
    public CanvasDungeonController CDC;
    public Image _CooldownAttack1;
    public Image _CooldownAttack2;
    public Image _CooldownCombo;
    public Image _BaseCooldown;

    public Text _MoneyGamePlay;

    public GameObject _FeedbackFail;

    public GameObject _FeedbackCanAttack;

    public GameObject _Life;
    public Image _FeedbackLifeBackground;
    public Image _Fading;
    /// <summary>
    /// FadingDirectionBackground picks the next pulse target, and FeedbackLifeBool keeps the pulse
    /// running while low life is shown.
    /// </summary>
    bool FadingDirectionBackground;
    bool FeedbackLifeBool;

    public GameObject CanvasDEBUG;

    [Header("ColorBars")]
    public Sprite BarRed;
    public Sprite BarGrey;
    public Sprite BarBlue;
    public Sprite BarOrange;

    public GameObject Bars;

    [Header("Logos")]
    public Sprite LogoBase;
    public Sprite LogoBaseFC;

    public Sprite LogoFullBase;
    public Sprite LogoFullFC;

    [Header("Life")]
    public Image LifeGreen;
    public Image LifeRed;

    /// <summary>
    /// DifferenceFA is how much the red bar must lose and ActFA how much it has lost. UpdatingBar
    /// turns the drain on.
    /// </summary>
    float DifferenceFA = 0;
    bool FadingLifeBackground = true;
    bool UpdatingBar;
    float ActFA = 0f;
    [Header("IconsChest")]
    public RectTransform InitialPosition;
    public Sprite BagNormal, BagRare, BagEncanted, BagDamned, BagDivine;
    public Image newBag;

    void Start()
    {
        UpdateLifeInit();
        ActMoney();
        ActualizeBags();
    }

    void FixedUpdate()
    {
        UpdateFeedbackLife();
        if (UpdatingBar)
        {
            // Each fixed step removes 1/50 of the gap, so a drop of 0.2 takes about 50 steps of
            // 0.004. The red bar then snaps to green.
            float drainStep = DifferenceFA / 50;
            LifeRed.fillAmount -= drainStep;
            ActFA += drainStep;
            if (ActFA >= DifferenceFA)
            {
                LifeRed.fillAmount = LifeGreen.fillAmount;
                UpdatingBar = false;
                DifferenceFA = 0;
                ActFA = 0;
            }
        }
    }

    public void UpdateCanvas()
    {
        UpdateLife();
    }

    public void ChangeImageCenterAttack()
    {
        // The ready effect and orange bars are skipped while isInPost is set.
        if (!CombatGameController.instance.isInPost)
        {
            ExecuteParticleCanvas("Ready");
            _CooldownAttack1.sprite = BarOrange;
            _CooldownAttack2.sprite = BarOrange;
        }
    }

    public void Fail()
    {
        AppController.instance.ActivateShake(0.25f,0.075f,0.75f);
        _CooldownAttack1.sprite = BarRed;
        _CooldownAttack2.sprite = BarRed;
        // Red bars and the shake animation last 0.25 before ChangeColorBars turns them grey.
        Invoke("ChangeColorBars", 0.25f);
        Bars.GetComponent<Animator>().SetBool("Shake", true);
    }

    void ChangeColorBars()
    {
        Bars.GetComponent<Animator>().SetBool("Shake", false);
        _CooldownAttack1.sprite = BarGrey;
        _CooldownAttack2.sprite = BarGrey;
    }

    public void UpdateCooldown()
    {
        // Fraction of the cooldown still left: the current cooldown over getTimeCDAttack times the
        // attack multiplier. Bars fill as 1 minus it.
        float current = CombatGameController.instance._player.GetComponent<Character>().Stats._currAttackCd / (CombatGameController.instance._player.GetComponent<Character>().Stats.getTimeCDAttack() * 
            CombatGameController.instance._player.GetComponent<Character>().Stats.getMultiplyCD());
        _CooldownAttack1.fillAmount = 1 - current;
        _CooldownAttack2.fillAmount = 1 - current;
        _CooldownCombo.fillAmount = 1 - current;
    }

    /// <summary>
    /// Both parameters are ignored; the attack bars are simply filled.
    /// </summary>
    public void UpdateCooldownCombo(float timeTotal, float current)
    {
        _CooldownAttack1.fillAmount = 1;
        _CooldownAttack2.fillAmount = 1;
    }

    public void ChangeBars()
    {
        _CooldownAttack1.sprite = BarGrey;
        _CooldownAttack2.sprite = BarGrey;
    }

    void UpdateLife()
    {
        float FA = LifeGreen.fillAmount;
        LifeGreen.fillAmount = (CombatGameController.instance._player.GetComponent<Character>().Stats.getCRRHP() / CombatGameController.instance._player.GetComponent<Character>().Stats.getVT());
        // A drop starts the red drain after 0.5 through cooldownupdatingbar. A gain snaps the red
        // bar to green at once.
        DifferenceFA = FA - LifeGreen.fillAmount;
        if (DifferenceFA > 0)
        {
            Invoke("cooldownupdatingbar", 0.5f);
        }
        else
        {
            LifeRed.fillAmount = LifeGreen.fillAmount;
        }
    }

    public void UpdateLifeInit()
    {
        LifeGreen.fillAmount = (CombatGameController.instance._player.GetComponent<Character>().Stats.getCRRHP() / CombatGameController.instance._player.GetComponent<Character>().Stats.getVT());
        LifeRed.fillAmount = LifeGreen.fillAmount;
    }

    void cooldownupdatingbar()
    {
        UpdatingBar = true;
    }

    public void SetActiveLife(bool active)
    {
        _Life.SetActive(active);
    }

    public void ActivateFadeLife(bool active)
    {
        _FeedbackLifeBackground.gameObject.SetActive(active);
        // FixedUpdate keeps pulsing the background until this is called with false.
        FeedbackLifeBool = active;
    }

    void FadeBackground()
    {
        // Only one fade runs at a time. The flag is cleared here and set again when FadeFunction
        // ends, with the target alternating between alpha 1 and 0.1.
        if(FeedbackLifeBool && FadingLifeBackground)
        {
            FadingLifeBackground = false;
            if (!FadingDirectionBackground)
            {
                StartCoroutine(FadeFunction(1f, .5f));
            }
            else
            {
                StartCoroutine(FadeFunction(0.1f, .5f));
            }
        }
    }

    void UpdateFeedbackLife()
    {
        FadeBackground();
    }

    IEnumerator FadeFunction(float fade, float length)
    {
        _FeedbackLifeBackground.CrossFadeAlpha(fade, length, false);
        yield return new WaitForSeconds(length);
        // Both flags flip after the wait, so the next pulse goes the other way.
        FadingDirectionBackground = !FadingDirectionBackground;
        FadingLifeBackground = !FadingLifeBackground;
    }

    public void Fading(bool fadeIn)
    {
        if (fadeIn)
        {
            _Fading.CrossFadeAlpha(1f, 1f, false);
        }
        else
        {
            _Fading.CrossFadeAlpha(0f, 1f, false);
        }
    }

    public void ActMoney(int Money)
    {
        _MoneyGamePlay.text = Money.ToString();
    }

    /// <summary>
    /// Used at Start and reads the amount from DungeonCombatController; the public overload takes
    /// it as a parameter.
    /// </summary>
    void ActMoney()
    {
        _MoneyGamePlay.text = DungeonCombatController.instance._Money.ToString();
    }

    public void ExecuteParticleCanvasFC(string name)
    {
        OverlayParticles.FC(name, CanvasDEBUG.transform.position);
    }

    public void ExecuteParticleCanvas(string name)
    {
        OverlayParticles.ShowParticles(name, CanvasDEBUG.transform.position);
    }

    public void InitFullCounter()
    {
        StartCoroutine(cooldownInitFC());
    }

    IEnumerator cooldownInitFC()
    {
        // The start particle and blue sprites appear at once; the bar and idle particles follow
        // 0.25 later. EndTimeFC stops these three and empties the bars.
        ExecuteParticleCanvas("StartFC");
        _CooldownAttack1.sprite = BarBlue;
        _CooldownAttack2.sprite = BarBlue;
        _CooldownCombo.sprite = LogoFullFC;
        _BaseCooldown.sprite = LogoBaseFC;
        yield return new WaitForSeconds(0.25f);
        ExecuteParticleCanvas("LeftBar");
        ExecuteParticleCanvas("RightBar");
        ExecuteParticleCanvas("IdleFC");
    }

    public void EndFC()
    {
        _CooldownAttack1.sprite = BarRed;
        _CooldownAttack2.sprite = BarRed;
        _CooldownCombo.sprite = LogoFullBase;
        _BaseCooldown.sprite = LogoBase;
    }

    public void EndTimeFC()
    {
        OverlayParticles.Stop("LeftBar");
        OverlayParticles.Stop("RightBar");
        OverlayParticles.Stop("IdleFC");
        _CooldownAttack1.fillAmount = 0f;
        _CooldownAttack2.fillAmount = 0f;
        _CooldownCombo.fillAmount = 0f;
    }

    public void ActualizeBags(string rarity)
    {
        // The rarity picks a public Sprite field by name through reflection, so "Rare" reads
        // BagRare. A name with no matching field makes GetField return null, and the call throws.
        newBag.sprite = (Sprite)GetType().GetField("Bag"+rarity).GetValue(this);

        // Icons sit 20 apart by drop count, so the drop must already be in _DropedElements; the
        // third drop lands at x = 40.
        Vector3 Positio = new Vector3((AppController.instance._DropedElements.Count - 1) * 20f, 0, InitialPosition.localPosition.z);
        // newBag acts as a template: its sprite is set first, then it is cloned under
        // InitialPosition.
        Image icon = Instantiate(newBag, InitialPosition);
        icon.rectTransform.localPosition = Positio;
        icon.transform.SetParent(InitialPosition);
        icon.gameObject.SetActive(true);
        icon.transform.localScale = new Vector3(1, 1, 1);
    }

    void ActualizeBags()
    {
        for (int I = 0; I < AppController.instance._DropedElements.Count; I++)
        {
            string Rarity = AppController.instance._DropedElements[I]._Rarity;
            // At Start, rebuilds one icon per existing drop at I*20 along x.
            Vector3 Positio = new Vector3(I*20, 0, InitialPosition.localPosition.z);
            newBag.sprite = (Sprite)GetType().GetField("Bag" + Rarity).GetValue(this);
            Image icon = Instantiate(newBag, Positio, Quaternion.identity);
            icon.transform.SetParent(InitialPosition);
            icon.rectTransform.localPosition = Positio;
            icon.gameObject.SetActive(true);
            icon.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void Succes()
    {
        UpdateCooldown();
        _CooldownAttack1.sprite = BarOrange;
        _CooldownAttack2.sprite = BarOrange;
        // Half a second later, CooldownSucces turns the bars grey only if more than 1% of the
        // cooldown remains.
        Invoke("CooldownSucces", 0.5f);
    }

    void CooldownSucces()
    {
        float current = CombatGameController.instance._player.GetComponent<Character>().Stats._currAttackCd / (CombatGameController.instance._player.GetComponent<Character>().Stats.getTimeCDAttack() * CombatGameController.instance._player.GetComponent<Character>().Stats.getMultiplyCD());
        print(current);
        if (current > 0.01f)
        {
            _CooldownAttack1.sprite = BarGrey;
            _CooldownAttack2.sprite = BarGrey;
        }
    }

}
