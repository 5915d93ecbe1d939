/*
 * Spawned loot pickup. A coin is thrown with a random force and left to physics for three seconds.
 * It is then made kinematic, and Update moves it toward the coin counter's UI position at 35.5
 * units per second; half a second later its particles play, and it is destroyed a quarter second
 * after that. Non-coin pickups are destroyed after three seconds.
 */
using UnityEngine;
using System.Collections;

public class CoinsSpawned : MonoBehaviour
{

    Transform GoTo;
    bool ismoving;
    public bool isCoin;
    public ParticleSystem PSCoin;
    // Use this for initialization
    void Start()
    {
        GoTo = CombatGameController.instance._UICController.CDC.CoinPosition.transform;
        if(isCoin)
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-400, 0), 300, Random.Range(-120, 120)));
            StartCoroutine(CooldownDestroy());
        }
        else
        {
            Invoke("DestroyObject", 3f);
        }
    }

    IEnumerator CooldownDestroy()
    {

        yield return new WaitForSeconds(3f);
        ismoving = true;
        GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(.5f);
        PSCoin.Play();
        yield return new WaitForSeconds(.25f);
        DestroyObject();
        yield break;
    }

    // Update is called once per frame
    void Update()
    {
        if (ismoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, GoTo.position, 35.5f * Time.deltaTime);
        }
    }

    void DestroyObject()
    {

        Destroy(this.gameObject);
    }
}
