using LitJson;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// Armory/Weapon/&lt;name&gt;/Weapon and /Sheath for every weapon of the item table: the mesh and
        /// material sources that EquipController copies onto the player's blade and sheath.
        /// </summary>
        static void RegisterArmory()
        {
            JsonData weapons = JsonMapper.ToObject(Resources.Load<TextAsset>("items").text)["weapon"];
            foreach (JsonData weapon in weapons)
            {
                string path = "Armory/Weapon/" + (string)weapon["name"] + "/";
                foreach (string part in new[] { "Weapon", "Sheath" })
                {
                    var model = new GameObject(part);
                    model.AddComponent<MeshFilter>().sharedMesh = Resources.Load<Mesh>(path + part);
                    model.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>(path + part);
                    Asset(path + part, model);
                }
            }
        }
    }
}
