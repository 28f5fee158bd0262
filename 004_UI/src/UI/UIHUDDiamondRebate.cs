/*
 * HUD bubble that shows at intervals while a diamond rebate activity is running, and opens that
 * activity when tapped. RefreshVisible finds the first running activity of that type. It then uses
 * a DOTween sequence and a per-role saved timestamp to wait out a cooldown, show the bubble for a
 * configured time, and call itself again, so the cycle repeats. OnUnLoadUnit kills the pending
 * sequence so no callback runs after unload.
 */
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using UnityEngine.UI;
using UnityEngine;
using Cysharp.Threading.Tasks;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Coffee.UIExtensions;
using GARBEZO.Localization;
using UnityEngine.UI.Extensions;
using alteria;
using GameCommon.Cfg;
using Logic;
using UnityEngine.Events;
using Tween;
using Animancer;
using DG.Tweening;

namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDDiamondRebate")]
    public class UIHUDDiamondRebate : HUDUIElement
    {
        GameObject mBtnRoot;
        private Sequence mSequence;
        private long mJumpActivityID;
        /// <summary>
        /// Per-role prefs key holding when the bubble last appeared. It is compared with
        /// GameTime.Time, and the config intervals are divided by 1000 to get DOTween seconds, so
        /// these times are handled as milliseconds.
        /// </summary>
        private const string DIAMOND_REBATE_LAST_SHOW_TIME_KEY = "DiamondRebateLastShowTime";

        public UIHUDDiamondRebate() { }

        public UIHUDDiamondRebate(GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void OnUnLoadUnit()
        {
            mSequence?.Kill();
            mSequence = null;
        }

        public void RefreshVisible()
        {
            // Every call starts hidden and cancels the previous sequence, so repeated calls never
            // stack timers.
            Active = false;
            mSequence?.Kill();
            var now = GameTime.Time;
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var ids = activityMeta.GetActivityIdsByType((int)eActivityType.Diamond_Rebate);
            mJumpActivityID = 0; 
            foreach(var id in ids)
            {
                var data = activityMeta.GetActivityData(id);
                if(data != null)
                {
                    var cfg = CDiamondRebateMain.I(activityMeta.GetContentId(id));
                    if (cfg != null)
                    {
                        data.diamondRebateData ??= new ActivityDiamondRebateData();
                        // An activity counts as running strictly between startTime and startTime +
                        // DurationCost. The first running one found becomes the tap target.
                        if (now > data.startTime && now < data.startTime + cfg.DurationCost)
                        {
                            mJumpActivityID = id;
                            break;
                        }
                    }
                    
                }
            }

            if (mJumpActivityID > 0)
            {
                var lastShowTime = GamePlayerPrefs.GetLongByRole(DIAMOND_REBATE_LAST_SHOW_TIME_KEY, 0);
                // Still inside the cooldown since the last show, so wait out the rest and then
                // show. Example: last shown at 10000, tick time 60000 and now 40000 give a delay
                // of 30000 / 1000 = 30 seconds.
                if (now < lastShowTime + CConstCfg.Instance.ActvDiamondRebateBubbleTikTime)
                {
                    mSequence = DOTween.Sequence();
                    var delay = (lastShowTime + CConstCfg.Instance.ActvDiamondRebateBubbleTikTime - now) / 1000f;
                    // After the show time, RefreshVisible hides the bubble and schedules the next
                    // cycle.
                    mSequence.AppendInterval(delay)
                        .AppendCallback(() =>
                        {
                            Active = true;
                            GamePlayerPrefs.SetLongByRole(DIAMOND_REBATE_LAST_SHOW_TIME_KEY, now);
                        })
                        .AppendInterval(CConstCfg.Instance.ActvDiamondRebateBubbleShowTime / 1000f)
                        .AppendCallback(RefreshVisible);
                }
                else
                {
                    // The cooldown is over, or the bubble was never shown and the stored default
                    // is 0, so show at once and start a new cooldown from now.
                    Active = true;
                    GamePlayerPrefs.SetLongByRole(DIAMOND_REBATE_LAST_SHOW_TIME_KEY, now);
                    mSequence = DOTween.Sequence();
                    mSequence.AppendInterval(CConstCfg.Instance.ActvDiamondRebateBubbleShowTime / 1000f)
                        .AppendCallback(RefreshVisible);
                }
            }
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.OpenActivityPanel(mJumpActivityID);
            // Refreshing right after the tap reruns the schedule, which hides the bubble until its
            // next turn.
            RefreshVisible();
        }
        
    }
}
