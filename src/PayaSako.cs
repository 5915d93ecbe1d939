/*
 * An enemy that takes damage only while Weak is true, which SetWeak, SetWeakTrue and SetWeakFalse
 * control. Otherwise hits only play the particle system on child index 3. Each attack turn either
 * attacks or starts the weak animation, and a weak turn forces the next turn to attack. ActiveHit
 * always ends the weak phase and restarts the loop, and combos set Weak so their hits land.
 */
using UnityEngine;

public class PayaSako : Enemy
{
    private bool Weak;
    private int probabilityAttack = 50;
    private int probabilityWeak = 50;
    

    // Start is called before the first frame update
    void Start()
    {
        base.Start();

    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic)
    {
        if (!DeathBool)
        {
            if (Weak)
            {
                if (!Stats.CalculateCurrentHP(-dmg, type))
                {
                    PaintMiss();
                }
                else
                {
                    CombatGameController.instance.PC.ExecuteParticleEnemy(type);
                    
                    float dmgreceived = Stats.getDamageReceived();
                    PaintDamage(dmgreceived, critic);
                }
                // Unlike the base, HP is checked for death even when the hit misses.
                if (Stats.getCurrentHP() <= 0 && !CombatGameController.instance.getDmgCombo())
                {
                    Death();
                }

                if (feedback) ActiveHit();
            }
            else
            {
                transform.GetChild(3).GetComponent<ParticleSystem>().Play();
            }
        }
    }

    protected override void EnemyAttack()
    {
        // Attacks here are never marked cancelable.
        CanCancelAction = false;
        int random = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        // Example: at 50/50, a roll of 70 starts the weak phase and sets probabilityAttack to 100.
        // The next turn then always attacks, which resets both values to 50.
        if(random< probabilityAttack)
        {
            AddAttack();
            probabilityAttack = 50;
            probabilityWeak = 50;
        }
        else
        {
            InitWeak();
            probabilityWeak = 0;
            probabilityAttack = 100;
        }
    }

    private void InitWeak()
    {
        GetComponent<Animator>().SetBool("isWeak", true);
    }

    public void endWeak()
    {
        SetWeak(false);
        GetComponent<Animator>().SetBool("isWeak", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public void SetWeak(bool weak)
    {
        Weak = weak;
    }
    public void SetWeakTrue()
    {
        Weak = true;
    }
    public void SetWeakFalse()
    {
        Weak = false;
    }

    public override void ActiveHit()
    {
        if (!isinCombo)
        {
            GetComponent<Animator>().SetBool("isAttacking", false);
            // endWeak also resets the cooldown and resumes the loop on every hit outside a combo.
            endWeak();
            GetComponent<Animator>().SetBool("isHit", true);
        }
           
    }

    public override void InitComboEffect()
    {
        // Weak is set for the whole combo so its hits pass the Weak check.
        SetWeak(true);
        GetComponent<Animator>().SetBool("isWeak", false);
        base.InitComboEffect();
    }

    public override void EndComboEffect()
    {
        // Clears Weak again and resumes the loop before the shared combo ending.
        endWeak();
        base.EndComboEffect();
    }

}
