 /*
  * Runs a tavern equipment screen. On Start it dresses the player model from
  * AppController.instance._Elements, sets the slot icons and fills the stat and HUD texts. Tapping
  * a slot (ShowEquipStats) moves the player toward that slot's Transform and opens the scroll
  * popup; after 0.25 s, PopUP builds pages of ten buttons from the inventory items of that type,
  * with the equipped one first. Picking a button (ShowElement) previews the item and shows its
  * stat differences; EquipEspecific, Unequip, Sell and CloseButton then change inventory flags and
  * player stats and end in ClosePopUp, which saves, walks the player back and destroys the pages.
  * ActElement and ElementBeforeEquip carry the item in view between these calls, while Update runs
  * movement, touch rotation and tutorial steps each frame.
  */
 using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

/// <summary>
/// Most UI parts are reached by child index (GetChild(0) to GetChild(3)) on inspector-wired
/// objects. The child order inside each prefab and slot button is therefore part of how this class
/// works, and reordering children breaks the screen.
/// </summary>
public class TavernScreen : MonoBehaviour
{
    //Metodos para sacar las stats totales a partir de la pieza de emquipo 
    private int TotalDEF, TotalVITExtra, WeaponDMG;

    //Posicion del inventario del item a mostrar
    private int ActPositionInv;

    //Element para mostrar en la pantalla de stats
    public Element ActElement;

    /// <summary>
    /// Holds the item that was equipped in the open slot when the popup opened, or null if the slot
    /// was empty. CloseButton and Sell use it to put that item back after a preview, and ClosePopUp
    /// clears it.
    /// </summary>
    public Element ElementBeforeEquip;

    //Elementos de la pantalla de stats
    public Image ElementImage, ElementMarkerImage, ElementTitleImage;
    /// <summary>
    /// Entries are addressed by index: 0 name, 1 element type, 2 level, 4 DMG, 5 DEF, 6 VIT.
    /// Entries 0, 2 and 8 are recoloured by rarity, so the array needs at least nine entries.
    /// </summary>
    public Text[] EquipStats;
    /// <summary>
    /// Indexed in rarity order Normal, Rare, Encanted, Damned by the colour switch in
    /// ShowElementStats, so four sprites are expected.
    /// </summary>
    public Sprite[] TitleSprites;
    public GameObject EquipmentStatsGO;

    //Botones de equipar y desequipar
    public GameObject EquipButton, UnEquipButton, ElementButton;

    //Pagina de hss
    public GameObject Page;

    //Lista de todas las paginas
    public List<GameObject> ListPages;

    //Contenedor de las paginas
    public GameObject Content, HSSContent;

    /// <summary>
    /// Scroll snap that pages the popup. StartScroll runs only after the pages are parented under
    /// Content, and RemoveAllChildren runs before the pages are destroyed.
    /// </summary>
    public HorizontalScrollSnap HSS;

    //Botones de elemento equipo
    public GameObject[] ElementsButtons;

    //Lista de stats del Player
    public GameObject[] StatsPlayer;

    //Texto de lvl del player
    public Text _LVLPlayer;

    //Controlador del equipo
    public EquipController EC;

    //Boton para vender
    public GameObject SellButton;

    //--Nueva tabarna POo--
    [Header("New Tavern Player")]
    //Conjunto de objetos para mostrar
    public GameObject EquipElements, PopUpScroll, PopUpInfo;

    //Tipo de pop UP
    private int ActualTypePop;

    //Boton de cerrar para limpiar
    public GameObject CloseButton1, CloseButton2;

    /// <summary>
    /// MovePlayer picks one of these transforms by slot type and Update moves the player toward it.
    /// OriginalPosition is the rest point used by ClosePopUp and OnDisable.
    /// </summary>
    [Header("Position Player")]
    //Posiciones del player
    public GameObject Player;

    //Posiciones a las que posicionarse el player cuando se entra en la tavern
    public Transform OriginalPosition, HelmetPosition, ArmorPosition, TrousersPosition, WeaponPosition, ForearmPostion, LegPostion;

    //El target al que mover el player
    private Transform Target;

    //Movimeitno del player activo
    private bool Movement;

    //Ultimo touch para el swipte del player
    private Vector2 _oldPos;

    //Velocidad de movimiento del player
    private float speed;

    /// <summary>
    /// CanRotate is set by RotatePlayer, from the drag area, and cleared when the touch ends.
    /// Rotating, speedR and SignR hold the spin that Update applies each frame while Rotating is
    /// true.
    /// </summary>
    [Header("Rotate Player")]
    //RotatePlayer
    private bool CanRotate;
    private bool Rotating;
    /// <summary>
    /// Spin rate in degrees per second for Transform.Rotate, set to the horizontal touch distance
    /// times 0.75. For example, a 40 px drag gives 30 degrees per second.
    /// </summary>
    private float speedR;
    /// <summary>
    /// True when the finger moved right of where it started, which spins the player about
    /// Vector3.down; false spins about Vector3.up.
    /// </summary>
    private bool SignR;
    public GameObject CanRotateGameObject;

    //Botones seleccionados para la animacion
    private GameObject CurrentButtonClicked, OldButtonClicked;

    /// <summary>
    /// The small button is shown while an item's stats panel is open, and the big one while the
    /// slot is empty. Both are hidden again on every close path.
    /// </summary>
    public GameObject ButtonCloseCharacterSmall, ButtonCloseCharacterBig;

    //Cuando el tutorial no pueda hacer click en ninguna otra cosa
    private bool OnceTutorial1, OnceTutorial2, OnceTutorial3;

    /// <summary>
    /// Filled once by InitElements on Start. Gold is refreshed again by ActualizeMoney after a
    /// sale.
    /// </summary>
    [Header("UpperHUD")]
    public Text LevelPlayer;
    public Text PlayerExp;
    public Image PlayerEXPBar;
    public Text Gold;

