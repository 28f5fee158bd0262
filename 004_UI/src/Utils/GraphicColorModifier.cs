/*
 * Tints a UI subtree as one unit. It gathers the Graphic on its own object and on descendants,
 * stopping at any child that has its own GraphicColorModifier and keeping that child to forward
 * calls to. SetColor and RestoreColor apply to the gathered graphics and then recurse into child
 * modifiers that do not set ignoreParent. Original colors are remembered per instance ID the first
 * time a graphic is collected. The lists are rebuilt in Awake and, when collectChildren is on,
 * whenever direct children change.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    [ExecuteAlways]
    public class GraphicColorModifier : MonoBehaviour
    {
        [SerializeField] private bool collectChildren = true;
        
        private List<Graphic> mGraphics = new List<Graphic>();
        private List<GraphicColorModifier> mChildModifiers = new List<GraphicColorModifier>();
        /// <summary>
        /// Keyed by Graphic instance ID; entries are never removed, so a graphic that leaves and
        /// returns keeps its first recorded color.
        /// </summary>
        private Dictionary<int, Color> mOriginalColors = new Dictionary<int, Color>();

        [SerializeField]
        private bool ignoreParent;

        public void SetColor(string htmlColor)
        {
            if (ColorUtility.TryParseHtmlString(htmlColor, out var color))
            {
                SetColor(color);
            }
            else
            {
                GARBEZO.D.I?.ErrorFormat("GraphicColorModifier.SetColor: invalid html color {0}", htmlColor);
            }
        }

        public void SetColor(Color color)
        {
            foreach (var graphic in mGraphics)
            {
                if (graphic != null)
                {
                    graphic.color = color;
                }
            }
        
            foreach (var child in mChildModifiers)
            {
                if (child != null && !child.ignoreParent)
                {
                    child.SetColor(color);
                }
            }
        }
    
        public void RestoreColor()
        {
            // Graphics collected before a color was recorded have no entry and keep their current
            // color.
            if (mOriginalColors.Count > 0)
            {
                foreach (var graphic in mGraphics)
                {
                    if (graphic != null && mOriginalColors.TryGetValue(graphic.GetInstanceID(), out var color))
                    {
                        graphic.color = color;
                    }
                }
            }
            
            foreach (var child in mChildModifiers)
            {
                if (child != null && !child.ignoreParent)
                {
                    child.RestoreColor();
                }
            }
        }
    
        private void Awake()
        {
            Collect();
        }

        /// <summary>
        /// Unity calls this when the direct children of this transform change.
        /// </summary>
        private void OnTransformChildrenChanged()
        {
            if (collectChildren)
            {
                Collect();
            }
        }

        private void Collect()
        {
            mGraphics.Clear();
            mChildModifiers.Clear();
            using var _ = ListPool<Transform>.Get(out var nodes);
            nodes.Add(transform);
            // Breadth-first walk: nodes grows inside the loop and Count is reread each pass.
            // Example: a root with child B and child C holding a modifier, and B with child D,
            // visits root, B, D, while C goes to mChildModifiers.
            for (var i = 0; i < nodes.Count; ++i)
            {
                var trans = nodes[i];
                if (trans.TryGetComponent<Graphic>(out var graphic))
                {
                    mGraphics.Add(graphic);
                    // Records the color only the first time a graphic is seen, so a tint applied
                    // before a later collect is not taken as the original.
                    if (!mOriginalColors.ContainsKey(graphic.GetInstanceID()))
                    {
                        mOriginalColors[graphic.GetInstanceID()] = graphic.color;
                    }
                }
            
                // With collectChildren off only this object's Graphic is taken and no child
                // modifiers are linked.
                if (collectChildren)
                {
                    for (int j = 0; j < trans.childCount; ++j)
                    {
                        var child = trans.GetChild(j);
                        if (child.TryGetComponent<GraphicColorModifier>(out var childModifier))
                        {
                            mChildModifiers.Add(childModifier);
                        }
                        else
                        {
                            nodes.Add(child);
                        }
                    }
                }
            }
        }
    }
}
