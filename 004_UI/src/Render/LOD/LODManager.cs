/*
 * Controls element visibility across LOD levels. Elements are registered into a private Context
 * under one or more levels, a LODLayer exists for each level, and the current level decides which
 * elements are active. A gear provider reports level changes, and SetLOD turns them into
 * Deactivate calls on the outgoing layers and Activate on the incoming one. Before any level is
 * set, added elements are neither activated nor deactivated. ApplyLOD pulls the provider's current
 * level explicitly.
 */
namespace Render.LOD
{
    using System.Collections.Generic;
    using GARBEZO;
    using GameCommon.Pool;

    /// <summary>
    /// 不直接持有LODElement， 操作私有的Context
    /// 持有多个LODLayer, LODLayer持有和当前处于该LOD下可见的Elements
    /// </summary>
    public class LODManager
    {
        private readonly Context Context = new Context();
        /// <summary>
        /// A layer is created the first time an element names its level and is kept until Destroy.
        /// </summary>
        private readonly SortedDictionary<int, LODLayer> Layers = new SortedDictionary<int, LODLayer>();
        private ILODGearProvider mGearProvider;

        public void AddElement(ILODElement element, IReadOnlyCollection<int> belongingLods)
        {
            // Elements with no levels are rejected before the Context is touched.
            if (belongingLods == null || belongingLods.Count <= 0)
            {
                D.I?.ErrorFormat("No LODs specified for element {0}", element);
                return;
            }

            Context.AddElement(element, belongingLods);

            foreach (var lod in belongingLods)
            {
                if (!Layers.TryGetValue(lod, out var layer))
                {
                    layer = new LODLayer(lod, Context);
                    Layers.Add(lod, layer);
                }
            }

            // With a level already set, the new element is switched to match it; e.g. with level 2
            // current, an element in {1,2} is activated and one in {0} is deactivated.
            if (Context.IsSetLOD)
            {
                if (Layers.TryGetValue(Context.LOD, out var layer) && layer.HasElement(element))
                {
                    element.Activate();
                }
                else
                {
                    element.Deactivate();
                }
            }
        }

        public void RemoveElement(ILODElement element)
        {
            // Only an element visible at the current level needs deactivating, and
            // Context.RemoveElement then calls OnExit and detaches it.
            if (Context.IsSetLOD && Layers.TryGetValue(Context.LOD, out var layer) && layer.HasElement(element))
            {
                element.Deactivate();
            }

            Context.RemoveElement(element);
        }

        public T GetElement<T>() where T : class, ILODElement
        {
            // Returns the first element of type T at the current level, or null when no level is
            // set, the level has no elements, or none match.
            if (!Context.IsSetLOD)
            {
                return default;
            }

            var eles = Context.GetElements(Context.LOD);
            if (eles == null)
            {
                return default;
            }

            foreach (var element in eles)
            {
                if (element is T ele)
                {
                    return ele;
                }
            }

            return default;
        }

        public void SetLODGearProvider(ILODGearProvider lodGearProvider)
        {
            // The handler is removed from the previous provider first, so changes from two
            // providers are never received, and passing null just detaches.
            if (mGearProvider != null)
            {
                mGearProvider.OnLODChanged -= OnLODChanged;
            }
            mGearProvider = lodGearProvider;
            if (mGearProvider != null)
            {
                mGearProvider.OnLODChanged += OnLODChanged;
            }
        }

        public void ApplyLOD()
        {
            if (mGearProvider != null)
            {
                // Subscribing only reacts to later changes, so this call applies the provider's
                // present level.
                SetLOD(mGearProvider.LOD);
            }
        }

        public void Destroy()
        {
            SetLODGearProvider(null);
            // Only the current layer's elements are active, so deactivating it against a null
            // target switches all of them off before Context.Clear calls OnExit.
            if (Context.IsSetLOD && Layers.TryGetValue(Context.LOD, out var layer))
            {
                layer.Deactivate(null);
            }

            foreach (var (_, otherLayer) in Layers)
            {
                otherLayer.Destroy();
            }
            Layers.Clear();
            Context.Clear();
        }

        private void OnLODChanged(int last, int cur)
        {
            SetLOD(cur);
        }

        private void SetLOD(int lod)
        {
            LODLayer oldLayer = null;
            // newLayer stays null when no element named this level, so other layers are
            // deactivated and nothing is activated.
            Layers.TryGetValue(lod, out var newLayer);

            using var _ = ListPool<LODLayer>.Get(out var otherLayers);
            // Once a level has been set, only the previous layer has active elements. On the very
            // first set no element has been switched yet, so every layer except the new one is
            // deactivated.
            if (Context.IsSetLOD)
            {
                if (Layers.TryGetValue(Context.LOD, out var layer))
                {
                    oldLayer = layer;
                    otherLayers.Add(layer);
                }
            }
            else
            {
                foreach (var (mapLod, layer) in Layers)
                {
                    if (mapLod != lod)
                    {
                        otherLayers.Add(layer);
                    }
                }
            }

            // The new level is stored before any layer is switched.
            Context.LOD = lod;
            foreach (var otherLayer in otherLayers)
            {
                // Passing newLayer keeps shared elements on; e.g. going from 1 to 2 with an
                // element in {1,2} skips its Deactivate and later calls its UpdateLOD. Setting the
                // same level again deactivates nothing and only updates its elements.
                otherLayer.Deactivate(newLayer);
            }

            if (newLayer == null)
            {
                return;
            }

            newLayer.Activate(oldLayer);
        }
    }

}
