// Stand-in for Unity UI's BaseMeshEffect: a component that changes a UI element's mesh.
namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : Behaviour
    {
        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
