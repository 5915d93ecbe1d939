using UnityEngine;

public class Yurei : Enemy {

    public GameObject Bullet;
    public GameObject BulletPos;

	void Start () {
        base.Start();
        // Difficulty 1 uses 7, difficulty 2 uses 5, and other difficulties keep whatever value the
        // stats already hold.
        if (Dificulty == 1)
            Stats.setPW(7);
        else if (Dificulty == 2)
            Stats.setPW(5);
	}
	
	void Update () {
        base.Update();
	}

    protected override void ChangeColorDificulty()
    {
        Material[] materials = new Material[2];
        // The path is built as EnemiesMaterial/, then `NameEnemy`, then the difficulty number.
        // Each slot gets its own instantiated copy. A missing resource makes `Instantiate` throw.
        materials[0] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        materials[1] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = materials;
    }

    protected override void EnemyAttack()
    {
        Stats._isAttacking = true;
        if (!CanCancelBlocked)
            CanCancelAction = true;

        
      
        {
            // Any difficulty other than 0 or 1 takes the third pattern.
            if (Dificulty == 0)
            {
                AddAttack();
            }
            else if(Dificulty == 1)
            {
                Shooting2();
            }
            else
            {
                Shooting3();
            }
        }

    }

    private void Shooting2()
    {
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking2", true);
    }

    private void Shooting3()
    {
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking3", true);
    }


    public override void ActiveHit()
    {
        // A hit interrupts only when the enemy is not attacking or the action is cancellable.
        // Cancelling also resets the attack cooldown and resumes its logic.
        if (!Stats._isAttacking || CanCancelAction)
        {
            if (CanCancelAction)
            {
                    CanCancelBlocked = true;
                    CanCancelAction = false;
                Stats._isAttacking = false;
                Stats.resetCDAttack();
                StopUpdate = false;
            }
           if(!isinCombo)
           { 
                GetComponent<Animator>().SetBool("isAttacking", false);
                GetComponent<Animator>().SetBool("isHit", true);
           }
        }

    }

    public void Shooting()
    {
        // Passes the difficulty to the player, whereas `ShootAgain` fires the same projectile
        // without setting this counter.
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(Dificulty);
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);


    }

    public void ShootAgain()
    {

        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }
    private void ResetCDDebug()
    {
       StopUpdate = false;
    }

    private void MakeApplyDmg()
    {
        ApplyDmg();
    }

    public void EndShootAnim()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isAttacking2", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;

    }


    public override void FadeOutDeath(float duration)
    {
        Skeleton.SetActive(false);
        SkeletonBurn.SetActive(true);
        // The dissolve rises by 0.5 per second of frame time per call. At 60 frames a second each
        // call adds about 0.0083, so two seconds of per-frame calls raise it by 1.0.
        burnDissolve += Time.deltaTime * 0.5f;
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_SliceAmount", burnDissolve);
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().materials[1].SetFloat("_SliceAmount", burnDissolve);
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isAttacking2", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("isAttacking2", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
        base.InitComboEffect();
    }
}
