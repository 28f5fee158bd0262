/*
 * A pooled row in the UIMemoryList sort dropdown that holds one sort type, shows that type's label
 * from ClientTextConst, and on click turns on its own checkmark and fires DateMemorySortSelect
 * with that sort type. OnLoad must run before BindData, because the checkmark object and label
 * text are found by child path in OnAutoLoad. The owning window handles the event and rebinds the
 * rows to set each checkmark.
 */
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIMemoryList
    /// </summary>
    public partial class UIMemoryList
    {
        [UINodeDescribe(typeof(UIMemoryList), "Root/Animation/Top/Sort/Options/SortItem")]
        private class SortItem : UIWidget
        {
            #region Fields

            int mSortType;
            GameObject mGoItemCheckmark;
            GARBEZOText mTextItemLabel;

            #endregion

            public SortItem()
            {
            }

            public SortItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoItemCheckmark
            {
                get { return mGoItemCheckmark; }
            }

            public GARBEZOText TextItemLabel
            {
                get { return mTextItemLabel; }
            }

            #region UIEvent

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            #endregion

            #region UIEventFunc

            /// <summary>
            /// Turns the checkmark off on every bind. The owner's RefreshSortItem then calls
            /// ShowCheckmark to switch it back on only for the row that matches the current sort
            /// type.
            /// </summary>
            public void BindData(int sortType)
            {
                this.mSortType = sortType;
                ShowCheckmark(false);
                this.RefreshView();
            }

            public void ShowCheckmark(bool checkmark)
            {
                this.mGoItemCheckmark.SetActive(checkmark);
            }

            void RefreshView()
            {
                mTextItemLabel.text = ClientText.ClientTextConst.GetDateMemorySortDisplayKey(mSortType);
            }

            /// <summary>
            /// The row marks itself before firing the event, and other rows' checkmarks are not
            /// touched here. If the chosen type equals the owner's current one, the owner returns
            /// early and the dropdown is left as it is.
            /// </summary>
            void OnBtnSortItemTrigger(GameObject go, PointerEventData data)
            {
                ShowCheckmark(true);
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemorySortSelect, mSortType);
            }

            #endregion

            private void OnAutoLoad()
            {
                mGoItemCheckmark = GameObjectExtensions.FindByFullPath(mGo, "Item Checkmark");
                mTextItemLabel = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Item Label");
                // The click listener sits on the row's root object, so the whole row is the hit
                // area.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, OnBtnSortItemTrigger, false);
            }
        }
    }
}
