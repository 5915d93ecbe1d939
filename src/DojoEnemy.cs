/*
 * A dojo enemy that starts blocking, uses level 1 stats and begins its attack cycle after one
 * second. It does not call base.Start, so no difficulty material or stat changes apply. On death
 * it skips the shared death sequence: it detaches its skeleton from the animator, throws it with
 * physics and removes the object two seconds later.
 */
using UnityEngine;

public class DojoEnemy : Enemy
{
    // Start is called before the first frame update
    void Start()
    {
        Stats._isBlocking = true;
        Invoke("CooldownInitCombat", 1f);
        _target = CombatGameController.instance._player;
        Stats.StartLevelEnemy(1);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public static void RemoveObjectFromAnimator(GameObject gameObject, Animator animator)
    {
        // The object is unparented before Rebind so the animator stops driving its transforms. The
        // saved playback time is then restored so the animation does not jump, and the original
        // parent is put back.
        Transform parent = gameObject.transform.parent;
        gameObject.transform.parent = null;
        float playbackTime = animator.playbackTime;
        animator.Rebind();
        animator.playbackTime = playbackTime;
        gameObject.transform.parent = parent;
    }

    protected override void Death()
    {
        // The attack loop is held for good, since nothing here clears StopUpdate again.
        StopUpdate = true;

        RemoveObjectFromAnimator(Skeleton, GetComponent<Animator>());

        Skeleton.GetComponent<Rigidbody>().isKinematic = false;
        Skeleton.GetComponent<Rigidbody>().AddForce(new Vector3(-100f, 150f, 70f));
        Skeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100f, 50f, 70f));
        Invoke("Destroy", 2f);
    }
}
