/*
 * Moves left 0.25 units per physics step until it touches a PlayerCollision collider. It then
 * damages a living target once, stops moving, and destroys itself 0.2 seconds later.
 */
using UnityEngine;

public class ProjLoop : MonoBehaviour {

    public Enemy _target;
    private bool once;
    private bool _hit = true;
	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate(){
		if(_hit)
		transform.position = new Vector3(transform.position.x - 0.25f,transform.position.y,transform.position.z);
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "PlayerCollision"&&!once)
        {
            once = true;
            HitActive();
        }
    }

    private void HitActive(){
		if(_target!=null&&!_target.getDeath())
        	_target.ApplyDmg();
		_hit=false;
        Invoke("Destroy",0.2f);
    }

    private void Destroy() {
        Destroy(this.gameObject);
    }
	
}
