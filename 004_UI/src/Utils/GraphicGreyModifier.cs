/*
 * Greys out a UI subtree and blocks its input. SetToGrey swaps images to their grey sprites via
 * UIHelper, optionally assigns greyMaterial and greys Text, and when setRaycastTarget is on
 * disables the event handler behaviours found in the subtree. SetToNormal restores sprites and
 * recorded text colors and re-enables those handlers. Both forward to child modifiers that do not
 * set ignoreParent. The graphics and child modifier lists are serialized, and Collect in Awake
 * rebuilds them from the hierarchy unless collectMode is None, in which case the inspector lists
 * are used as set.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Utils
{
    public class GraphicGreyModifier : MonoBehaviour
    {
        /// <summary>
        /// Graphics affected by this modifier; left as serialized when collectMode is None.
        /// </summary>
        [SerializeField] private List<Graphic> graphics = new List<Graphic>();
        /// <summary>
        /// How Collect fills the lists: None keeps the serialized ones, CollectSelf takes only this
        /// object's Graphic and links no child modifiers, CollectSelfAndChildren walks descendants
        /// up to nested modifiers.
        /// </summary>
        public enum CollectMode
        {
            None,
            CollectSelf,
            CollectSelfAndChildren,
        }
        
        [SerializeField]
        private CollectMode collectMode = CollectMode.CollectSelfAndChildren;
        
        [SerializeField]
        private List<GraphicGreyModifier> childModifiers = new List<GraphicGreyModifier>();

        /// <summary>
        /// 是否禁用事件接收处理
        /// </summary>
        [SerializeField]
        public bool setRaycastTarget = true;
        
        /// <summary>
        /// Text colors by instance ID, recorded in Awake when setText is on; SetToNormal restores
        /// only these.
        /// </summary>
        private Dictionary<int, Color> mOriginalColors = new Dictionary<int, Color>();
        private bool mInitialized;

        [SerializeField]
        private bool ignoreParent;

        [SerializeField]
        private Material greyMaterial;

        /// <summary>
        /// When set, Text graphics are greyed and restored too; otherwise only images change.
        /// </summary>
        [SerializeField]
        private bool setText;

        // 禁用EventTrigger, 由于UI渲染变灰不能接收点击等事件
        private List<IEventSystemHandler> mEventSystemHandlers;

        public void SetToNormal()
        {
            foreach (var graphic in graphics)
            {
                if (graphic is Image image)
                {
                    UIHelper.SetSpriteNormal(image);
                }
                else if (setText && graphic is Text text && mOriginalColors.TryGetValue(text.GetInstanceID(), out var color))
                {
                    text.color = color;
                }
            }
            
            // Re-enables handlers disabled by SetToGrey and empties the list.
            SetEventSystemHandlers(true, true);
    
            foreach (var child in childModifiers)
            {
                if (child != null && !child.ignoreParent)
                {
                    child.SetToNormal();
                }
            }
        }
    
        public void SetToGrey()
        {
            // Re-enables and forgets handlers from an earlier grey call first, because
            // CollectEventSystemHandler clears the list before refilling it.
            SetEventSystemHandlers(true, true);
            
            foreach (var graphic in graphics)
            {
                if (graphic is Image image)
                {
                    UIHelper.SetSpriteGrey(image);
                    if (greyMaterial != null)
                    {
                        image.material = greyMaterial;
                    }
                }
                else if (setText && graphic is Text text)
                {
                    text.color = Color.grey;
                }
            }
            
            // Handlers are disabled but kept in the list (clear is false) so SetToNormal can turn
            // them back on.
            if (setRaycastTarget)
            {
                CollectEventSystemHandler();
                SetEventSystemHandlers(false, false);
            }

            foreach (var child in childModifiers)
            {
                if (child != null && !child.ignoreParent)
                {
                    child.SetToGrey();
                }
            }
        }
        
        private void Awake()
        {
            Collect();
            if (setText)
            {
                // Colors are captured only here, so text colors changed after Awake are not the
                // ones SetToNormal restores.
                RecordOriginalColor();
            }
        }
        
        private void Collect()
        {
            // None leaves the serialized lists untouched.
            if (collectMode == CollectMode.None)
            {
                return;
            }
            
            graphics.Clear();
            childModifiers.Clear();
            using var _ = ListPool<Transform>.Get(out var nodes);
            nodes.Add(transform);

            var isCollectChildren = collectMode == CollectMode.CollectSelfAndChildren;
            
            for (var i = 0; i < nodes.Count; i++)
            {
                var trans = nodes[i];
                if (trans.TryGetComponent<Graphic>(out var graphic))
                {
                    graphics.Add(graphic);
                }
            
                if (isCollectChildren)
                {
                    for (var j = 0; j < trans.childCount; ++j)
                    {
                        var child = trans.GetChild(j);
                        if (child.TryGetComponent<GraphicGreyModifier>(out var childModifier))
                        {
                            childModifiers.Add(childModifier);
                        }
                        else
                        {
                            nodes.Add(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the same subtree as Collect, skipping children with their own GraphicGreyModifier,
        /// since those gather their own handlers; with None or CollectSelf only this object is
        /// scanned.
        /// </summary>
        private void CollectEventSystemHandler()
        {
            if (mEventSystemHandlers == null)
            {
                mEventSystemHandlers = new List<IEventSystemHandler>();
            }
            
            mEventSystemHandlers.Clear();
            using var _ = ListPool<Transform>.Get(out var nodes);
            nodes.Add(transform);
            
            var isCollectChildren = collectMode == CollectMode.CollectSelfAndChildren;
            for (var i = 0; i < nodes.Count; i++)
            {
                var trans = nodes[i];
                UIHelper.GetEventList<IEventSystemHandler>(trans.gameObject, mEventSystemHandlers);

                if (!isCollectChildren)
                {
                    continue;
                }
                
                for (var j = 0; j < trans.childCount; j++)
                {
                    var child = trans.GetChild(j);
                    if (child.GetComponent<GraphicGreyModifier>() == null)
                    {
                        nodes.Add(child);
                    }
                }
            }
        }
        
        private void SetEventSystemHandlers(bool enable, bool clear)
        {
            if (mEventSystemHandlers == null || mEventSystemHandlers.Count <= 0)
            {
                return;
            }
            
            foreach (var handler in mEventSystemHandlers)
            {
                // Only handlers that are Behaviours can be toggled; the second check uses Unity's
                // null test so destroyed components are skipped.
                if (handler is Behaviour behaviour && behaviour != null)
                {
                    behaviour.enabled = enable;
                }
            }

            if (clear)
            {
                mEventSystemHandlers.Clear();
            }
        }

        private void RecordOriginalColor()
        {
            mOriginalColors.Clear();
            foreach (var graphic in graphics)
            {
                if (graphic is Text text)
                {
                    mOriginalColors[text.GetInstanceID()] = text.color;
                }
            }
        }
    }
}
