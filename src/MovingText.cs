using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A damage (or heal) number over a fighter: shows the value, rises and removes itself. Criticals
/// are drawn bigger.
/// </summary>
public class MovingText : MonoBehaviour
{
    public int _text;
    public bool critic;
    const float speed = 1.5f;
    const float lifeTime = 1f;

    void Start()
    {
        GetComponent<Text>().text = _text.ToString();
        if (critic)
        {
            transform.localScale = transform.localScale * 1.5f;
        }
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;
    }
}
