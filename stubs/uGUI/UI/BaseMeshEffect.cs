// Stand-in for Unity's uGUI UnityEngine.UI.BaseMeshEffect (the engine is the host and is not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A mesh modifier on a Graphic's object: enabling or disabling it rebuilds the Graphic's mesh.</summary>
    [ExecuteAlways]
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        [System.NonSerialized] private Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                    m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
                graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null)
                graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public virtual void ModifyMesh(Mesh mesh)
        {
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
