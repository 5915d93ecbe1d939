/*
 * An enemy that evades every non-zero damage type, starting the Evade animation unless it is
 * attacking. Each attack turn is split evenly between the single attack and a double attack driven
 * by the isAttacking2 flag. Hits get no reaction during the double attack. EndAttack2, Death and
 * the combo hooks clear its extra flags so no animation is left stuck.
 */
using UnityEngine;

public class Ningyo : Enemy
{

    public ParticleSystem Evade;
    private readonly int probabilityAttackDouble = 50;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        Stats.SetVelocityCD(3f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        if (!CanCancelBlocked)
        {
            CanCancelAction = true;
        }
        int random = UnityEngine.Random.Range(0, 100);
        // A roll of 0–99 below 50 gives an even split between the single attack and
        // AddAttackDouble.
        if (random < probabilityAttackDouble)
        {
            // Only the single attack resets the player's counter to 0; the double attack sets it
            // to 1.
            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
            AddAttack();
        }else
        {
            AddAttackDouble();
        }
    }

    public override void ActiveHit()
    {
        if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
        {
            // During the double attack, hits get no reaction even when the attack is cancelable.
            if (!GetComponent<Animator>().GetBool("isAttacking2"))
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
                    GetComponent<Animator>().SetBool("isAttacking2", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }
            }
        }
    }

    private void AddAttackDouble()
    {
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(1);
        // Raises isAttacking2 instead of isAttacking, so DamageRecived can still start an evade
        // during the double attack.
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking2", true);
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic)
    {
        if(type == 0)
        {
            base.DamageRecived(dmg, type, feedback, critic);
        }
        else
        {
            // The evade animation is not started over a running single attack, but the particle
            // always plays.
            if (!GetComponent<Animator>().GetBool("isAttacking"))
            {
                GetComponent<Animator>().SetBool("Evade", true);
                StopUpdate = true;

            }
            Evade.Play();
        }
    }

    public void EndEvade()
    {
        // Unlike EndAttack, this does not reset the cooldown, so the countdown resumes from its
        // current value.
        GetComponent<Animator>().SetBool("Evade", false);
        StopUpdate = false;
    }

    public override void RestartActions()
    {
        base.RestartActions();
        GetComponent<Animator>().SetBool("isAttacking2", false);
    }

    public void EndAttack2()
    {
        // Runs the shared ending (cooldown reset, loop resumed), then clears the double-attack
        // flag.
        base.EndAttack();
        GetComponent<Animator>().SetBool("isAttacking2", false);
    }

    protected override void Death()
    {
        // Clears both of its own flags so neither holds off the death animation.
        GetComponent<Animator>().SetBool("Evade", false);
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        EndEvade();
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.InitComboEffect();
    }
    public override void EndComboEffect()
    {
        // Clears any evade or double attack that began during the slowed combo before the shared
        // ending.
        GetComponent<Animator>().SetBool("Evade", false);
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.EndComboEffect();
    }
}
