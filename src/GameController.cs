/*
 * Singleton holding the player and enemy objects and a debug text, and rewriting the enemy kill
 * label every frame from enemyKills.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    //Player
    public GameObject _player;
    public GameObject _currentEnemy;
    //Debug
    public Text _textUI;

    public Text _kills;
    public int enemyKills=0;
    
    
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            // A later instance removes only this component and leaves its GameObject in place.
            Destroy(this);
        }

    }

    public void ResetText()
    {
        _textUI.text = string.Empty;
    }
    void Start()
    {
        
    }
    private void Update()
    {
        _kills.text = "EnemyKills:" + enemyKills;
    }
}
