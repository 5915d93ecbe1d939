/*
 * Scrolls the main texture sideways with offset = Time.time × scrollSpeed, so at 4 s and a speed
 * of 0.5 the offset is 2.
 */
using UnityEngine;

public class TexturePanner : MonoBehaviour {

    public Renderer rend;

    public float scrollSpeed = 0.5F;

    // Use this for initialization
    void Start () {
        rend = GetComponent<Renderer>();
       
	}

    void Update() {
        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset,0));
    }
}
