/*
 * Drives the player's combat character by setting Animator bool parameters and updating the shared
 * Stats object for attacks, blocks, hits, combos and death. Start replaces Stats with the app-wide
 * player stats. Update then skips the base update while stunned, checks for death and clears
 * blocking once the Animator is back in IDLE. Outgoing damage runs through ApplyDmg into the
 * target's CheckAttackRecived. Incoming hits land in DamageRecived or DamageBlocked, and enough
 * blocks turn into a counter combo. Flags such as CanBlockAgain, CanCancelAction and
 * MakeBlockNormal link these handlers, so the order in which they fire matters.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class Player : Character
{
    public bool _isDeath;
    public bool _CanCombo;
    /// <summary>
    /// Attack direction chosen through setAttack: SetAttack maps 0 to high, 1 to center and 2 to
    /// low, and ShakeAttack uses the same value to pick shake strength.
    /// </summary>
    private int _AttackPlayer;
    /// <summary>
    /// Guard so that FinishIsBlocking is scheduled only once per expired block window;
    /// DamageBlocked clears it after each counted block.
    /// </summary>
    private bool MakeBlockNormal;
    //The Attack That Animation is Doing
    private int TypeActualAttack;
    /// <summary>
    /// Blocks needed before a counter, set by setNumberCounter; zero means the counter depends only
    /// on Stats.getCountered.
    /// </summary>
    private int NumberBlocksToCounter;
    /// <summary>
    /// Blocks counted since the last setNumberCounter call and compared against
    /// NumberBlocksToCounter in DamageBlocked.
    /// </summary>
    private int NumberBlocks;
    public GameObject PosParticleCombo;

    /// <summary>
    /// Read and cleared by CheckisHit, which plays the hit reaction once when it is true.
    /// </summary>
    private bool HitBool;
    //Debug
    public bool DebugSpeed;
    public bool BlockDebug;

    void Start()
    {
        #region[InitStats]

        ChangeTarget();
        Stats._currAttackCd = 0f;
        base.Start();
        // Current HP is read before Stats is replaced and StartLevel runs, then written back
        // unless the floor is 0. On any other floor the player keeps the HP carried over, whatever
        // StartLevel sets it to.
        int HPRecovered = (int)AppController.instance.PlayerStats.getCRRHP();
        Stats = AppController.instance.PlayerStats;
        Stats.StartLevel();
        if(AppController.instance._DInf._Floor  != 0)
        {
            Stats._CRRHP = HPRecovered;
        }
 
        CombatGameController.instance._UICController.UpdateLifeInit();
        #endregion

    }

    // Update is called once per frame
    void Update()
    {
        // The debug flags act as one-shot triggers set from the inspector: each one clears itself
        // and then runs its action once.
        if (BlockDebug)
        {
            BlockDebug = false;
            StartBlock();
        }
        
        if(DebugSpeed)
        {
            DebugSpeed = false;
            DebugSpeedAnimation();
        }
        // The whole base update is skipped while _AS reports a stun.
        if (!_AS.getStun())
        {
            base.Update();
            
        }

        if (!_isDeath)
        {
            // Death is not checked while the hit animation is flagged, so it shows once the hit
            // ends. DamageRecived also calls CheckisDead directly after real damage.
            if (!GetComponent<Animator>().GetBool("isHit"))
            {
                CheckisDead();
            }
            
        }

        if (Stats._isBlocking)
        {
            // Blocking only ends here when layer 0 is back in the IDLE state, and the hit-block
            // and end-block parameters are cleared with it.
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
            {
                Stats._isBlocking = false;
                GetComponent<Animator>().SetBool("isHitBlock", false);
                GetComponent<Animator>().SetBool("EndBlocking", false);

            }

        }

    }

    #region Animations Player

    public void  DebugSpeedAnimation()
    {
        // Restores normal speed after StopAnimationCombo has frozen the Animator at speed 0.
        GetComponent<Animator>().speed = 1;
    }

    public void DeathFalse()
    {
        GetComponent<Animator>().SetBool("isDeath", false);
    }

    public override void StartBlock()
    {
        {
            // No block can start during a hit reaction. A fresh block needs no attack in progress,
            // CanBlockAgain false, _CanBlock true and no combo. A chained block, allowed after
            // DamageBlocked counts a normal block, skips the _CanBlock check. Both paths reset the
            // block parameters, raise InitBlocking and set OnceBlock so CDBlock starts the block
            // countdown.
            if (!Stats._isHitting)
            {
                if (!Stats._isAttacking && !CanBlockAgain)
                {

                    if (Stats._CanBlock && !(Stats._CanCombo))
                    {

                        Stats._CanBlock = false;
                        InitBlocking();
                        CanBlockAgain = false;
                        GetComponent<Animator>().SetBool("isHitBlock", false);
                        GetComponent<Animator>().SetBool("EndBlocking", false);
                        GetComponent<Animator>().SetBool("isBlocking", false);
                        GetComponent<Animator>().SetBool("InitBlocking", true);
                        Stats.OnceBlock = true;

                    }
                }
                else if (CanBlockAgain && !Stats._isAttacking)
                {
                    CanBlockAgain = false;
                    Stats._CanBlock = false;
                    Stats.OnceBlock = true;
                    InitBlocking();
                    GetComponent<Animator>().SetBool("isHitBlock", false);
                    GetComponent<Animator>().SetBool("EndBlocking", false);
                    GetComponent<Animator>().SetBool("isBlocking", false);
                    GetComponent<Animator>().SetBool("InitBlocking", true);
                }
            }
        }

    }

    #endregion


    #region Animation Event

    public void ExecutePS(string name)
    {
    }

    protected override void EndAnimHitBlock()
    {
        // Clears the block parameters before and after the base EndBlocking so no block transition
        // stays armed.
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false); 
        EndBlocking();
        GetComponent<Animator>().SetBool("isHitBlock", false);
    }

    public void SlashActive(string name)
    {
        // Sends the particle name to the particle controller, as ExecuteParticle does.
        CombatGameController.instance.PC.ExecuteParticle(name);
    }

    public void ActiveCancel()
    {
        // Opens the window in which RestartActions and ActiveHit may interrupt the current attack.
        CanCancelAction = true;
    }

    public void Sheathe_PS()
    {
        CombatGameController.instance.PC.ExecuteParticle("Shreathre");

        //Do Particle Shreathre
    }

    //Control all Combo Animation END

    #region AnimCombo

    public void StartAnimCombo(int anim)
    {
        // Speed goes back to 1 first, undoing any freeze from StopAnimationCombo.
        GetComponent<Animator>().speed = 1f;
        // Values 1 and 2 both play the center combo, 3 plays high and 4 plays low; any other value
        // only resets speed. If that direction's bool is already set, the state restarts from time
        // 0. Otherwise all combo bools are cleared first so only one direction is active.
        if (anim == 1 || anim == 2)
        {
            if (GetComponent<Animator>().GetBool("ComboAttackCenter"))
            {
                GetComponent<Animator>().Play("ComboAttackCenter", -1, 0f);
            }
            else
            {
                EndAnimCombo();
                GetComponent<Animator>().SetBool("ComboAttackCenter", true);
            }
        }
        else if(anim == 3)
        {
            if (GetComponent<Animator>().GetBool("ComboAttackUp"))
            {
                GetComponent<Animator>().Play("ComboAttackHigh", -1, 0f);
            }
            else
            {
                EndAnimCombo();
                GetComponent<Animator>().SetBool("ComboAttackUp", true);
            }

        }
        else if(anim == 4)
        {
            //Down
            if (GetComponent<Animator>().GetBool("ComboAttackDown"))
            {
                GetComponent<Animator>().Play("ComboAttackLow", -1, 0f);
            }
            else
            {
                EndAnimCombo();
                GetComponent<Animator>().SetBool("ComboAttackDown", true);
            }
        }

    }

    public void EndAnimCombo()
    {
        GetComponent<Animator>().SetBool("ComboAttackDown", false);
        GetComponent<Animator>().SetBool("ComboAttackUp", false);
        GetComponent<Animator>().SetBool("ComboAttackCenter", false);
    }


    public void EndCombo()
    {
        // Ends the combo in order: unlock attacks, restore speed, drop the combo flag, clear every
        // direction, then swap isCombo for isFinishCombo.
        CombatGameController.instance.setCantAttack(false);
        GetComponent<Animator>().speed = 1f;
        BreakCombo();
        EndAnimCombo();
        GetComponent<Animator>().SetBool("isCombo", false);
        GetComponent<Animator>().SetBool("isFinishCombo", true);
    }

    public void EndFinishCombo()
    {
        CombatGameController.instance.CSystem.StartCooldownCombo();
    }

    public void EndFinishAnimCombo()
    {
        // After the finishing animation, blocking is allowed again and attacking ends. EndAttack
        // runs TrueAttack, which resets the attack cooldown unless a hit is playing. Combos are
        // then enabled again.
        Stats._CanBlock = true;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("InitBlocking", false);
        Stats._isAttacking = false;
        EndAttack();
        GetComponent<Animator>().SetBool("isFinishCombo", false);
        CombatGameController.instance.setActiveCombo(true);

    }

    public void StopAnimationCombo()
    {
        // The Animator freezes only while the controller reports that attacks are allowed;
        // StartAnimCombo, EndCombo and DebugSpeedAnimation set speed back to 1.
        if (CombatGameController.instance.getCanAttack())
        {
            GetComponent<Animator>().speed = 0f;
        }
    }

    public void StartCombo()
    {
        // Clears every block and hit parameter before raising isCombo, so leftover block or hit
        // transitions do not interrupt the combo.
        TutorialController.instance.CheckFullCounter();
        Stats._isBlocking = false;
        Stats._CanBlock = false;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("isBlocking", false);
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isCombo", true);



    }

    public void ResetBool()
    {

        Stats.resetCDAttack();
        Stats._CanAttack = false;
        Stats._CanBlock = true;
        Stats._isBlocking = false;
        Stats._isAttacking = false;
    }

    public void ActivateComboState()
    {

        CombatGameController.instance.ActivatePostProcessing(true);
        Stats._CanCombo = true;
        CombatGameController.instance.InitComboSystem(Stats.getCDCombo());
    }


    public void BreakCombo()
    {
        Stats._CanCombo = false;
    }

    #endregion
    //End AnimCombo
    #endregion



    public override void ApplyDmg()
    {
        // Against a non-trainer target, evasion is rolled first and a miss only shows the Miss
        // particle. The boolean from setCalculateATT is passed on as the critical flag. A trainer
        // is always hit; a critical there only shows a particle and false is passed to the target.
        bool CT = false;
        if (!_target.GetComponent<Enemy>().Trainer)
        {
            if (Stats.getEvasion(_target.GetComponent<Character>().Stats._EV))
            {
                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getCalculateDEF()))
                {
                    CT = true;
                }

                ShakeAttack();

                _target.GetComponent<Character>().CheckAttackRecived(Stats.getCalculateATT(), _AttackPlayer, true, CT);
            }
            else
            {
                PaintMiss();

                //MISS PAINT
            }
        }
        else
        {
            //Is a trainer
            if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getCalculateDEF()))
            {
                ExecuteParticle("CriticalEnemy");

            }

            ShakeAttack();
            _target.GetComponent<Character>().CheckAttackRecived(Stats.getCalculateATT(), _AttackPlayer, true, false);
        }


    }

    void ShakeAttack()
    {
        // Shake strength depends on direction: center 0.025, high 0.015, low and any other value
        // 0.045.
        if (_AttackPlayer == 1)
        {
            AppController.instance.ActivateShake(0.25f, 0.025f, 1f);
        }
        else if (_AttackPlayer == 0)
        {
            AppController.instance.ActivateShake(0.25f, 0.015f, 1f);
        }
        else
        {
            AppController.instance.ActivateShake(0.25f, 0.045f, 1f);
        }
    }

    protected override void PaintMiss()
    {
        CombatGameController.instance.PC.ExecuteParticle("Miss");
    }

    public float getDMG()
    {
        // Recalculates attack against the current target's defense and stores it in Stats before
        // returning it, so _target must be set.
        Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getCalculateDEF());
        return Stats.getCalculateATT();
    }

    public float getDMG(int PW)
    {
        // Power is set only for this calculation and then written back as 20, whatever it was
        // before.
        float DMG = 0;
        Stats.setPW(PW);
        DMG = getDMG();
        Stats.setPW(20);
        return DMG;
    }

    public override void ApplyDmg(int PW)
    {
        // Same temporary power override as getDMG(int), applied around a full attack resolution.
        Stats.setPW(PW);
        ApplyDmg();
        Stats.setPW(20);
    }

    public float ApplyDMGCombo(bool dmg, float DMGTotal,int power)
    {
        // The return value is always the computed damage for the given power. DMGTotal is applied
        // as special damage only when dmg is true and is never returned.
        float _Damage = getDMG(power);
        if (dmg)
        {
            _target.GetComponent<Character>().EspecialDamageRecived(DMGTotal);
        }

        return _Damage;
    }

    #region [Hit,Blocking,Damaged]

    void ActiveHit()
    {
            // A hit reaction interrupts only a cancellable attack or no attack, and never a combo
            // or a block. RestartActions first ends a cancellable attack. The isHit check stops
            // the Hit state from restarting while it already plays.
            if (CanCancelAction || !Stats._isAttacking)
            {
                if (!Stats._CanCombo && !Stats._isBlocking)
                {
                    RestartActions();
                    if (!GetComponent<Animator>().GetBool("isHit"))
                    {
                        GetComponent<Animator>().Play("Hit", 0, 0f);
                        GetComponent<Animator>().SetBool("isHit", true);
                        Stats._isBlocking = false;
                        Stats._isHitting = true;
                        CanBlockAgain = false;
                        Stats._CanBlock = false;
                    }
                }

            }
    }

    protected override void CheckisHit()
    {
        if (HitBool)
        {
            HitBool = false;
            GetComponent<Animator>().Play("Hit", 0, 0f);
            GetComponent<Animator>().SetBool("isHit", true);
            Stats._isBlocking = false;
            Stats._isHitting = true;
            CanBlockAgain = false;
            Stats._CanBlock = false;
        }
    }
    #endregion
    #region[Attack/End]

    public override void EndAttack()
    {
        CanCancelAction = false;
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isAttackingLow", false);
        GetComponent<Animator>().SetBool("isAttackingHigh", false);
        TrueAttack();
    }

    //True TYpe of Attack

    void TrueAttack()
    {
        // Records the attack type set by SetAttack. The attack cooldown and UI bars reset only
        // when no hit reaction is playing.
        Stats.DefineAttak(TypeActualAttack);
        if (!GetComponent<Animator>().GetBool("isHit"))
        {
            Stats.resetCDAttack();
            CombatGameController.instance._UICController.ChangeBars();
        }

        Stats._isAttacking = false;
        Stats._isBlocking = false;

        Stats._CanCombo = false;
    }

    protected override void DamageRecived(float dmg, int type , bool feedback, bool critic)
    {
        // Incoming damage is ignored after death. HP changes by the negated amount, and the amount
        // shown comes from Stats.getDamageReceived.
        if (!_isDeath)
        {
            Stats._isBlocking = false;
            if (!Stats.CalculateCurrentHP(-dmg, type))
            {
            }
            //Get Damage Recived
            float TotalDMG = Stats.getDamageReceived();
            //Control Resources
            if (Stats.GetGoodLife())
            {
                CombatGameController.instance._UICController.ActivateFadeLife(false);
            }
            else
            {
                CombatGameController.instance._UICController.ActivateFadeLife(true);
            }
            // With feedback, a hit reaction plays when blocking is allowed. When blocking is
            // neither allowed nor active, the block animation ends first. EndAnimBlock then runs
            // in every case.
            if ((feedback) && (Stats._CanBlock))
            {
                ActiveHit();

            }
            else if ((feedback && !Stats._CanBlock && !Stats._isBlocking))
            {
                EndAnimBlock();
                ActiveHit();
            }
            EndAnimBlock();
            // Effects, damage numbers and the death check run only for positive damage.
            if (dmg > 0)
            {
                ExecuteParticle("Damage");
                AppController.instance.ActivateShake(0.25f, 0.045f, 0.5f);
                PaintDamage(TotalDMG, critic);
                CheckisDead();
            }
        }
    }

    public void EndHitAnim()
    {
        GetComponent<Animator>().SetBool("isBlocking", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
        // Ending the hit reaction re-enables blocking and clears the hitting and blocking flags
        // that ActiveHit and CheckisHit set.
        Stats._CanBlock = true;
        Stats._isHitting = false;
        Stats._isBlocking = false;

    }

    public void CheckisDead()
    {
        // Runs only once thanks to _isDeath. The dead-dungeon state follows 3 seconds later
        // through Invoke, which looks the method up by its string name.
        if (Stats.getCurrentHP() <= 0 && !_isDeath)
        {
            _isDeath = true;
            GetComponent<Animator>().SetBool("isDeath", true);
            CombatGameController.instance.setActiveCombo(false);
            GetComponent<Animator>().SetBool("isHit", false);
            Invoke("ActiveScreendDead", 3f);
        }
    }

    void ActiveScreendDead()
    {
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Dead);
    }

    #endregion
    #region[CoolDown]
    protected override void CDAttack()
    {
        if (!StopUpdateCD)
        {
            // The countdown runs only when updates are not paused, no attack is ready or in
            // progress, and blocking is allowed. For example, 0.05 left at 0.016 per frame reaches
            // zero after four frames. The next frame marks the attack ready and clamps the value
            // to 0.
            if (!Stats._CanAttack && !Stats._isAttacking && Stats._CanBlock)
            {
                CombatGameController.instance._UICController.UpdateCooldown();
                if (Stats._currAttackCd <= 0)
                {
                    Stats._CanAttack = true;
                    CombatGameController.instance._UICController.ChangeImageCenterAttack();
                    Stats._currAttackCd = 0f;
                }
                else
                {
                    Stats._currAttackCd -= Time.deltaTime;
                }
            }
        }


    }

    protected override void CDBlock()
    {
        // OnceBlock, set by StartBlock, limits this to one countdown per block. At expiry,
        // FinishIsBlocking is scheduled 0.25 s later, once, and the block ends right away unless a
        // hit-block animation is playing.
        if (Stats._isBlocking && Stats.OnceBlock)
        {

            Stats._currBlockCd -= Time.deltaTime;
            if (Stats._currBlockCd <= 0)
            {
                
                Stats.OnceBlock = false;
                if (!MakeBlockNormal)
                {
                    MakeBlockNormal = true;
                    Invoke("FinishIsBlocking", 0.25f);
                }
                if (!GetComponent<Animator>().GetBool("isHitBlock"))
                {
                    EndBlocking();
                }
            }
        }
    }

    void FinishIsBlocking()
    {
            Stats._isBlocking = false;
            MakeBlockNormal = false;
    }

    #endregion
    protected override void SetAttack(bool state)
    {
        // Passing false only clears _isAttacking; the attack parameters stay set until EndAttack
        // clears them.
        Stats._isAttacking = state;
        if (state)
        {

            if (_AttackPlayer == 0)
            {
                TypeActualAttack = 0;
                GetComponent<Animator>().SetBool("isAttackingHigh", true);
            }
            else if (_AttackPlayer == 1)
            {
                TypeActualAttack = 1;
                GetComponent<Animator>().SetBool("isAttacking", true);
            }
            else if (_AttackPlayer == 2)
            {
                TypeActualAttack = 2;
                GetComponent<Animator>().SetBool("isAttackingLow", true);
            }
        }

    }


    public override void RestartActions()
    {
        // Acts only inside the cancel window opened by ActiveCancel, and also clears the block
        // start and end parameters.
        if (CanCancelAction)
        {
            CanCancelAction = false;
            EndAttack();
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().SetBool("isAttackingLow", false);
            GetComponent<Animator>().SetBool("isAttackingHigh", false);
            GetComponent<Animator>().SetBool("InitBlocking", false);
            GetComponent<Animator>().SetBool("EndBlocking", false);
        }
    }

    protected override void DamageBlocked(float dmg, bool critic, int type)
    {

        // Checked in order. With no block threshold, a counter depends on Stats.getCountered and a
        // living target, and otherwise a plain block happens. With a threshold of 3, the first
        // three blocked hits are normal blocks and raise NumberBlocks to 3; the fourth starts the
        // combo. If the target is dead at that point, the hit is not blocked at all.
        if (Stats.getCountered() && NumberBlocksToCounter == 0 && _target != null && !_target.GetComponent<Enemy>().getDeath())
        {

            StartCombo();
            CanBlockAgain = false;
            EndAnimBlock();
            Stats._isBlocking = false;
        }
        else if (NumberBlocksToCounter == 0)
        {
            BlockNormal(dmg, type);
        }
        else if (NumberBlocks >= NumberBlocksToCounter)
        {
            if (_target != null && !_target.GetComponent<Enemy>().getDeath())
            {
                StartCombo();
                CanBlockAgain = false;
                EndAnimBlock();
                Stats._isBlocking = false;
            }
           
        }
        else
        {
            if (BlockNormal(dmg, type))
            {
            }
            NumberBlocks++;

            // Lets the next StartBlock take the chained path even though _CanBlock is false.
            CanBlockAgain = true;
            MakeBlockNormal = false;
        }



    }

    private bool BlockNormal(float dmg, int type)
    {
        // Returns true when no damage got through. Block damage is computed from the attacker's
        // attack, cast to int, and the incoming amount. The block animation and bonus run even
        // when dmg is 0.
        bool damageTaken = false;
        GetComponent<Animator>().speed = 1f;
        if (dmg > 0)
        {
            float calculate = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type);
            if (calculate != 0)
            {
                ExecuteParticle("Damage");
                if (!Stats.CalculateCurrentHP(-calculate))
                {
                }
                PaintDamage(-calculate, false);
                    damageTaken = true;
                CheckisDead();
            }
        }
        MakeBlock = true;
        ActivateHitBlock();
        AddBonusBlocking();

        if (damageTaken)
            return false;
        return true;
    }


    //Assitive To BarManagement
    void AddBonusBlocking()
    {


        // A successful block earns an attack cooldown bonus and a success signal in the UI.
        Stats.SetBonusCDAttack();
        CombatGameController.instance._UICController.Succes();

    }

    public void EndBlockHitAnim()
    {
        GetComponent<Animator>().SetBool("isBlocking", false);
        // Re-enables blocking after the block hit animation.
        Stats._CanBlock = true;
    }
    #region Another Methods

    public void setAttack(int value)
    {
        _AttackPlayer = value;
    }

    public int getAttack()
    {
        return _AttackPlayer;
    }

    public void ChangeTarget()
    {
        // Must run again whenever the current enemy changes, since damage and counters all read
        // _target.
        _target = CombatGameController.instance._currentEnemy;
    }

    public void setNumberCounter(int number)
    {
        // Starts a new count toward the counter threshold.
        NumberBlocksToCounter = number;
        NumberBlocks = 0;
    }

    public void ExecuteParticle(string name)
    {
        CombatGameController.instance.PC.ExecuteParticle(name);
    }

    public void ExecuteParticleCombo(string name)
    {
        // Plays on the UI canvas, not through the world particle controller.
        CombatGameController.instance._UICController.ExecuteParticleCanvasFC(name);
    }

    public void EnterDungeon()
    {
        GetComponent<Animator>().SetBool("Enter", true);
        GetComponent<Animator>().SetBool("Leave", false);
    }

    public void EndEnterDungeon()
    {
        // Leaving the entry animation also clears the controller's Transition flag.
        CombatGameController.instance.Transition = false;
        GetComponent<Animator>().SetBool("Enter", false);
    }

    #endregion
}
