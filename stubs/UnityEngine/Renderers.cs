// Stand-in for the engine (UnityEngine): renderers and meshes as plain holders (Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter), Cloth.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        /// <summary>Drawn, and in front of the main camera.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                return Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward) > 0f;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public void SetBlendShapeWeight(int index, float value) { _weights[index] = value; }
        public float GetBlendShapeWeight(int index) { float v; return _weights.TryGetValue(index, out v) ? v : 0f; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public struct ClothSphereColliderPair
    {
        public SphereCollider first, second;
        public ClothSphereColliderPair(SphereCollider a) { first = a; second = null; }
        public ClothSphereColliderPair(SphereCollider a, SphereCollider b) { first = a; second = b; }
    }

    public class Cloth : Component
    {
        public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
    }
}
