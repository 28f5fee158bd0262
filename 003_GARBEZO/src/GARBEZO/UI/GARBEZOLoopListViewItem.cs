using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    /// <summary>
    /// One item of the loop list. Every edge and size getter reads Parent, so Parent must be set
    /// before any of them is used.
    /// </summary>
    public class GARBEZOLoopListViewItem : MonoBehaviour
    {
        /// <summary>
        /// User custom data, user can set it, and get it in OnGetItemByIndex
        /// Which is useful to refresh the item(which found in ShownItemList) by user's custom info(such as id)
        /// </summary>
        public object UserObjectData { get; set; }

        /// <summary>
        /// User custom data, user can set it, and get it in OnGetItemByIndex
        /// Which is useful to refresh the item(which found in ShownItemList) by user's custom info(such as id)
        /// </summary>
        public int UserIntData1 { get; set; }
        /// <summary>
        /// User custom data, user can set it, and get it in OnGetItemByIndex
        /// Which is useful to refresh the item(which found in ShownItemList) by user's custom info(such as id)
        /// </summary>
        public int UserIntData2 { get; set; }

        /// <summary>
        /// User custom data, user can set it, and get it in OnGetItemByIndex
        /// Which is useful to refresh the item(which found in ShownItemList) by user's custom info(such as id)
        /// </summary>
        public string UserStringData1 { get; set; }

        /// <summary>
        /// User custom data, user can set it, and get it in OnGetItemByIndex
        /// Which is useful to refresh the item(which found in ShownItemList) by user's custom info(such as id)
        /// </summary>
        public string UserStringData2 { get; set; }

        public float DistanceWithViewPortSnapCenter { get; set; }

        public float StartPosOffset { get; set; }

        public int ItemCreatedCheckFrameCount { get; set; }
        public float Padding { get; set; }
        /// <summary>
        /// Stays -1 until the list assigns an index.
        /// </summary>
        public int ItemIndex { get; set; } = -1;
        public int ItemId { get; set; } = -1;

        RectTransform m_CachedRectTransform;
        public RectTransform CachedRectTransform
        {
            get
            {
                // Unity's == also treats a destroyed component as null, so the lookup runs again
                // after the component is destroyed.
                if (m_CachedRectTransform == null)
                {
                    m_CachedRectTransform = gameObject.GetComponent<RectTransform>();
                }
                return m_CachedRectTransform;
            }
        }
        public string ItemPrefabName { get; set; }
        public bool IsInitHandlerCalled { get; set; }
        public GARBEZOLoopListView Parent { get; set; }

        // Determines the item's Pivot depending on the ArrangeType
        public float TopY
        {
            get
            {
                // The anchored y is the top edge for TopToBottom and the bottom edge for
                // BottomToTop. For example, y -100 with height 50 gives top -100 (TopToBottom) or
                // -50 (BottomToTop). Horizontal arrange types give 0.
                switch(Parent.ArrangeType)
                {
                    case ListItemArrangeType.TopToBottom:
                        return CachedRectTransform.anchoredPosition3D.y;
                    case ListItemArrangeType.BottomToTop:
                        return CachedRectTransform.anchoredPosition3D.y + CachedRectTransform.rect.height;
                    default:
                        return 0;
                }
            }
        }

        public float Offset
        {
            get
            {
                if (Parent.ArrangeType == ListItemArrangeType.TopToBottom)
                {
                    // Distance of the item's top below the container's top. For example, TopY -300
                    // with container y 120 gives 180.
                    return (-TopY - Parent.ContainerTrans.anchoredPosition3D.y);
                }

                // Every other arrange type logs an error and returns 0.
                D.I?.Error("Not implement", true);
                return 0f;
            }
        }

        // Determines the item's Pivot depending on the ArrangeType
        public float BottomY
        {
            get
            {
                // For TopToBottom, y -100 with height 50 gives bottom -150. For BottomToTop, y
                // itself is the bottom. Horizontal types give 0.
                switch (Parent.ArrangeType)
                {
                    case ListItemArrangeType.TopToBottom:
                        return CachedRectTransform.anchoredPosition3D.y - CachedRectTransform.rect.height;
                    case ListItemArrangeType.BottomToTop:
                        return CachedRectTransform.anchoredPosition3D.y;
                    default:
                        return 0;
                }
            }
        }

        // Determines the item's Pivot depending on the ArrangeType
        public float LeftX
        {
            get
            {
                // RightToLeft anchors the right edge, so left = x - width. Vertical types give 0.
                switch (Parent.ArrangeType)
                {
                    case ListItemArrangeType.LeftToRight:
                        return CachedRectTransform.anchoredPosition3D.x;
                    case ListItemArrangeType.RightToLeft:
                        return CachedRectTransform.anchoredPosition3D.x - CachedRectTransform.rect.width;
                    default:
                        return 0;
                }
            }
        }

        // Determines the item's Pivot depending on the ArrangeType
        public float RightX
        {
            get
            {
                switch (Parent.ArrangeType)
                {
                    case ListItemArrangeType.LeftToRight:
                        return CachedRectTransform.anchoredPosition3D.x + CachedRectTransform.rect.width;
                    case ListItemArrangeType.RightToLeft:
                        return CachedRectTransform.anchoredPosition3D.x;
                    default:
                        return 0;
                }
            }
        }

        public float ItemSize
        {
            get
            {
                // Size along the scroll axis: height for vertical lists, width otherwise.
                if (!Parent.IsVertList)
                {
                    return CachedRectTransform.rect.width;
                }
                return CachedRectTransform.rect.height;
            }
        }

        public float ItemSizeWithPadding
        {
            get
            {
                // For example, size 80 with Padding 10 gives 90.
                return ItemSize + Padding;
            }
        }

        public void ForceRebuildLayout()
        {
            // Rebuilds layout now, so rect sizes read afterwards reflect content changes made this
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.gameObject.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Only vertical lists are tested; horizontal lists always count as visible. The viewport's
        /// position is treated as its top edge, scaleFactor turns rect heights into world units,
        /// and 0.1 is a tolerance.
        /// </summary>
        public bool IsInViewPort(float scaleFactor)
        {
            if (Parent.IsVertList)
            {
                // False when the item cannot fit above the viewport's bottom edge.
                if (transform.position.y - 0.1f
                    < Parent.ViewPortRectTransform.position.y - Parent.ViewPortRectTransform.rect.height * scaleFactor
                    + CachedRectTransform.rect.height * scaleFactor)
                {
                    return false;
                }

                // False when the item's position is above the viewport's top edge.
                if (transform.position.y - 0.1f
                    > Parent.ViewPortRectTransform.position.y)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
