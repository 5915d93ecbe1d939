using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Experiments that rebind a new skinned mesh onto this renderer's skeleton.
/// </summary>
public class TestSkinnedMesh : MonoBehaviour {
	
	public SkinnedMeshRenderer NewSkin;
	public SkeletonBone NewBones;
	public SkinnedMeshRenderer skin;
	Mesh mesh;

	List<List<Bone>> allBones = new List<List<Bone>>();

    private class Bone
    {
        internal Transform bone;
        internal float weight;
        internal Vector3 delta;
    }
    void Start() {
		skin = GetComponent<SkinnedMeshRenderer>();

		ChangeArmorMesh(NewSkin);
    }
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Copies geometry from newSkin and remaps each bone index by bone name onto this renderer's
	/// bones.
	/// </summary>
	public void ChangeArmorMesh(SkinnedMeshRenderer newSkin) {
		Mesh newMesh = new Mesh();
		
		newMesh.Clear();
		newMesh.vertices = newSkin.sharedMesh.vertices;
		newMesh.uv = newSkin.sharedMesh.uv;
		newMesh.triangles = newSkin.sharedMesh.triangles;
		// Bounds are computed from the vertices just assigned.
		newMesh.RecalculateBounds();
		newMesh.bindposes = newSkin.sharedMesh.bindposes;
		newMesh.normals = newSkin.sharedMesh.normals;
		newMesh.tangents = newSkin.sharedMesh.tangents;


		Hashtable boneMap = new Hashtable();
		for (int i = 0; i < skin.bones.Length; ++i)
		{
			// Hashtable.Add throws if two bones share a name, so bone names must be unique.
			boneMap.Add(skin.bones[i].name, i);
			Debug.Log(skin.bones[i].name);
		}
		Debug.Log(skin.bones.Length);
		Debug.Log(NewSkin.bones.Length);
		List<BoneWeight> temp = new List<BoneWeight>();
		foreach (BoneWeight b in newSkin.sharedMesh.boneWeights) 
		{
			temp.Add(recalculateIndexes(b,boneMap,newSkin.bones));
		}
		newMesh.boneWeights = temp.ToArray();
		
		skin.sharedMesh = newMesh;
		Debug.Log(skin.bones[skin.sharedMesh.boneWeights[0].boneIndex0].name + " => " + skin.sharedMesh.boneWeights[0].weight0);
	}
	
	/// <summary>
	/// Casting a missing key to int throws, so every bone used by newSkin must exist by name in
	/// this skeleton. All four indices are remapped, including those with zero weight.
	/// </summary>
	BoneWeight recalculateIndexes(BoneWeight bw, Hashtable boneHash, Transform[] meshBones) {
		BoneWeight retVal = bw;
		Debug.Log((int)boneHash[meshBones[bw.boneIndex0].name]);
		retVal.boneIndex0 = (int)boneHash[meshBones[bw.boneIndex0].name];
		retVal.boneIndex1 = (int)boneHash[meshBones[bw.boneIndex1].name];
		retVal.boneIndex2 = (int)boneHash[meshBones[bw.boneIndex2].name];
		retVal.boneIndex3 = (int)boneHash[meshBones[bw.boneIndex3].name];
		return retVal;
	}



