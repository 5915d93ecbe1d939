using UnityEngine;

public class RotateComponent : MonoBehaviour {

	public Vector3 Rotation;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
        // The rotation is applied every frame, not every second, so the speed depends on frame
        // rate.
        transform.Rotate(Rotation);
	}
}
