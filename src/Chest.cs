/*
 * Clickable treasure chest. The first click shakes the camera, blocks UI input and plays the
 * "Open" animation. DropElements asks the combat chest controller to spawn loot at this position,
 * adds 45 to 54 money after 3.75 seconds and removes the chest after 5 seconds.
 */
using UnityEngine;

public class Chest : MonoBehaviour {
    protected bool Activate;
    public DropElementType type;

    // Use this for initialization
    void Start () {
        CombatGameController.instance.SetIsinBattle(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
        ActivateChest();

    }
    
    public void DropElements()
    {
        DungeonCombatController.instance._CC.DropElements(transform.position, type);
        Invoke("AddMoney", 3.75f);
        Invoke("Destroy", 5f);
    }

   protected virtual void ActivateChest()
    {

            // Activate blocks repeated clicks, so the shake, input block and animation run only
            // once per chest.
            if (Activate == false)
            {
                AppController.instance.ActivateShake(.25f, 0.015f, .5f);
                Activate = true;
                CombatGameController.instance.UIDectector.EnableInputFunction(false);
                GetComponent<Animator>().SetBool("Open", true);
                
            }
       
    }
    public void StopAnimation()
    {
        GetComponent<Animator>().speed = 0;
    }
    void AddMoney()
    {
        DungeonCombatController.instance.AddMoney(Random.Range(45, 55));
    }
    protected void Destroy()
    {
        UnityEngine.Object.Destroy(this.gameObject);

    }
}
