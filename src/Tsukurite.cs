using UnityEngine;

public class Tsukurite : Enemy {

    public bool Fase2 = false;
    public bool Stuned = false;
    public bool isinIDLEFakeDeath;
    public bool GotoCombo = false;
    public ParticleSystem Attack;
    public GameObject Stun;

    public float probabilityAttack = 60.0f;
    public float probabilityAttackFast = 40.0f;
    
	
	void Start () {
        base.Start();
        // Blocking from the start means player hits go to `DamageBlocked` unless a window below
        // opens.
        Stats._isBlocking = true;
        Stats.SetVelocityCD(6.0f);
	}
	
	void Update () {
        base.Update();

        // Polling pauses during the 2 s `GotoCombo` window that `EndComboEffect` opens.
        if(Stuned == true && GotoCombo == false)
            CheckStuned();
	}

    protected override void DamageBlocked(float dmg, bool critic, int type)
    {
        if (!isinIDLEFakeDeath)
        {
            transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);

            // The reduced damage is computed from the attacker's calculated ATT. Any non-zero
            // result still costs HP even while blocking.
            float calcDamage = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type);
            if (calcDamage != 0.0f)
            {
                if (critic)
                    CombatGameController.instance.PC.ExecuteParticle("CriticalEnemy");
                if (!Stats.CalculateCurrentHP(-calcDamage))
                {
                }
                PaintDamage(-calcDamage, false);
                CheckDeath();
            }
        }
        
    }

    protected override void EnemyAttack()
    {
        // With `probabilityAttack` at 60, rolls 0–59 give a normal attack and rolls 60–99 a fast
        // one, so the split is 60% to 40%.
        int roll = Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (roll < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            FastAttack();
        }
    }

    /// <summary>
    /// Opens the window in which `DamageRecived` applies damage and the block is dropped.
    /// `FalseCanCancel` closes it and restores the block.
    /// </summary>
    public void ActiveCanCancel()
    {
        CanCancelAction = true;
        Stats._isBlocking = false;
    }

    public void FalseCanCancel()
    {
        CanHitStop();
        Stats._isBlocking = true;
        CanCancelAction = false;
    }

    private void FastAttack()
    {
        // `EndAttack` restores 10.
        Stats.setPW(12);
        GetComponent<Animator>().SetBool("FastAttack", true);
    }

    public void CheckStuned()
    {
        if(_AS.getStun() != true)
        {
            Stuned = false;
            GetComponent<Animator>().SetBool("isStun", false);
            Stun.SetActive(false);
            // If a fake death is in progress, the enemy stays halted instead of resuming.
            StopUpdate = isinIDLEFakeDeath;
            Stats._isBlocking = true;
            // Re-made the CheckVirtualDeath in case Player dont hit the enemy before he stand up
            if(Stats.getCurrentHP() <= 0.0f)
                CheckVirtualDeath();
        }
    }

    public void AugmentSpeed()
    {
        GetComponent<Animator>().speed = 1f;
    }

    public void ReduceSpeed()
    {
        GetComponent<Animator>().speed = 0.5f;
    }

    public override void EndAttack()
    {
        Stats.setPW(10);
        CanCancelAction = false;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("FastAttack", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public override void ActiveHit()
    {
        // During a combo nothing here runs. Outside one, the first hit starts the Stun state and
        // later hits only reset the attack.
        if(!isinCombo)
        {
            CanCancelAction = false;
            if (!isinCombo && !Stuned)
            {
                GetComponent<Animator>().SetBool("isAttacking", false);
                GetComponent<Animator>().SetBool("FastAttack", false);
                GetComponent<Animator>().SetBool("isHit", true);
                CanHitStop();
            }

            if(!Stuned)
            {
                _AS.ActiveState("Stun");
                Stuned = true;
                StopUpdate = true;
            }
            Stats.resetCDAttack();
            Stats._isAttacking = false;
        }

    }

    public void GoToIDLEStun()
    {
        GetComponent<Animator>().SetBool("isStun", true);
        StunedPS();
        GetComponent<Animator>().SetBool("isHit", false);
        Stats._isBlocking = false;
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic)
    {
        if(DeathBool == false && isinIDLEFakeDeath == false)
        {
            // Damage lands only while stunned, while cancellable or in a combo. A false result
            // from `CalculateCurrentHP` is painted as a miss.
            if (Stuned == true || CanCancelAction == true || isinCombo == true)
            {
                if (!Stats.CalculateCurrentHP(-dmg, type))
                {
                    PaintMiss();
                }
                else
                {
                    CombatGameController.instance.PC.ExecuteParticleEnemy(type);
                    float damageDone = Stats.getDamageReceived();
                    if(critic)
                        CombatGameController.instance.PC.ExecuteParticle("CriticalEnemy");
                    PaintDamage(damageDone, critic);
                }

                if (Stats.getCurrentHP() <= 0.0f)
                {
                    // During combo damage the virtual death is deferred; `CheckDeath` and
                    // `CheckStuned` pick it up later.
                    if (!CombatGameController.instance.getDmgCombo())
                        CheckVirtualDeath();
                }
                else if (feedback)
                    ActiveHit();
            }
        }
    }

    public override void CheckDeath()
    {
        if (Stats.getCurrentHP() <= 0.0f)
            CheckVirtualDeath();
    }

    private void CheckVirtualDeath()
    {
        if (DeathBool == false && isinIDLEFakeDeath == false)
        {
            // Difficulty 0 dies at the first zero HP. Higher difficulties fake death once, and
            // after `Fase2` they die for real.
            if (Dificulty != 0)
            {
                if (Fase2 == true)
                    Death();
                else
                {
                    GetComponent<Animator>().SetBool("FakeIDLEDeath", true);
                    GetComponent<Animator>().SetBool("isHit", false);
                    isinIDLEFakeDeath = true;
                    Stats._isBlocking = true;
                    StopUpdate = true;
                    Attack.GetComponent<ParticleSystem>().Stop();
                }
            }
            else
            {
                Death();
            }
        }
        
    }

    protected override void AddEXP()
    {
        // levelGap is player level minus enemy level; each level of gap shifts the reward by 10
        // percent.
        float levelGap = AppController.instance.PlayerStats._LVL - Stats._LVL;
        float exp_PJ_Lvl_Min = 1.0f;
        float exp_PJ_Lvl_Max = 10.0f;
        if (levelGap >= 0)
        {
            // Example: player 3 levels above gives 40 × (1 − 0.3) = 28 EXP; 3 levels below gives
            // 40 × 1.3 = 52. A gap of 10 levels or more gives nothing.
            CombatGameController.instance.AddEXP((int)(40.0f * Mathf.Max(0f, 1.0f - levelGap * exp_PJ_Lvl_Min / exp_PJ_Lvl_Max)));
            // Money uses the same factor. For example, a `MoneyBase` of 20 with the player 2
            // levels above gives 20 × 0.8 = 16.
            DungeonCombatController.instance.AddMoney((int)(MoneyBase * Mathf.Max(0f, 1.0f - levelGap * exp_PJ_Lvl_Min / exp_PJ_Lvl_Max)));
        }
        else
        {
            // Here the gap is negative, so the factor grows without a cap: a gap of -5 gives 40 ×
            // 1.5 = 60 EXP.
            CombatGameController.instance.AddEXP((int)(40.0f * (1.0f + levelGap * -1 * exp_PJ_Lvl_Min / exp_PJ_Lvl_Max)));
            DungeonCombatController.instance.AddMoney((int)(MoneyBase * (1.0f + levelGap * -1 * exp_PJ_Lvl_Min / exp_PJ_Lvl_Max)));
        }
    }

    private void SpecialAtck()
    {
        // The value is raised to 22 only for this single `ApplyDmg` and then set back to 10.
        Stats.setPW(22);
        ApplyDmg();
        Stats.setPW(10);
    }

    private void InitEspecialAttack()
    {
        isinIDLEFakeDeath = false;
        Fase2 = true;
        StopUpdate = false;
        // Difficulty 1 revives with 0.1 and every other difficulty with 0.5.
        if (Dificulty == 1)
            Stats.Revive(0.1F);
        else
            Stats.Revive(0.5F);
        GetComponent<Animator>().SetBool("SpecialAttack", true);
    }

    private void EndSpecialAttack()
    {
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("FastAttack", false);
        GetComponent<Animator>().SetBool("SpecialAttack", false);
        isinIDLEFakeDeath = false;
        Fase2 = true;
        StopUpdate = false;
    }

    private void EndIDLEDeath()
    {
        GetComponent<Animator>().SetBool("isStun", false);
        Stun.SetActive(false);
        GetComponent<Animator>().SetBool("FakeIDLEDeath", false);
        // Invoke by string name, after 5 s.
        Invoke("InitEspecialAttack", 5.0f);
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("FastAttack", false);
        base.InitComboEffect();
    }

    /// <summary>
    /// Leaves the enemy stunned, unblocked and halted. `GotoCombo` holds off `CheckStuned` for 2 s,
    /// so the stun is not ended straight after the combo.
    /// </summary>
    public override void EndComboEffect()
    {
        GetComponent<Animator>().speed = 1.0f;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isStun", true);
        StunedPS();
        StopUpdate = false;
        isinCombo = false;
        Stuned = true;
        StopUpdate = true;
        GotoCombo = true;
        Invoke("CheckGotoCombo", 2.0f);
        Stats._isBlocking = false;
        _AS.ActiveState("Stun");
    }

    private void CheckGotoCombo()
    {
        GotoCombo = false;
    }

    public void CanHit()
    {
        Attack.GetComponent<ParticleSystem>().Play();
        Attack.gameObject.SetActive(true);
    }

    public void CanHitStop()
    {
        Attack.GetComponent<ParticleSystem>().Stop();
        Attack.gameObject.SetActive(false);
    }
    public void StunedPS()
    {
        // The stun visual is not shown once the enemy is dead.
        if (!DeathBool)
        Stun.SetActive(true);
    }


}
