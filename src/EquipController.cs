/*
 * Dresses an avatar in two ways. Armour pieces come from a lookup table keyed by type and set;
 * each is instantiated, stitched onto the avatar and kept per slot in Elements. The weapon and
 * sheath are fixed objects that instead copy the mesh and material from prefabs loaded from
 * Resources. PreviewElement sends weapons down the copy path and everything else through
 * EquipElement followed by ChangeMaterialArmour. That second step depends on the slot the first
 * one filled. Equipping a helmet hides Hair, and unequipping it shows Hair again.
 */
using UnityEngine;

public class EquipController : MonoBehaviour {

	public GameObject avatar;

	public GameObject PENE;
	public GameObject Weapon;
	public GameObject Sheath;
	public GameObject Hair;
	/// <summary>
	/// Indexed by the integer value of EquipType, the same index used for the Type arguments below.
	/// </summary>
	public GameObject[] Elements;

      [SerializeField]
    public DatabaseElements[] _ElementsList;


    [System.Serializable]
    public struct DatabaseElements
    {
        public int ID;
        public GameObject Element;
    }

	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The lookup happens first, then the old piece in the slot is destroyed, and only then is the
    /// new stitched mesh stored in Elements[Type].
    /// </summary>
    public void EquipElement(int Type,int ID,int SET)
    {
        int pos = ObtainPosition(Type,SET);
        UnEquip(Type);
        if (Type == (int)EquipType.Helmet)
            Hair.SetActive(false);
        Elements[Type] = Equip(pos);
    }
    public void EquipWeapon()
    {
        Weapon.SetActive(true);
        // The path uses the name of the weapon in AppController's weapon slot. The instance is
        // only a source for mesh and material and is destroyed right after copying.
        GameObject weaponSource = Instantiate(Resources.Load("Armory/Weapon/" + AppController.instance._Elements[(int)EquipType.Weapon]._Name + "/Weapon", typeof(GameObject))) as GameObject;
        Weapon.GetComponent<MeshFilter>().sharedMesh = weaponSource.GetComponent<MeshFilter>().sharedMesh;
        
        Weapon.GetComponent<MeshRenderer>().sharedMaterial = weaponSource.GetComponent<MeshRenderer>().sharedMaterial;
        Destroy(weaponSource);
        Sheath.SetActive(true);
        GameObject sheathSource = Instantiate(Resources.Load("Armory/Weapon/" + AppController.instance._Elements[(int)EquipType.Weapon]._Name + "/Sheath", typeof(GameObject))) as GameObject;
        Sheath.GetComponent<MeshFilter>().sharedMesh = sheathSource.GetComponent<MeshFilter>().sharedMesh;
        // Renderer.materials returns an array copy, so slot 0 is replaced in that copy and the
        // whole array is assigned back.
        Material[] materials = Sheath.GetComponent<MeshRenderer>().materials;
        materials[0] = sheathSource.GetComponent<MeshRenderer>().sharedMaterials[0];
        Sheath.GetComponent<MeshRenderer>().materials = materials;
        Destroy(sheathSource);
    }
    public void PreviewElement(Element _element)
    {

        // Compares against the enum name, so an element whose type string is "Weapon" goes to the
        // weapon preview.
        if (_element.GetElementType() == EquipType.Weapon.ToString())
        {
            PreviewWeapon(_element._Name);
        }
        else
        {
            EquipElement(_element.GetTypeID(), _element.IDObject, _element.SET);
            ChangeMaterialArmour(_element.GetTypeID(), _element.GetElementType(), _element._Name, _element.SET);
        }

    }
    void PreviewWeapon(string name) {
        Weapon.SetActive(true);
        GameObject weaponSource = Instantiate(Resources.Load("Armory/Weapon/" + name + "/Weapon", typeof(GameObject))) as GameObject;
        Weapon.GetComponent<MeshFilter>().sharedMesh = weaponSource.GetComponent<MeshFilter>().sharedMesh;
        Material[] materials = Weapon.GetComponent<MeshRenderer>().materials;
        materials[0] =  weaponSource.GetComponent<MeshRenderer>().sharedMaterials[0];
        // The second material is copied only when the source has one. This assumes the Weapon
        // renderer itself has at least two slots.
        if(weaponSource.GetComponent<MeshRenderer>().sharedMaterials.Length>1){
        materials[1] = weaponSource.GetComponent<MeshRenderer>().sharedMaterials[1];
        }
        Weapon.GetComponent<MeshRenderer>().materials  = materials;
        Destroy(weaponSource);
        Sheath.SetActive(true);
        GameObject sheathSource = Instantiate(Resources.Load("Armory/Weapon/" + name + "/Sheath", typeof(GameObject))) as GameObject;
        Sheath.GetComponent<MeshFilter>().sharedMesh = sheathSource.GetComponent<MeshFilter>().sharedMesh;
        Material[] sheathMaterials = Sheath.GetComponent<MeshRenderer>().materials;
        sheathMaterials[0] = sheathSource.GetComponent<MeshRenderer>().sharedMaterials[0];
        Sheath.GetComponent<MeshRenderer>().materials = sheathMaterials;
        Destroy(sheathSource);
    }
    int ObtainPosition(int type,int SET) {
        // For example, type 2 with SET 3 looks for ID 23. If no entry matches, index 0 is
        // returned, so the first table entry is equipped as a fallback.
        int _TotalID = type * 10 + SET;
        for (int i = 0; i < _ElementsList.Length; i++) {
            if(_ElementsList[i].ID == _TotalID){
                return i;
            }
        }
        return 0;
    }
    public GameObject Equip(int pos)
    {
        GameObject Element = _ElementsList[pos].Element;

        // The table holds prefabs, so stitching works on a fresh instance rather than on the
        // prefab.
        Element = Instantiate(Element);
        GameObject result = GetComponent<Stitcher>().Stitch(Element, avatar);
        //Para pasar las articulaciones al cuerpo de la player, la pater mesh se queda aqui.
        GameObject mesh = result.transform.GetChild(0).gameObject;
        // The first child is moved onto the avatar before result is destroyed, so it survives and
        // becomes the slot's object.
        result.transform.GetChild(0).parent = avatar.transform;
        Destroy(result);
        return mesh;

    }
    public void UnEquip(int equipementType)
    {
        // The weapon slot is only hidden. Other slots destroy their stored piece, and an empty
        // slot returns early without touching Hair.
        if (equipementType != (int)EquipType.Weapon)
        {
            if (Elements[equipementType] == null)
                return;
            Destroy(Elements[equipementType]);
            if (equipementType == (int)EquipType.Helmet)
                Hair.SetActive(true);
        }
        else
        {
            Weapon.SetActive(false);
            Sheath.SetActive(false);


        }
     
    }
    public void ClearAllElements()
    {
        // References stay in the array. Unity's overloaded null check reports them as null once
        // destruction completes.
        for (int i = 0; i < Elements.Length; i++)
        {
            if(Elements[i]!=null)
            Destroy(Elements[i]);
        }
    }
    public void ChangeMaterialArmour(int Type,string typename,string name,int SET)
    {
        // Loads from a path such as "Armory/Helmet/SET2/name" and instantiates a copy.
        // Elements[Type] must already hold a SkinnedMeshRenderer, which EquipElement provides.
        Material material = Instantiate(Resources.Load("Armory/" + typename + "/SET" + SET.ToString() + "/" + name, typeof(Material))) as Material;
        Elements[Type].GetComponent<SkinnedMeshRenderer>().sharedMaterial = material;
    }
}
