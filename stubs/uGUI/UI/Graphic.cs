// Stand-in for Unity's uGUI UnityEngine.UI.Graphic (the engine is the host and is not rebuilt here).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of every UI element that draws: keeps its color and material, and when marked dirty
    /// rebuilds its mesh late in the frame through OnPopulateMesh and the IMeshModifier
    /// components beside it. Nothing is rendered.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        /// <summary>
        /// A single flat list of enabled graphics; uGUI keeps its graphics per canvas in its
        /// GraphicRegistry.
        /// </summary>
        private static readonly List<Graphic> s_ActiveGraphics = new List<Graphic>();
        private static readonly VertexHelper s_VertexHelper = new VertexHelper();

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [System.NonSerialized] private RectTransform m_RectTransform;
        [System.NonSerialized] private CanvasRenderer m_CanvasRenderer;
        [System.NonSerialized] private bool m_VertsDirty;
        [System.NonSerialized] private bool m_MaterialDirty;
        [System.NonSerialized] protected UnityAction m_OnDirtyVertsCallback;
        [System.NonSerialized] protected UnityAction m_OnDirtyMaterialCallback;

        protected Graphic()
        {
            useLegacyMeshGeneration = true;
        }

        /// <summary>The graphics enabled now, for the raycasters.</summary>
        internal static IList<Graphic> activeGraphics => s_ActiveGraphics;

        protected bool useLegacyMeshGeneration { get; set; }

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                    m_RectTransform = GetComponent<RectTransform>();
                return m_RectTransform;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null)
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        /// <summary>The material used when none is set; the stand-in has no shaders, so there is none.</summary>
        public virtual Material defaultMaterial => null;

        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>
        /// uGUI's Graphic returns a shared white texture here; the stub gives null.
        /// </summary>
        public virtual Texture mainTexture => null;

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// No dirty-layout callback is raised, unlike uGUI, which also invokes one here.
        /// </summary>
        public virtual void SetLayoutDirty()
        {
            if (!IsActive())
                return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
                return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterGraphicForRebuild(this);
            m_OnDirtyVertsCallback?.Invoke();
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
                return;
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterGraphicForRebuild(this);
            m_OnDirtyMaterialCallback?.Invoke();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_ActiveGraphics.Contains(this))
                s_ActiveGraphics.Add(this);
            SetAllDirty();
        }

        /// <summary>
        /// The CanvasRenderer is not cleared on disable, unlike uGUI.
        /// </summary>
        protected override void OnDisable()
        {
            s_ActiveGraphics.Remove(this);
            CanvasUpdateRegistry.UnRegisterGraphicForRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        /// <summary>Rebuilds what is dirty: the mesh, then the material, at the PreRender stage.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender)
                return;
            if (m_VertsDirty)
            {
                UpdateGeometry();
                m_VertsDirty = false;
            }
            if (m_MaterialDirty)
            {
                UpdateMaterial();
                m_MaterialDirty = false;
            }
        }

        /// <summary>
        /// Empty in this stub; uGUI pushes the material and main texture to the CanvasRenderer
        /// here.
        /// </summary>
        protected virtual void UpdateMaterial()
        {
        }

        /// <summary>Generates the mesh: OnPopulateMesh, then each enabled IMeshModifier in turn.</summary>
        protected virtual void UpdateGeometry()
        {
            var vh = s_VertexHelper;
            vh.Clear();
            if (rectTransform != null && rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0)
                OnPopulateMesh(vh);
            foreach (var component in GetComponents<Component>())
            {
                if (component is IMeshModifier modifier && (!(component is Behaviour b) || b.enabled))
                    modifier.ModifyMesh(vh);
            }
            // The built mesh is cleared and never handed to a CanvasRenderer, unlike uGUI, which
            // sets it as the renderer's mesh.
            vh.Clear();
        }

        /// <summary>The default mesh: one quad over the pixel-adjusted rect, in the graphic's color.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            var v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(v.x, v.y), color32, new Vector4(0f, 0f));
            vh.AddVert(new Vector3(v.x, v.w), color32, new Vector4(0f, 1f));
            vh.AddVert(new Vector3(v.z, v.w), color32, new Vector4(1f, 1f));
            vh.AddVert(new Vector3(v.z, v.y), color32, new Vector4(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>No pixel-perfect canvas here, so the point is kept as it is.</summary>
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            return point;
        }

        public Rect GetPixelAdjustedRect()
        {
            // The rect is always returned unchanged; uGUI adjusts it to pixels on pixel-perfect
            // screen-space canvases.
            return rectTransform != null ? rectTransform.rect : default;
        }

        /// <summary>Whether a screen point may hit this graphic; there is no raycast filter here.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return isActiveAndEnabled;
        }

        public virtual void SetNativeSize()
        {
        }

        public void RegisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertsCallback += action;
        }

        public void UnregisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertsCallback -= action;
        }

        public void RegisterDirtyMaterialCallback(UnityAction action)
        {
            m_OnDirtyMaterialCallback += action;
        }

        public void UnregisterDirtyMaterialCallback(UnityAction action)
        {
            m_OnDirtyMaterialCallback -= action;
        }
    }
}
