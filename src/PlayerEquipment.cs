using UnityEngine;

/// <summary>
/// Holds scene references to the equipment parts; it has no behaviour of its own.
/// </summary>
public class PlayerEquipment : MonoBehaviour
{

    public GameObject Weapon;
    public GameObject Sheath;
    public GameObject Hair;
    public GameObject[] Elements;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
