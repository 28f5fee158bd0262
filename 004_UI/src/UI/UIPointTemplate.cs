/*
 * Shows one points-level row: the points it needs, a background that marks whether it is the
 * current level, and a horizontal loop list of its reward previews. OnLoad binds the list to
 * EffectRwdItem cells through BindItemData. BindData fills mEndowItemDatas from the level config
 * and resets the list. A reward-received event redraws the cells only when it names this row's
 * level.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(path: "Assets/Res/UI/Prefab/Role/UIPointTemplate.prefab")]
    public class UIPointTemplate : UIWidget
    {
        #region 模板方法
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Cells are built from the EffectRwdItem template and filled by BindItemData, so
            // OnAutoLoad must run first to find both the template and the list.
            LoopScrollFactory.Create<EffectRwdItem>(mLoopHorizontalScrollRectRewardList, mGoEffectRwdItem, BindItemData);
        }
        
    
        protected override void RegisterEvent() {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.HeroStickerReceivePointReward, OnHeroStickerReceivePointReward, this);
        }
    
        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        
        #region ExtraRegion
        private void OnHeroStickerReceivePointReward(int lightPointsLevelCfgId)
        {
            // Events for other levels are ignored; for a match only the existing cells are
            // redrawn, and mEndowItemDatas is kept as it is.
            if (mPointsLevel == lightPointsLevelCfgId)
            {
                mLoopHorizontalScrollRectRewardList.RefreshCells();
            }
        }
        #endregion
        
        #region 脚本工具生成的代码
        private UnityEngine.GameObject mGoBgNow;
        private UnityEngine.GameObject mGoBg;
        private UnityEngine.GameObject mGoEffectRwdItem;
        private UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtPoint;
        /// <summary>
        /// Config id of the bound level, set by BindData; compared with reward events and passed to
        /// every cell.
        /// </summary>
        private int mPointsLevel;
        private List<EndowItemData> mEndowItemDatas = new();
        public UIPointTemplate() {}
        public UIPointTemplate(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoBgNow = mGo.FindByFullPath("BgNow");
            mGoBg = mGo.FindByFullPath("Bg");
            mGoEffectRwdItem = mGo.FindByFullPath("RewardList/Viewport/Content/EffectRwdItem");
            mLoopHorizontalScrollRectRewardList = mGo.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("RewardList");
            mGARBEZOTextTxtPoint = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_point");
        }
        #endregion

        public void BindData(int lightPointsLevelCfgId, bool isNow)
        {
            mPointsLevel = lightPointsLevelCfgId;
            var cfg = CLightPointsLevel.I(mPointsLevel);
            // Exactly one background is visible: BgNow when isNow is true, Bg otherwise.
            mGoBg.SetActive(!isNow);
            mGoBgNow.SetActive(isNow);

            mEndowItemDatas.Clear();
            mEndowItemDatas.AddRange(EndowHelper.GetPreviewEndowItems(cfg.LevelReward, false));
            mGARBEZOTextTxtPoint.text = $"{cfg.LevelPoints}";
            // The count is set from the rebuilt list before the refresh, so cells are requested
            // only for indexes inside mEndowItemDatas.
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells(true);
        }

        private void BindItemData(EffectRwdItem item, int index)
        {
            // Indexes outside mEndowItemDatas leave the cell unbound.
            if (index < 0 || index >= mEndowItemDatas.Count)
            {
                return;
            }
            item.BindData(mEndowItemDatas[index], mPointsLevel);
        }
    }
}
