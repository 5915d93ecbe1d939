/*
 * A dojo training pole with six life units and a set of cylinder parts that physics knocks off as
 * it is hit. A type 0, 1 or 2 hit costs 1, 2 or 3 Life and throws off that many parts with rising
 * force multipliers. Every slash is reported to DojoController. The pole is then destroyed after
 * 1.5 s, either when the dojo reports the basic finish or, with a respawn request, when Life runs
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoleStick : Enemy
{
    public GameObject[] CilinderParts;
    private int positionCilinder = 0;
    private int Life = 6;
    private int CRRHP = 6;


    // Start is called before the first frame update
    void Start()
    {
        // base.Start is not called, so no dungeon level, difficulty or material applies; level 1
        // stats are used.
        Invoke("CooldownInitCombat", 1f);
        _target = CombatGameController.instance._player;
        Stats.StartLevelEnemy(1);
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic)
    {
         // A broken pole stays 1.5 s before it goes; hits in that time do nothing.
         if (Life <= 0)
             return;
         CombatGameController.instance.PC.ExecuteParticleEnemy(type);
             // Parts removed match the Life cost, capped by the Life left. Checking every branch,
             // a pole throws off exactly 6 parts over its life, the same as its starting Life.
             if (type == 0)
             {
                 DestroyPart(1, 1f);
                 Life--;
             }
             else if (type == 1)
             {
                 if (Life < 2)
                 {
                     DestroyPart(1, 1.425f);
                 }
                 else
                 {
                     DestroyPart(2, 1.425f);

                 }
                 Life -= 2;
             }
             else if (type == 2)
             {
                 // Example: at Life 2, a type 2 hit throws 2 parts and leaves Life at -1.
                 if (Life == 2)
                     DestroyPart(2, 1.75f);
                 else if (Life == 1)
                     DestroyPart(1, 1.75f);
                 else
                     DestroyPart(3, 1.75f);

                 Life -= 3;
             }
                 DojoController.instance.AddSlashPoleStick(type);
                 // When the dojo reports the basic finish, the pole goes without a respawn
                 // request.
                 if (DojoController.instance.GetFinishBasic())
                 {
                     DestroyFinalObject();
                     return;
                 }
                 if (Life <= 0)
                 {
                     DojoController.instance.RespawnPoleStick();
                     DestroyFinalObject();
                 }
    }

    private void DestroyFinalObject()
    {
        StartCoroutine(CooldownFinal());
    }

    IEnumerator CooldownFinal()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }
    private void DestroyPart(int numberparts, float mult)
    {
        // Each part becomes physical and gets a fixed push, a random 50–300 explosion force from
        // the pole's position with radius 5000, and a random 20–120 torque about X, all scaled by
        // mult. positionCilinder then moves to the next part.
        for(int i = 0; i < numberparts; i++)
        {
            CilinderParts[positionCilinder].GetComponent<Rigidbody>().isKinematic = false;
            CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddForce(new Vector3(450f * mult, 450f * mult, 0));
            float randExplosion = Random.Range(50f, 300f);
            CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddExplosionForce(randExplosion * mult, transform.position, 5000);
            float randTorque = Random.Range(20f, 120f);
            CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddTorque(new Vector3(randTorque * mult, 0, 0));
            positionCilinder++;
        }
    }
}
