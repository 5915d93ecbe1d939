using UnityEngine;

public class Ranpu : Enemy {

    private int probabilityAttack = 50;
	
	void Start ()
    {
        base.Start();
        // Difficulty is assigned 2 here after `base.Start`, overriding whatever value it had.
        Dificulty = 2;

        if (Dificulty == 0)
            probabilityAttack = 100;
    }
	
	void Update ()
    {
        base.Update();
	}

    protected override void EnemyAttack()
    {
        if (!CanCancelBlocked)
            CanCancelAction = true;

        if(!DeathBool)
        {
            // `Random.Range` with int bounds excludes 100, so the roll is 0–99. A threshold of 50
            // gives a 50% attack chance, and 100 gives a certain attack.
            int roll = Random.Range(0, 100);

            if (roll < probabilityAttack)
            {
                AddAttack();
            }
            else
            {
                BrightAnim();
            }
        }
    }

    private void BrightAnim()
    {
        GetComponent<Animator>().SetBool("Bright", true);
    }

    public void Bright()
    {
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        probabilityAttack = 100;
        // Each `Bright` call schedules its own reset, so overlapping calls can drop the chance
        // back to 50 earlier than 20 s after the latest one.
        Invoke("ChangeProbability", 20);
        if(this.Dificulty == 2)
            Invoke("Cure", 5);
    }

    private void Cure()
    {
        if(!DeathBool)
        {
            // The amount returned by `Cure` is painted as a floating number, in the same way
            // damage is.
            float heal = Stats.Cure(0.2F);
            PaintDamage(heal, false);
        }
    }

    private void ChangeProbability()
    {
        probabilityAttack = 50;
    }

    public void EndBrightAnim()
    {
        GetComponent<Animator>().SetBool("Bright", false);
        StopUpdate = false;
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("Bright", true);
        base.Death();
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("Bright", true);
        base.InitComboEffect();
    }
}
