using UnityEngine;

public class Shopkeeper : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnMouseDown()
    {
        Debug.Log("Clickem");
        if(!CombatGameController.instance.OnceShoopKeeper)
        {
            // Requires an object tagged CombatCanvas with children named NPCDialog and Combat;
            // otherwise these lookups throw.
            GameObject _canvas = GameObject.FindGameObjectWithTag("CombatCanvas");
            GameObject _npc = _canvas.transform.Find("NPCDialog").gameObject;
            _npc.SetActive(true);
            GameObject _combat = _canvas.transform.Find("Combat").gameObject;
            _combat.SetActive(false);
        }
    }
}
