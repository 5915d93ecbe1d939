using UnityEngine;

/// <summary>
/// Rocks the object back and forth around X between -MaxAngle and +MaxAngle.
/// </summary>
public class Swinging : MonoBehaviour {

	private GameObject objectSwing;

	public float MaxAngle;
	public float Velocity;

	private float currentAngle;

    void Start() {
		objectSwing = gameObject;
    }

    // Update is called once per frame
    void Update() {
		// eulerAngles are 0..360, so they are mapped to -180..180. For example 350 becomes -10 and
		// can be compared with -MaxAngle.
		if (objectSwing.transform.rotation.eulerAngles.x > 180) {
			currentAngle = objectSwing.transform.rotation.eulerAngles.x - 360; 
		}
		else
			currentAngle = objectSwing.transform.rotation.eulerAngles.x;

		// Past a limit the velocity is turned back toward the range, keeping the speed; the angle
		// can overshoot by one frame's step before it returns.
		if (currentAngle >= MaxAngle)
			Velocity = -Mathf.Abs(Velocity);
		
		else if (currentAngle <= -MaxAngle)
			Velocity = Mathf.Abs(Velocity);
		
		
		objectSwing.transform.Rotate(Velocity * Time.deltaTime,0,0);
    }
}
