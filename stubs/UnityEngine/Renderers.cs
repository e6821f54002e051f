// Stand-in for the engine (UnityEngine): renderers and meshes as plain holders (Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter), Cloth.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; } = true;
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
        public Mesh sharedMesh { get; set; }
        public void SetBlendShapeWeight(int index, float value) { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public struct ClothSphereColliderPair { public ClothSphereColliderPair(SphereCollider a) { } }

    public class Cloth : Component
    {
        public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
    }
}
