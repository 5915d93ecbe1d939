using UnityEngine;
using System.Collections;

/// <summary>
/// A dropped equipment bag: it shows for a moment, flies to the bag row of the combat HUD, adds its
/// icon there and removes itself.
/// </summary>
public class bagmovement : MonoBehaviour
{
    public string rarity;
    const float showTime = 1f;
    const float flyTime = 0.75f;

    void Start()
    {
        StartCoroutine(FlyToHud());
    }

    IEnumerator FlyToHud()
    {
        yield return new WaitForSeconds(showTime);
        Vector3 from = transform.position;
        Transform to = CombatGameController.instance._UICController.InitialPosition;
        for (float t = 0; t < 1f; t += Time.deltaTime / flyTime)
        {
            transform.position = Vector3.Lerp(from, to.position, t);
            yield return null;
        }
        CombatGameController.instance._UICController.ActualizeBags(rarity);
        Destroy(gameObject);
    }
}
