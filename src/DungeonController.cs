using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Singleton that builds the current floor's room layout from the server dungeon model, places
/// doors between neighbouring rooms and drives the minimap. Room ids equal their index in
/// currentDungeon.roomList.
/// </summary>
public class DungeonController : MonoBehaviour
{
    [SerializeField] public _EnemiesFloor[] _EnemiesF;// el vector de enemigos, que serian todos los enemigos que se puede generar en una dungeon.
    [SerializeField] public _BossFloor[] _bossF;
    public Sprite ActualDungeon;
    public int[] AdjacentsRooms;
    public static DungeonController instance;// instancia de la clase de generacion
    //los prefabs de los cuartos
    public DungeonRoomBoss dungeonRoomBossPrefab;
    public DungeonRoomEnemy dungeonRoomEnemyPrefab;
    public DungeonRoomItem dungeonRoomItemPrefab;
    public DungeonRoomStart dungeonRoomStartPrefab;
    //---------------------------
    public DungeonCamera camera;//la camara
    public Dungeon currentDungeon;//el objeto de la clase Dungeon, que tendra la secuencia de cuartos generados, entre otros datos
    public GameObject PositionCanvas;
    public GameObject CanvasPosition;
    public DungeonCombatController DCC;
    public GameObject _MiniMap;
    public GameObject _HUDCooldownAttack;
    //DATOS USADOS PARA LA GENERACION-------------------
    private int mMaxRoom = 8;//El numero maximo de cuartos por defecto
    private int mMinRoom = 6;//El numero minimo de cuartos por defecto
    private int mMinItemRoom = 10;//El numero de cuartos items
    private int mMaxItemRoom = 10;//El numero de cuartos items
    private int mMinStartRoom = 1;//El numero de cuartos comienzo
    private int mMaxStartRoom = 1;//El numero de cuartos comienzo
    /// <summary>
    /// Spacing factor applied to a room's measured width and height, so neighbours sit 20% further
    /// apart than their own size and do not overlap. Example: a room 100 units wide puts its right
    /// neighbour 120 units away.
    /// </summary>
    float multiSizeX = 1.2f, multiSizeY = 1.2f;
    //---------------------------------------------
    //Assets
    public List<int> Assets;
    public List<int> CeilAssets;
    //enemies-
    public string[] Enemies;
    //-----
    //------enemies en la dungeon
    [System.Serializable]
    public struct _EnemiesFloor
    {
        [SerializeField]
        public string[] Enemies;
        public int floor;
    }
    [System.Serializable]
    public struct _BossFloor
    {
        [SerializeField]
        public string Boss;
        public int floor;
    }
    //-----------------------
    void Awake()
    {
        // Keeps only the first controller; any later copy removes this component so the static
        // instance keeps pointing at the first one.
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Order matters: room limits and per-floor enemy lists must be loaded before ChangeEnemies
        // reads the current floor and before generation picks enemies and bosses.
        LoadRoomSetup();
        LoadEnemies();
        ChangeEnemies();
        // Dungeon model id 6 uses the fixed tutorial layout instead of the random one.
        if (Database.instance.dungeonModel.id != 6)
        {
            GenerateDungeon();
            // On floors above zero the start room spawns its element at once; on floor zero the
            // minimap is opened so the player picks the first room.
            if (AppController.instance._DInf._Floor > 0)
            {
                currentDungeon.roomList[0].GetComponent<DungeonRoom>().SpawnElement();

            }
            else
            {
                instance.ShowMiniMap(true);
            }
        }
        else
        {
            GenerateDungeonTutorial();
            if (AppController.instance._DInf._Floor > 0)
            {
                currentDungeon.roomList[0].GetComponent<DungeonRoom>().SpawnElement();
            }
            else
            {
                instance.ShowMiniMap(true);
            }
        }
        // Runs after generation because it needs currentRoomId, which is set when the start room
        // is created.
        ChangeNextSprites();
    }

