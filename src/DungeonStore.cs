/*
 * Maps item names to a fixed price and a fixed power value, using exact, case-sensitive string
 * matches.
 */
using UnityEngine;

public class DungeonStore : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Returns the price for one of three potion names; any other name, including null, falls to
    /// the default and gives 0.
    /// </summary>
    public int GetPriceObject(string name)
    {
        switch (name)
        {
            case "Potion":
                return 20;
            case "UltraPotion":
                return 35;
            case "HiperPotion":
                return 50;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Uses the same three names, so "UltraPotion" gives 250; unknown names give 0.
    /// </summary>
    public int GetPowerObject(string name)
    {
        switch (name)
        {
            case "Potion":
                return 75;
            case "UltraPotion":
                return 250;
            case "HiperPotion":
                return 1000;
            default:
                return 0;
        }
    }
}
