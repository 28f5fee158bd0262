/*
 * Window that lists incoming attack warnings from SceneMeta in a recycled vertical scroll list. On
 * show and on every OnBeAttackWarningChanged event, the list is copied into mWarningInfos and the
 * scroll's cell count is reset, after which ProviderData binds each visible cell by its index. An
 * empty list closes the window instead of showing it empty. The close button only closes the
 * window, while confirm first fires OnShowWarningRed with false.
 */
namespace UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GameCommon;
    using alteria;
    using Logic;
    using GameEvent;

    #region Code-behind
    /// <summary>
    /// 自定义代码块，重载以更改面板函数行为
    /// </summary>
    [Identifier(1914898519)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIWarningPopup.prefab", "Window", UILabel.None)]
    public class UIWarningPopup : UIBase
    {
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
        protected GameObject mBtnCloseBtn;
        protected GameObject mBtnConfirmBtn;

        private void OnAutoLoad()
        {
            this.mGoItem = this.GameObject.FindByFullPath("Root/animation/Scroll View/Viewport/Item");
            this.mLoopVerticalScrollRectScrollView = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/animation/Scroll View");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.GameObject, "Root/animation/CloseBtn", OnBtnCloseBtnTrigger, out this.mBtnCloseBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.GameObject, "Root/animation/ConfirmBtn", OnBtnConfirmBtnTrigger, out this.mBtnConfirmBtn);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // The factory builds cells from the template item and calls ProviderData for each cell
            // index it needs.
            LoopScrollFactory.Create<UIWarningPopupSlotItem>(mLoopVerticalScrollRectScrollView, mGoItem, ProviderData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            List<BeAttackWarningInfo> warningInfos = G.Player.GetMeta<SceneMeta>().WarningInfos;
            this.ShowWarningInfo(warningInfos);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<List<BeAttackWarningInfo>>(TEventType.OnBeAttackWarningChanged, this.OnBeAttackWarningChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Holds its own copy of the entries, so later changes to the caller's list do not reach
        /// the cells until the next ShowWarningInfo.
        /// </summary>
        private List<BeAttackWarningInfo> mWarningInfos = new List<BeAttackWarningInfo>();
        private void ShowWarningInfo(List<BeAttackWarningInfo> warningInfos)
        {
            if (warningInfos.Count == 0)
            {
                // This applies both when the window opens and when an update empties the list.
                this.CloseSelf();
                return;
            }
            this.mWarningInfos.Clear();
            this.mWarningInfos.AddRange(warningInfos);
            this.mLoopVerticalScrollRectScrollView.totalCount = this.mWarningInfos.Count;
            this.mLoopVerticalScrollRectScrollView.RefreshCells();
        }

        private void OnBeAttackWarningChanged(List<BeAttackWarningInfo> warningInfos)
        {
            this.ShowWarningInfo(warningInfos);
        }

        private void ProviderData(UIWarningPopupSlotItem item, int index)
        {
            // Indices outside the copied list leave the cell unbound.
            if (index >= mWarningInfos.Count || index < 0)
            {
                return;
            }
            item.BindData(mWarningInfos[index]);
        }

        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnBtnConfirmBtnTrigger(GameObject go, PointerEventData data)
        {
            // Sends false so listeners can turn off the warning marker before the window closes.
            EventMgr.I.FireEvent(TEventType.OnShowWarningRed, false);
            this.CloseSelf();
        }
    }
    #endregion
}
