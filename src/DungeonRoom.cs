/*
 * Holds one dungeon room: it places door prefabs at per-direction anchor transforms and keeps them
 * in a four-slot array. Subclasses override SpawnElement to put their own content in the room.
 */
using UnityEngine;

public class DungeonRoom : MonoBehaviour {

	public int id = 0;
	public Transform[] transformList;
    /// <summary>
    /// Indexed by the RoomTransformEnum value, like transformList, so the order of transformList
    /// must match the enum. It is allocated in Awake, so CreateRoom must run after Awake.
    /// </summary>
    private DungeonDoor[] doorList;

    public DungeonDoor dungeonDoorPrefabVertical;
    public DungeonDoor dungeonDoorPrefabHorizontal;
    
    public bool Clean = false;
    public int IDType = 0;
    public string Element;
    public int Assets;
  
    public Sprite RoomSprite;

    void Awake() {
        doorList = new DungeonDoor[4];
    }
	// Use this for initialization
	void Start () {
	
	}

    public void AddAssets() {
        // The integer overload of Random.Range excludes its upper bound, so Assets is 0 to 4.
        Assets = Random.Range(0, 5);
    }

	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// TOP and BOTTOM use the vertical prefab, LEFT and RIGHT the horizontal one. Each door is
	/// parented to the room. Calling again for the same direction overwrites the slot but does not
	/// destroy the earlier door, and any other enum value does nothing.
	/// </summary>
	public void CreateRoom(RoomTransformEnum roomTrans) {
		switch (roomTrans) {
			case RoomTransformEnum.TOP_TRANS:
                DungeonDoor topDoor = Instantiate(dungeonDoorPrefabVertical, transformList[(int)roomTrans].position, Quaternion.identity);
                topDoor.transform.parent = this.transform;

                doorList[(int)roomTrans] = topDoor;
                break;
			case RoomTransformEnum.LEFT_TRANS:
                DungeonDoor leftDoor = Instantiate(dungeonDoorPrefabHorizontal, transformList[(int)roomTrans].position, Quaternion.identity);
                leftDoor.transform.parent = this.transform;

                doorList[(int)roomTrans] = leftDoor;
                break;
			case RoomTransformEnum.RIGHT_TRANS:
                DungeonDoor rightDoor = Instantiate(dungeonDoorPrefabHorizontal, transformList[(int)roomTrans].position, Quaternion.identity);
                rightDoor.transform.parent = this.transform;

                doorList[(int)roomTrans] = rightDoor;
                break;
			case RoomTransformEnum.BOTTOM_TRANS:
                DungeonDoor bottomDoor = Instantiate(dungeonDoorPrefabVertical, transformList[(int)roomTrans].position, Quaternion.identity);
                bottomDoor.transform.parent = this.transform;

                doorList[(int)roomTrans] = bottomDoor;
                break;
		
		}
	}
	/// <summary>
	/// The base room spawns nothing; each subclass decides what appears.
	/// </summary>
	public virtual void SpawnElement() {

	}
}
