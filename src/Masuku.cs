/*
 * An enemy that takes only type 0 damage. Any other type plays the evade particle and, unless it
 * is attacking, starts the Evade animation and holds the loop until EndEvade resets the cooldown.
 * Shooting spawns a copy of Bullet at BulletPos whose ProjLoop _target is this enemy.
 */
using UnityEngine;

public class Masuku : Enemy
{
    public GameObject Bullet;
    public GameObject BulletPos;
    public ParticleSystem Evade;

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

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic)
    {
        if(type != 0)
        {
            // Other damage types never count as critical.
            critic = false;
        }
        if(type == 0)
        {
            base.DamageRecived(dmg, type, feedback, critic);
        }
        else
        {
            if (!GetComponent<Animator>().GetBool("isAttacking"))
            {
                GetComponent<Animator>().SetBool("Evade", true);
                StopUpdate = true;

            }
            Evade.Play();
        }
    }

    public void Shooting()

    {
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        // Set on the prefab before Instantiate, so the spawned copy carries the reference.
        Bullet.GetComponent<ProjLoop>()._target = this;
        // The loop stays held after a shot until something clears StopUpdate.
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void EndEvade()
    {
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("Evade", false);
        StopUpdate = false;
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("Evade", false);
        base.Death();
    }

    public override void RestartActions()
    {
        base.RestartActions();
        GetComponent<Animator>().SetBool("Evade", false);
    }

    public override void InitComboEffect()
    {
        // Evade is ended first, which also resets the cooldown, so the combo starts from a clean
        // state.
        EndEvade();
        base.InitComboEffect();
    }
}
