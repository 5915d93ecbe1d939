/*
 * Base behaviour for combat characters. It keeps a `CharacterStats` reference and drives attacking
 * and blocking by setting Animator bool parameters, and it sends each incoming hit to either a
 * blocked-damage hook or a received-damage hook, which subclasses override. Every frame `Update`
 * runs the `CDBlock` hook and then the `CDAttack` hook. Blocking runs as a fixed sequence.
 * `StartBlock` raises InitBlocking, `InitBlocking` marks the stats as blocking and
 * `EndStartAnimBlock` switches to isBlocking. `EndBlocking` or `EndAnimBlock` then clears the
 * parameters, and `FinishBlock`, invoked 0.15 s later, re-enables blocking.
 */
using UnityEngine;
using UnityEngine.UI;


public class Character : MonoBehaviour {

    // Common
    public bool CanCancelBlocked;
    public GameObject _target;
    /// <summary>
    /// Prefab for floating damage numbers. `PaintDamage` writes the value onto this prefab before
    /// instantiating it, so each clone carries the value it was spawned with.
    /// </summary>
    public GameObject _DamageNumb;

    // Timer Cooldown
    public float CDBlockTime;
    public float CurrentCDBlockTime;

    // Texts
    public Text _damageTaken;

    // Main classes
    public CharacterStats Stats;
    public AlteredStates _AS;
    public Ability _ab;

    // Action
    public bool CanCancelAction;

    /// <summary>
    /// Set true for half a second after a failed attack press; `CooldownStopUpdateCD` clears it
    /// through a delayed Invoke.
    /// </summary>
    protected bool StopUpdateCD;
    /// <summary>
    /// `CheckState` skips applying a state while this is true and then resets it, so one true value
    /// suppresses exactly one state.
    /// </summary>
    protected bool MakeBlock;
    public bool CanBlockAgain;
    
	protected void Start () {
        CurrentCDBlockTime = CDBlockTime;
    }
	
	protected void Update () {
        ApplyCDs();
    }

    /// <summary>
    /// An attack starts only when the character is not being hit, can attack, can block, is not in
    /// a combo and is not blocking. If attacking is still disabled while the attack cooldown is at
    /// or above zero, the press is punished instead. A press with attacking disabled and a negative
    /// cooldown does nothing.
    /// </summary>
    public void StartAttack()
    {
        if(!Stats._isHitting)
        {
            if (Stats._CanAttack == true && Stats._CanBlock == true && Stats._CanCombo == false && !Stats._isBlocking)
            {
                CanCancelAction = true;
                Stats._CanAttack = false;
                SetAttack(true);

            }
            else if (Stats._currAttackCd >= 0 && Stats._CanAttack == false)
            {
                Stats.setCDPunishment();
                CombatGameController.instance._UICController.UpdateCooldown();
                CombatGameController.instance._UICController.Fail();
                StopUpdateCD = true;
                // Invoke looks the method up by its string name, so renaming
                // `CooldownStopUpdateCD` silently stops the flag from clearing.
                Invoke("CooldownStopUpdateCD", 0.5F);

                Stats._CanAttack = false;
                Stats._isAttacking = false;
            }
        }
           
    }

    private void CooldownStopUpdateCD()
    {
        StopUpdateCD = false;
    }

    public void SetCancel()
    {
        CanCancelAction = false;
    }

    public void AddAttack()
    {
        SetAttack(true);
    }

    public virtual void ApplyDmg() { }
    public virtual void ApplyDmg(int PW) { }

