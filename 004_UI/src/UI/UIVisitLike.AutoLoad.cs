/*
 * Binds the visit-like window's fields to prefab nodes by path. It also attaches click handlers to
 * the close and member-list buttons and returns those button objects through out parameters.
 * OnAutoLoad must run before the fields are used, and OnLoad calls it first.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace UI
{
    public partial class UIVisitLike: UIBase
    {
        protected GameObject mGoUIVisitedRewardUnit;  
        protected GameObject mGoEmpty;  
        protected LoopVerticalScrollRect mLoopVertical;
        protected GARBEZOText mGARBEZOTextGiftNum;  
        protected GameObject mBtnCloseBtn;
        protected GameObject mBtnBtnMemberList;
        /// <summary>
        /// Set when the member list was requested before union info had arrived. OnUpdateUnionInfo
        /// uses it to open the panel later.
        /// </summary>
        private bool mOpenedMemberPanel;

        private void OnAutoLoad()
        {
            mGoUIVisitedRewardUnit = GameObject.FindByFullPath("Root/Content/LoopVertical/Viewport/Content/UIVisitedRewardUnit");
            mGoEmpty = GameObject.FindByFullPath("Root/Content/Empty");
            mLoopVertical = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopVertical");
            mGARBEZOTextGiftNum = GameObject.GetComponent<GARBEZOText>("Root/Content/Top/GiftNum");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/Top/BtnMemberList", OnBtnBtnMemberListTrigger, out mBtnBtnMemberList);
        }
    }
}
