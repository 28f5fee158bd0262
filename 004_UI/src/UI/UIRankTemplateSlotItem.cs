/*
 * Renders one row of a shared leaderboard list. BindData stores the rank type and the row data,
 * marks the row as alliance or player from the rank type, sets the score icon and then redraws
 * rank, name and score. The name and the avatar or alliance emblem come from cache lookups whose
 * callbacks write the server id and display name back onto the bound row data, and the emblem
 * click reads that server id. OnLoad must run before RegisterEvent, because the avatar child
 * widget is created there.
 */
namespace UI
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using System;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Const = GameCommon.Const;

    /// <summary>
    /// 通用排行榜格子
    /// </summary>
    public class UIRankTemplateSlotItem : UIWidget
    {
        private GameObject mGoRank1;
        private GameObject mGoRank2;
        private GameObject mGoRank3;
        private GameObject mGoPlayerHead;
        private GameObject mGoIconAllianceSymbol;
        private GameObject mGoTxtOrder;
        private GameObject mGoRanks;
        private GARBEZOImage mGARBEZOImagePlayerIcon;
        private GARBEZOImage mGARBEZOImageUnionSymbol;
        private GARBEZOText mGARBEZOTextTxtOrder;
        private GARBEZOText mGARBEZOTextTxtName;
        private GARBEZOText mGARBEZOTextScore;
        private GARBEZOImage mGARBEZOImageScoreIcon;
        private GameObject mBtnIconAllianceSymbol;

        /// <summary>
        /// Raised with the player cache info each time a player row's lookup returns;
        /// UnregisterEvent resets it to null, so owners must assign it again after the widget
        /// re-registers.
        /// </summary>
        public Action<PlayerCacheInfoNew> OnGetPlayerCacheEvent;
        public Action<UnionCacheInfo> OnGetUnionCacheEvent;

        private RankSlotItemData mData = null;
        private UIPlayerAvatar mPlayerAvatar = null;
        private UIAllianceSymbolUnit mSymbolUnit = null;
        private int mRankType;
        public UIRankTemplateSlotItem() { }
        public UIRankTemplateSlotItem(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoRank1 = mGo.FindByFullPath("Bg/Ranks/Rank1");
            mGoRank2 = mGo.FindByFullPath("Bg/Ranks/Rank2");
            mGoRank3 = mGo.FindByFullPath("Bg/Ranks/Rank3");
            mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
            mGoIconAllianceSymbol = mGo.FindByFullPath("IconAllianceSymbol");
            mGoTxtOrder = mGo.FindByFullPath("txt_order");
            mGoRanks = mGo.FindByFullPath("Bg/Ranks");
            mGARBEZOImagePlayerIcon = mGo.GetComponent<GARBEZOImage>("PlayerHead/Root/Mask/Icon");
            mGARBEZOImageUnionSymbol = mGo.GetComponent<GARBEZOImage>("IconAllianceSymbol/Symbol");
            mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZOText>("txt_order");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Content/txt_name");
            mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("Content/RankScore/Score");
            mGARBEZOImageScoreIcon = mGo.GetComponent<GARBEZOImage>("Content/RankScore/Score/Icon");
            // Same node as mGoIconAllianceSymbol; a pointer-down anywhere on the emblem opens the
            // alliance info.
            mBtnIconAllianceSymbol = mGo.FindByFullPath("IconAllianceSymbol");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnIconAllianceSymbol, OnBtnIconAllianceSymbolTrigger);
        }

        protected override void OnLoad()
        {
            // The node lookups must come first, since the child widgets below are attached to
            // mGoPlayerHead and mGoIconAllianceSymbol.
            OnAutoLoad();

            // 加载子控件
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoIconAllianceSymbol);
        }

        protected override void RegisterEvent()
        {
            // Removing before adding keeps a single subscription if RegisterEvent runs more than
            // once.
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
        }

        protected override void UnregisterEvent()
        {
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            OnGetPlayerCacheEvent = null;
            OnGetUnionCacheEvent = null;
        }

        public void BindData(int rankType, RankSlotItemData data)
        {
            Show();
            mRankType = rankType;
            mData = data;
            // The alliance flag is written onto the caller's data object, so RefreshView and
            // ShowNameInfo read it from there rather than from the rank type.
            mData.IsUnionRank = Const.RankType.UnionRankTypes.Contains(rankType);

            var rankCfg = CRankCfg.I(rankType);
            var scoreIcon = rankCfg?.RankScoreIcon;
            // A missing rank config leaves scoreIcon null, so the icon is hidden just as it is for
            // an empty icon key.
            if (string.IsNullOrEmpty(scoreIcon))
            {
                mGARBEZOImageScoreIcon.gameObject.SetActive(false);
            }
            else
            {
                mGARBEZOImageScoreIcon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageScoreIcon, scoreIcon, false);
            }
            RefreshView();
        }

        private void RefreshView()
        {
            // Cleared first so a recycled row does not keep the previous entry's name;
            // ShowNameInfo then hands this text to the lookup.
            mGARBEZOTextTxtName.text = "";
            // Exactly one of the avatar and the alliance emblem is visible in each row.
            if (mData.IsUnionRank)
            {
                mGoPlayerHead.SetActive(false);
                mGoIconAllianceSymbol.SetActive(true);
            }
            else
            {
                mGoPlayerHead.SetActive(true);
                mGoIconAllianceSymbol.SetActive(false);
            }
            mGoTxtOrder.SetActive(true);
            mGoRanks.SetActive(true);
            UIHelper.ShowRank(mData.rank, mGoRank1, mGoRank2, mGoRank3, mGARBEZOTextTxtOrder);
            ShowNameInfo();
            UIHelper.ShowRankScore(mGARBEZOTextScore, mRankType, mData.score);
        }

        private void ShowNameInfo()
        {
            // Captured now so the alliance callback uses this binding's setting even if the row is
            // rebound before the callback runs.
            var showServerName = GameCommon.Const.RankType.ShowServerName(mRankType);
            var data = mData;
            if (!mData.IsUnionRank)
            {
                // The callback can fire after the row is rebound, so serverId is written onto the
                // data that was bound when the lookup started.
                UIHelper.ShowPlayerRankInfo(mRankType, mData.id, mGARBEZOTextTxtName, mPlayerAvatar, playerCacheInfo =>
                {
                    // 设置服务器ID
                    data.serverId = playerCacheInfo.serverID;
                    OnGetPlayerCacheEvent?.Invoke(playerCacheInfo);
                });
            }
            else
            {
                UIHelper.ShowUnionBasicCacheInfo(mData.id, mGARBEZOTextTxtName, mSymbolUnit, null, "", uniCacheInfo =>
                {
                    // 设置联盟显示名字
                    data.ShowName = showServerName ? uniCacheInfo.ShowServerName : uniCacheInfo.ShowName;
                    data.serverId = uniCacheInfo.serverId;
                }, showServerName, false);
            }
        }

        private void OnBtnPlayerHeadTrigger(GameObject go, PointerEventData data)
        {

        }

        private void OnPlayerHeadClicked()
        {
            // Clicks can arrive before any BindData call.
            if (mData == null)
            {
                return;
            }
            var rankCfg = CRankCfg.I(mRankType);
            // A missing config fails this pattern and falls through to ShowPlayerInfo; for
            // RankType 4, only a positive rank opens the rank-info view, and otherwise the click
            // does nothing.
            if (rankCfg is { RankType: 4 })
            {
                if (mData.rank > 0)
                {
                    UIHelper.ShowBlackMarketRankInfo(mRankType, mData.id, null);
                    return;
                }
            }
            else
            {
                UIHelper.ShowPlayerInfo(mData.id);
            }
        }

        private void OnBtnIconAllianceSymbolTrigger(GameObject go, PointerEventData data)
        {
            // serverId comes from the row data as filled by the alliance lookup callback; until
            // that callback runs, it holds whatever value the data carried when bound.
            UIHelper.ShowUnionInfo(mData.id, mData.serverId);
        }
    }
}
