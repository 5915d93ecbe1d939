using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// The skinned armour pieces of the tavern's EquipController list, ID = type * 10 + SET
        /// (types 0..4, sets 1 and 2 as in the item table): child 0 the skinned mesh, bound to the
        /// bones of the avatar that the piece covers (found by name when stitched).
        /// </summary>
        public static EquipController.DatabaseElements[] Armour { get; private set; }

        static void RegisterLobby()
        {
            string[] kinds = { "Breastplate", "Helmet", "Trousers", "Legs", "Forearm" };
            string[][] bones = { new[] { "Spine", "Chest" }, new[] { "Head" }, new[] { "Hips" }, new[] { "LegL", "LegR" }, new[] { "ArmL", "ArmR" } };
            Armour = new EquipController.DatabaseElements[kinds.Length * 2];
            for (int type = 0; type < kinds.Length; type++)
                for (int set = 1; set <= 2; set++)
                {
                    var piece = new GameObject(kinds[type] + "SET" + set);
                    var mesh = Build.Add<SkinnedMeshRenderer>("Mesh", piece.transform);
                    mesh.sharedMesh = new Mesh { name = piece.name };
                    var skeleton = Build.Go("Skeleton", piece.transform).transform;
                    var bound = new Transform[bones[type].Length];
                    for (int b = 0; b < bound.Length; b++) bound[b] = Build.Go(bones[type][b], skeleton).transform;
                    mesh.bones = bound;
                    Engine.MakePrefab(piece);
                    Armour[type * 2 + set - 1] = new EquipController.DatabaseElements { ID = type * 10 + set, Element = piece };
                }
        }
    }
}
