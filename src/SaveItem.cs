/// <summary>
/// One saved item: its kind (the GetElementType name) and every field, so that it comes back as
/// the right class with its rarity, stats, set, level, ids and flags.
/// </summary>
public class SaveItem
{
    /// <summary>
    /// The GetElementType name of the element. ToElement switches on it, so it must match one of
    /// the six case labels exactly to come back as equipment; any other value, null included, is
    /// rebuilt as an EquipableObject.
    /// </summary>
    public string Kind;
    public int IDObject;
    public int ID;
    public string Rarity;
    public string Name;
    public int LVL;
    public bool Equipped;
    public int DEFBase;
    public int VITExtra;
    public int DMG;
    public int SET;
    /// <summary>
    /// Defaults to true for an item built here directly; From overwrites it with the element's own
    /// flag.
    /// </summary>
    public bool IsNew = true;

    //Potions
    public string Function;
    /// <summary>
    /// Function, PW and Position are filled by From only for an EquipableObject, and ToElement
    /// reads them back only in its default branch.
    /// </summary>
    public int PW;
    public int Position;

    public static SaveItem From(Element e)
    {
        SaveItem s = new SaveItem();
        s.Kind = e.GetElementType();
        s.IDObject = e.IDObject;
        s.ID = e.ID;
        s.Rarity = e._Rarity;
        s.Name = e._Name;
        s.LVL = e._LVL;
        s.Equipped = e._Equipped;
        s.DEFBase = e.DEFBase;
        s.VITExtra = e.VITExtra;
        s.DMG = e.DMG;
        s.SET = e.SET;
        s.IsNew = e.IsNew;
        // For any other Element the cast gives null, so the potion fields keep their defaults
        // (null, 0, 0).
        EquipableObject o = e as EquipableObject;
        if (o != null)
        {
            s.Function = o._function;
            s.PW = o.PW;
            s.Position = o._position;
        }
        return s;
    }

    public Element ToElement()
    {
        Element e;
        switch (Kind)
        {
            case "Weapon":
                e = new Weapon();
                break;
            case "Breastplate":
                e = new Breastplate();
                break;
            case "Helmet":
                e = new Helmet();
                break;
            case "Trousers":
                e = new Trouser();
                break;
            case "Legs":
                e = new Legs();
                break;
            case "Forearm":
                e = new Forearm();
                break;
            // "Trousers" builds a Trouser, while a Kind with no case, such as a potion's, lands
            // here with its potion fields restored.
            default:
                EquipableObject o = new EquipableObject();
                o._function = Function;
                o.PW = PW;
                o._position = Position;
                e = o;
                break;
        }
        // The shared fields are set after the switch, so every branch gets them.
        e.IDObject = IDObject;
        e.ID = ID;
        e._Rarity = Rarity;
        e._Name = Name;
        e._LVL = LVL;
        e._Equipped = Equipped;
        e.DEFBase = DEFBase;
        e.VITExtra = VITExtra;
        e.DMG = DMG;
        e.SET = SET;
        e.IsNew = IsNew;
        return e;
    }
}
