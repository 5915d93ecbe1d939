/*
 * Shrinks a circle image while Active: ActTime falls from MaxTime by deltaTime times speed, and
 * the circle's scale follows ActTime / MaxTime. While inactive, the sphere object is hidden each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class SphereGameController : MonoBehaviour
{
    public bool Active;
    public Image Circle;
    public float valor;
    public float MaxTime;
    public float ActTime;
    public float speed;
    public string _text;
    public GameObject _sphere;
    // Use this for initialization
    void Start()
    {
        ActTime = MaxTime;

    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {            
            ActTime -= Time.deltaTime * speed;
            if (ActTime <= 0)
            {
            }

            RectTransform redGrad = Circle.GetComponent(typeof(RectTransform)) as RectTransform;
            redGrad.localScale = new Vector3(valor, valor, valor);
            // valor is updated after the scale is set, so each frame shows the previous frame's
            // ratio; e.g. MaxTime 2 and ActTime 1 give 0.5 on the next frame.
            valor = ActTime / MaxTime;
        }
        else
        {
           _sphere.SetActive(false);
        }
    }
    public void StartSphere()
    {
        if (CombatGameController.instance._player.GetComponent<Player>()._CanCombo)
        {
            Debug.Log(Active);
            _sphere.SetActive(true);
            Active = true;
        }
    }
    public void setSpeed(float _speed)
    {
        // Adds to speed rather than replacing it, with a floor of 1; e.g. speed 6 plus -7 gives 1.
        speed += _speed;
        if(speed < 1)
        {
            speed = 1;
        }
    }
    public void ResetVariables()
    {

        ActTime = MaxTime;
        Active = false;
        // Restores the start values, including the base speed of 6 that setSpeed then adjusts.
        speed = 6;
        _sphere.SetActive(false);
    }
}
