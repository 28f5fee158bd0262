/*
 * Keeps a two-way index between LOD elements and the LOD levels they belong to, along with the
 * current level. Adding an element records it in both maps and attaches it to this context.
 * Removing it drops it from every level set, calls its OnExit and detaches it. LODLayer reads
 * per-level element sets through the retriever interface instead of holding elements itself.
 */
namespace Render.LOD
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Collections;

    /// <summary>
    /// 将LODElement与LOD绑定的上下文
    /// </summary>
    public class Context : IContext, ILODElementRetriever
    {
        /// <summary>
        /// The element's level set is what RemoveElement uses to find which per-level collections
        /// must drop the element.
        /// </summary>
        private readonly Dictionary<ILODElement, HashSet<int>> Element2Lods = new Dictionary<ILODElement, HashSet<int>>();
        private readonly Dictionary<int, OrderedHashSet<ILODElement>> LOD2Elements = new Dictionary<int, OrderedHashSet<ILODElement>>();

        /// <summary>
        /// Stays null until the first assignment, so the LOD getter reads -1 and IsSetLOD tells
        /// this apart from a real level.
        /// </summary>
        private int? mLOD;
        
        public int LOD
        {
            get => mLOD ?? -1;
            set => mLOD = value;
        }
        
        public bool IsSetLOD => mLOD.HasValue;

        public void AddElement(ILODElement element, IReadOnlyCollection<int> belongingLods)
        {
            // The context and a new set are created only on first registration, and later calls
            // merge in more levels; e.g. adding under {0} and then {1,2} leaves {0,1,2}.
            if (!Element2Lods.TryGetValue(element, out var lods))
            {
                element.Context = this;
                lods = new HashSet<int>();
                Element2Lods.Add(element, lods);
            }

            lods.UnionWith(belongingLods);

            foreach (var lod in belongingLods)
            {
                if (!LOD2Elements.TryGetValue(lod, out var elements))
                {
                    elements = new OrderedHashSet<ILODElement>();
                    LOD2Elements.Add(lod, elements);
                }
                elements.Add(element);
            }
        }

        public bool RemoveElement(ILODElement element)
        {
            // An unknown element is only reported, and OnExit is not called for it.
            if (!Element2Lods.Remove(element, out var lods))
            {
                D.I?.ErrorFormat("Element {0} not found in context.", element);
                return false;
            }

            foreach (var lod in lods)
            {
                if (LOD2Elements.TryGetValue(lod, out var elements))
                {
                    elements.Remove(element);
                }
            }

            // OnExit runs only after the element is gone from every level set.
            element.OnExit();
            element.Context = null;
            return true;
        }

        public bool TryGetElementLods(ILODElement element, out IReadOnlyCollection<int> lods)
        {
            if (Element2Lods.TryGetValue(element, out var outLods))
            {
                lods = outLods;
                return true;
            }

            lods = null;
            return false;
        }

        public System.Collections.Generic.ICollection<ILODElement> GetElements(int lod)
        {
            // Returns null for a level that never had an element, so callers must check.
            return LOD2Elements.GetValueOrDefault(lod);
        }

        public void Clear()
        {
            // Every element is ended and detached before the maps are emptied, and the current LOD
            // value is kept.
            foreach (var kv in Element2Lods)
            {
                var element = kv.Key;
                element.OnExit();
                element.Context = null;
            }
            Element2Lods.Clear();
            LOD2Elements.Clear();
        }
    }
}
