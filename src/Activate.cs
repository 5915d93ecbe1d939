using UnityEngine;

/// <summary>
/// Meant to be called from an animation event or UI callback to hide its own GameObject.
/// </summary>
public class Activate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Desactivate()
    {
        this.gameObject.SetActive(false);
    }
}
