/*
 * Makes an Image that holds back dirty marks while invisible and takes its material from a
 * provider that all instances share. While mVisible is false, vertex, material and layout dirty
 * calls are stored as bits in mDirtyFlag instead of reaching the base Image, and OnBecomeVisible
 * replays them once and clears them. The provider set through AssignMaterialPipeline supplies the
 * grey, multiply or overlay material. The material getter prefers an explicit material, then the
 * provider's blend-type material, then the Image default.
 */
using System;
using UI;

namespace GARBEZO.UI
{
    using UnityEngine;
    using UnityEngine.Rendering;
    using UnityEngine.UI;

    public class GARBEZOImage : Image, IChangeVisibilityListener
    {
        public enum BlendType
        {
            Multiply,
            Overlay,
        }
        
        public enum MaterialType
        {
            Grey = -1,
            Multiply = 0,
            Overlay = 1,
        }

        [Flags]
        private enum DirtyFlag : byte
        {
            None = 0,
            Vertices = 1,
            Material = 2,
            Layout = 4,
            /// <summary>
            /// All is a separate bit, not the union of the others; when it is pending, SetAllDirty
            /// replays and the other bits are ignored.
            /// </summary>
            All = 8,
        }

        /// <summary>
        /// Static and shared by every instance, and null until AssignMaterialPipeline runs.
        /// SetSpriteGrey requires it to be set.
        /// </summary>
        private static Func<MaterialType, Material> sGetMaterialFunc;

        [SerializeField] private BlendType m_BlendType = BlendType.Multiply;

        public BlendType blendType
        {
            get => m_BlendType;
            set
            {
                // Does nothing when unchanged; otherwise both vertices and material are marked,
                // because the material getter depends on the blend type.
                if (blendType == value)
                {
                    return;
                }

                m_BlendType = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        private bool mGrey;

        public bool Grey
        {
            get => mGrey;
            set
            {
                if (mGrey == value)
                {
                    return;
                }

                mGrey = value;
                if (mGrey)
                {
                    // The grey material is set as an explicit material, so it wins over the
                    // blend-type material in the getter.
                    SetSpriteGrey(this);
                }
                else
                {
                    // Clears the grey material so the blend-type or default material applies again.
                    SetSpriteNormal(this);
                }
            }
        }

        /// <summary>
        /// False until OnEnable. It is set before base.OnEnable so that dirty calls made during
        /// enabling reach the base Image directly.
        /// </summary>
        private bool mVisible;

        private DirtyFlag mDirtyFlag = DirtyFlag.None;

        protected GARBEZOImage()
        {
            useLegacyMeshGeneration = false;
        }

        public static void SetSpriteGrey(UnityEngine.UI.Image sprite)
        {
            sprite.material = sGetMaterialFunc.Invoke(MaterialType.Grey);
        }

        public static void SetSpriteNormal(UnityEngine.UI.Image sprite)
        {
            sprite.material = null;
        }

        public static void AssignMaterialPipeline(Func<MaterialType, Material> func)
        {
            sGetMaterialFunc = func;
        }

        protected override void OnEnable()
        {
            mVisible = true;
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            // The base disable runs while mVisible is still true, so its dirty calls are not
            // recorded.
            base.OnDisable();

            mVisible = false;
        }

        protected override void OnDestroy()
        {
            AsyncReqId = 0;

            base.OnDestroy();
        }

        #region IChangeVisibilityListener

        void IChangeVisibilityListener.OnBecomeVisible()
        {
            mVisible = true;

            // Example: pending Vertices|Material replays SetVerticesDirty and SetMaterialDirty,
            // while pending All|Vertices replays only SetAllDirty.
            if ((mDirtyFlag & DirtyFlag.All) == DirtyFlag.All)
            {
                SetAllDirty();
            }
            else
            {
                if ((mDirtyFlag & DirtyFlag.Vertices) == DirtyFlag.Vertices)
                {
                    SetVerticesDirty();
                }

                if ((mDirtyFlag & DirtyFlag.Material) == DirtyFlag.Material)
                {
                    SetMaterialDirty();
                }

                if ((mDirtyFlag & DirtyFlag.Layout) == DirtyFlag.Layout)
                {
                    SetLayoutDirty();
                }
            }

            // mVisible is already true here, so the replayed calls went to the base and recorded
            // no new bits.
            mDirtyFlag = DirtyFlag.None;
        }

        void IChangeVisibilityListener.OnBecomeInvisible()
        {
            mVisible = false;
        }

        #endregion

        public override void SetVerticesDirty()
        {
            if (mVisible)
            {
                base.SetVerticesDirty();
                return;
            }

            // While invisible, calls on an inactive image are dropped; SetAllDirty, by contrast,
            // records All whether or not the image is active.
            if (IsActive())
            {
                mDirtyFlag |= DirtyFlag.Vertices;
            }
        }

        public override void SetMaterialDirty()
        {
            if (mVisible)
            {
                base.SetMaterialDirty();
                return;
            }

            if (IsActive())
            {
                mDirtyFlag |= DirtyFlag.Material;
            }
        }

        public override void SetLayoutDirty()
        {
            if (mVisible)
            {
                base.SetLayoutDirty();
                return;
            }

            if (IsActive())
            {
                mDirtyFlag |= DirtyFlag.Layout;
            }
        }

        public override void SetAllDirty()
        {
            if (mVisible)
            {
                base.SetAllDirty();
                return;
            }

            mDirtyFlag |= DirtyFlag.All;
        }

        public long AsyncReqId { get; set; }

        public override Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;

                // Example: BlendType.Overlay asks the provider for MaterialType.Overlay.
                MaterialType materialType = m_BlendType == BlendType.Multiply ? MaterialType.Multiply : MaterialType.Overlay;

                // Falls back to the Image default when no provider is set or the provider returns
                // null.
                return sGetMaterialFunc?.Invoke(materialType) ?? base.material;
            }
            set => base.material = value;
        }
    }
}
