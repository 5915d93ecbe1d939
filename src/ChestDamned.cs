/*
 * Chest variant that needs two clicks. The first click shows the "Banner" child of the object
 * tagged CombatCanvas and blocks input for five seconds; EndBanner then hides it, restores input
 * and stops the particle effect. The second click blocks input, starts the dungeon cooldown and
 * removes the chest after two seconds, with no animation or drop.
 */
using UnityEngine;

public class ChestDamned : Chest{
    bool Banner = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected override void ActivateChest()
    {

        if (Banner)
        {
            Banner = false;
            GameObject BannerAux = GameObject.FindGameObjectWithTag("CombatCanvas");
            BannerAux = BannerAux.transform.Find("Banner").gameObject;
            BannerAux.SetActive(true);
            CombatGameController.instance.UIDectector.EnableInputFunction(false);
            Invoke("EndBanner", 5);
        }
        else
        {
            if (Activate == false)
            {
                Activate = true;
                CombatGameController.instance.UIDectector.EnableInputFunction(false);
                Invoke("Destroy", 2);
                DungeonController.instance.CooldownActivate();
            }
        }
    }
    void EndBanner()
    {
        GameObject BannerAux = GameObject.FindGameObjectWithTag("CombatCanvas");
        BannerAux = BannerAux.transform.Find("Banner").gameObject;
        BannerAux.SetActive(false);
        CombatGameController.instance.UIDectector.EnableInputFunction(true);
        GetComponent<ParticleSystem>().Stop();
    }


}
