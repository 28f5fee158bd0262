/*
 * Shows progress toward an idle-activity hero goal. Each goal item the player holds lights one of
 * IdleHeroUpCount hero slots, and the buttons switch between claiming the reward (Use) and opening
 * the reward window to get more (Get). The slot widgets are built once in OnLoad, and RefreshView
 * runs on show and whenever the goal item's amount changes. A claim goes through FishingMeta. The
 * Use button turns grey in response to the GetFishingHeroReward event, not straight from the
 * click.
 */
using System.Collections.Generic;
using alteria;
using Entity.Player;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;

namespace UI
{
    [Identifier(459582940)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIHeroGoal.prefab", "Window", UILabel.Window)]
    public class UIHeroGoal : UIBase
    {
        protected GameObject mGoHorizontal;

        protected GameObject mBtnReturn;

        protected GameObject mBtnUIBtnUse;

        protected GameObject mBtnUIBtnGet;

        protected GameObject mBtnHeroBtn;

        /// <summary>
        /// One entry per goal slot, in prefab order; RefreshView indexes it up to IdleHeroUpCount.
        /// </summary>
        private List<HeroItem> mItems = new List<HeroItem>();

        private void OnAutoLoad()
        {
            mGoHorizontal = GameObject.FindByFullPath("Root/Middle/Content/Horizontal");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Btn/UIBtnUse", OnBtnUIBtnUseTrigger,
                out mBtnUIBtnUse);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Btn/UIBtnGet", OnBtnUIBtnGetTrigger,
                out mBtnUIBtnGet);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/HeroBtn", OnBtnHeroBtnTrigger, out mBtnHeroBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Slot objects follow Unity's duplicate naming: the first is "HeroItem", then
            // "HeroItem (1)", "HeroItem (2)" and so on. A count of 3 yields HeroItem, HeroItem (1)
            // and HeroItem (2).
            for (int i = 0; i < CConstCfg.Instance.IdleHeroUpCount; ++i)
            {
                string path = $"HeroItem";
                if (i != 0)
                {
                    path = $"HeroItem ({i})";
                }

                GameObject obj = mGoHorizontal.FindByFullPath(path);
                HeroItem item = new HeroItem(obj);
                mItems.Add(item);
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            FishingMeta fishingMeta = G.Player.GetMeta<FishingMeta>();
            // Only white-quality stacks of the configured goal item are counted.
            long count = G.Player.GetMeta<StorageMeta>()
                .GetItemNum(CConstCfg.Instance.IdleHeroGoalItem, alteria.ItemQualityType.White, true);
            for (int i = 0; i < CConstCfg.Instance.IdleHeroUpCount; ++i)
            {
                // With count 2 and IdleHeroUpCount 5, slots 0 and 1 light up, slots 2 to 4 stay
                // dark, and the Get button is shown.
                if (i < count)
                {
                    mItems[i].ShowLight();
                }
                else
                {
                    mItems[i].HideLight();
                }
            }

            // Exactly one of Use and Get is visible. Use stays visible after claiming but is
            // greyed while CheckHeroRewardClaimed is true.
            mBtnUIBtnUse.SetActive(count >= CConstCfg.Instance.IdleHeroUpCount);
            mBtnUIBtnGet.SetActive(count < CConstCfg.Instance.IdleHeroUpCount);
            UIHelper.SetGray(mBtnUIBtnUse, fishingMeta.CheckHeroRewardClaimed());
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.GetFishingHeroReward, GetFishingHeroReward, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, ResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void GetFishingHeroReward()
        {
            UIHelper.SetGray(mBtnUIBtnUse, true);
        }

        private void ResChanged(int resId, long num, string reason)
        {
            // Changes to any other resource are ignored, so the slots redraw only when the goal
            // item changes.
            if (resId != CConstCfg.Instance.IdleHeroGoalItem)
            {
                return;
            }

            RefreshView();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnUIBtnUseTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode code = G.Player.GetMeta<FishingMeta>().ClaimedHeroReward();
            // On success nothing is redrawn here; the grey state arrives through the
            // GetFishingHeroReward handler.
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }

        private void OnBtnUIBtnGetTrigger(GameObject go, PointerEventData data)
        {
            // IsGoalReward tells the reward window it was opened from this goal screen.
            WndMgr.Show<UIActvIdleReward>(new UIActvIdleRewardData()
            {
                IsGoalReward = true
            });
        }

        private void OnBtnHeroBtnTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroPreview>(new UIHeroPreviewData()
            {
                HeroCfgID = CConstCfg.Instance.IdleHeroGoalId
            });
        }
    }
}
