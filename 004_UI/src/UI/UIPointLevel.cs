/*
 * A window listing hero sticker point levels in a loop scroll. RefreshView collects the level IDs
 * visible at the player's current points and marks the last reached one as current. BindRewardData
 * then gives each cell its ID and whether it is that level. The list refreshes on show and
 * whenever a point reward is received.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GameState;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(799864157)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Role/UIPointLevel.prefab", "Window", UILabel.NA)]
    public class UIPointLevel : UIBase
    {
        #region auto generate
        protected GameObject mGoUIPointTemplate;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZOText mGARBEZOTextTxtGetPoints;
        protected GameObject mBtnBtnClose;
        void OnAutoLoad()
        {
            mGoUIPointTemplate = GameObject.FindByFullPath("Root/Point/Page/Content/List/Viewport/Content/UIPointTemplate");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Point/Page/Content/List");
            mGARBEZOTextTxtGetPoints = GameObject.GetComponent<GARBEZOText>("Root/Point/Page/Content/Txt_GetPoints");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, gameObject, "Root/Point/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose );
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIPointTemplate>(mLoopVerticalScrollRectList, mGoUIPointTemplate, BindRewardData);
        }
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// Example: with 250 points and levels needing 100, 200 and 300, all shown at or below 250,
        /// mNowIndex becomes 0, then 1, and all three IDs are listed with row 1 as current.
        /// </summary>
        void RefreshView()
        {
            mRewardIds.Clear();
            int nowPoints = Logic.G.Player.GetMeta<Logic.HeroStickerMeta>().HeroStickerPoints;
            mGARBEZOTextTxtGetPoints.text = GARBEZO.Localization.LocalizationMgr.Format("Text_HeroStickers_Points",nowPoints);
            int index = 0;
            foreach (var id in CLightPointsLevel.Instance.SortIdList)
            {
                var cfg = CLightPointsLevel.I(id);
                // Stops at the first level whose show condition is above the points, so levels
                // after it in SortIdList are not listed.
                if (cfg.LevelShowCondition > nowPoints)
                    break;
                if (nowPoints >= cfg.LevelPoints)
                    mNowIndex = index++;

                mRewardIds.Add(id);
            }
            mLoopVerticalScrollRectList.totalCount = mRewardIds.Count;
            // Rebuilds the cells starting from the current level's row.
            mLoopVerticalScrollRectList.RefreshCells(mNowIndex);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.HeroStickerReceivePointReward, OnHeroStickerReceivePointReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnHeroStickerReceivePointReward(int a)
        {
            RefreshView();
        }

        void BindRewardData(UIPointTemplate item, int index)
        {
            // Out-of-range indexes from the scroll are ignored.
            if (index < 0 || index >= mRewardIds.Count)
                return;
            item.BindData(mRewardIds[index],index == mNowIndex);
        }

        /// <summary>
        /// 界面关闭
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        List<int> mRewardIds = new List<int>();
        /// <summary>
        /// -1 means no current level; it only changes when a level's points are reached.
        /// </summary>
        private int mNowIndex = -1;
    }
}
