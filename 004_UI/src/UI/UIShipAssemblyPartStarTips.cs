/*
 * Shows the assembly star skill tooltip for one ship. When shown, it reads the ship's star count
 * from ShipMeta and turns it into a skill level. It writes that level into the title and, below
 * the top level, shows the stars held against the stars the next level needs. Finally it places
 * the bubble against the rect and arrow from Data. OnLoad must run first so the text and follow
 * components are bound before OnShown uses them.
 */
using System;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI
{
    [Identifier(-1626973850)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipModification/UIShipAssemblyPartStarTips.prefab", nameof(UILayer.Window))]
    public partial class UIShipAssemblyPartStarTips : UIBase<UIShipAssemblyPartStarTipsData>
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();

            int starNum = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipAssemblyStarLevel(Data.shipId); 
            int level = Utils.ShipUtils.GetShipAssemblySkillLevel(starNum);
            // The top level is taken to be the number of CShipStarGiveLevel entries. For example,
            // with 5 entries a level of 5 counts as full and no next row is read.
            bool isFull = level == CShipStarGiveLevel.Instance.Configs.Count;

            mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_ShipSkill_Level", level);

            // 满级
            if (isFull)
            {
                mGARBEZOTextTxtNextNeed.gameObject.SetActive(false);
            }
            else
            {
                // This branch is reached only below the top level, so level + 1 is a configured
                // row. The text shows current stars against that row's ShipStar, for example 7 of
                // 10.
                CShipStarGiveLevelCfg nextCfg = CShipStarGiveLevel.I(level + 1);
                mGARBEZOTextTxtNextNeed.gameObject.SetActive(true);
                mGARBEZOTextTxtNextNeed.text = LocalizationMgr.Format("Text_ShipSkill_AllStars_Next", starNum, nextCfg.ShipStar);
            }

            // Forget discards the returned UniTask, so positioning completes after OnShown has
            // returned.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rect, Data.arr).Forget();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the handlers held in the event manager under this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