    public virtual void EndAttack()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        CanCancelBlocked = false;
    }

    public virtual void StartBlock()
    {
        // The isHit parameter is read back from the Animator, so a block cannot start while the
        // hit animation flag is set.
        if(GetComponent<Animator>().GetBool("isHit") == false && Stats._CanBlock == true && Stats._CanCombo == false && Stats._CanAttack == true )
        {

            // `_CanBlock` stays false until `FinishBlock` restores it, so repeated `StartBlock`
            // calls are ignored while a block sequence runs.
            Stats._CanBlock = false;
            GetComponent<Animator>().SetBool("InitBlocking", true);
        }
    }

    public void InitBlocking()
    {
        Stats._currBlockCd = Stats.getTotalTimeCDBlock();
        // From here `CheckAttackRecived` routes every hit to `DamageBlocked` until
        // `CooldownEndBlocking` clears this flag; ending the animation alone does not.
        Stats._isBlocking = true;
    }

    public void EndStartAnimBlock()
    {
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", true);
    }

    public void EndBlocking()
    {
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", true);
    }

    public void CooldownEndBlocking()
    {
        Stats._isBlocking = false;
    }

    /// <summary>
    /// `EndBlocking` turns EndBlocking on, so the Animator is left with only EndBlocking raised
    /// among the four block parameters.
    /// </summary>
    protected virtual void EndAnimHitBlock()
    {
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
        EndBlocking();
        GetComponent<Animator>().SetBool("isHitBlock", false);
    }

    protected void ActivateHitBlock()
    {
        // Skipped while `_isHitting` is set. Otherwise the other block parameters are cleared so
        // that isHitBlock alone drives the Animator, and the camera shakes.
        if(!Stats._isHitting)
        {
            GetComponent<Animator>().SetBool("InitBlocking", false);
            GetComponent<Animator>().SetBool("isBlocking", false);
            GetComponent<Animator>().SetBool("EndBlocking", false);
            GetComponent<Animator>().SetBool("isHitBlock", true);
            AppController.instance.ActivateShake(0.25F, 0.055F, 1f);
        }
    }


    protected virtual void CheckisHit()
    {

    }

    public void EndAnimBlock()
    {
        GetComponent<Animator>().SetBool("isHitBlock", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
        // `_CanBlock` stays false for these 0.15 s, which gives a short gap before the next block
        // is accepted.
        Invoke("FinishBlock", 0.15f);
    }

    protected void FinishBlock()
    {
        Stats._CanBlock = true;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
    }

    protected void ResetBlock()
    {
        // `EndBlocking` raises EndBlocking and `EndAnimBlock` immediately lowers it again. The net
        // result is that all four parameters are false and `FinishBlock` is scheduled.
        EndBlocking();
        EndAnimBlock();
    }

    private void Attack()
    {
        SetAttack(true);
    }

    protected virtual void AddComboBlock()
    {

    }

    protected virtual void SetAttack(bool state)
    {

    }

    /// <summary>
    /// Checks if the enemy attack is blocked or not
    /// </summary>
    public bool CheckAttackRecived(float dmg,int type, bool feedback, bool critic)
    {
        if (Stats._isBlocking)
        { 
            DamageBlocked(dmg, critic, type);
            return false;
        }
        else
        {
            DamageRecived(dmg, type, feedback, critic);
            return true;
        }
    }

    private void ApplyCDs()
    {
        CDBlock();
        CDAttack();
    }

    protected virtual void CDBlock() { }
    protected virtual void CDAttack() { }
    protected virtual void DamageBlocked(float dmg, bool critic, int type) { }
    protected virtual void DamageRecived(float dmg,int type, bool feedback, bool critic) { }

    public void DamageState(float dmg)
    {
        // Always uses damage type 3, with no hit feedback and no critical styling.
        DamageRecived(dmg, 3, false, false);
    }


    public virtual void DamageRecived(float dmg)
    {
        // Requires at least two child transforms, with a `ParticleSystem` on the second, or this
        // throws. The HP change is passed as a negative amount, and the number painted comes from
        // `getDamageReceived`, not from `dmg`.
        transform.GetChild(1).GetComponent<ParticleSystem>().Play();
        if (!Stats.CalculateCurrentHP(-dmg, 3))
        {
        }
        float damageDone = Stats.getDamageReceived();

        PaintDamage(damageDone, false);
    }

    public virtual void CheckDeath()
    {

    }

    /// <summary>
    /// Same HP path as `DamageRecived(float)`, but it plays no particle, paints the number
    /// critical-styled and then runs `CheckDeath`.
    /// </summary>
    public void EspecialDamageRecived(float dmg)
    {
        if (!Stats.CalculateCurrentHP(-dmg, 3))
        {
        }

        float damageDone = Stats.getDamageReceived();

        PaintDamage(damageDone, true);

        CheckDeath();
    }
    #region NUMBERS
    public void PaintDamage(float dmg,bool critic)
    {
        CombatGameController.instance.UpdateUI();
        // The cast truncates toward zero: 12.9 prints as 12 and -3.7 prints as -3.
        int printDmg = (int)dmg;
        _DamageNumb.GetComponent<MovingText>()._text = printDmg;
        // Needs a child named DamageNumbPos, looked up three times. The clone takes that child's
        // world position, its local rotation and its local scale.
        GameObject _text = Instantiate(_DamageNumb, transform.Find("DamageNumbPos").position, transform.Find("DamageNumbPos").localRotation);
        _text.transform.localScale = transform.Find("DamageNumbPos").transform.localScale;
        _text.GetComponent<MovingText>().critic = critic;
    }

    protected virtual void PaintMiss()
    {
        CombatGameController.instance.PC.ExecuteParticle("MissEnemy");

    }

    #endregion NUMBERS

    public virtual void RestartActions()
    {
        // The attack animation is cut only while the action is still cancellable.
        if (CanCancelAction)
            GetComponent<Animator>().SetBool("isAttacking", false);
    }

    public void executeAbility(string name, int value)
    {
        _ab.AbilityExecute(name, this, value);
    }

    public void CheckState(string state)
    {
        if (!MakeBlock)
        {
            _AS.ActiveState(state);
        }

        MakeBlock = false;
    }
}
