/*
 * Holds stun, confusion and poison flags for the attached character. States are started by method
 * name through Unity's Invoke and cleared by timed callbacks, and poison deals repeated damage
 * through a coroutine that restarts itself.
 */
using UnityEngine;
using System.Collections;

public class AlteredStates : MonoBehaviour {

    int MaxTimes = 0;
    bool Poisoned = false, Confused = false, 
         Stuned = false, CanConfused = true;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ActiveState(string State)
    {
        if (State != string.Empty)
        {
            // The string must name one of this class's methods, such as Stun, Confuse or Poison.
            // An empty string is skipped.
            Invoke(State, 0);
        }
    }

    void Stun()
    {
        Stuned = true;
        Invoke("CooldownStun", 5);
    }

    public bool getStun()
    {
        return Stuned;
    }

    void CooldownStun()
    {
        Stuned = false;
    }

    void Confuse()
    {
        Confused = true;
        // CanConfused keeps a second Confuse from scheduling another cooldown while one is
        // pending, so the 5-second timer is not extended.
        if (CanConfused)
        {
            Invoke("CooldownConfused", 5);
            CanConfused = false;
        }
    }

    void CooldownConfused()
    {
        Confused = false;
        CanConfused = true;
    }

    public bool getConfused()
    {
        return Confused;
    }

    void Poison()
    {
        // Reapplying only resets MaxTimes to the same 6 and starts no second coroutine, so it does
        // not extend a running poison. A fresh poison ticks at counters 0 to 6: seven hits of 2.5%
        // VT, one every 2 seconds.
        MaxTimes = 6;
        if (!Poisoned)
        {
            StartCoroutine("CooldownPoison", 0);
            Poisoned = true;
        }
    }

    IEnumerator CooldownPoison(int counter)
    {
        yield return new WaitForSeconds(2.0f);
        GetComponent<Character>().DamageState(GetComponent<Character>().Stats.getVT() * 0.025f);
        if (counter >= MaxTimes)
        {
            Poisoned = false;
        }
        else
        {
            counter++;
            StartCoroutine("CooldownPoison", counter);
        }
    }
}
