// -----------------------------------------------------------------------------
// 创建日期:           2019/10/11  10:38:38
// 模块名:             UIAllianceInviteUnionItem
// 文件功能描述:       玩家自己的联盟邀请列表项
// -----------------------------------------------------------------------------

using GameCommon.Cfg;
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A row widget for one pending union invite. Refresh stores the union ID and the invite info,
    /// then fills the row from the union's cached info. Its buttons send accept or refuse for that
    /// invite to UnionMeta.
    /// </summary>
    public class UIAllianceInviteUnionItem : UIWidget
    {
        /// <summary>
        /// Stays 0 until Refresh binds the row. Every click handler sends this ID.
        /// </summary>
        private long mUnionID = 0;
        private InviteUnionInfo mInviteInfo;
        private UIAllianceSymbolUnit mSymbolUnit;
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mTextAllianceName;
        private GARBEZOText mTextMember;
        private GARBEZOImage mImageIconLan;
        private GARBEZOText mTextPower;
        private GameObject mBtnAgree;
        private GameObject mBtnRefuse;

        public UIAllianceInviteUnionItem()
        {
        }

        /// <summary>
        /// Wraps an existing GameObject instead of waiting for one to be assigned later.
        /// </summary>
        public UIAllianceInviteUnionItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must come after OnAutoLoad, which finds mGoUIAllianceSymbolUnit. The emblem widget
            // is registered in this row's WidgetContainer.
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            // Clicking the emblem opens the info view of the union bound to this row.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGoUIAllianceSymbolUnit, OnClickSymbolUnit);
        }

        #region 对外方法

        public void Refresh(long unionID, InviteUnionInfo info)
        {
            // The ID and invite info are stored before the cache lookup, so the buttons always act
            // on the union this row was last bound to.
            mUnionID = unionID;
            mInviteInfo = info;
            // The helper fills the name text and language icon directly. The ShowUnionInfo
            // callback fills the emblem, member count and power from the UnionCacheInfo.
            UIHelper.ShowUnionBasicCacheInfo<GARBEZOText>(mUnionID, mTextAllianceName, null, mImageIconLan, "", ShowUnionInfo);
        }

        #endregion

        #region 事件处理

        private void ShowUnionInfo(UnionCacheInfo unionCache)
        {
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(unionCache.flag));
            // Shows current and maximum members. For example, num 23 and maxNum 50 give "23/50".
            mTextMember.text = $"{unionCache.num}/{unionCache.maxNum}";
            mTextPower.text = UIHelper.ThreeDigitsCommaSeparated(unionCache.totalPower);
        }

        private void OnClickSymbolUnit(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowUnionInfo(mUnionID, null, true, null);
        }

        private void OnBtnAgreeTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // true means accept. UIAllianceInviteList rebuilds its rows when the
            // OnPlayerHandleUnionInvite event fires.
            G.Player.GetMeta<UnionMeta>().PlayerHandleUnionInvite(mUnionID, true, mInviteInfo);
        }

        private void OnBtnRefuseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // false means refuse. The stored invite info is passed along with the union ID.
            G.Player.GetMeta<UnionMeta>().PlayerHandleUnionInvite(mUnionID, false, mInviteInfo);
        }

        #endregion

        void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Main/AllianceIcon/UIAllianceSymbolUnit");
            mTextAllianceName = mGo.GetComponent<GARBEZOText>("Main/AllianceName");
            mTextMember = mGo.GetComponent<GARBEZOText>("Main/Members/Text");
            mImageIconLan = mGo.GetComponent<GARBEZOImage>("Main/Language/Icon");
            mTextPower = mGo.GetComponent<GARBEZOText>("Main/Power/Text");
            mBtnAgree = mGo.FindByFullPath("Main/Agree");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnAgree, OnBtnAgreeTrigger);
            mBtnRefuse = mGo.FindByFullPath("Main/Refuse");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRefuse, OnBtnRefuseTrigger);
        }
    }
}
