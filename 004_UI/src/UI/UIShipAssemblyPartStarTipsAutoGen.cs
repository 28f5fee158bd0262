/*
 * Binds the tooltip's follow component and text fields by fixed paths under the prefab root.
 * OnAutoLoad is called from OnLoad, so these fields are null until then. The paths must change
 * together with the prefab hierarchy.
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
    public partial class UIShipAssemblyPartStarTips : UIBase<UIShipAssemblyPartStarTipsData>
    {
        /// <summary>
        /// OnShown positions it against the caller's rect through DelayFollowPosition.
        /// </summary>
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        /// <summary>
        /// 显示类型：Window
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtBase;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtNextNeed;

        private void OnAutoLoad()
        {
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/txt_title");
            mGARBEZOTextTxtBase = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/txt_base");
            mGARBEZOTextTxtNextNeed = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/txt_nextNeed");
        }
    }
}