    // Update is called once per frame
    void Update()
    {
    }
    //cargar los enemigos
    void LoadEnemies()
    {
        // Both arrays are indexed by floor number, so AppController's _Floor must be below
        // floor_list.Count.
        _EnemiesF = new _EnemiesFloor[Database.instance.dungeonModel.floor_list.Count];
        _bossF = new _BossFloor[Database.instance.dungeonModel.floor_list.Count];
        for (int i = 0; i < Database.instance.dungeonModel.floor_list.Count; i++)
        {

            // Sized for all enemies minus one, which assumes each floor lists exactly one boss.
            // With no boss the last regular enemy has no slot; with two bosses a slot stays null;
            // an empty list gives a negative size.
            _EnemiesF[i].Enemies = new string[Database.instance.dungeonModel.floor_list[i].enemies.Count - 1];

            _EnemiesF[i].floor = i;
            _bossF[i].floor = i;
            int enemyIndex = 0;
            for (int x = 0; x < Database.instance.dungeonModel.floor_list[i].enemies.Count; x++)
            {
                if (!Database.instance.dungeonModel.floor_list[i].enemies[x].is_boss)
                {
                    _EnemiesF[i].Enemies[enemyIndex] = Database.instance.dungeonModel.floor_list[i].enemies[x].asset_name;
                    enemyIndex++;
                }
                else
                {
                    // If a floor lists several bosses, the last one wins.
                    _bossF[i].Boss = Database.instance.dungeonModel.floor_list[i].enemies[x].asset_name;
                }
            }
        }
    }
    //Cargar la configuracion de cuartos
    void LoadRoomSetup()
    {
        // The +2 covers the start room and the boss room. Example: enemy rooms 3..5 and item rooms
        // 1..2 give 6..9 rooms in total.
        mMaxRoom = Database.instance.dungeonModel.max_enemy_room + Database.instance.dungeonModel.max_item_room + 2;
        mMinRoom = Database.instance.dungeonModel.min_enemy_room + Database.instance.dungeonModel.min_item_room + 2;
        mMinItemRoom = Database.instance.dungeonModel.min_item_room;
        mMaxItemRoom = Database.instance.dungeonModel.max_item_room;
    }
    //Cambiar los enemigos
    void ChangeEnemies()
    {
        // Copies only the current floor's regular enemies; enemy rooms pick their element at
        // random from this array.
        int floor = AppController.instance._DInf._Floor;
        Enemies = new string[_EnemiesF[floor].Enemies.Length];
        for (int y = 0; y < Enemies.Length; y++)
        {
            Enemies[y] = _EnemiesF[floor].Enemies[y];

        }
    }
    /// <summary>
    /// Builds a random floor: picks a room count, places the start room at the canvas origin, grows
    /// adjacent rooms until the count is reached, then adds doors.
    /// </summary>
    private void GenerateDungeon()
    {
        //Determinamos cuantos cuartos se van a generar
        currentDungeon.dungeonRoomMaxSize = Random.Range(mMinRoom, mMaxRoom + 1);
        currentDungeon.roomList = new DungeonRoom[currentDungeon.dungeonRoomMaxSize];
        //Creamos primero un cuarto con las posiciones del canvas adecuada
        CreateRoom(PositionCanvas.transform.localPosition);
        //__________________________________________Tomamos dos cuartos al azar, que fueron creados antes y generamos cuartos con puertas no generadas entre estos dos cuartos_Creacion de cuartos Aleatoria_
        while (currentDungeon.currentRoomSize < currentDungeon.dungeonRoomMaxSize)
        {
            // Repeats until the count is reached; each pass may add no rooms if the chosen parent
            // has no free side.
            CreateRoomsRandomsAdjecentsPosition();
        }

        //La puerta del cuarto "X" la vamos a determinar dependiendo de a los cuartos que con los que tenga adyacentes
        CreateDoorsForRooms();
    }
    //Crear un cuarto, dependiendo del numero de cuartos generados
    //Este metodo es para crear solamente un cuarto
    private void CreateRoom(Vector3 position)
    {
        // Stops the recursion once the room array is full.
        if (currentDungeon.currentRoomSize >= currentDungeon.dungeonRoomMaxSize)
        {
            return;
        }
        RoomTypeEnum _RoomType = GenerateRoomType();
        DungeonRoom _DungeonRoom = null;
        // Index 0 is always the start room and the last index always the boss. The one before it
        // becomes an item room if none was placed yet, so at least one item room exists when there
        // are three or more rooms.
        if (currentDungeon.currentRoomSize == 0)
        {
            _RoomType = RoomTypeEnum.START_ROOM;
        }
        else if (currentDungeon.currentRoomSize == (currentDungeon.dungeonRoomMaxSize - 1))
        {
            _RoomType = RoomTypeEnum.BOSS_ROOM;
        }
        else if ((currentDungeon.currentRoomSize == (currentDungeon.dungeonRoomMaxSize - 2) && currentDungeon.itemRoomSize == 0))
        {
            _RoomType = RoomTypeEnum.ITEM_ROOM;
        }
        else if (_RoomType == RoomTypeEnum.START_ROOM)
        {
            _RoomType = RoomTypeEnum.ENEMY_ROOM;
        }

        switch (_RoomType)
        {
            case RoomTypeEnum.START_ROOM:
                //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                _DungeonRoom = Instantiate(dungeonRoomStartPrefab, position, Quaternion.identity);
                // Rooms are children of the second child of CanvasPosition. localPosition is set
                // again after reparenting because SetParent keeps the world position by default.
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                _DungeonRoom.transform.localPosition = position;
                // The player begins in the start room, so its index becomes the current room.
                currentDungeon.currentRoomId = currentDungeon.currentRoomSize;
                currentDungeon.startRoomSize++;
                break;
            case RoomTypeEnum.BOSS_ROOM:
                _DungeonRoom = Instantiate(dungeonRoomBossPrefab, position, Quaternion.identity);
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                _DungeonRoom.transform.localPosition = position;
                // 10 marks boss rooms in IDType; enemy rooms store their RoomTypeEnum value
                // instead.
                _DungeonRoom.IDType = 10;
                currentDungeon.bossRoomSize++;
                // The boss comes from the current floor's entry in _bossF.
                _DungeonRoom.Element = _bossF[AppController.instance._DInf._Floor].Boss;
                break;
            case RoomTypeEnum.ITEM_ROOM:
                //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                _DungeonRoom = Instantiate(dungeonRoomItemPrefab, position, Quaternion.identity);
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                _DungeonRoom.transform.localPosition = position;
                currentDungeon.itemRoomSize++;
                break;
            default:
                //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                _DungeonRoom = Instantiate(dungeonRoomEnemyPrefab, position, Quaternion.identity);
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                _DungeonRoom.transform.localPosition = position;
                _DungeonRoom.IDType = (int)_RoomType;
                _DungeonRoom.Element = Enemies[Random.Range(0, Enemies.Length)];
                currentDungeon.enemyRoomSize++;
                break;
        }
        //aumentamos en uno el total de cuartos
        _DungeonRoom.id = currentDungeon.currentRoomSize;
        currentDungeon.roomList[currentDungeon.currentRoomSize] = _DungeonRoom;

        // The start room gets no decorative assets.
        if (_RoomType != RoomTypeEnum.START_ROOM)
        {
            currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssets();
        }
        // The count goes up only after the room is stored, because it is also the next free index
        // in roomList.
        currentDungeon.currentRoomSize++;
        //Progenitor de cuartos
        //Creo un vector de 4 posiciones bool, en el cual sera para validar si ya se utilizo alguna ruta para generar un cuarto
        bool[] validAdjRom = new bool[4];
        int countValid = 4;//cuantas entradas hay dispuesta
        //todas se inician en verdadero, quiere decir que ninguna ruta se ha usado
        for (int i = 0; i < countValid; i++)
        {
            validAdjRom[i] = true;
        }
        //Dependiendo al numero de rutas por cuartos, se hacen disponibles:
        //cuartos de eenemigos forman 4 de 4.
        //cuartos de inicio forman 4 de 4.
        for (int i = 0; i < countValid; i++)
        {
            // Sides are picked with replacement, so a side may be tried twice and another never in
            // the four attempts.
            int rand = Random.Range(0, 4);
            RoomTransformEnum _RoomDirection = (RoomTransformEnum)rand;//_
            Vector3 _position =
                new Vector3(this.transform.localPosition.x,
                this.transform.localPosition.y,
                this.transform.localPosition.z);
            // Px is the distance between markers 1 and 3 and is used for vertical steps; Py comes
            // from markers 0 and 2 and is used for horizontal steps. Both are scaled by the
            // spacing factor.
            float Px = (_DungeonRoom.transformList[1].localPosition - _DungeonRoom.transformList[3].localPosition).magnitude * multiSizeX; // obtenemos la distancia en pixeles de x e y
            float Py = (_DungeonRoom.transformList[0].localPosition - _DungeonRoom.transformList[2].localPosition).magnitude * multiSizeY;
            switch (_RoomDirection)
            {
                case RoomTransformEnum.TOP_TRANS:
                    _position = new Vector3(_DungeonRoom.transform.localPosition.x, _DungeonRoom.transform.localPosition.y + Px, _DungeonRoom.transform.localPosition.z);
                    break;
                case RoomTransformEnum.BOTTOM_TRANS:
                    _position = new Vector3(_DungeonRoom.transform.localPosition.x, _DungeonRoom.transform.localPosition.y - Px, _DungeonRoom.transform.localPosition.z);
                    break;
                case RoomTransformEnum.LEFT_TRANS:
                    _position = new Vector3(_DungeonRoom.transform.localPosition.x - Py, _DungeonRoom.transform.localPosition.y, _DungeonRoom.transform.localPosition.z);
                    break;
                case RoomTransformEnum.RIGHT_TRANS:
                    _position = new Vector3(_DungeonRoom.transform.localPosition.x + Py, _DungeonRoom.transform.localPosition.y, _DungeonRoom.transform.localPosition.z);
                    break;
            }
            //Si la ruta no ha sido utilizado y no hay habitacion en esa posicion, generamos el cuarto en esa ruta
            if (!currentDungeon.HaveIRoomInThisPosition(_position) && (validAdjRom[(int)_RoomDirection] == true))
            {

                CreateRoom(_position);
                validAdjRom[(int)_RoomDirection] = false;
                return;
            }
        }
    }