    /// <summary>
    /// NormalSellGO and PopUpSell are toggled as a pair: OpenPopUpSell shows the confirmation and
    /// hides the normal sell button, and NoSell, YesSell, ShowElement and ClosePopUp swap them
    /// back.
    /// </summary>
    [Header("Sell")]
    public GameObject NormalSellGO;
    public GameObject PopUpSell;
    public Text TextPopUpSell;

    /// <summary>
    /// Order matters here. Equipment dresses the model and writes the base totals, EquipIcons reads
    /// _Elements for the slot icons, UpdateStats recomputes PlayerStats and rewrites all eight stat
    /// rows, and InitElements fills the upper HUD.
    /// </summary>
    void Start()
    {
        Equipment();
        EquipIcons();
        UpdateStats();
        InitElements();

    }

    /// <summary>
    /// Puts the screen back to its closed state, so the next enable starts with no popup, no pages
    /// and the player at OriginalPosition. The empty catch swallows any exception, so a throw part
    /// way through leaves the later steps undone without any report.
    /// </summary>
    private void OnDisable()
    {
        try
        {
            ButtonCloseCharacterBig.SetActive(false);
            ButtonCloseCharacterSmall.SetActive(false);
            SetUPStatsZero();
            CloseButton1.SetActive(false);
            CloseButton2.SetActive(false);
            ButtonCloseCharacterBig.SetActive(false);
            ButtonCloseCharacterSmall.SetActive(false);
            PopUpInfo.SetActive(false);
            // Snaps the player straight to the rest point instead of letting Update move it there,
            // because Update does not run while the object is disabled.
            Target = OriginalPosition;
            Player.transform.position = Target.position;
            Player.transform.rotation = Target.rotation;
            PopUpScroll.GetComponent<Animator>().SetBool("Desactivate", false);
            Movement = false;
            EquipElements.SetActive(true);
            TutorialController.instance.TutorialExitHand.SetActive(false);
            GameObject[] ListPagesToRemove;
            // Uses the same page teardown as ClosePopUp: each instantiated page is destroyed and
            // ListPages is replaced with an empty list, ready for the next InitPages.
            for (int i = 0; i < ListPages.Count; i++)
            {
                HSS.RemoveAllChildren(out ListPagesToRemove);
                Destroy(ListPages[i]);

            }
            ListPages = new List<GameObject>();
            CanRotateGameObject.SetActive(true);
        }
        catch
        {

        }
    }
    /// <summary>
    /// Scales the turn rate to the yaw gap so that each turn takes about the same time. For
    /// example, target yaw 90 and player yaw 0 give 90 % 360 = 90, then 90 / 15 = 6 radians per
    /// second for RotateTowards; 90 degrees is about 1.57 rad, which takes about 0.26 s. A 30
    /// degree gap gives 2 rad/s over 0.52 rad, which also takes about 0.26 s.
    /// </summary>
    void CalculateSpeed()
    {
        //Calculate the mod of the angle for making a uniform movement
        speed = Mathf.Abs(Target.transform.eulerAngles.y - Player.transform.eulerAngles.y);
        speed %= 360;
        speed /= 15;
    }

    void Update()
    {
        if (Movement)
        {
            //Movimiento del player
            Player.transform.position = Vector3.MoveTowards(Player.transform.position, Target.position, 25.5f * Time.deltaTime);

            //rotacion del player
            Player.transform.forward = Vector3.RotateTowards(Player.transform.forward, Target.forward, speed * Time.deltaTime, 0);
        }

        //Calcular la rotacion del player
        if (Input.touchCount > 0)
        {

            // Only the first touch is read; other fingers do not affect the rotation.
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    _oldPos = new Vector2(touch.position.x, touch.position.y);
                    // CooldownRotating clears Rotating one second after any touch starts. A plain
                    // tap, such as on the close button, therefore cannot leave a spin running,
                    // while an ongoing drag sets Rotating again on its next Moved phase.
                    Invoke("CooldownRotating", 1f);
                    break;

                case TouchPhase.Moved:
                    //Tranform the scroll to rotation 
                    if (CanRotate)
                    {
                        // _oldPos is set only on Began, so dif is the distance from where the
                        // touch started, and the spin speeds up the farther the finger travels.
                        // For example, 100 px to the right gives 75 degrees per second about the
                        // down axis.
                        float dif = Mathf.Abs(touch.position.x - _oldPos.x);
                        float sig = Mathf.Sign(touch.position.x - _oldPos.x);


                        // When sig is 0 (no horizontal change), neither branch runs and the
                        // previous Rotating, speedR and SignR stay as they were.
                        if (sig > 0)
                        {
                            Rotating = true;
                            speedR = dif * .75f;
                            SignR = true;
                        }
                        else if (sig < 0)
                        {
                            Rotating = true;
                            speedR = dif * .75f;
                            SignR = false;
                        }
                    }

                    break;

                // Ending the touch stops the spin and also clears CanRotate, so the next drag
                // rotates only after RotatePlayer is called again.
                case TouchPhase.Ended:
                    Rotating = false;
                    CanRotate = false;

                    break;
            }
        }

        //Realizar la rotacion del player
        if (Rotating)
        {
            if (SignR)
            {
                Player.transform.Rotate(Vector3.down * Time.deltaTime * speedR);

            }
            else
            {
                Player.transform.Rotate(Vector3.up * Time.deltaTime * speedR);
            }
        }

