/*
 * Moves the dungeon map view from one room to a neighbouring room. A direction request comes from
 * the arrow keys or from SetInput(direction), and only counts while CanInput is true. GoToNextRoom
 * looks up the neighbour, passes the change to the combat controller's NextRoom and updates
 * currentRoomId. It then stores the offset from the new room to the old one and switches to
 * MOVING. While MOVING, FixedUpdate slides every room by a tenth of that offset per physics step
 * for ten steps. This puts the new room where the old one was, instead of moving the camera.
 */
using UnityEngine;

public class DungeonCamera : MonoBehaviour
{
    /// <summary>
    /// Set to MOVING by MoveAllObjects; set back to STOP by CheckMovements after its ten steps, or
    /// by Move when its interpolation finishes.
    /// </summary>
    public DungeonCamStateEnum currentState;
    /// <summary>
    /// Local position of the target room, with z replaced by the camera's local z.
    /// </summary>
    private Vector3 nextRoomPos;
    private Vector3 oldPosition;

    /// <summary>
    /// Interpolation factor for Move. It grows by speed on each call and is reset to 0 once it
    /// reaches 1, which takes about twenty calls at 0.05.
    /// </summary>
    private float currentAlpha;
    /// <summary>
    /// Gates direction requests; the combat controller turns it off during a room change and back
    /// on when the target room is already clean.
    /// </summary>
    private bool CanInput = true;

    private float speed = 0.05f;

