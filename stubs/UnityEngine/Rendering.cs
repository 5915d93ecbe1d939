// Part of the plain stand-in for the Unity engine: placeholders for camera, renderers, art assets, particles and physics bodies.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at 9/16 in this stub; Unity works the aspect out from the screen or target size
        /// unless a script sets it.
        /// </summary>
        public float aspect = 9f / 16f;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name, even for names that do not exist; Unity
        /// returns null when no shader is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Material source) { name = source.name; shader = source.shader; props = new Dictionary<string, object>(source.props); }
        internal Material() { }

        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { props[name + "_Offset"] = value; }
        internal override void OnCloned() { props = new Dictionary<string, object>(props); }
    }

    public class Renderer : Component
    {
        Material[] _materials = new Material[1];
        bool instanced;

        public Material sharedMaterial { get { return _materials[0]; } set { _materials[0] = value; instanced = false; } }
        public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); instanced = false; } }

        // Like Unity, reading material(s) gives this renderer its own copies of the shared ones.
        public Material material { get { Own(); return _materials[0]; } }
        public Material[] materials { get { Own(); return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); instanced = true; } }

        internal override void OnCloned() { instanced = false; }

        void Own()
        {
            if (instanced) return;
            for (int i = 0; i < _materials.Length; i++)
                _materials[i] = _materials[i] == null ? new Material { name = name } : new Material(_materials[i]);
            instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public struct SkeletonBone { }

    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        Vector4[] _tangents = new Vector4[0];
        int[] _triangles = new int[0];
        BoneWeight[] _boneWeights = new BoneWeight[0];
        Matrix4x4[] _bindposes = new Matrix4x4[0];

        // Like Unity, the arrays are handed out and taken in as copies.
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])_tangents.Clone(); } set { _tangents = (Vector4[])value.Clone(); } }
        public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
        public BoneWeight[] boneWeights { get { return (BoneWeight[])_boneWeights.Clone(); } set { _boneWeights = (BoneWeight[])value.Clone(); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = (Matrix4x4[])value.Clone(); } }
        public int vertexCount { get { return _vertices.Length; } }

        public void Clear()
        {
            _vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0];
            _tangents = new Vector4[0]; _triangles = new int[0]; _boneWeights = new BoneWeight[0];
        }

        /// <summary>
        /// Does nothing, as this stub keeps no bounds; Unity recomputes the mesh bounds from its
        /// vertices.
        /// </summary>
        public void RecalculateBounds() { }

        // Face normals of the triangles summed per vertex.
        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
                var f = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            _normals = n;
        }
    }

    public sealed class ParticleSystem : Component
    {
        Color _startColor = Color.white;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag: no particles are emitted or simulated, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get { return new MinMaxGradient(ps._startColor); } set { ps._startColor = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    /// <summary>No physics: the forces are only added up (nothing turns, so torque is dropped).</summary>
    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(Vector3 t) { }

        // Recorded as a push away from the centre, fading to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var d = transform.position - explosionPosition;
            float m = d.magnitude;
            if (m < explosionRadius) force += (m > 0f ? d / m : Vector3.up) * explosionForce * (1f - m / explosionRadius);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal (Vector3 min, Vector3 max) Box()
        {
            // center is added in world units, neither rotated nor scaled, and the box stays
            // axis-aligned; Unity places a box collider's center and extent through the
            // transform's rotation and scale.
            var c = transform.position + center;
            var h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
            return (c - h, c + h);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
}
