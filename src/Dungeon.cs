/*
 * Unity component that finds rooms by position, checking only the first currentRoomSize entries of
 * roomList, so that count must not exceed the array length.
 */
using UnityEngine;

public class Dungeon : MonoBehaviour
{
    public DungeonRoom[] roomList;
    public int currentRoomId;
    public int currentRoomSize;
    public int dungeonRoomMaxSize;
    public int bossRoomSize;
    public int itemRoomSize;
    public int enemyRoomSize;
    public int startRoomSize;

    // Start is called before the first frame update
    void Start()
    {        
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public bool HaveIRoomInThisPosition(Vector3 position)
    {
        // A room counts as found when its localPosition lies within 0.1 units, e.g. (1.05,0,0)
        // matches a room at (1,0,0); position must use the same parent space.
        for (int i=0;i<currentRoomSize;i++)
        {
            float distance = (position - roomList[i].transform.localPosition).magnitude;
            if(distance<=0.1)
            {
                return true;
            }
        }
        return false;
    }
    public DungeonRoom GetRoomInThisPosition(Vector3 position)
    {
        for (int i = 0; i < currentRoomSize; i++)
        {
            float distance = (position - roomList[i].transform.localPosition).magnitude;
            if (distance <= 0.1)
            {
                return roomList[i];
            }
        }
        // Reached when no checked room is within 0.1 units.
        return null;
    }
}
