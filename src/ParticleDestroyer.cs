using UnityEngine;
using System.Collections;

/// <summary>
/// One arrow of the combo feedback row: older arrows slide aside for the new one, and the row is
/// cleared when a combo ends or breaks.
/// </summary>
public class ParticleDestroyer : MonoBehaviour
{
    public void Move(float moving)
    {
        transform.localPosition = new Vector3(transform.localPosition.x - moving, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// Plays the arrow's burst, then removes it; untagged at once so it is not moved or cleared again.
    /// </summary>
    public void DestroyParticle()
    {
        gameObject.tag = "Untagged";
        StartCoroutine(CooldownDestroy());
    }

    IEnumerator CooldownDestroy()
    {
        GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.25f);
        Destroy();
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
