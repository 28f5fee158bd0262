/*
 * Window that lists champion players from activity leaderboards in a recycling vertical scroll
 * list. On each show it flattens the ActivityTopInfo from its data into one list of rows, skipping
 * empty slots. That data is a map from activity config id to top-player entries. The list is then
 * reversed and its count is handed to the scroll list. The scroll list calls back for each visible
 * cell, and the nested RankItem binds one row: activity name, player name and avatar, and score.
 * Clicking an avatar opens that player's info, and the return button closes the window.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public class HeroChampionListData : UIData
    {
        public alteria.ActivityTopInfo activityTopInfo;
    }

    // Template for UIDescribeAttribute "Assets/Res/UI/Prefab/Activity/HeroChampionList.prefab"
    [UIDescribe("Assets/Res/UI/Prefab/Activity/HeroChampionList.prefab", "Window", UILabel.None)]
    [Identifier(1613075020)]
    public class HeroChampionList : UIBase<HeroChampionListData>
    {
        protected GameObject mGoUIRankTemplate;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected GameObject mBtnReturnBtn;

        /// <summary>
        /// Rows backing the scroll list, addressed by the scroll list's cell index and rebuilt on
        /// every show.
        /// </summary>
        List<RankItemData> mRankItemDatas = new();

        #region Life Cycle

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The cell template and bind callback are registered once at load; later shows only
            // change the row count.
            LoopScrollFactory.Create<RankItem>(mLoopVerticalScrollRectScrollRect, mGoUIRankTemplate,
                OnRefreshItemUnit);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Cleared first so that reopening the window does not append duplicate rows.
            mRankItemDatas.Clear();
            // The null-conditional count is false when either level is null, which leaves the list
            // empty.
            if (Data.activityTopInfo?.activityTopInfos?.Count > 0)
            {
                foreach (var item in Data.activityTopInfo.activityTopInfos)
                {
                    foreach (var rankItem in item.Value.topPlayerInfo)
                    {
                        // Slots whose player id is zero or negative are left out.
                        if (rankItem.topPlayerId > 0)
                        {
                            mRankItemDatas.Add(new RankItemData()
                            {
                                activityCfgId = item.Key,
                                score = rankItem.score,
                                playerId = rankItem.topPlayerId
                            });
                        }
                    }
                }
            }
            
            // Reversed after collection, so rows gathered as A, B, C are shown as C, B, A.
            mRankItemDatas.Reverse();
            // Setting totalCount before RefreshCells makes the list rebind its visible cells with
            // the new rows through OnRefreshItemUnit.
            mLoopVerticalScrollRectScrollRect.totalCount = mRankItemDatas.Count;
            mLoopVerticalScrollRectScrollRect.RefreshCells();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void OnRefreshItemUnit(RankItem unit, int index)
        {
            // Ignores cell indexes outside the current rows, for example after the list shrinks.
            if (index < 0 || index >= mRankItemDatas.Count)
            {
                return;
            }

            unit.BindData(mRankItemDatas[index]);
        }
        #endregion

        #region field

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion

        private void OnAutoLoad()
        {
            mGoUIRankTemplate = base.GameObject.FindByFullPath("Root/ScrollRect/viewport/Animation/UIRankTemplate");
            mLoopVerticalScrollRectScrollRect =
                base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/ScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/ReturnBtn",
                OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }

        public class RankItemData : UIData
        {
            public int activityCfgId;
            public long playerId;
            public long score;
        }

        [UINodeDescribe(typeof(HeroChampionList), "Root/ScrollRect/viewport/Animation/UIRankTemplate")]
        class RankItem : UIWidget
        {
            private UIPlayerAvatar mPlayerAvatar;

            /// <summary>
            /// Kept from the last bind so the avatar click opens the player this cell shows.
            /// </summary>
            long mPlayerId;

            private GameObject mGoPlayerHead;
            private GameObject mGoScore;
            private GARBEZOText mGARBEZOTextAvtvName;
            private GARBEZOText mGARBEZOTextTxtName;
            private GARBEZOText mGARBEZOTextScore;

            public RankItem()
            {
            }

            public RankItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoPlayerHead => mGoPlayerHead;
            public GameObject GoScore => mGoScore;
            public GARBEZOText GARBEZOTextAvtvName => mGARBEZOTextAvtvName;
            public GARBEZOText GARBEZOTextTxtName => mGARBEZOTextTxtName;
            public GARBEZOText GARBEZOTextScore => mGARBEZOTextScore;

            #region Life Cycle

            protected override void OnLoad()
            {
                OnAutoLoad();

                mPlayerAvatar =
                    (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Paired with the removal in UnregisterEvent, so a recycled cell does not stack
                // click handlers.
                mPlayerAvatar.OnClick += OnPlayerHeadClicked;
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
                mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            }

            #endregion

            public void BindData(RankItemData rankItemData)
            {
                // An unknown activity config gives an empty activity name.
                GARBEZOTextAvtvName.text = CActvOnline.I(rankItemData.activityCfgId)?.ActvName ?? "";

                UIHelper.ShowPlayerBasicCacheInfo(
                    rankItemData.playerId, mGARBEZOTextTxtName, mPlayerAvatar);
                // The score object is hidden for scores of zero or less, but its text is still
                // written below.
                mGoScore.SetActive(rankItemData.score > 0);
                mPlayerId = rankItemData.playerId;
                GARBEZOTextScore.text = UIHelper.ThreeDigitsCommaSeparated(rankItemData.score);
            }

            private void OnPlayerHeadClicked()
            {
                UIHelper.ShowPlayerInfo(mPlayerId, false);
            }

            private void OnAutoLoad()
            {
                mGoPlayerHead = mGo.FindByFullPath("UIRankTemplate/PlayerHead");
                mGoScore = mGo.FindByFullPath("UIRankTemplate/Content/RankScore/Score");
                mGARBEZOTextAvtvName = mGo.GetComponent<GARBEZOText>("AvtvName");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("UIRankTemplate/Content/txt_name");
                mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("UIRankTemplate/Content/RankScore/Score");
            }
        }
    }
}