    /// <summary>
    /// Total x/y offset for the current slide, and the number of tenth-steps already applied to it.
    /// </summary>
    private float Xtotal, YTotal;
    private int contador;
	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        switch (currentState)
        {
            case DungeonCamStateEnum.STOP:
                
                break;

            case DungeonCamStateEnum.MOVING:
                break;
        }
        
	}

    /// <summary>
    /// The slide advances here, so it runs at the fixed timestep: ten physics steps per room
    /// change.
    /// </summary>
    void FixedUpdate()
    {
        switch (currentState)
        {
            case DungeonCamStateEnum.STOP:

                break;

            case DungeonCamStateEnum.MOVING:
                CheckMovements();
                break;
        }
    }

    private void Move()
    {
        // Linear interpolation from oldPosition to nextRoomPos. For example, old (0,0), next
        // (10,0) and alpha 0.3 give (3,0).
        Vector3 temp = oldPosition + currentAlpha * (nextRoomPos - oldPosition);
        transform.position = new Vector3(temp.x, temp.y, temp.z);

        currentAlpha += speed;
        // Snaps exactly onto the target, because summing 0.05 steps can stop slightly off 1.
        if (currentAlpha >= 1)
        {
            transform.position = nextRoomPos;
            currentState = DungeonCamStateEnum.STOP;
            currentAlpha = 0;
        }
    }

    private void CheckMovements()
    {
        // After ten tenth-steps the whole offset has been applied. The counter is reset here, so
        // the next slide starts from zero.
        if (contador == 10)
        {
            currentState = DungeonCamStateEnum.STOP;
            contador = 0;
        }
        else
        {
            // Example: an offset of (-10, 0) moves every room by (-1, 0) on each of the ten steps.
            float tempx = Xtotal/10;
            float tempy = YTotal/10;
            MovingObjects(tempx,tempy);
            contador++;
        }
    }

    /// <summary>
    /// Only stores the totals and starts the slide; contador is not reset here and relies on the
    /// reset at the end of the previous slide.
    /// </summary>
    private void MoveAllObjects(float x, float y)
    {
        Xtotal = x;
        YTotal = y;
        currentState = DungeonCamStateEnum.MOVING;
    }

    private void MovingObjects(float x, float y)
    {
        // Shifts every room in the dungeon by the same x/y amount, in local space, leaving z
        // unchanged.
        for (int i = 0; i < DungeonController.instance.currentDungeon.roomList.Length; i++)
        {
            DungeonController.instance.currentDungeon.roomList[i].transform.localPosition = new Vector3(DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.x + x,
                                                                                                DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.y + y,
                                                                                                DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.z);
        }

    }

    /// <summary>
    /// Places the camera on the current room's world x/y, keeping its own z so its depth does not
    /// change.
    /// </summary>
    public void Init()
    {
        int id = DungeonController.instance.currentDungeon.currentRoomId;
        Vector3 temp = DungeonController.instance.currentDungeon.roomList[id].transform.position;
        transform.position = new Vector3(temp.x, temp.y, (transform.position.z));
    }

    private void GoToNextRoom(DungeonCamDirEnum dir)
    {
        // Neighbour ids are read by slot: 0 left, 1 top, 2 right, 3 bottom; a value of -1 or lower
        // means there is no room that way.
        int[] adjacentIds = DungeonController.instance.GetAdjecentsIdRooms(DungeonController.instance.currentDungeon.currentRoomId);
        switch (dir)
		{
			case DungeonCamDirEnum.LEFT:
				if (adjacentIds[0] > -1)
				{
                    // Called before currentRoomId changes, so NextRoom receives the departing
                    // room's id plus the target's asset index, id and Clean flag.
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[adjacentIds[0]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[adjacentIds[0]].id, DungeonController.instance.currentDungeon.roomList[adjacentIds[0]].Clean, DungeonCamDirEnum.LEFT);
                    // Read before currentRoomId is overwritten, so this is the departing room's
                    // position.
                    oldPosition = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;

                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[adjacentIds[0]].id;

                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
					// Keeps the camera's depth so that only x/y take part in the offset.
					nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);

					// Old minus new: moving every room by this offset brings the target room to
					// where the departing room stood.
					float tempx = oldPosition.x - nextRoomPos.x;
					float tempy = oldPosition.y - nextRoomPos.y;

					MoveAllObjects(tempx,tempy);
                    TutorialController.instance.CheckTutorialMapEnd();
				}

				break;
			case DungeonCamDirEnum.TOP:
				if (adjacentIds[1] > -1)
				{
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[adjacentIds[1]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[adjacentIds[1]].id, DungeonController.instance.currentDungeon.roomList[adjacentIds[1]].Clean, DungeonCamDirEnum.TOP);

					oldPosition = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;

					DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[adjacentIds[1]].id;

					nextRoomPos = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
					nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);

					float tempx = oldPosition.x - nextRoomPos.x;
					float tempy = oldPosition.y - nextRoomPos.y;

					MoveAllObjects(tempx, tempy);
                    TutorialController.instance.CheckTutorialMapEnd();
				}
				break;

			case DungeonCamDirEnum.RIGHT:
				if (adjacentIds[2] > -1)
				{

                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[adjacentIds[2]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[adjacentIds[2]].id, DungeonController.instance.currentDungeon.roomList[adjacentIds[2]].Clean, DungeonCamDirEnum.RIGHT);
					
					oldPosition = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;

					DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[adjacentIds[2]].id;

					nextRoomPos = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
					nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);

					float tempx = oldPosition.x - nextRoomPos.x;
					float tempy = oldPosition.y - nextRoomPos.y;

					MoveAllObjects(tempx, tempy);
                    TutorialController.instance.CheckTutorialMapEnd();
				}
				break;

			case DungeonCamDirEnum.BOTTOM:
                if (adjacentIds[3] > -1)
				{ 
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[adjacentIds[3]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[adjacentIds[3]].id, DungeonController.instance.currentDungeon.roomList[adjacentIds[3]].Clean, DungeonCamDirEnum.BOTTOM);
					oldPosition = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;

					DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[adjacentIds[3]].id;

					nextRoomPos = DungeonController.instance.currentDungeon.roomList[
										DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
					nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);

					float tempx = oldPosition.x - nextRoomPos.x;
					float tempy = oldPosition.y - nextRoomPos.y;

					MoveAllObjects(tempx, tempy);
                    TutorialController.instance.CheckTutorialMapEnd();
				}
				break;
		}
		// Runs on every call, including when there is no neighbour in the requested direction.
		DungeonController.instance.ChangeNextSprites();
    }
    //--------------------GERENCIAMENTO DE INPUTS NO JOGO--------------------
    public void SetInput() //método responsável por reativar os inputos do personagem após este ser desativado em alguma ocasião
    {
        CanInput = true;
    }

    public void DeactiveInput()
    {
        CanInput = false;
    }

    /// <summary>
    /// Input.GetKey is true on every frame a key is held; if several keys are held, the priority is
    /// left, up, right, then down.
    /// </summary>
    private void Inputs()
    {
        if (CanInput)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.LEFT);
            }
            else if (Input.GetKey(KeyCode.UpArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.TOP);
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.RIGHT);
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.BOTTOM);
            }
        }
    }

    /// <summary>
    /// Overload for direction requests from other code. Unlike the parameterless SetInput, it does
    /// not re-enable input and obeys the CanInput gate.
    /// </summary>
    public void SetInput(DungeonCamDirEnum Direction)
    {
        if (CanInput)
        {
            GoToNextRoom(Direction);
        }
    }

    public bool getCanInput()
    {
        return CanInput;
    }

    /// <summary>
    /// Same effect as SetInput(): sets CanInput back to true.
    /// </summary>
    private void CooldownInput() //método responsável por permitir os inputos novamente
    {
        CanInput = true;
    }
}