        //Solo el tutorial
        if (AppController.instance.GS == GameState.TutorialEquipWeapon)
        {
            CheckTutorial();
        }
    }


    /// <summary>
    /// Because Update calls this every frame, each OnceTutorial flag makes its step fire only once
    /// for this component. The branch order decides the step: if no popup, no pages or no item is
    /// in view, the step is STEP1; if an equipped weapon is in view, STEP2; if the stats panel
    /// shows an unequipped weapon, STEP3.
    /// </summary>
    public void CheckTutorial()
    {
        if (!PopUpScroll.gameObject.activeSelf || ListPages.Count == 0 || ActElement == null)
        {

            //setnext
            if (!OnceTutorial1)
            {
                TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.STEP1);
                OnceTutorial1 = true;
            }
        }
        //Si estoy en la pestaña del weapono y esta equipado entonces next
        else if (ActElement._Equipped && ActElement.GetTypeID() == (int)EquipType.Weapon)
        {
            if (!OnceTutorial2)
            {
                TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.STEP2);
                OnceTutorial2 = true;
            }
        }
        //Si me muestran las stats y no estoy viendo las mias a si que mano para desmostrar el unequip
        else if (EquipmentStatsGO.activeSelf)
        {
            // Checked only while the stats panel is open, so STEP3 fires when another weapon is
            // previewed beside the equipped one.
            if (ActElement.GetTypeID() == (int)EquipType.Weapon && !ActElement._Equipped)
            {
                if (!OnceTutorial3)
                {
                    TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.STEP3);
                    OnceTutorial3 = true;
                }
            }
        }
    }

    //Tiempo de coooldown para no rotar cuando se le da al boton de cerrar
    void CooldownRotating()
    {
        Rotating = false;
    }

    // los botones asignan el id del objeto a buscar
    public void AssignElement(int position)
    {
        // position is an index into _Inventory; a value outside the list makes the indexer throw.
        ActElement = AppController.instance._Inventory[position];
    }

    //Equipar todas las piezas del vector de equipo
    public void Equipment()
    {
        // Equipment applies each equipped non-weapon piece in slots 0 to 4 to the model's mesh and
        // material, then the weapon through EC.EquipWeapon. It then clears the delta texts and
        // writes the damage, vitality and defence totals plus the level.
        TotalDEF = 0;
        TotalVITExtra = 0;
        WeaponDMG = 0;

        //Cambiar primero objetos y stats
        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped)
            {
                // Weapons are skipped in this loop because EC.EquipWeapon handles them after it.
                if (AppController.instance._Elements[i].GetTypeID() != (int)EquipType.Weapon)
                {
                    EC.EquipElement(AppController.instance._Elements[i].GetTypeID(), AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                    EC.ChangeMaterialArmour(i, AppController.instance._Elements[i].GetElementType(), AppController.instance._Elements[i]._Name, AppController.instance._Elements[i].SET);
                }
            }
        }

        EC.EquipWeapon();

        //Seteamos a cero todos los parametros de stats
        SetUPStatsZero();

        //Cambiamos los valores de las stats de el player
        StatsPlayer[0].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._STR + AppController.instance.PlayerStats._WEAPDAM).ToString();
        StatsPlayer[1].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._VT).ToString();
        StatsPlayer[2].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._DEF + AppController.instance.PlayerStats._ARMDEF).ToString();
        _LVLPlayer.text = "Lv " + (AppController.instance.PlayerStats._LVL).ToString();
        TotalDEF = 0;
        TotalVITExtra = 0;
        WeaponDMG = 0;
    }

    /// <summary>
    /// Clears _Equipped on every inventory item of the given type. After EquipEspecific then flags
    /// the new item, only that one is flagged for the type.
    /// </summary>
    private void DesequipAllItems(int type)
    {
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == type)
            {
                AppController.instance._Inventory[i]._Equipped = false;
            }
        }
    }


    //Equipar una eleccion concreta
    public void EquipEspecific()
    {
        // Closing the popup re-equips the item worn before (CloseButton): no equip is reported.
        if (ActElement != ElementBeforeEquip)
            EquipAnalytics(ActElement.IDObject);

        // The slot index in _Elements is the EquipType value returned by GetTypeID.
        int typeElement = ActElement.GetTypeID();

        // This must run before _Elements[typeElement] is overwritten, because CompareElements
        // compares ActElement with the item still in that slot. For example, an equipped weapon
        // with DMG 10 and a new one with DMG 14 apply +4 to PlayerStats; after the swap the
        // difference would be 0.
        UpdateStatsPlayer();

        //Desequipamos el objeto anterior si estaba equipado
        int idAnterior = AppController.instance._Elements[typeElement].ID;
        DesequipAllItems(typeElement);

        // Sets the flag on the inventory entry found by ID, then records ActElement as the slot's
        // item.
        AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._Equipped = true;
        AppController.instance._Elements[typeElement] = ActElement;

        //Destivamos la visualizacion del equipo
        EquipmentStatsGO.SetActive(false);

        //Cambiamos el equipement del player
        if (typeElement != (int)EquipType.Weapon)
        {
            EC.EquipElement(ActElement.GetTypeID(), ActElement.IDObject, ActElement.SET);
            EC.ChangeMaterialArmour(ActElement.GetTypeID(), ActElement.GetElementType(), ActElement._Name, ActElement.SET);
        }
        else
        {
            EC.EquipWeapon();
        }
        // ChangeIcon reads _Elements[typeElement] for the icon path, so the slot must be assigned
        // before this call.
        ChangeIcon(typeElement, true, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._Rarity);
        // Ends the weapon preview pose that ShowEquipStats turns on.
        Player.GetComponent<Animator>().SetBool("bPreviewWeapon", false);

        //Cerramos el pop up
        StartCoroutine(ClosePopUp());

        // Re-equipping at tutorial STEP3 ends the equip-weapon tutorial by setting its state to
        // NONE.
        if (AppController.instance.GS == GameState.TutorialEquipWeapon)
        {
            if (TutorialController.instance.TEWC.state == TutorialEquipWeaponState.STEP3)
            {
                TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.NONE);
            }
        }
    }

    //Mostrar los stats de un elemento (EquipStatsPrefab)
    private void ShowElementStats()
    {
        //Se ponene los textos y sprites necesarios
        EquipmentStatsGO.SetActive(true);
        // Icon paths follow Resources/Icons/<element type>/Set<SET>/<name>, the same pattern used
        // in InitButtons and ChangeIcon, so asset folders must match it. Resources.Load returns
        // null for a missing path, which leaves the image without a sprite.
        ElementImage.sprite = Resources.Load<Sprite>("Icons/" + ActElement.GetElementType() + "/Set" + ActElement.SET + "/" + ActElement._Name); ;

        //Poner si se puede exaltar o no
        if (ActElement._LVL > AppController.instance.PlayerStats._LVL)
        {
            switch (ActElement._Rarity)
            {
                case "Damned":
                    ElementMarkerImage.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcRedDamned");
                    break;
                default:
                    ElementMarkerImage.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcRed");
                    break;
            }

            ElementMarkerImage.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            ElementMarkerImage.transform.GetChild(1).gameObject.SetActive(false);
        }

        EquipStats[0].text = ActElement._Name.ToUpper();
        EquipStats[1].text = ActElement.GetElementType().ToUpper();
        EquipStats[2].text = ActElement._LVL.ToString();
        EquipStats[4].text = "DMG: " + ActElement.getDMG();
        EquipStats[5].text = "DEF: " + ActElement.getDEF();
        EquipStats[6].text = "VIT: " + ActElement.getVITExtra();

        // The rarity frame is loaded by the raw _Rarity string, so each rarity name needs a sprite
        // of the same name under Icons/Rarity.
        ElementMarkerImage.sprite = Resources.Load<Sprite>("Icons/Rarity/" + ActElement._Rarity);

        //Asignamos colores
        switch (ActElement._Rarity)
        {
            case "Normal":
                EquipStats[0].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                EquipStats[2].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                EquipStats[8].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                ElementTitleImage.sprite = TitleSprites[0];

                break;
            case "Rare":
                EquipStats[0].GetComponent<Text>().color = new Color(42f / 255f, 179f / 255f, 246f / 255f);
                EquipStats[2].GetComponent<Text>().color = new Color(42f / 255f, 179f / 255f, 246f / 255f);
                EquipStats[8].GetComponent<Text>().color = new Color(42f / 255f, 179f / 255f, 246f / 255f);
                ElementTitleImage.sprite = TitleSprites[1];

                break;
            case "Encanted":
                EquipStats[0].GetComponent<Text>().color = new Color(246f / 255f, 167f / 255f, 42f / 255f);
                EquipStats[2].GetComponent<Text>().color = new Color(246f / 255f, 167f / 255f, 42f / 255f);
                EquipStats[8].GetComponent<Text>().color = new Color(246f / 255f, 167f / 255f, 42f / 255f);

                ElementTitleImage.sprite = TitleSprites[2];

                break;
            case "Damned":
                EquipStats[0].GetComponent<Text>().color = new Color(246f / 255f, 167f / 255f, 255f / 255f, 255f / 255f);
                EquipStats[2].GetComponent<Text>().color = new Color(246f / 255f, 167f / 255f, 255f / 255f, 255f / 255f);
                EquipStats[8].GetComponent<Text>().color = new Color(246f / 255f, 167f / 255f, 255f / 255f, 255f / 255f);

                ElementTitleImage.sprite = TitleSprites[3];
                break;
        }

        // Unequip is offered only for an equipped item; the weapon check at the end of this method
        // can still hide it.
        UnEquipButton.SetActive(ActElement._Equipped);

        //Cambiar el botono del dinero en caso de que estes equipado o no
        if (!ActElement._Equipped)
        {
            int valorVenta = 0;
            valorVenta = CalculateValueItem();

            SellButton.transform.GetChild(1).GetComponent<Text>().text = valorVenta + " G";
            SellButton.SetActive(true);

            if (ActElement._LVL <= AppController.instance.PlayerStats._LVL)
            {
                EquipButton.SetActive(true);
            }
            else
            {
                EquipButton.SetActive(false);
            }

        }
        else
        {
            SellButton.SetActive(false);
            EquipButton.SetActive(false);
        }

        // Matches the element type string against the enum name. The weapon slot is never shown as
        // removable, which matches the weapon check in Unequip.
        if (ActElement.GetElementType() == EquipType.Weapon.ToString())
        {
            UnEquipButton.SetActive(false);
        }
    }

    /// <summary>
    /// Price is 300 times the item's money multiplier times a rarity factor (1, 1.5, 2 or 4),
    /// truncated to int. For example, a multiplier of 1.2 on a Rare item gives 300 × 1.2 × 1.5 =
    /// 540 G. Any unlisted rarity sells for 0.
    /// </summary>
    private int CalculateValueItem()
    {
        switch (ActElement._Rarity)
        {
            case "Normal":
                return (int)(300 * ActElement.getMoneyMultiplier() * 1f);
            case "Rare":
                return (int)(300 * ActElement.getMoneyMultiplier() * 1.5f);
            case "Encanted":
                return (int)(300 * ActElement.getMoneyMultiplier() * 2f);
            case "Damned":
                return (int)(300 * ActElement.getMoneyMultiplier() * 4f);
        }
        return 0;
    }

    public void OpenPopUpSell()
    {
        // Selling is blocked during the equip-weapon tutorial, here and again in Sell.
        if (AppController.instance.GS == GameState.TutorialEquipWeapon) { return; }
        TextPopUpSell.text = "Sell for " + CalculateValueItem().ToString() + " ?";
        NormalSellGO.SetActive(false);
        PopUpSell.SetActive(true);
    }
    public void NoSell()
    {
        NormalSellGO.SetActive(true);
        PopUpSell.SetActive(false);
    }
    /// <summary>
    /// Restores the normal sell button first, then Sell does the money, inventory and closing work.
    /// </summary>
    public void YesSell()
    {

        NormalSellGO.SetActive(true);
        PopUpSell.SetActive(false);
        Sell();
    }


    //Se asigna automaticamente en las piezas de equipo para mostrar el current elemento
    public void ShowElement(int position, GameObject button)
    {
        // Item buttons call this with an inventory index and the button itself. It previews the
        // item on the model, fills the stats panel and the stat differences, shows the small close
        // button and resets the sell confirmation.
        ActPositionInv = position;
        ActElement = AppController.instance._Inventory[position];

        //Ver el equipo visualmente
        EC.PreviewElement(ActElement);

        ShowElementStats();
        UpdateStatsByElement();

        //Activar boton cerrar
        CloseButton1.SetActive(true);
        CloseButton2.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(true);
        ButtonCloseCharacterBig.SetActive(false);
        PopUpSell.SetActive(false);
        NormalSellGO.SetActive(true);

        // Refreshes the slot's new-item badge once the item has been seen.
        CheckIsNewObjectType(ActElement.GetTypeID());

        //Botones para cambiar el tamaño del seleccionado
        OldButtonClicked = CurrentButtonClicked;
        CurrentButtonClicked = button;

        // The chosen button is enlarged by 10%. Clicking the same button twice keeps it at 1.1
        // times its scale, since it is both the old and the current button: it grows to 1.21
        // times, then is set back to 1.21 / 1.1.
        CurrentButtonClicked.GetComponent<RectTransform>().localScale = CurrentButtonClicked.GetComponent<RectTransform>().localScale * 1.10f;

        if (OldButtonClicked != null)
        {
            // The previous button gets the current button's scale from before this click, which
            // matches its own base scale when all buttons start at the same scale.
            OldButtonClicked.GetComponent<RectTransform>().localScale = CurrentButtonClicked.GetComponent<RectTransform>().localScale / 1.10f;
        }
    }

    private void InitPages()
    {
        // Makes one page per ten items of the open type, rounded up. For example, 23 items give 3
        // pages and 0 items give none. Each Page prefab therefore needs ten child slots for
        // InitButtons to fill.
        int numberPages = (int)Mathf.Ceil(getCalculateNumberElementsType() / 10f);
        for (int i = 0; i < numberPages; i++)
        {
            GameObject PageTemp = Instantiate(Page);

            // Setting transform.parent keeps the world transform, so the local z and scale are
            // reset afterwards to lay the page flat inside Content.
            PageTemp.transform.parent = Content.transform;
            PageTemp.transform.localPosition = new Vector3(PageTemp.transform.position.x, PageTemp.transform.position.y, 0);
            PageTemp.transform.localScale = new Vector3(1, 1, 1);

            ListPages.Add(PageTemp);
        }
        HSSContent.SetActive(true);
        // Starts the scroll snap only after every page is parented, so it sees all of them.
        HSS.StartScroll();
    }

    private int getCalculateNumberElementsType()
    {
        //Para saber el HSS que numero de paginas necesita

        int count = 0;
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            // Counts every inventory item whose type ID equals ActualTypePop, equipped or not;
            // InitPages uses the count for the page total.
            if (AppController.instance._Inventory[i].GetTypeID() == ActualTypePop)
            {
                count++;
            }
        }
        return count;
    }

    //Init buttons
    IEnumerator InitButtons()
    {
        // Makes two passes over the inventory. The first places the first equipped item of the
        // type at position 0; the second adds every unequipped item in inventory order, waiting
        // 0.015 s between buttons so they appear one by one. Each position maps to page position /
        // 10 and slot position % 10, so position 13 lands on page 1, slot 3.
        int position = 0;

        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == ActualTypePop)
            {
                if (AppController.instance._Inventory[i]._Equipped)
                {
                    int posZero = (int)Mathf.Floor(position / 10f);

                    GameObject ButtonTemp = Instantiate(ElementButton);

                    // The button is parented to the slot first, then moved to the slot's world
                    // position and given unit scale.
                    ButtonTemp.transform.parent = ListPages[posZero].transform.GetChild((int)(position % 10f));
                    ButtonTemp.transform.position = ListPages[posZero].transform.GetChild((int)(position % 10f)).position;
                    ButtonTemp.transform.localScale = new Vector3(1, 1, 1);

                    // The button is given the inventory item's ID.
                    ButtonTemp.GetComponent<ButtonTavernScreen>().IDObject = AppController.instance._Inventory[i].ID;

                    //Lo ponemos los botones que estan despues para saber cuales estan equipados y cuales no
                    ButtonTemp.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._Inventory[i]._Rarity);
                    ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._Inventory[i].GetElementType() + "/Set" + AppController.instance._Inventory[i].SET + "/" + AppController.instance._Inventory[i]._Name);

                    //El equipado se muestra como seleccionado
                    CurrentButtonClicked = ButtonTemp;
                    CurrentButtonClicked.GetComponent<RectTransform>().localScale = CurrentButtonClicked.GetComponent<RectTransform>().localScale * 1.10f;

                    // An equipped item never gets the red level marker. Its IsNew flag is cleared
                    // just before the badge is set, so its badge is always hidden.
                    ButtonTemp.transform.GetChild(2).gameObject.SetActive(false);
                    AppController.instance._Inventory[i].IsNew = false;
                    ButtonTemp.transform.GetChild(3).gameObject.SetActive(AppController.instance._Inventory[i].IsNew);

                    //Nuevo objeto
                    position++;
                    // break stops after the first equipped match, so at most one equipped button
                    // is placed.
                    break;
                }
            }
        }


        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == ActualTypePop)
            {
                if (!AppController.instance._Inventory[i]._Equipped)
                {
                    int posZero = (int)Mathf.Floor(position / 10f);

                    GameObject ButtonTemp = Instantiate(ElementButton);

                    //Sirve para no mostrar el marco antes de su clase, activamos despues
                    ButtonTemp.GetComponent<Image>().enabled = false;

                    ButtonTemp.transform.parent = ListPages[posZero].transform.GetChild((int)(position % 10f));
                    ButtonTemp.transform.position = ListPages[posZero].transform.GetChild((int)(position % 10f)).position;
                    ButtonTemp.transform.localScale = new Vector3(1, 1, 1);

                    ButtonTemp.GetComponent<ButtonTavernScreen>().IDObject = AppController.instance._Inventory[i].ID;

                    //Lo ponemos los botones que estan despues para saber cuales estan equipados y cuales no
                    ButtonTemp.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._Inventory[i]._Rarity);
                    ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._Inventory[i].GetElementType() + "/Set" + AppController.instance._Inventory[i].SET + "/" + AppController.instance._Inventory[i]._Name);

                    //Poner el marco rojo si no puedes usarlo
                    if (AppController.instance._Inventory[i]._LVL > AppController.instance.PlayerStats._LVL)
                    {
                        switch (AppController.instance._Inventory[i]._Rarity)
                        {
                            case "Damned":
                                ButtonTemp.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcRedDamned");
                                break;
                            default:
                                ButtonTemp.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcRed");
                                break;
                        }
                        ButtonTemp.transform.GetChild(2).gameObject.SetActive(true);
                    }
                    else
                    {
                        ButtonTemp.transform.GetChild(2).gameObject.SetActive(false);
                    }

                    // Unequipped items keep their IsNew flag here, so their badge shows until the
                    // item is handled elsewhere.
                    ButtonTemp.transform.GetChild(3).gameObject.SetActive(AppController.instance._Inventory[i].IsNew);

                    //Nuevo objeto
                    position++;

                    //Animation
                    yield return new WaitForSeconds(.015f);
                }
            }
        }
    }


    //Icons functions
    //Desequipar
    public void Unequip()
    {
        // Only non-weapon items are unequipped; a weapon leaves this method with no change, which
        // matches the hidden button in ShowElementStats.
        if ((AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)].GetTypeID()) != (int)EquipType.Weapon)
        {
            //Cambiar el elemtno al que no esta equipado en inventario
            int typeItem = ActElement.GetTypeID();

            if (typeItem == (int)EquipType.Weapon)
            {
                EC.Weapon.SetActive(false);
                EC.Sheath.SetActive(false);
            }
            else
            {
                EC.UnEquip(ActElement.GetTypeID());
            }
            // Subtracts the item's stats from PlayerStats before its equipped flag is cleared.
            ClearStatsPlayer();

            AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._Equipped = false;
            // The slot keeps a reference to the item instead of null. Elsewhere in this class,
            // ChangeIcon and CompareElements treat a slot as empty by its _Equipped flag.
            AppController.instance._Elements[typeItem] = ActElement;

            //Destivamos la visualizacion del equipo
            EquipmentStatsGO.SetActive(false);

            ChangeIcon(typeItem, false, null);

            CloseButton1.SetActive(false);
            CloseButton2.SetActive(false);
            ButtonCloseCharacterBig.SetActive(false);
            ButtonCloseCharacterSmall.SetActive(false);
            StartCoroutine(ClosePopUp());


        }
    }

    //Seteamos todos los iconos de los equipos equiados
    private void EquipIcons()
    {
        // Walks every slot of _Elements, so ElementsButtons needs at least that many entries,
        // indexed by EquipType value.
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            ChangeIcon(i, AppController.instance._Elements[i]._Equipped, AppController.instance._Elements[i]._Rarity);
        }
    }

    //Cambiar el icono del equipo segun si esta equipado o no
    private void ChangeIcon(int type, bool active, string rarity)
    {

        // An empty slot shows a dimmed frame (alpha 95 of 255) and a generic silhouette for its
        // type; the Feet slot uses the Waist sprite. A filled slot shows the item's icon and its
        // rarity frame, or the dimmed frame if the rarity is null or empty. Both cases end by
        // refreshing the slot's new-item badge.
        if (!active)
        {
            ElementsButtons[type].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcEquipped");
            ElementsButtons[type].GetComponent<Image>().color = new Color32(255, 255, 255, 95);

            //Cambiar el icono en funcion del tipo de pieza
            switch (type)
            {
                case (int)EquipType.Weapon:
                    ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Weapon");
                    break;
                case (int)EquipType.Head:
                    ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Head");
                    break;
                case (int)EquipType.Legs:
                    ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Legs");
                    break;
                case (int)EquipType.Chest:
                    ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Chest");
                    break;
                case (int)EquipType.Arms:
                    ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Arms");
                    break;
                case (int)EquipType.Feet:
                    ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Waist");
                    break;
            }

        }
        else
        {
            ElementsButtons[type].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._Elements[type].GetElementType() + "/Set" + AppController.instance._Elements[type].SET + "/" + AppController.instance._Elements[type]._Name);

            //Asiganar el grade del objeto
            if (rarity != null && !rarity.Equals(""))
            {
                ElementsButtons[type].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + rarity);
                ElementsButtons[type].GetComponent<Image>().color = new Color32(255, 255, 255, 255);

            }
            else
            {
                ElementsButtons[type].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcEquipped");
                ElementsButtons[type].GetComponent<Image>().color = new Color32(255, 255, 255, 95);
            }

        }

        CheckIsNewObjectType(type);
    }

    public void CheckIsNewObjectType(int type)
    {
        // Child 2 of each slot button is the new-item badge, shown while AppController reports a
        // new object of that type.
        ElementsButtons[type].transform.GetChild(2).gameObject.SetActive(AppController.instance.HasEquipmentTypeNewObject(type));
    }


    //Stats 
    //Actualizar stats 
    private void UpdateStats()
    {
        //Player stats
        AppController.instance.ActualizeStatsPlayer();

        StatsPlayer[0].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._STR + AppController.instance.PlayerStats._WEAPDAM).ToString();
        StatsPlayer[1].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._VT).ToString();
        StatsPlayer[2].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._DEF + AppController.instance.PlayerStats._ARMDEF).ToString();
        StatsPlayer[3].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._AG).ToString();
        StatsPlayer[4].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._PR).ToString();
        StatsPlayer[5].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._LCK).ToString();
        StatsPlayer[6].transform.GetChild(0).GetComponent<Text>().text = ((int)(AppController.instance.PlayerStats._MC * 100)).ToString();
        StatsPlayer[7].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._EV).ToString();

        SetUPStatsZero();
    }
    private void SetUPStatsZero()
    {
        //Player Stats
        StatsPlayer[0].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[1].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[2].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[3].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[4].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[5].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[6].transform.GetChild(1).GetComponent<Text>().text = "";
        StatsPlayer[7].transform.GetChild(1).GetComponent<Text>().text = "";
    }

    //Comparar el item que queremos mostrar con el actual
    private int CompareElements(int typeStat)
    {
        //Cual es la pocicion donde guardaremos los item
        int typeItem = ActElement.GetTypeID();
        // When the slot holds an equipped item, or the item is a weapon, the result is the new
        // value minus the current one; otherwise the new item's full value counts as the gain.
        // typeStat 0 is DMG, 1 VIT and 2 DEF, matching StatsPlayer rows 0 to 2, and any other
        // value returns 0. For example, an equipped helmet with DEF 8 against a viewed one with
        // DEF 5 gives -3; an empty slot gives +5.
        if (AppController.instance._Elements[typeItem]._Equipped || typeItem == (int)EquipType.Weapon)
        {
            switch (typeStat)
            {
                //0 = DMG
                case 0:
                    return ActElement.getDMG() - AppController.instance._Elements[typeItem].getDMG();

                //2 = DEF
                case 2:
                    return ActElement.getDEF() - AppController.instance._Elements[typeItem].getDEF();

                //1 = VIT
                case 1:
                    return ActElement.getVITExtra() - AppController.instance._Elements[typeItem].getVITExtra();
            }

            return 0;
        }
        else
        {
            switch (typeStat)
            {
                //0 = DMG
                case 0:
                    return ActElement.getDMG();

                //2 = DEF
                case 2:
                    return ActElement.getDEF();

                //1 = VIT
                case 1:
                    return ActElement.getVITExtra();
            }

            return 0;
        }

    }

    //Actualizar los stats del elmento
    private void UpdateStatsByElement()
    {
        SetUPStatsZero();

        // Fills the delta texts for rows 0 to 2. A zero difference leaves the text blank, a
        // negative one is red with its minus sign from ToString, and a positive one is green with
        // a "+" added.
        for (int i = 0; i <= 2; i++)
        {
            int compare = CompareElements(i);

            if (compare != 0)
            {
                if (compare < 0)
                {
                    StatsPlayer[i].transform.GetChild(1).GetComponent<Text>().color = Color.red;
                    StatsPlayer[i].transform.GetChild(1).GetComponent<Text>().text = compare.ToString();
                }
                else
                {
                    StatsPlayer[i].transform.GetChild(1).GetComponent<Text>().color = Color.green;
                    StatsPlayer[i].transform.GetChild(1).GetComponent<Text>().text = "+" + compare.ToString();
                }
            }
        }
    }

    private void UpdateStatsPlayer()
    {
        // Differences are taken by row number but passed to UpdateStats in the order DMG, DEF,
        // VIT.
        int DMG = CompareElements(0);
        int DEF = CompareElements(2);
        int VIT = CompareElements(1);

        AppController.instance.PlayerStats.UpdateStats(DMG, DEF, VIT);

        SetUPStatsZero();

        StatsPlayer[0].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._STR + AppController.instance.PlayerStats._WEAPDAM).ToString();
        StatsPlayer[1].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._VT).ToString();
        StatsPlayer[2].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._DEF + AppController.instance.PlayerStats._ARMDEF).ToString();

    }

    private void ClearStatsPlayer()
    {
        //Limpiar los stats para hacer el gonu
        if (ActElement != null)
        {
            int DMG = ActElement.getDMG();
            int DEF = ActElement.getDEF();
            int VIT = ActElement.getVITExtra();

            AppController.instance.PlayerStats.UpdateStats(-DMG, -DEF, -VIT);
        }
        

        SetUPStatsZero();

        StatsPlayer[0].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._STR + AppController.instance.PlayerStats._WEAPDAM).ToString();
        StatsPlayer[1].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._VT).ToString();
        StatsPlayer[2].transform.GetChild(0).GetComponent<Text>().text = (AppController.instance.PlayerStats._DEF + AppController.instance.PlayerStats._ARMDEF).ToString();

    }

    //Analytics

    private void EquipAnalytics(int idObject)
    {
        bool isTutorial = false;
        // Any game state other than Normal is reported as tutorial.
        if (AppController.instance.GS != GameState.Normal)
        {
            isTutorial = true;
        }
        FireBaseAnalyticsController.instance.EquipEvent(idObject, isTutorial);
    }


    //Show the weapons
    public void ShowEquipStats(int type)
    {
        //Ignore the invalid options
        if (AppController.instance.GS == GameState.TutorialEquipWeapon && type != (int)EquipType.Weapon)
        {
            return;
        }

        // MovePlayer and the page and button builders read ActualTypePop, so it must be set before
        // them.
        ActualTypePop = type;

        //Mover al player
        MovePlayer();

        EquipElements.SetActive(false);
        PopUpScroll.SetActive(true);

        PopUpScroll.GetComponent<Animator>().SetBool("Activate", true);

        StartCoroutine(PopUP(type));

        // Hides the drag area that enables rotation while the popup is open; ClosePopUp and
        // OnDisable show it again.
        CanRotateGameObject.SetActive(false);

        if (type == (int)EquipType.Weapon)
        {
            Player.GetComponent<Animator>().SetBool("bPreviewWeapon", true);
        }
    }

    //Corutina para el popup
    IEnumerator PopUP(int type)
    {
        // The 0.25 s wait matches the roughly 0.26 s turn from CalculateSpeed, so the move and the
        // opening animation play before Movement stops.
        yield return new WaitForSeconds(.25f);

        //Se termina de mover el player
        Movement = false;

        //Se para la aninimacion del popup
        PopUpScroll.GetComponent<Animator>().SetBool("Activate", false);

        //Instanciar pag
        InitPages();

        //Init buttons
        StartCoroutine(InitButtons());

        // If the slot holds an equipped item, it is shown at once and stored in ElementBeforeEquip
        // so a later preview can be undone. An empty slot shows the big close button and nothing
        // in view.
        if (AppController.instance._Elements[type]._Equipped)
        {
            //Asignam amos a la variable equipada la actual

            ActElement = AppController.instance._Elements[type];
            ElementBeforeEquip = ActElement;

            int position = AppController.instance.getPositionByID(ActElement.ID);

            ActPositionInv = position;
            //Activamos el pop up y mas cosas
            SetUPStatsZero();
            ShowElementStats();
            PopUpInfo.SetActive(true);

            //Activar boton cerrar
            CloseButton1.SetActive(true);
            ButtonCloseCharacterSmall.SetActive(true);

        }
        else
        {
            //Activar boton cerrar
            CloseButton2.SetActive(true);
            ButtonCloseCharacterBig.SetActive(true);

            ElementBeforeEquip = null;
            ActElement = null;
        }

    }

    public void CloseButton()
    {
        Player.GetComponent<Animator>().SetBool("bPreviewWeapon", false);

        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(false);

        // If the slot had an item, it is put back through EquipEspecific, which reverts the stats,
        // model and icon and also starts ClosePopUp. If the slot was empty, the previewed mesh is
        // removed and the popup closes directly.
        if (ElementBeforeEquip != null)
        {
            ActElement = ElementBeforeEquip;
            if (ActElement._Equipped)
            {
                EquipEspecific();
            }
        }
        else
        {
            if (ActElement != null)
            {
                EC.UnEquip(ActElement.GetTypeID());
            }
            StartCoroutine(ClosePopUp());
        }
    }

    //Corrutina de cerrar el pop up
    IEnumerator ClosePopUp()
    {
        // Saves the inventory only outside the tutorial. It then hides the close and sell
        // controls, sends the player back to OriginalPosition and, after 0.25 s, stops the
        // movement and destroys the pages.
        if (!TutorialController.instance.GetIsinTutorial())
        {
            Database.instance.SaveAllInventory();
        }

        CloseButton1.SetActive(false);
        CloseButton2.SetActive(false);
        PopUpSell.SetActive(false);
        NormalSellGO.SetActive(true);
        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(false);
        

        PopUpScroll.GetComponent<Animator>().SetBool("Desactivate", true);

        PopUpInfo.SetActive(false);

        //Mover player a su punto 0
        Target = OriginalPosition;
        Movement = true;
        CalculateSpeed();

        // StartCoroutine runs this body up to the first yield straight away, so ActElement is
        // already null when the caller's next line runs.
        ActElement = null;
        ElementBeforeEquip = null;

        SetUPStatsZero();

        yield return new WaitForSeconds(.25f);

        PopUpScroll.GetComponent<Animator>().SetBool("Desactivate", false);

        //Se para de mover el player
        Movement = false;

        EquipElements.SetActive(true);

        //Eliminar las paginas instanciadas:
        for (int i = 0; i < ListPages.Count; i++)
        {
            GameObject[] ListPagesToRemove;
            HSS.RemoveAllChildren(out ListPagesToRemove);
            Destroy(ListPages[i]);

        }
        ListPages = new List<GameObject>();

        CanRotateGameObject.SetActive(true);
    }

    //Mover la posicion del player
    private void MovePlayer()
    {
        // Picks the walk target for the open slot type; Feet goes to TrousersPosition. A type with
        // no case keeps the previous Target.
        switch (ActualTypePop)
        {
            case (int)EquipType.Head:
                Target = HelmetPosition;
                break;

            case (int)EquipType.Feet:
                Target = TrousersPosition;
                break;

            case (int)EquipType.Legs:
                Target = LegPostion;
                break;

            case (int)EquipType.Weapon:
                Target = WeaponPosition;
                break;

            case (int)EquipType.Chest:
                Target = ArmorPosition;
                break;

            case (int)EquipType.Arms:
                Target = ForearmPostion;
                break;


        }

        // CalculateSpeed needs the new Target, so it is called after the switch.
        Movement = true;
        CalculateSpeed();
    }

    //Activar la rotacion de player al hacer drag i no al clickar en el boton cerrar
    public void RotatePlayer()
    {
        // Called by the drag area. Rotation stays enabled until the touch ends in Update.
        CanRotate = true;
    }
    //Vender el objeto
    public void Sell()
    {
        if (AppController.instance.GS == GameState.TutorialEquipWeapon) { return; }
        // Only an unequipped item can be sold. The money is added and the HUD refreshed before the
        // item is removed from the inventory.
        if (!ActElement._Equipped)
        {
            //Sumar el dinero de venta a los monteos total
            AppController.instance.AddMoney(CalculateValueItem());
            ActualizeMoney();
            //Eliminar de la lista de elementos
            AppController.instance._Inventory.Remove(ActElement);

            //Cambiar el elemtno al que no esta equipado en inventario
            if (ElementBeforeEquip != null)
            {
                // A previously equipped item is put back through EquipEspecific, which reverts any
                // preview and its stat changes.
                ActElement = ElementBeforeEquip;
                if (ActElement._Equipped)
                {
                    EquipEspecific();
                }
            }
            else
            {
                // With no previous item, the deltas are cleared and the previewed mesh is removed
                // from the model.
                SetUPStatsZero();
                if (ActElement != null)
                {
                    EC.UnEquip(ActElement.GetTypeID());
                }
            }

            //Destivamos la visualizacion del equipo
            EquipmentStatsGO.SetActive(false);

            Player.GetComponent<Animator>().SetBool("bPreviewWeapon", false);

            //Cerrar el popupLuego
            StartCoroutine(ClosePopUp());
        }
    }

    //Configuracion inicial del HUD superior
    private void InitElements()
    {
        LevelPlayer.text = AppController.instance.PlayerStats._LVL.ToString();
        ActualizeMoney();
        PlayerExp.text = AppController.instance.PlayerStats._CURREXPLEVEL + "/" + AppController.instance.PlayerStats._EXPNEXTLEVEL;
        // The bar fill is the current experience over the experience needed at the current level.
        // For example, 150 / 600 gives 0.25. The float casts stop integer division from returning
        // 0.
        PlayerEXPBar.fillAmount = (float)AppController.instance.PlayerStats._CURREXPLEVEL / (float)AppController.instance.PlayerStats.CalculateNextLevelExp(AppController.instance.PlayerStats._LVL);
    }


    public void ActualizeMoney()
    {
        // Shows AppController's total money as plain text, with no formatting.
        Gold.text = AppController.instance._MoneyTotal.ToString();
    }

}
