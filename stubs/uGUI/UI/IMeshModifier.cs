// Stand-in for Unity's uGUI UnityEngine.UI.IMeshModifier (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A component beside a Graphic that changes the mesh the Graphic generates.</summary>
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);

        void ModifyMesh(VertexHelper verts);
    }
}