    /// <summary>
    /// Builds one list per vertex of the bones that have non-zero weight, holding each vertex's
    /// position in that bone's local space.
    /// </summary>
    void newStart() {
		mesh = NewSkin.sharedMesh;
		// Mesh.vertices returns a copy: the new coordinates go into this one, which newMesh takes.
		Vector3[] vertices = mesh.vertices;
		
        // Iterate over the bone weights of each vertex of the mesh
        for(int bw=0; bw<mesh.vertexCount; ++bw)
        {
            Vector3 v = vertices[bw];

            // Add parent's world position to the vertex coordinates
            v = transform.TransformPoint(v);

            // Bone infos
            BoneWeight bWeight = mesh.boneWeights[bw];
            int[] boneIndex = { bWeight.boneIndex0, bWeight.boneIndex1, bWeight.boneIndex2, bWeight.boneIndex3 };
            float[] boneWeight = { bWeight.weight0, bWeight.weight1, bWeight.weight2, bWeight.weight3 };

            // Create a ball list
            List<Bone> balls = new List<Bone>();
            allBones.Add(balls);

            for(int i=0; i<4; ++i)
            {
                if(boneWeight[i]>0)
                {
                    Bone ball = new Bone();
                    balls.Add(ball);
                    
                    // The transform of the bone
                    ball.bone = skin.bones[boneIndex[i]];

                    // How much is this bone affecting
                    ball.weight = boneWeight[i];

                    // The vertex coordinates in the bone's local space
                    ball.delta = ball.bone.InverseTransformPoint(v);
                }
            }

            // Finally, iterate over
            v = Vector3.zero;
            foreach(Bone b in balls)
            {
                // Calculate coordinates of the new vertex in the world space, while applying bone's coordinates and affected weights
                v += b.bone.TransformPoint(b.delta) * b.weight;
            }

            // Save the newly calculated vertex coordinates
            vertices[bw] = v;
        }
		Mesh newMesh = new Mesh();
		
		newMesh.Clear();
		newMesh.vertices = vertices;
		newMesh.uv = mesh.uv;
		newMesh.triangles = mesh.triangles;
		newMesh.RecalculateBounds();
		newMesh.RecalculateNormals();
		newMesh.RecalculateNormals();
		newMesh.bindposes = mesh.bindposes;
		newMesh.normals = mesh.normals;
		newMesh.tangents = mesh.tangents;
		skin.sharedMesh = newMesh;
	}

	/// <summary>
	/// For each new vertex, copies the bone weights of the nearest vertex in the current mesh by
	/// squared distance.
	/// </summary>
	void changeElement () {
		BoneWeight[] meshWeights = NewSkin.sharedMesh.boneWeights;
		
		// For each vertex of this mesh...
		for (int Index = 0; Index < NewSkin.sharedMesh.vertices.Length; Index++) {
			
			Vector3 vert1 = NewSkin.sharedMesh.vertices[Index];
			// Starting bound is a squared distance; vertices farther than it fall back to index 0.
			float closestDist = 11000.0f;
			int rememberJ = 0;
			//...find the closest vertex on the new mesh...
			for (int J = 0; J < skin.sharedMesh.vertices.Length; J++) {
				Vector3 vert2 = skin.sharedMesh.vertices[J];
				float myMag = (vert1 - vert2).sqrMagnitude;
				if (myMag < closestDist) {
					closestDist = myMag;
					rememberJ = J;
				}
				// A squared distance of 0.0001 or less counts as an exact match and stops the
				// search early.
				if (closestDist <= .0001f)
					break;
			}
			//...then assign that vertex's weights.
			meshWeights[Index] = skin.sharedMesh.boneWeights[rememberJ];
		}
		
		// Assign the new bone weights to this mesh
		NewSkin.sharedMesh.boneWeights = meshWeights;
		NewSkin.sharedMesh.RecalculateNormals();
		skin.sharedMesh = NewSkin.sharedMesh;
	}


	/// <summary>
	/// Binds every vertex fully to bone 0 and builds one bind pose per bone of NewSkin relative to
	/// this transform.
	/// </summary>
	void Pene1() {
		Mesh mesh = new Mesh();
		mesh.Clear();
		mesh.vertices = NewSkin.sharedMesh.vertices;
		mesh.uv = NewSkin.sharedMesh.uv;
		mesh.triangles = NewSkin.sharedMesh.triangles;
		mesh.RecalculateBounds();
		mesh.normals = NewSkin.sharedMesh.normals;
		mesh.tangents = NewSkin.sharedMesh.tangents;
		BoneWeight[] weights = new BoneWeight[mesh.vertexCount];
		for(int i = 0; i < weights.Length; i++)  
		{  
			weights[i].boneIndex0 = 0;  
			weights[i].weight0 = 1; //100% weight at this bone  
		}  
		mesh.boneWeights = weights;
		Matrix4x4[] bindPoses = new Matrix4x4[NewSkin.bones.Length];  
		Debug.Log(NewSkin.bones.Length);
		Debug.Log(skin.bones.Length);
		for(int i = 0; i < bindPoses.Length; i++)  
		{  
			bindPoses[i] = NewSkin.bones[i].worldToLocalMatrix * transform.localToWorldMatrix;  
		}  
		mesh.bindposes = bindPoses;
		skin.sharedMesh = mesh;

		

	}
}
