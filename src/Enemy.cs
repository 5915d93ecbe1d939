/*
 * The base for combat enemies, built around a timed attack loop. Update counts the attack cooldown
 * down while combat is active, the enemy is not stunned and StopUpdate is clear. At zero it sets
 * StopUpdate and calls EnemyAttack, and EndAttack or a cancel in ActiveHit resets the cooldown and
 * resumes. Damage goes through DamageRecived, which paints feedback and calls Death at zero HP
 * unless a damage combo runs. Death drops items and runs a timed coroutine that freezes the
 * animator, grants EXP and money, and destroys the object. Subclasses override EnemyAttack,
 * ActiveHit, Death and the combo hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : Character
{
    /// <summary>
    /// While true, the attack cooldown in Update does not tick. It is set before each attack and
    /// during waits, and cleared by EndAttack and the cooldown callbacks.
    /// </summary>
    public bool StopUpdate;
    /// <summary>
    /// Set by Death. It blocks further damage and attacks, and makes Update run FadeOutDeath every
    /// frame.
    /// </summary>
    protected bool DeathBool;
    protected bool isinCombo;
    protected float burnDissolve;

    public GameObject Skeleton;
    public GameObject SkeletonBurn;
    public GameObject ParticlePosition;

    public string NameEnemy;
    public string ASName;
    public int ProbabilityState;

    /// <summary>
    /// Zero-based, so id_difficulty 1, 2 and 3 become 0, 1 and 2. It picks the material path entry
    /// and the stat multiplier.
    /// </summary>
    protected int Dificulty;

    /// <summary>
    /// The base reward before the level-gap scaling in AddEXP; ActivateBoss replaces it.
    /// </summary>
    protected float MoneyBase = 30;

    public bool Trainer;


    // Start is called before the first frame update
    protected void Start()
    {
        if (Database.instance.dungeonModel != null)
            Stats.ModifyStatsByLevel(Database.instance.dungeonModel.level);
        // StopUpdate stays true for the first second, until CooldownInitCombat clears it, so no
        // attack starts on spawn.
        StopUpdate = true;
        Invoke("CooldownInitCombat", 1f);
        EnemyModel enemyModel = Database.instance.GetEnemyModel(NameEnemy);
        
        _target = CombatGameController.instance._player;

        if (Database.instance.dungeonModel != null)
        {
            Stats.StartLevelEnemy(Database.instance.dungeonModel.level);
        }
        else
        {
            // Outside a dungeon a fixed level value is passed instead.
            Stats.StartLevelEnemy(10000000);
        }

        // Runs after the level is set and before the difficulty changes below.
        base.Start();
        if (enemyModel != null)
        { 
            // For example, id_difficulty 3 gives Dificulty 2, so ChangeStatsDificulty calls
            // ModifyStats(0.2f). Without a model, Dificulty keeps 0.
            Dificulty = enemyModel.id_difficulty - 1;
        }
        

        ChangeColorDificulty();
        ChangeStatsDificulty();

    }

    private void CooldownInitCombat()
    {
        StopUpdate = false;
    }

    public bool getDeath()
    {
        return DeathBool;
    }

    protected virtual void ChangeStatsDificulty()
    {
        // Difficulty 0, or any value other than 1 and 2, leaves the stats unchanged.
        if(Dificulty == 1)
        {
            Stats.ModifyStats(0.1f);
        }else if (Dificulty == 2)
        {
            Stats.ModifyStats(0.2f);
        }
    }

    public void Stop()
    {
        Invoke("CooldownInitStop", 1.25f);
    }

    private void CooldownInitStop()
    {
        StopUpdate = true;
    }

    protected void Update()
    {
        if (DeathBool)
        {
            // Runs ahead of the combat checks, so the burn fade keeps going every frame after
            // death even when combat is inactive.
            FadeOutDeath(3f);
        }
        if (CombatGameController.instance.getActive() && !_AS.getStun())
        {
            if (!StopUpdate)
            {
                Stats._currAttackCd -= Time.deltaTime;
                if (Stats._currAttackCd <= 0)
                {
                    // Set before the attack so the cooldown stays frozen until EndAttack or a
                    // cancel clears it.
                    StopUpdate = true;
                    EnemyAttack();
                }
            }
        }
    }

    protected virtual void EnemyAttack()
    {
        // Only one attack in a row can be cut short by a hit. ActiveHit cancels it and sets
        // CanCancelBlocked, so the next attack gets no CanCancelAction until EndAttack clears
        // CanCancelBlocked.
        if (!CanCancelBlocked)
        {
            CanCancelAction = true;
        }
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (!DeathBool)
        {
            AddAttack();
        }
    }

    public virtual void ApplyASShoot()
    {

    }
    public override void EndAttack()
    {
        CanCancelAction = false;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);
        Stats.resetCDAttack();
        StopUpdate = false;
        CanCancelBlocked = false;
    }

    public void DebugParticleSlashEnemy(int type)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy(type);
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic)
    {
        if (!DeathBool)
        {
            // A false result is shown as a miss and skips the particles, the death check and the
            // hit reaction.
            if (!Stats.CalculateCurrentHP(-dmg, type))
            {
                PaintMiss();
            }
            else
            {
                if (critic)
                {
                    CombatGameController.instance.PC.ExecuteParticle("CriticalEnemy");
                }

                if (dmg > 0)
                {
                    CombatGameController.instance.PC.ExecuteParticleEnemy(type);
                }
                float dmgreceived = Stats.getDamageReceived();
                if(dmg >0) PaintDamage(dmgreceived, critic);
                // During a damage combo, death is deferred to CheckDeath.
                if (Stats.getCurrentHP() <= 0 && !CombatGameController.instance.getDmgCombo())
                {
                    Death();
                }

                if (feedback) ActiveHit();
            }
        }
    }

    protected override void DamageBlocked(float dmg, bool critic, int type)
    {
    }

    public override void ApplyDmg()
    {
        bool Critic=false;
        // The whole attack is skipped while a damage combo runs.
        if (!CombatGameController.instance.isinDmgCombo)
        {
            // True means the attack is not evaded. False sends a zero-damage hit to the target and
            // paints a miss.
            if (Stats.getEvasion(_target.GetComponent<Character>().Stats._EV))
            {
                // True marks a critical. The critical particle plays only if the target also
                // reports the hit as received.
                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getCalculateDEF()))
                {
                    Critic = true;
                }
                if (_target.GetComponent<Character>().CheckAttackRecived(Stats.getCalculateATT(),0, true,Critic) && Critic)
                {
                    CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer");
                }
                ApplyAS();
            }
            else
            {
                _target.GetComponent<Character>().CheckAttackRecived(0,0, true,Critic);
                PaintMiss();
            }
        }
    }

    public virtual void ActiveHit()
    {
        // Reacts only when not attacking, or when the current attack is still cancelable.
        if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
        {
            if (CanCancelAction)
            {
                CanCancelBlocked = true;
                CanCancelAction = false;
                Stats._isAttacking = false;
                Stats.resetCDAttack();
                StopUpdate = false;
            }
            if (!isinCombo)
            {
                GetComponent<Animator>().SetBool("isAttacking", false);
                GetComponent<Animator>().SetBool("isHit", true);
            }       
        }
    }

    protected override void SetAttack(bool state)
    {
        Stats._isAttacking = state;
        if (state)
        {
            GetComponent<Animator>().SetBool("isAttacking", true);
        }
    }
    
    public void EndHit()
    {
        GetComponent<Animator>().SetBool("isHit", false);
    }

    public virtual void InitComboEffect()
    {
        if (!isinCombo)
        {
            // The guard keeps repeated calls from restarting the combo. EndAttack clears
            // StopUpdate, so it is set true again right after to hold the loop.
            isinCombo = true;
            EndAttack();
            StopUpdate = true;
            GetComponent<Animator>().SetBool("isAttacking", false);
            // After 0.05 s, Relentitzar drops the animator to 5% speed for the combo's slow
            // motion.
            Invoke("Relentitzar",0.05f);
        }      
    }

    private void Relentitzar()
    {
        GetComponent<Animator>().speed = 0.05f;
    }

    public virtual void EndComboEffect()
    {
        GetComponent<Animator>().speed = 1;
        GetComponent<Animator>().SetBool("isHit", true);
        // Normal speed and the hit animation resume at once, but the combo flag and the attack
        // loop stay held for another 0.5 s.
        Invoke("cooldownStop",0.5f);
    }

    private void cooldownStop()
    {
        isinCombo = false;
        StopUpdate = false;
    }

    public override void CheckDeath()
    {
        if (Stats.getCurrentHP() <= 0)
        {
            Death();
        }
    }

    protected virtual void Death()
    {
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isDeath", true);
        DeathBool = true;
        // Timeline: after 1 s the animator freezes, 0.5 s later EXP and money are granted, and 0.5
        // s after that the object is destroyed, 2 s in total.
        StartCoroutine(CooldownDeath());
        DungeonCombatController.instance._CC.DropElements(transform.position, DropElementType.COINS_AND_EQUIPMENT);
    }

    protected virtual void ChangeColorDificulty()
    {
        // Loads "EnemiesMaterial/<NameEnemy>/<Dificulty>" and gives the skeleton renderer its own
        // copy.
        Material material = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial = material;
    }

    protected virtual void AddEXP()
    {
        // A positive gap means the player outlevels the enemy, and each level cuts the reward by
        // 10%. A gap of 5 gives 30 * 0.5 = 15 EXP and, with the default MoneyBase, 15 money. A gap
        // of 10 or more gives 0.
        float levelGap = AppController.instance.PlayerStats._LVL - Stats._LVL;
        float Mult = 1f;
        float Divider = 10;
        if (levelGap >= 0)
        {
            CombatGameController.instance.AddEXP((int)(30f * Mathf.Max(0f, 1 - levelGap*Mult/Divider)));
            DungeonCombatController.instance.AddMoney((int)(MoneyBase * Mathf.Max(0f, 1f - levelGap * Mult/Divider)));
        }
        else
        {
            // A negative gap raises the reward: a gap of -5 gives 30 * 1.5 = 45 EXP and 45 money
            // with the default MoneyBase.
            CombatGameController.instance.AddEXP((int)(30f *(1 + levelGap*-1 * Mult/Divider)));
            DungeonCombatController.instance.AddMoney((int)(MoneyBase * (1f + levelGap * -1 * Mult/Divider)));
        }
    }

    void StopAnimation()
    {
        GetComponent<Animator>().speed = 0;
    }

    IEnumerator CooldownDeath()
    {
        yield return new WaitForSeconds(1f);
        StopAnimation();
        yield return new WaitForSeconds(0.5f);
        AddEXP();
        yield return new WaitForSeconds(0.5f);
        Destroy();
    }

    void Destroy()
    {
        Destroy(this.gameObject);
    }

    public virtual void FadeOutDeath(float duration)
    {
        Skeleton.SetActive(false);
        SkeletonBurn.SetActive(true);
        // Grows by 0.5 per second of frame time, reaching about 1 by the 2 s destroy.
        burnDissolve += Time.deltaTime * 0.5f;
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", burnDissolve);
    }

    public virtual void ApplyAS()
    {
        // Range(0, 100) yields 0–99, so ProbabilityState works as a percentage. A value of 30
        // gives a 30% chance, 0 never applies the state and 100 always does.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < ProbabilityState)
        {
            _target.GetComponent<Character>().CheckState(ASName);
        }
    }

    public void ActivateBoss(float Money)
    {
        MoneyBase = Money;
        // Enlarges the enemy 1.5 times on every axis.
        transform.localScale = new Vector3(transform.localScale.x * 1.5f, transform.localScale.y * 1.5f, transform.localScale.z * 1.5f);
    }
}
