/*
 * Animation hooks for the minimap: showing it hands input to the dungeon camera, and hiding it
 * brings back the attack cooldown HUD.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour 
{    
    void Start()
    {}

    void Update()
    {}

    public void ActiveMiniMap()
    {
        DungeonController.instance.camera.SetInput();
        GetComponent<Animator>().SetBool("Activate", false);
    }

    public void OffMiniMap()
    {
        GetComponent<Animator>().SetBool("Desactivate", false);
        DungeonController.instance._HUDCooldownAttack.SetActive(true);
    }

}
