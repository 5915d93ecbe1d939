using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a skinned piece of clothing on an avatar: each skinned mesh of the source is copied under a
/// new object on the avatar with its bones swapped for the avatar's bones of the same name.
/// </summary>
public class Stitcher : MonoBehaviour
{
    /// <summary>
    /// Returns the stitched copy (child 0 is the first mesh); the source copy is destroyed.
    /// </summary>
    public GameObject Stitch(GameObject source, GameObject avatar)
    {
        Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
        MapBones(avatar.transform, bones);

        GameObject result = new GameObject(source.name);
        result.transform.SetParent(avatar.transform, false);
        for (int i = 0; i < source.transform.childCount; i++)
        {
            Transform part = source.transform.GetChild(i);
            SkinnedMeshRenderer from = part.GetComponent<SkinnedMeshRenderer>();
            if (from == null)
                continue;
            GameObject mesh = new GameObject(part.name);
            mesh.transform.SetParent(result.transform, false);
            SkinnedMeshRenderer to = mesh.AddComponent<SkinnedMeshRenderer>();
            to.sharedMesh = from.sharedMesh;
            to.sharedMaterials = from.sharedMaterials;
            Transform[] matched = new Transform[from.bones.Length];
            for (int b = 0; b < matched.Length; b++)
            {
                matched[b] = bones[from.bones[b].name];
            }
            to.bones = matched;
        }
        Destroy(source);
        return result;
    }

    void MapBones(Transform bone, Dictionary<string, Transform> bones)
    {
        bones[bone.name] = bone;
        for (int i = 0; i < bone.childCount; i++)
        {
            MapBones(bone.GetChild(i), bones);
        }
    }
}
