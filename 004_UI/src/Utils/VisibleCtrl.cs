/*
 * Shows, hides and restyles an object's renderers, colliders and EffectDisplay components as one
 * unit. On Awake the lists can be filled from all children, including inactive ones. Each
 * component's enabled flag is then recorded by instance ID, so later hiding and showing can leave
 * components that started disabled untouched. The first mainRendererCount renderers can have their
 * shared material swapped for one loaded by display key through ResourceMgr. The originals are
 * captured once and put back by RestoreMaterial. Restore resets layer, material and visibility
 * together.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace Utils
{
    public class VisibleCtrl : MonoBehaviour
    {
        [SerializeField]
        private bool autoCollect = true;
        [SerializeField]
        private List<Renderer> renderers = new List<Renderer>();
        [SerializeField]
        private List<Collider> colliders = new List<Collider>();
        [SerializeField]
        private List<EffectDisplay> mEffectDisplays = new List<EffectDisplay>();
        /// <summary>
        /// Number of leading entries in renderers that are treated as main renderers for material
        /// swaps; renderers must hold at least this many.
        /// </summary>
        [SerializeField, Range(1, 10)]
        private int mainRendererCount = 1;
        /// <summary>
        /// Last layer passed to SetEffectLayer. It is null when no layer has been set or after
        /// ClearEffectLayer.
        /// </summary>
        private int? mEffectLayer;
        
        /// <summary>
        /// Enabled state of each listed component at Awake, keyed by instance ID. GetValueOrDefault
        /// reads an unrecorded ID as false.
        /// </summary>
        private readonly Dictionary<int, bool> CompOriStates = new Dictionary<int, bool>();
        
        /// <summary>
        /// Shared materials of the main renderers before the first swap. The field is serialized,
        /// so a value set in the inspector whose length equals mainRendererCount is used as the
        /// originals instead of being captured.
        /// </summary>
        [SerializeField] 
        private Material[] oriMaterials;
        
        /// <summary>
        /// Display key of the currently loaded material. A non-empty value means an asset is held
        /// and must be released.
        /// </summary>
        private string mMaterialDisplayKey;
    
        void Awake()
        {
            if (autoCollect)
            {
                Collect();
            }

            // Runs after Collect so the collected components get recorded. Components added to the
            // lists afterwards have no record.
            RecordCompOriginalStates();
        }

        [ContextMenu("Collect")]
        void Collect()
        {
            GetComponentsInChildren(true, renderers);
            D.I?.Assert(renderers.Count > 0, gameObject.name + " has no renderers");
            GetComponentsInChildren(true, colliders);
            GetComponentsInChildren(true, mEffectDisplays);
        }
        
        void RecordCompOriginalStates()
        {
            foreach (var renderer in renderers)
            {
                if (renderer != null)
                {
                    var instanceID = renderer.GetInstanceID();
                    CompOriStates[instanceID] = renderer.enabled;
                }
            }

            foreach (var collider in colliders)
            {
                if (collider != null)
                {
                    var instanceID = collider.GetInstanceID();
                    CompOriStates[instanceID] = collider.enabled;
                }
            }

            foreach (var effect in mEffectDisplays)
            {
                if (effect != null)
                {
                    var instanceID = effect.GetInstanceID();
                    CompOriStates[instanceID] = effect.enabled;
                }
            }
        }

        /// <summary>
        /// Puts renderer and collider objects back on the Default layer, swaps back the original
        /// materials and re-enables only the components that were enabled at Awake. The effect
        /// layer is left as it is.
        /// </summary>
        public void Restore()
        {
            SetLayer((int)Global.UnityLayers.Default);
            RestoreMaterial();
            SetVisible(true);
        }

        /// <summary>
        /// Applies the same value and mode to renderers, colliders and effects.
        /// </summary>
        public void SetVisible(bool value, bool skipOriginalDisabled = true)
        {
            SetRendererEnable(value, skipOriginalDisabled);
            SetColliderEnable(value, skipOriginalDisabled);
            SetComponentEnable(mEffectDisplays, value, skipOriginalDisabled);
        }

        /// <summary>
        /// With skipOriginalDisabled, only components recorded as enabled at Awake are changed. A
        /// component that started disabled stays disabled when shown, and one added after Awake is
        /// never touched. Without it, every non-null entry is set.
        /// </summary>
        public void SetRendererEnable(bool value, bool skipOriginalDisabled = true)
        {
            if (skipOriginalDisabled)
            {
                foreach (var renderer in renderers)
                {
                    if (renderer == null)
                    {
                        continue;
                    }

                    var id = renderer.GetInstanceID();
                    if (CompOriStates.GetValueOrDefault(id))
                    {
                        renderer.enabled = value;
                    }
                }
            }
            else
            {
                foreach (var renderer in renderers)
                {
                    if (renderer != null)
                    {
                        renderer.enabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same skipOriginalDisabled rule as SetRendererEnable.
        /// </summary>
        public void SetColliderEnable(bool value, bool skipOriginalDisabled = true)
        {
            if (skipOriginalDisabled)
            {
                foreach (var collider in colliders)
                {
                    if (collider == null)
                    {
                        continue;
                    }

                    var id = collider.GetInstanceID();
                    if (CompOriStates.GetValueOrDefault(id))
                    {
                        collider.enabled = value;
                    }
                }
            }
            else
            {
                foreach (var collider in colliders)
                {
                    if (collider != null)
                    {
                        collider.enabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Generic over Behaviour so the EffectDisplay list can share the same recorded-state rule.
        /// </summary>
        public void SetComponentEnable<T>(List<T> components, bool value, bool skipOriginalDisabled = true) where T : Behaviour
        {
            if (skipOriginalDisabled)
            {
                foreach (var component in components)
                {
                    if (component == null)
                    {
                        continue;
                    }

                    var id = component.GetInstanceID();
                    if (CompOriStates.GetValueOrDefault(id))
                    {
                        component.enabled = value;
                    }
                }
            }
            else
            {
                foreach (var component in components)
                {
                    if (component != null)
                    {
                        component.enabled = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the layer on each renderer's and collider's own GameObject, not on its children.
        /// EffectDisplay objects get a layer only through SetEffectLayer.
        /// </summary>
        public void SetLayer(int layer)
        {
            foreach (var renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.gameObject.layer = layer;   
                }
            }

            foreach (var collider in colliders)
            {
                if (collider != null)
                {
                    collider.gameObject.layer = layer;
                }
            }
        }

        /// <summary>
        /// Stores the layer so GetEffectLayer can report it, then passes it to each effect.
        /// </summary>
        public void SetEffectLayer(int layer)
        {
            mEffectLayer = layer;
            foreach (var effect in mEffectDisplays)
            {
                if (effect != null)
                {
                    effect.ApplyEffectLayer(layer);
                }
            }
        }

        /// <summary>
        /// Only forgets the stored layer; the effects keep the layer they were last given.
        /// </summary>
        public void ClearEffectLayer()
        {
            mEffectLayer = null;
        }
        
        public int? GetEffectLayer()
        {
            return mEffectLayer;
        }

        /// <summary>
        /// Swaps the shared material of the first mainRendererCount renderers. Originals are
        /// captured only when oriMaterials is missing or its length differs. For example, with two
        /// main renderers holding A and B, a first call saves A and B. A second call with another
        /// key keeps those, so RestoreMaterial still returns A and B rather than the first loaded
        /// material.
        /// </summary>
        public void SetMainRendererMaterial(string displayKey)
        {
            if (string.IsNullOrEmpty(displayKey))
            {
                D.I?.ErrorFormat("mat display key is null or empty, can't set material on {0}", gameObject.name);
                return;
            }
            
            // Checked before any release, so a rejected call leaves the current material in place.
            if(renderers.Count < mainRendererCount){
                D.I?.ErrorFormat("{0}'s renderers count {1} is less than {2}, can't set material", gameObject.name,  renderers.Count, mainRendererCount);
                return;
            }
            
            var materialAssetPath = displayKey.ToDisplayKeyAssetPath();
            // Releases the previously loaded material before loading, since unloading releases
            // every asset owned by this object; a failed load falls back to the originals.
            var hadMaterial = !string.IsNullOrEmpty(mMaterialDisplayKey);
            ReleaseMaterial();
            var mat = ResourceMgr.LoadMaterial(this, materialAssetPath);
            if (mat == null)
            {
                if (hadMaterial)
                    RestoreMaterial();
                return;
            }

            if (oriMaterials == null || oriMaterials.Length != mainRendererCount)
            {
                oriMaterials = new Material[mainRendererCount];
                for( int i = 0; i < mainRendererCount; i++ )
                {
                    if (renderers[i] == null)
                    {
                        D.I?.ErrorFormat("{0}'s renderer {1} is null, skip set material", gameObject.name,  i);
                        continue;
                    }

                    oriMaterials[i] = renderers[i].sharedMaterial;
                }
            }
            
            // Set only after a successful load, so ReleaseMaterial knows an asset is held.
            mMaterialDisplayKey = displayKey;

            for( int i = 0; i < mainRendererCount; i++ )
            {
                var renderer = renderers[i];

                if (renderer == null)
                {
                    D.I?.ErrorFormat("{0}'s renderer {1} is null, skip set material", gameObject.name,  i);
                    continue;
                }

                // Assigning sharedMaterial uses the loaded material directly instead of creating a
                // per-renderer copy.
                renderer.sharedMaterial = mat;
            }
        }
        
        /// <summary>
        /// Releases any loaded material first, then assigns the captured originals. It stops after
        /// the release when no originals were captured. The loop runs to mainRendererCount, so
        /// renderers must still hold that many entries.
        /// </summary>
        public void RestoreMaterial()
        {
            ReleaseMaterial();
            if(oriMaterials == null || oriMaterials.Length <= 0)
                return;
            
        
            for( int i = 0; i < mainRendererCount; i++ )
            {
                var renderer = renderers[i];
                if( renderer != null )
                    renderer.sharedMaterial = oriMaterials[i];
            }
        }
        
        /// <summary>
        /// Does nothing when no material is held. Otherwise it unloads through ResourceMgr and
        /// clears the key, so a second release does nothing.
        /// </summary>
        void ReleaseMaterial()
        {
            if (string.IsNullOrEmpty(mMaterialDisplayKey))
            {
                return;
            }
            
            ResourceMgr.UnloadAssets(this);
            mMaterialDisplayKey = null;
        }
    }
}
