using UnityEngine;

public class PoleStickPunch : Enemy
{
    public GameObject shield;
    public ParticleSystem _PS;
    private bool shieldThrown = false;
    public GameObject HalpFC;

    void Start()
    {
        // TUtorial Config
        if (AppController.instance.GS == GameState.Normal)
        {
            // Init with shield stopped breadking but in time compare with Tutorial
            shieldThrown = true;
            shield.SetActive(false);
            Stats.SetVelocityCD(3.0f);
            HalpFC.SetActive(false);
        }
        else if (AppController.instance.GS == GameState.TutorialFullCounter)
        {
            // Same as Normal but without shield acitve
            Stats.SetVelocityCD(3.0f);
            // Starts blocking, so every hit lands in the effect-only `DamageBlocked` until
            // `DropShield` clears it.
            Stats._isBlocking = true;
        }
        else
        {
            // This branch covers any GS value other than Normal and TutorialFullCounter.
            Stats._isBlocking = true;
            HalpFC.SetActive(false);
        }
        Invoke("CooldownInitCombat", 1.0f);
        _target = CombatGameController.instance._player;
        Stats.StartLevelEnemy(1);
    }

    void Update()
    {
        base.Update();
    }

    public override void ApplyDmg()
    {
        base.ApplyDmg();
        // Tells the game that theres no more reasons to wait for the player on this stage
        if (!shieldThrown && AppController.instance.GS == GameState.TutorialBasic && DojoController.instance.CheckIsBlocked())
        {
            DropShield();
            return;
        }
    }

    protected override void DamageBlocked(float dmg, bool critic, int type)
    {
        // Plays effects only, with no HP change, which makes the enemy immune while blocking.
        // Requires a `ParticleSystem` on the first child.
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
    }

    public void CheckFullCounterHelp()
    {
        if (AppController.instance.GS == GameState.TutorialFullCounter)
            _PS.Play();
    }

    private void DropShield()
    {
        Stats.SetVelocityCD(3.0f);
        Stats._isBlocking = false;
        DetachShield();
        EndAttack();
        Stats._isBlocking = false;
    }

    public void DetachShield()
    {
        // Guard so that the shield gets its physics impulse once, even though both `DropShield`
        // and `Death` call this.
        if (shieldThrown)
            return;
        shieldThrown = true;
        RemoveObjectFromAnimator(shield, GetComponent<Animator>());
        shield.GetComponent<Rigidbody>().isKinematic = false;
        shield.GetComponent<Rigidbody>().AddForce(new Vector3(-100.0f, 150.0f, 70.0f));
        shield.GetComponent<Rigidbody>().AddTorque(new Vector3(-100.0f, 50.0f, 70.0f));
    }

    public static void RemoveObjectFromAnimator(GameObject gameObject, Animator animator)
    {
        // The object is detached before `Rebind` and reattached afterwards. Doing it in that order
        // stops the Animator from binding to and driving the object's transform, while the saved
        // playbackTime keeps the current animation position.
        var parent = gameObject.transform.parent;
        gameObject.transform.parent = null;

        var time = animator.playbackTime;
        animator.Rebind();
        animator.playbackTime = time;

        gameObject.transform.parent = parent;
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        // Speed 0 freezes the pose, and `StopUpdate` halts the enemy's own logic before the shield
        // and skeleton are thrown.
        GetComponent<Animator>().speed = 0.0f;
        StopUpdate = true;
        DetachShield();
        RemoveObjectFromAnimator(Skeleton, GetComponent<Animator>());
        Skeleton.GetComponent<Rigidbody>().isKinematic = false;
        Skeleton.GetComponent<Rigidbody>().AddForce(new Vector3(-100.0f, 150.0f, 70.0f));
        Skeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100.0f, 50.0f, 70.0f));

        // Invoke by string name, after 2 s.
        Invoke("Destroy", 2.0f);
        if (AppController.instance.GS == GameState.TutorialBasic)
            DojoController.instance.FinishInitialTutorial();
        else if (AppController.instance.GS == GameState.TutorialFullCounter)
            DojoController.instance.InvokePunch();
        else if (AppController.instance.GS == GameState.Normal)
            DojoController.instance.InvokePunch();
    }
}
