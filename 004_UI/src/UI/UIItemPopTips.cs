/*
 * Item-gain tip window. Strings are queued into a FloatTipsPlayer cloning the SingleTip node, 0.9
 * seconds apart and at most eight at once. Two static helpers build localized gain messages and
 * send them through Show. One merges a troop's completion rewards and endowed items per item id
 * and names the troop's first hero when it has one. The other reports a single positive item
 * count.
 */
#region 脚本工具生成的代码
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using DG.Tweening;
using UI;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Object = UnityEngine.Object;

namespace UI
{
    [Identifier(553285074)]
    [UIDescribe("Assets/Res/UI/Prefab/Public/UIItemPopTips.prefab", "Floats", UILabel.SingleInternational)]
    public class UIItemPopTips : UITipsBase<UIItemPopTips, string>
    {
        /// <summary>
        /// Tip item that writes its string into the text under Animation/Txt.
        /// </summary>
        [UINodeDescribe(typeof(UIItemPopTips), "SingleTip")]
        class UIItemPopSingleTip : FloatTipsItemBase<string>
        {
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            public UIItemPopSingleTip()
            {
            }

            public UIItemPopSingleTip(GameObject go)
            {
                base.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void SetData(string data)
            {
                mGARBEZOTextTxt.text = data;
            }

            private void OnAutoLoad()
            {
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/Txt");
            }
        }
        
        FloatTipsPlayer<string, UIItemPopSingleTip> mPlayer;
        
        protected GameObject mGoSingleTip;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mGoSingleTip.SetActive(false);
            // When eight tips are already showing, the oldest is replaced by the next one.
            mPlayer = new FloatTipsPlayer<string, UIItemPopSingleTip>(mGoSingleTip, 0.9f, 8);
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            mPlayer?.StopAll();
        }

        protected override void OnDestroyed()
        {
            mPlayer?.Clear();
            base.OnDestroyed();
        }

        protected override void Play(string data)
        {
            D.I?.Info($"UIItemPopTips={data}");
            mPlayer.Add(data);
        }
        
        public static void PopTroopTips(TroopCompleteNtf ntf)
        {
            // Amounts are merged per item id: rewards are copied first, then endowed counts are
            // added. Example: reward 101→5 plus endowed 101×3 gives 8.
            var rewardDic = new Dictionary<int,long>();
            if (ntf.troopFinishInfo?.rewards?.Count > 0)
            {
                foreach (var item in ntf.troopFinishInfo.rewards)
                {
                    rewardDic[item.Key] = item.Value;
                }
            }
                    
            if (ntf.troopFinishInfo?.endowItems?.Count > 0)
            { 
                foreach (var item in ntf.troopFinishInfo.endowItems)
                {
                    rewardDic[item.itemID] = rewardDic.GetValueOrDefault(item.itemID) + item.num;
                }
            }
                    
            if (rewardDic.Count == 0)
            {
                return;
            }

            // With a hero, every message names the troop's first hero from its config; a null hero
            // config stops the method before any tip is shown.
            if (ntf.troopInfo.heroIDs.Count > 0)
            {
                var cfg = GameCommon.Cfg.CHero.I(Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithID(ntf.troopInfo.heroIDs[0]).cfgID);
                if (cfg == null)
                    return;
                foreach (var item in rewardDic)
                {
                    var itemCfg = GameCommon.Cfg.CItem.I(item.Key);
                    // Items with no config are skipped; one tip is shown for each remaining item
                    // id.
                    if(itemCfg != null)
                        Show(LocalizationMgr.Format("Text_Item_Obtain_Tips", LocalizationMgr.Get(cfg.Name), LocalizationMgr.Get(itemCfg.Name), item.Value));
                }
            }
            else
            {
                foreach (var item in rewardDic)
                {
                    var itemCfg = GameCommon.Cfg.CItem.I(item.Key);
                    if(itemCfg != null)
                        Show(LocalizationMgr.Format("Text_Item_Obtain_No_Hero_Tips",LocalizationMgr.Get(itemCfg.Name), item.Value));
                }    
            }
        }

        public static void PopItemTips(int itemID, long num)
        {
            // Zero or negative counts are ignored; the message uses the no-hero format with the
            // item name and count.
            if (num <= 0)
                return;

            var itemCfg = GameCommon.Cfg.CItem.I(itemID);
            if (itemCfg != null)
                Show(LocalizationMgr.Format("Text_Item_Obtain_No_Hero_Tips", LocalizationMgr.Get(itemCfg.Name), num));
        }

        private void OnAutoLoad()
        {
            mGoSingleTip = base.GameObject.FindByFullPath("SingleTip");
        }
    }
}
#endregion
