/*
 * A chest that, on its first activation only, remembers the store controller and sets its
 * Animator's Open flag; later activations are ignored.
 */
using UnityEngine;

public class ChestStore : MonoBehaviour {
	private DemoStoreController demoStoreController;
	protected bool Activate = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Needs ActivateChest to have run first, since that is what supplies the controller.
	/// </summary>
	public void DropElements(){
		demoStoreController.DropElements(this.transform.position);
	}

	public virtual void ActivateChest(DemoStoreController demoStoreController){
		if (!Activate) {
			Activate = true;
            this.demoStoreController = demoStoreController;
            GetComponent<Animator>().SetBool("Open", true);

        }
	}
    public void StopAnimation() {
        GetComponent<Animator>().speed = 0;

    }
	protected void Destroy(){
		GameObject.Destroy (this.gameObject);
	}
}
