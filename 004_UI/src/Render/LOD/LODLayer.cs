/*
 * A view of the elements registered under one LOD level, read from the retriever on each call
 * rather than stored. When the level switches, the old layer's Deactivate and the new layer's
 * Activate each compare against the other layer. This way elements present in both are only
 * updated and are not switched off and on.
 */
namespace Render.LOD
{
    using GARBEZO;
    using System.Collections.Generic;

    /// <summary>
    /// 维护处于同一个LOD状态下多个元素集合
    /// </summary>
    public class LODLayer
    {
        private readonly ILODElementRetriever ElementRetriever;

        public LODLayer(int lod, ILODElementRetriever elementRetriever)
        {
            LOD = lod;
            ElementRetriever = elementRetriever;
        }

        public int LOD { get; }

        public override string ToString()
        {
            return $"LODLayer_{LOD}";
        }

        public bool HasElement(ILODElement element)
        {
            var elements = GetElements();
            // The retriever gives null for a level with no elements, which counts as not
            // containing the element.
            return elements != null && elements.Contains(element);
        }

        public void Activate(LODLayer fromLayer)
        {
            var elements = GetElements();
            var fromElements = fromLayer?.GetElements();

            foreach (var ele in elements)
            {
                // Elements already live in the previous layer get UpdateLOD instead of a fresh
                // Activate, and a null fromLayer activates all of them.
                if (fromElements == null || !fromElements.Contains(ele))
                {
                    ele.Activate();
                }
                else
                {
                    ele.UpdateLOD();
                }
            }
        }

        public void Deactivate(LODLayer toLayer)
        {
            var elements = GetElements();
            var toElements = toLayer?.GetElements();
            foreach (var ele in elements)
            {
                // Elements that also belong to the target layer stay active, and a null toLayer
                // deactivates every element of this layer.
                if (toElements == null || !toElements.Contains(ele))
                {
                    ele.Deactivate();
                }
            }
        }

        public void Destroy()
        {

        }

        private ICollection<ILODElement> GetElements()
        {
            return ElementRetriever.GetElements(LOD);
        }
    }

}
