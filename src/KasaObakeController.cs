/*
 * An enemy whose attack turns either attack or hide. While hidden, its _CENTER and _UP stats are
 * zero and hits get no reaction; EndHidden and EndAttackDodge restore them and resume the loop.
 * Difficulty, set in Enemy.Start, picks the attack/hide split and the cooldown speed. With Madera
 * set, the animator is frozen and Update never runs the attack loop.
 */
using UnityEngine;

public class KasaObakeController : Enemy
{
    public ParticleSystem PSAtt;
    public bool Madera;

    private int probabilityAttack = 70;
    private int probabilityCover = 30;

    // Start is called before the first frame update
    void Start()
    {
        if (Madera)
        {
            GetComponent<Animator>().speed = 0;
        }
        base.Start();
        // Must follow base.Start, which sets Dificulty. Dificulty 0 gives easy (80/20, speed 3), 1
        // gives medium (60/40, speed 2), and any other value gives hard (40/60) with the cooldown
        // speed left as it was.
        AssignProbability();
    }

    private void AssignProbability()
    {
        if (Dificulty == 0)
        {
            EasyEnemy();
        }else if (Dificulty == 1)
        {
            MediumEnemy();
        }
        else
        {
            HardEnemy();
        }
    }

    public void ExecutePS()
    {
        PSAtt.Play();
    }

    private void EasyEnemy()
    {
        probabilityAttack = 80;
        probabilityCover = 20;
        Stats.SetVelocityCD(3f);
    }

    private void MediumEnemy()
    {
        probabilityAttack = 60;
        probabilityCover = 40;
        Stats.SetVelocityCD(2f);
    }

    private void HardEnemy()
    {
        probabilityAttack = 40;
        probabilityCover = 60;
    }

    // Update is called once per frame
    void Update()
    {
        if(!Madera)
        base.Update();
    }

    protected override void EnemyAttack()
    {
        if (!CanCancelBlocked)
        {
            CanCancelAction = true;
        }
        // A roll of 0–99 below probabilityAttack attacks, so on easy 80 of 100 outcomes attack and
        // 20 hide.
        int random = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (random < probabilityAttack)
        {
            AddAttack();
        }else
        {
            HideDefense();
        }

    }

    private void HideDefense()
    {
        GetComponent<Animator>().SetBool("isHidden", true);
        // Zeroing these while hidden is undone only by EndHidden.
        Stats._CENTER = 0;
        Stats._UP = 0;
    }

    public void EndHidden()
    {
        Stats._CENTER = 1;
        Stats._UP = 0.65f;
    }

    public void EndAttackDodge()
    {
        GetComponent<Animator>().SetBool("isHidden", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public override void ActiveHit()
    {
        if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
        {

            // Hits while hidden get no reaction and do not cancel anything.
            if (!GetComponent<Animator>().GetBool("isHidden"))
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
    }

    protected override void Death()
    {
        // Cleared so the hidden state does not hold off the death animation.
        GetComponent<Animator>().SetBool("isHidden", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        // The zones are restored first so they do not stay at zero through the combo.
        EndHidden();
        GetComponent<Animator>().SetBool("isHidden", false);
        base.InitComboEffect();
    }
}