    private void AddAssets()
    {
        // Picks between 3 and 10 distinct asset ids from 0 to 10; the upper bounds are exclusive
        // in Random.Range.
        int Counter = Random.Range(3, 11);
        for (int i = 0; i < Counter; i++)
        {
            int _AddItem = Random.Range(0, 11);
            if (CheckvalueAssets(_AddItem))
            {
                Assets.Add(_AddItem);
            }
            else
            {
                // A duplicate repeats this slot, so exactly Counter distinct values are added.
                // Assets already in the list also count as taken, so filling up all 11 ids would
                // make this loop endless.
                i--;
            }
        }
    }
    private bool CheckvalueAssets(int value)
    {
        for (int i = 0; i < Assets.Count; i++)
        {
            if (Assets[i] == value)
            {
                return false;
            }
        }
        return true;
    }
    //Creacion de cuartos Aleatorios
    //Esto es una logica un poco compleja, a continuacion lo explicare
    //Tomamos dos numeros aleatorios:Uno de ellos es un numero al azar entre 0 y el actual numero de cuartos hasta el momento lo llamare "Numero 1" y el otro es un numero entre 0, y 3, esto multiplicada por el rectangulo de cuarto en pixeles lo llamare "Numero 2".(Se almacena en un vector de floats del tamaño de 4)
    //Con estos dos numeros, hallamos el cuarto "X" en la posicion "Numero 1" y "X" es el progenitor.
    // Si dependiendo con "Numero 2" el cuarto X ya esta hecho, o no hay cuarto en esa direccion, volvemos a generar dos numeros nuevos, el "Numero1" y el "Numero2" y repetimos el proceso. Ojo los otros numero "Numero 2" que no se han utilizado no se pueden usar ya que ese progenitor "X" en esa se establecio se eliminan.
    //Una vez que no hay cuartos disponibles en ese progenitor, tomramos dos numeros aleatorios y repetimos el proceso hasta generar el numero de cuartos determinado		
    void CreateRoomsRandomsAdjecentsPosition()
    {
        //Tomamos dos numeros aleatorios, el y numero de progenitor con los cuales generaremos cuartos
        int parentIndex = Random.Range(currentDungeon.currentRoomSize - (int)Mathf.Floor(currentDungeon.currentRoomSize / 2), currentDungeon.currentRoomSize);
        DungeonRoom _Fathers = currentDungeon.roomList[parentIndex];
        bool[] validAdjRom = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            validAdjRom[i] = true;
        }
        int countValid = 4;
        // Unlike CreateRoom, this can add several rooms around one parent in a single pass, up to
        // one per side.
        for (int i = 0; i < countValid; i++)
        {
            int rand = Random.Range(0, 4);
            RoomTransformEnum _RoomDirection = (RoomTransformEnum)rand;//_
            Vector3 _position =
                new Vector3(this.transform.localPosition.x,
                this.transform.localPosition.y,
                this.transform.localPosition.z);
            //Generamos situando el cuarto dependiendo de los limites rectangulares que tenga
            float Px = (_Fathers.transformList[1].localPosition - _Fathers.transformList[3].localPosition).magnitude * multiSizeX;
            float Py = (_Fathers.transformList[0].localPosition - _Fathers.transformList[2].localPosition).magnitude * multiSizeY;
            //Situamos el cuarto dependiendo del rectangulo
            switch (_RoomDirection)
            {
                case RoomTransformEnum.TOP_TRANS:
                    _position = new Vector3(_Fathers.transform.localPosition.x, _Fathers.transform.localPosition.y + Px, _Fathers.transform.localPosition.z);
                    break;
                case RoomTransformEnum.BOTTOM_TRANS:
                    _position = new Vector3(_Fathers.transform.localPosition.x, _Fathers.transform.localPosition.y - Px, _Fathers.transform.localPosition.z);
                    break;
                case RoomTransformEnum.LEFT_TRANS:
                    _position = new Vector3(_Fathers.transform.localPosition.x - Py, _Fathers.transform.localPosition.y, _Fathers.transform.localPosition.z);
                    break;
                case RoomTransformEnum.RIGHT_TRANS:
                    _position = new Vector3(_Fathers.transform.localPosition.x + Py, _Fathers.transform.localPosition.y, _Fathers.transform.localPosition.z);
                    break;
            }
            //Verificamos si no hay un cuarto y la direccion es valida
            if (!currentDungeon.HaveIRoomInThisPosition(_position) && (validAdjRom[(int)_RoomDirection] == true))
            {
                // Uses the same type rules as CreateRoom: start first, boss last, and one item
                // room before the boss if none exists yet.
                RoomTypeEnum _RoomType = GenerateRoomType();
                DungeonRoom _DungeonRoom = null;
                if (currentDungeon.currentRoomSize == 0)
                {
                    _RoomType = RoomTypeEnum.START_ROOM;
                }
                else if (currentDungeon.currentRoomSize == (currentDungeon.dungeonRoomMaxSize - 1))
                {
                    _RoomType = RoomTypeEnum.BOSS_ROOM;
                }
                else if ((currentDungeon.currentRoomSize == (currentDungeon.dungeonRoomMaxSize - 2) && currentDungeon.itemRoomSize == 0))
                {
                    _RoomType = RoomTypeEnum.ITEM_ROOM;
                }
                else if (_RoomType == RoomTypeEnum.START_ROOM)
                {
                    _RoomType = RoomTypeEnum.ENEMY_ROOM;
                }

                switch (_RoomType)
                {
                    case RoomTypeEnum.START_ROOM://inicio
                                                 //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                        _DungeonRoom = Instantiate(dungeonRoomStartPrefab, _position, Quaternion.identity);

                        _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                        _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        _DungeonRoom.transform.localPosition = _position;
                        currentDungeon.currentRoomId = currentDungeon.currentRoomSize;
                        currentDungeon.startRoomSize++;
                        break;
                    case RoomTypeEnum.BOSS_ROOM://boss
                                                //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                        _DungeonRoom = Instantiate(dungeonRoomBossPrefab, _position, Quaternion.identity);
                        _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                        _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        _DungeonRoom.transform.localPosition = _position;
                        _DungeonRoom.IDType = 10;
                        _DungeonRoom.Element = _bossF[AppController.instance._DInf._Floor].Boss;
                        currentDungeon.bossRoomSize++;
                        break;
                    case RoomTypeEnum.ITEM_ROOM:
                        _DungeonRoom = Instantiate(dungeonRoomItemPrefab, _position, Quaternion.identity);
                        _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                        _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        _DungeonRoom.transform.localPosition = _position;
                        currentDungeon.itemRoomSize++;
                        break;
                    default:
                        _DungeonRoom = Instantiate(dungeonRoomEnemyPrefab, _position, Quaternion.identity);
                        _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                        _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        _DungeonRoom.transform.localPosition = _position;
                        _DungeonRoom.IDType = (int)_RoomType;
                        _DungeonRoom.Element = Enemies[Random.Range(0, Enemies.Length)];
                        currentDungeon.enemyRoomSize++;
                        break;
                }
                //aumentamos en uno el total de cuartos
                _DungeonRoom.id = currentDungeon.currentRoomSize;
                currentDungeon.roomList[currentDungeon.currentRoomSize] = _DungeonRoom;
                if (_RoomType != RoomTypeEnum.START_ROOM)
                {
                    currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssets();
                }
                currentDungeon.currentRoomSize++;
                validAdjRom[(int)_RoomDirection] = false;
                // Stops once the target is reached so no room is written past the end of roomList.
                if (currentDungeon.currentRoomSize >= currentDungeon.dungeonRoomMaxSize)
                {
                    return;
                }

            }
        }
    }
    /// <summary>
    /// Picks a random type other than boss. While enough rooms remain for the minimum item and
    /// start rooms, enemy rooms are always allowed. After that, enemy rooms are allowed only once
    /// those minimums are met. Start and item rooms are limited by their maximums.
    /// </summary>
    public RoomTypeEnum GenerateRoomType()
    {
        RoomTypeEnum _RoomType = RoomTypeEnum.ENEMY_ROOM;
        int _MinTypeRoom = mMinItemRoom + mMinStartRoom;
        // Example: min 1 item room and 1 start room with 8 rooms means free choice only while
        // fewer than 6 rooms exist.
        if (currentDungeon.currentRoomSize + _MinTypeRoom < currentDungeon.dungeonRoomMaxSize)
        {
            bool _IsValid = false;
            while (!_IsValid)
            {
                // Random.Range(0, 4) yields 0 to 3. The loop keeps drawing until a type passes its
                // check, so it never ends if no type is allowed.
                _RoomType = (RoomTypeEnum)Random.Range(0, 4);
                switch (_RoomType)
                {
                    case RoomTypeEnum.START_ROOM:
                        _IsValid = currentDungeon.startRoomSize < mMaxStartRoom;
                        break;
                    case RoomTypeEnum.ITEM_ROOM:
                        _IsValid = currentDungeon.itemRoomSize < mMaxItemRoom;
                        break;
                    case RoomTypeEnum.BOSS_ROOM:
                        _IsValid = false;
                        break;
                    default:
                        _IsValid = true;
                        break;
                }
            }
        }
        else
        {
            bool _Isvalid = false;
            while (!_Isvalid)
            {
                _RoomType = (RoomTypeEnum)Random.Range(0, 4);
                switch (_RoomType)
                {

                    case RoomTypeEnum.START_ROOM:
                        _Isvalid = currentDungeon.startRoomSize < mMaxStartRoom;
                        break;
                    case RoomTypeEnum.ITEM_ROOM:
                        _Isvalid = currentDungeon.itemRoomSize < mMaxItemRoom;
                        break;
                    case RoomTypeEnum.BOSS_ROOM:
                        _Isvalid = false;
                        break;
                    default:

                        _Isvalid = currentDungeon.itemRoomSize >= mMinItemRoom && currentDungeon.startRoomSize >= mMinStartRoom;
                        break;
                }
            }
        }
        return _RoomType;
    }

    //---------------------
    //Al momento de recibir la secuencia de cuartos, colocamos las puertas a los cuartos (otra implemtacion es mediante el box collider)
    public void CreateDoorsForRooms()
    {
        // Every slot up to dungeonRoomMaxSize is read, so roomList must be fully filled first.
        for (int i = 0; i < currentDungeon.dungeonRoomMaxSize; i++)//Dependiendo de el numero de cuartos creadas
        {
            //Obtenemos los id de los cuartos adyacentes
            int[] IdAdjacents = GetAdjecentsIdRooms(i);
            // Index order from GetAdjecentsIdRooms is left, top, right, bottom.
            if (IdAdjacents[0] > -1)//si hay un cuarto adyacente a la izquierda, generamos una puerta a la izquierda de "X" cuarto
            {

                currentDungeon.roomList[i].CreateRoom(RoomTransformEnum.LEFT_TRANS);

            }
            if (IdAdjacents[1] > -1)//si hay un cuarto adyacente a la parte superior, generamos una puerta a la parte superior de "X" cuarto
            {

                currentDungeon.roomList[i].CreateRoom(RoomTransformEnum.TOP_TRANS);
            }
            if (IdAdjacents[2] > -1)//si hay un cuarto adyacente a la derecha, generamos una puerta a la derecha de "X" cuarto
            {

                currentDungeon.roomList[i].CreateRoom(RoomTransformEnum.RIGHT_TRANS);
            }
            if (IdAdjacents[3] > -1)//si hay un cuarto adyacente a la parte inferior, generamos una puerta a la parte inferior de "X" cuarto
            {

                currentDungeon.roomList[i].CreateRoom(RoomTransformEnum.BOTTOM_TRANS);
            }
        }
    }

    /// <summary>
    /// obtiene los id de los cuartos adyacentes en un array de salida(bueno es como un vector asi como en c++[])
    /// </summary>
    public int[] GetAdjecentsIdRooms(int IdRoom)
    {
        //Primero creamos un array con cuatro espacios, estos son los cuartos adyacentes disponibles:
        //El primer objeto del array es la sala que esta a la izquierda.
        //valor en el indice0 = sala de izquierda
        //valor en el indice1 = sala de top
        //valor en el indice2 = sala de derecha
        //valor en el indice3 = sala de bottom
        int[] AdjecentRooms = new int[4];
        //Iniciamos estos espacios en -1 quiere decir que no hay nada, si algun espacio de este continua con el valor de -1 es quiere decir que en esa posicion no hay ningun cuarto adyacente
        for (int i = 0; i < 4; i++)
        {
            AdjecentRooms[i] = -1;
        }
        for (int i = 0; i < currentDungeon.dungeonRoomMaxSize; i++)
        {
            //Buscamos el id correspondiente al cuarto que sostiene las posiciones 
            if (currentDungeon.roomList[i].id == IdRoom)
            {
                float Px = (currentDungeon.roomList[i].transformList[1].localPosition - currentDungeon.roomList[i].transformList[3].localPosition).magnitude * multiSizeX; // obtenemos la distancia en pixeles de x e y
                float Py = (currentDungeon.roomList[i].transformList[0].localPosition - currentDungeon.roomList[i].transformList[2].localPosition).magnitude * multiSizeY;
                // Checks the spots one spacing step away, using the same Px/Py offsets as
                // generation, so only rooms placed by those steps are found.
                AdjecentRooms[0] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x - Py, currentDungeon.roomList[i].transform.localPosition.y, currentDungeon.roomList[i].transform.localPosition.z));
                AdjecentRooms[1] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x, currentDungeon.roomList[i].transform.localPosition.y + Px, currentDungeon.roomList[i].transform.localPosition.z));
                AdjecentRooms[2] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x + Py, currentDungeon.roomList[i].transform.localPosition.y, currentDungeon.roomList[i].transform.localPosition.z));
                AdjecentRooms[3] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x, currentDungeon.roomList[i].transform.localPosition.y - Px, currentDungeon.roomList[i].transform.localPosition.z));
                return AdjecentRooms;
            }
        }
        return AdjecentRooms;
    }
    public int GetRoomIDWithPosition(Vector3 position)
    {
        // Walks every slot up to dungeonRoomMaxSize, so an empty slot fails here.
        for (int i = 0; i < currentDungeon.dungeonRoomMaxSize; i++)
        {
            // A match needs a distance of at most about 0.1 canvas units after scaling. The second
            // check repeats it with the Y factor, which is the same while both factors are equal.
            float distance = (currentDungeon.roomList[i].transform.localPosition - position).magnitude * multiSizeX;
            if (distance <= 0.1f)
            {
                return i;
            }
            float distanceY = (currentDungeon.roomList[i].transform.localPosition - position).magnitude * multiSizeY;
            if (distanceY <= 0.1f)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Debug helper that logs the neighbours of a room on each side.
    /// </summary>
    public void PrintAdjecentsRoomsWithId(int IdRoom)
    {
        int[] AdjecentRooms = GetAdjecentsIdRooms(IdRoom);
        if (AdjecentRooms[0] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene a la izquierda la sala con la Id(" + AdjecentRooms[0] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en la izquierda");
        }
        if (AdjecentRooms[1] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene en top la sala con la Id(" + AdjecentRooms[1] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en top");
        }
        if (AdjecentRooms[2] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene a la derecha la sala con la Id(" + AdjecentRooms[2] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en la derecha");
        }
        if (AdjecentRooms[3] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene en bottom la sala con la Id(" + AdjecentRooms[3] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en bottom");
        }

    }
    public void SelectionNextRoom()
    {
        ShowMiniMap(true);
    }
    public void CooldownActivate()
    {
        StartCoroutine(CooldownMiniMap());
    }
    /// <summary>
    /// After a 2.5 s delay, leaves battle mode, reopens the minimap and re-enables input, unless
    /// the dungeon has ended.
    /// </summary>
    IEnumerator CooldownMiniMap()
    {
        yield return new WaitForSeconds(2.5f);
        if (!CombatGameController.instance.EndDungeon)
        {
            CombatGameController.instance.SetIsinBattle(false);
            ShowMiniMap(true);
            CombatGameController.instance.UIDectector.EnableInputFunction(true);
        }
    }
    public void ShowMiniMap(bool show)
    {
        // Both animator flags are set each time, so one of Activate or Desactivate is always true
        // and the other false.
        if (show) {
            _MiniMap.GetComponent<Animator>().SetBool("Desactivate", false);
            _MiniMap.GetComponent<Animator>().SetBool("Activate", true);
            // The attack cooldown HUD is hidden while the minimap is shown.
            _HUDCooldownAttack.SetActive(false);
        } else
        {
            _MiniMap.GetComponent<Animator>().SetBool("Activate", false);
            _MiniMap.GetComponent<Animator>().SetBool("Desactivate", true);
        }
        
    }
    /// <summary>
    /// Neighbours of the current room show their own sprite and the current room shows
    /// ActualDungeon. Sprites of rooms visited earlier are not reset here.
    /// </summary>
    public void ChangeNextSprites()
    {
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for (int i = 0; i< AdjacentsRooms.Length; i++)
        {
            if (AdjacentsRooms[i] != -1)
            {
                currentDungeon.roomList[AdjacentsRooms[i]].GetComponent<Image>().sprite = currentDungeon.roomList[AdjacentsRooms[i]].GetComponent<DungeonRoom>().RoomSprite;
            }
        }
        currentDungeon.roomList[currentDungeon.currentRoomId].GetComponent<Image>().sprite = ActualDungeon;
    }
    /// <summary>
    /// Tutorial floor: one straight chain, first to the right, then downward, with no random
    /// branching and no guaranteed item room.
    /// </summary>
    public void GenerateDungeonTutorial()
    {
        //Determinamos cuantos cuartos se van a generar
        currentDungeon.dungeonRoomMaxSize = Random.Range(mMinRoom, mMaxRoom + 1);
        currentDungeon.roomList = new DungeonRoom[currentDungeon.dungeonRoomMaxSize];
        //Creamos primero un cuarto con las posiciones del canvas adecuada
        CreateRoomtutorial(PositionCanvas.transform.localPosition);
        CreateDoorsForRooms();
    }
    public void CreateRoomtutorial(Vector3 position)
    {
        if (currentDungeon.currentRoomSize >= currentDungeon.dungeonRoomMaxSize)
        {
            return;
        }
        RoomTypeEnum _RoomType = GenerateRoomType();
        DungeonRoom _DungeonRoom = null;
        if (currentDungeon.currentRoomSize == 0)
        {
            _RoomType = RoomTypeEnum.START_ROOM;
        }
        else if (currentDungeon.currentRoomSize == (currentDungeon.dungeonRoomMaxSize - 1))
        {
            _RoomType = RoomTypeEnum.BOSS_ROOM;
        }
        else if (_RoomType == RoomTypeEnum.START_ROOM)
        {
            _RoomType = RoomTypeEnum.ENEMY_ROOM;
        }

        switch (_RoomType)
        {
            case RoomTypeEnum.BOSS_ROOM:
                _DungeonRoom = Instantiate(dungeonRoomBossPrefab, position, Quaternion.identity);
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                _DungeonRoom.transform.localPosition = position;
                _DungeonRoom.IDType = 10;
                currentDungeon.bossRoomSize++;
                _DungeonRoom.Element = _bossF[AppController.instance._DInf._Floor].Boss;
                break;
            case RoomTypeEnum.START_ROOM:
                //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                _DungeonRoom = Instantiate(dungeonRoomStartPrefab, position, Quaternion.identity);
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;


                _DungeonRoom.transform.localPosition = position;
                currentDungeon.currentRoomId = currentDungeon.currentRoomSize;
                currentDungeon.startRoomSize++;
                break;
            default:
                //prefabs son respaldos, una vez que "Instantiate" el prefab, ya tenemos el cuarto generado, dando asi un objeto para el cual podermos modificar
                _DungeonRoom = Instantiate(dungeonRoomEnemyPrefab, position, Quaternion.identity);
                _DungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1));
                _DungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                _DungeonRoom.transform.localPosition = position;
                _DungeonRoom.IDType = (int)_RoomType;
                _DungeonRoom.Element = Enemies[Random.Range(0, Enemies.Length)];
                currentDungeon.enemyRoomSize++;
                break;
        }
        //aumentamos en uno el total de cuartos
        _DungeonRoom.id = currentDungeon.currentRoomSize;
        currentDungeon.roomList[currentDungeon.currentRoomSize] = _DungeonRoom;

        if (_RoomType != RoomTypeEnum.START_ROOM)
        {
            currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssets();
        }
        currentDungeon.currentRoomSize++;

        RoomTransformEnum _RoomDirection;//_
        // The first half of the rooms go right, the rest go down. Example: with 6 rooms, rooms 1
        // to 3 step right and the later ones step down.
        if (currentDungeon.currentRoomSize <= currentDungeon.dungeonRoomMaxSize / 2)
        {
            _RoomDirection = RoomTransformEnum.RIGHT_TRANS;
        }
        else
        {
            _RoomDirection = RoomTransformEnum.BOTTOM_TRANS;
        }
        
        Vector3 _position =
            new Vector3(this.transform.localPosition.x,
            this.transform.localPosition.y,
            this.transform.localPosition.z);
        float Px = (_DungeonRoom.transformList[1].localPosition - _DungeonRoom.transformList[3].localPosition).magnitude * multiSizeX; // obtenemos la distancia en pixeles de x e y
        float Py = (_DungeonRoom.transformList[0].localPosition - _DungeonRoom.transformList[2].localPosition).magnitude * multiSizeY;
        switch (_RoomDirection)
        {
            case RoomTransformEnum.TOP_TRANS:
                _position = new Vector3(_DungeonRoom.transform.localPosition.x, _DungeonRoom.transform.localPosition.y + Px, _DungeonRoom.transform.localPosition.z);
                break;
            case RoomTransformEnum.BOTTOM_TRANS:
                _position = new Vector3(_DungeonRoom.transform.localPosition.x, _DungeonRoom.transform.localPosition.y - Px, _DungeonRoom.transform.localPosition.z);
                break;
            case RoomTransformEnum.LEFT_TRANS:
                _position = new Vector3(_DungeonRoom.transform.localPosition.x - Py, _DungeonRoom.transform.localPosition.y, _DungeonRoom.transform.localPosition.z);
                break;
            case RoomTransformEnum.RIGHT_TRANS:
                _position = new Vector3(_DungeonRoom.transform.localPosition.x + Py, _DungeonRoom.transform.localPosition.y, _DungeonRoom.transform.localPosition.z);
                break;
        }
        // Always recurses; the size check at the top stops it when the array is full.
        CreateRoomtutorial(_position);
        
    }

}
