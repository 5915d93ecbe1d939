using UnityEngine;
using System.Collections;

public class ComboParticle : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ActivateFinishParticle()
    {
        StartCoroutine(CooldownParticle());
    }

    /// <summary>
    /// Gives the particle a quarter second to play before its object is destroyed.
    /// </summary>
    IEnumerator CooldownParticle()
    {
        GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.25f);
        Destroy(this.gameObject);
    }
}
