/*
 * Map widget that recommends one buyable gift pack for a recommendation type. Show searches that
 * type's recommendation pool and hides the widget when nothing qualifies; otherwise it shows the
 * chosen pack's icon. Clicking the widget opens the pack and records its ID in a static field
 * shared by every instance. TriggerBiLog, given a purchased gift, writes a trace log only when
 * that gift matches the last click, then clears the record. A RefreshPackGiftUI event for the pack
 * on display reruns Show, so the widget moves to the next candidate or hides.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Network;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Map/UIHeroPackRecommend.prefab")]
    public class UIHeroPackRecommend : UIWidget
    {
        private GameObject       mGoTag;             
        private GARBEZOImage         mGARBEZOImageIcon;      
        private GARBEZOText          mTagTxt;            
        private GameObject       mBtnRoot;           
        private int              mRecommendType;         //当前类型
        private int              mShowRecommendCfgId;    //当前在推荐的推荐池CfgId
        private int              mShowPackId;            //当前在推荐的礼包ID

        /// <summary>
        /// Static, so a click on any instance overwrites it; 0 means no click is waiting to be
        /// logged.
        /// </summary>
        private static int sLastClickPackId = 0;

        public UIHeroPackRecommend()
        {                
        }

        public UIHeroPackRecommend(GameObject go)
        {
            GameObject = go;
        }

        #region Auto Bind

        private void OnAutoLoad()
        {
            mGoTag           = mGo.FindByFullPath("Root/Tag");
            mGARBEZOImageIcon    = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            mTagTxt          = mGo.GetComponent<GARBEZOText>("Root/Tag/Txt");
            mBtnRoot         = mGo.FindByFullPath("Root");

            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this widget as owner, so the single UnregisterEvent(this) call below
            // removes it.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        private void OnRefreshPackGiftUI(long giftId)
        {
            // The long event ID is compared with the int pack ID after widening. Show is rerun
            // with the stored type and may hide the widget if no other pack qualifies.
            if (giftId == this.mShowPackId)
            {
                this.Show(mRecommendType);
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The type is stored first so later event refreshes can repeat the same search.
        /// </summary>
        public void Show(int recommendType)
        {
            mRecommendType = recommendType;
            if (!UIHeroPackRecommend.GetRecommendCfg(recommendType, out var pickRecommendCfgId, out var showPackId))
            {
                this.Hide();
                return;
            }
            this.Show();
            this.RefreshPack(pickRecommendCfgId, showPackId);
        }

        private void RefreshPack(int recommendCfgId, int packId)
        {
            this.mShowRecommendCfgId = recommendCfgId;
            this.mShowPackId = packId;
            var packCfg = CPack.I(this.mShowPackId);
            UIHelper.SetImageWithDisplayKey(this.mGARBEZOImageIcon, packCfg.Icon);
        }
        
        /// <summary>
        /// Scans pool entries in list order and, within each entry, its packs in config order; the
        /// first hit wins. Example: pool [5, 7], where the hero of entry 5 is already owned and
        /// entry 7 has packs [101, 102]. Pack 101 has no gift info and 102 can be bought, so the
        /// result is (7, 102) and true. Both outputs are 0 on false.
        /// </summary>
        private static bool GetRecommendCfg(int recommendType, out int recommendCfgId, out int packId)
        {
            recommendCfgId = 0;
            packId = 0;
            
            // A type with no pool entry gives null, which is handled like an empty pool.
            var recommendCfgIds = CPackRecommend.Instance.TriggerType2IDs.GetValueOrDefault(recommendType);
            if (recommendCfgIds == null || recommendCfgIds.Vals.Count == 0)
            {
                return false;
            }
            
            //是否已拥有该英雄
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            foreach (var cfgId in recommendCfgIds.Vals)
            {
                var recommendCfg = CPackRecommend.I(cfgId);
                // Entries whose config is missing, or whose hero the player already has, are
                // skipped.
                if (recommendCfg != null && !heroMeta.IsHaveHero(recommendCfg.Hero))
                {
                    foreach (var giftCfgId in recommendCfg.Pack)
                    {
                        if (giftMeta.GetGiftInfoByCfgId(giftCfgId) != null)
                        {
                            if (giftMeta.CheckCanBuyGift(giftCfgId))
                            {
                                recommendCfgId = cfgId;
                                packId = giftCfgId;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        
        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // Clicks are ignored while no pack is shown, that is, while mShowPackId is 0.
            if (mShowPackId > 0)
            {
                sLastClickPackId = mShowPackId;
                UIHelper.ShowPackCommon(mShowPackId);
            }
        }

        /// <summary>
        /// Logs only for the pack most recently opened from this widget. The record is cleared
        /// after logging, so a second purchase of the same pack is not logged again until another
        /// click.
        /// </summary>
        public static void TriggerBiLog(long giftId, int giftCfgId)
        {
            if (giftCfgId != sLastClickPackId)
                return;
                
            Singleton<TgsHelper>.Instance.TraceApplicationLog("click_recommend_buy_gift",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    ["GiftCfgID"] = giftCfgId.ToString(),
                });
                
            sLastClickPackId = 0;
        }
    }
}
