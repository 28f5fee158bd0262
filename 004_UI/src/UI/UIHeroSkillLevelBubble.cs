/*
 * Shows a tap-to-dismiss bubble with a hero skill's title, base level and extra level, all taken
 * from the window data, and places it next to a target that the data also supplies. OnLoad binds
 * the texts and the touch handler, OnShown fills them in, and a click on the Touch layer closes
 * the window.
 */
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace UI
{
    [GameCommon.IdentifierAttribute(-1929025406)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Role/UIHeroSkillLevelBubble.prefab", "Window", UILabel.Window)]
    public class UIHeroSkillLevelBubble : UIBase<UIHeroSkillLevelBubbleData>
    {
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot { get; set; }
        protected GARBEZO.UI.GARBEZOText mTextTitle { get; set; }
        protected GARBEZO.UI.GARBEZOText mTextBase { get; set; }
        protected GARBEZO.UI.GARBEZOText mTextExtra { get; set; }
        protected GameObject mBtnTouch { get; set; }

        /// <summary>
        /// Touch is both the click area and the parent of Root, so a tap on the bubble itself also
        /// reaches the close handler.
        /// </summary>
        private void OnAutoLoad()
        {
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/txt_title");
            mTextBase = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/txt_base");
            mTextExtra = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/txt_extra");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject.transform.gameObject, "Touch", OnBtnTouchTrigger, out var output1);
            mBtnTouch = output1;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// The title takes both levels, while the base and extra lines take one each.
        /// </summary>
        private void RefreshView()
        {
            mTextTitle.text = LocalizationMgr.Format("Text_HeroSillLevelBubble_Title", Data.skillLevel, Data.skillExtraLevel);
            mTextBase.text = LocalizationMgr.Format("Text_HeroSillLevelBubble_Base", Data.skillLevel);
            mTextExtra.text = LocalizationMgr.Format("Text_HeroSillLevelBubble_Extra", Data.skillExtraLevel);
            // Forget starts the UniTask without awaiting it, so RefreshView returns before the
            // delayed positioning finishes.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
        }

        #region ui event

        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion


    }
}
