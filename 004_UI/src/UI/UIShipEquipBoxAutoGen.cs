/*
 * Binds the box window's scroll list, its cell template, the use-all title text and three click
 * targets by their prefab paths. Each button is hooked to its handler through
 * UIHelper.AddListener, which also returns the button object. The template sits under the scroll
 * list's viewport content and is passed to LoopScrollFactory in OnLoad.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using GARBEZO;
    using GARBEZO.UI;
    /// <summary>
    /// 自动生成类
    /// </summary>
    public partial class UIShipEquipBox : UIBase
    {
        /// <summary>
        /// 显示类型：Window
        /// </summary>
        protected UnityEngine.GameObject mGoUIItemGotoTemplate;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectItemList;
        /// <summary>
        /// RefreshUseAllText rewrites this text for the selected item.
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextUseAllTitle;
        protected UnityEngine.GameObject mBtnReturn;
        /// <summary>
        /// RefreshButton sets its enabled state from the selected item's held count.
        /// </summary>
        protected UnityEngine.GameObject mBtnUIBtnCommon;
        protected UnityEngine.GameObject mBtnBtnUseAll;

        private void OnAutoLoad()
        {
            mGoUIItemGotoTemplate = GameObject.FindByFullPath("Root/Wearhouse/Bg_pages/ItemList/Viewport/Content/UIItemGotoTemplate");
            mLoopVerticalScrollRectItemList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Wearhouse/Bg_pages/ItemList");
            mGARBEZOTextUseAllTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/BtnUseAll/title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/UITitle/Return", this.OnBtnReturnTrigger, out this.mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/UIBtnCommon", this.OnBtnUIBtnCommonTrigger, out this.mBtnUIBtnCommon);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/BtnUseAll", this.OnBtnBtnUseAllTrigger, out this.mBtnBtnUseAll);
        }
    }
}
