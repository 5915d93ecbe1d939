using UnityEngine;

public class SpiderWood : Enemy {

    public GameObject Bullet;
    public GameObject BulletPos;

    private bool Shooted;
    private int probabilityAttack = 50;
    private int probabilityShot = 50;

    void Start () {
        base.Start();
        Stats.SetVelocityCD(1.75f);
        if (Dificulty != 2)
        {
            // With `ProbabilityState` at 0, the roll in `ApplyAS` (0–99) can never be below it, so
            // no state is applied.
            ASName = string.Empty;
            ProbabilityState = 0;
        }
           
    }

    void Update () {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        if (!CanCancelBlocked)
            CanCancelAction = true;
        // Melee uses 10; `Shooting` lowers the value to 5 for the projectile.
        Stats.setPW(10);
        int roll = Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (roll < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            GetComponent<Animator>().SetBool("isShooting", true);
        }
    }
    public void Shooting()
    {
        Shooted = true;
        Stats.setPW(5);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        // Set on the prefab before instantiation, so the spawned bullet inherits this enemy as its
        // `_target`.
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
        
    }
    public void EndShootAnim()
    {
        GetComponent<Animator>().SetBool("isShooting", false);
        StopUpdate = false;
        Stats.resetCDAttack();
    }
    public override void ApplyAS()
    {
        // `Shooted` is consumed here, so each shot allows at most one state roll.
        if (Shooted)
        {
            Shooted = false;
            int roll = Random.Range(0, 100);
            // For example, a `ProbabilityState` of 30 applies the state on rolls 0–29, a 30%
            // chance.
            if (roll < ProbabilityState) _target.GetComponent<Character>().CheckState(ASName);
        }
    }

    public override void ActiveHit()
    {
        // Reacts only when not attacking or when cancellable, and never mid-shot. Cancelling also
        // resets the attack cooldown and resumes the enemy's logic.
        if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction )
        {
            if(!GetComponent<Animator>().GetBool("isShooting"))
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
                    GetComponent<Animator>().SetBool("isShooting", false);
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }
            }
           
        }
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isShooting", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("isShooting", false);
        base.InitComboEffect();
    }
}
