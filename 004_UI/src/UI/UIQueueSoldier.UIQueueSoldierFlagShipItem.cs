/*
 * Shows the union flagship's upgrade or repair progress as a slot in the soldier queue list, and
 * opens the alliance ship window at index 0 when clicked. RefreshView reads UnionMeta on show, on
 * ship state changes, on upgrade or recycle finish time updates, and when its own timer ends. It
 * hides the slot when there is no flagship or neither finish time lies in the future. While a
 * timer runs, the slot shows the effect, hides the ready and name objects, and carries the free
 * speed-up red point.
 */
using alteria;
using Framework;
using GameCommon;
using Logic;
using Red;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public partial class UIQueueSoldier
    {
        [UINodeDescribe(typeof(UIQueueSoldier), "List/Viewport/Content/FlagShip")]
        private class UIQueueSoldierFlagShipItem : UIWidget
        {
            private GameObject mGoTextReady;
            private GameObject mGoEffect;
            private GameObject mGoTextName;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTextSlider;
            private Slider mSliderTimeSlider;

            /// <summary>
            /// This is set on each active refresh; upgrading wins when both the upgrade and the
            /// repair time are pending.
            /// </summary>
            private bool mIsUpgrading = false;

            public UIQueueSoldierFlagShipItem()
            {
            }

            public UIQueueSoldierFlagShipItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoTextReady => mGoTextReady;
            public GameObject GoEffect => mGoEffect;
            public GameObject GoTextName => mGoTextName;
            public GARBEZO.UI.GARBEZOText GARBEZOTextTextSlider => mGARBEZOTextTextSlider;
            public Slider SliderTimeSlider => mSliderTimeSlider;

            private void OnAutoLoad()
            {
                mGoTextReady = mGo.FindByFullPath("TextReady");
                mGoEffect = mGo.FindByFullPath("Effect");
                mGoTextName = mGo.FindByFullPath("TextName");
                mGARBEZOTextTextSlider = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TimeSlider/TextSlider");
                mSliderTimeSlider = mGo.GetComponent<Slider>("TimeSlider");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnFlagShipTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void OnShow()
            {
                RefreshView();
            }

            protected override void OnHide()
            {
                UIHelper.StopTiming(mGARBEZOTextTextSlider);
                base.OnHide();
            }

            protected override void RegisterEvent()
            {
                GameEvent.EventMgr.I.RegisterEvent<long, alteria.UnionShipState, alteria.UnionShipState>(
                    GameEvent.TEventType.UnionShipStateChanged, this.OnUnionShipStateChanged, this);
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUpgradeUnionFinishTime,
                    OnUpdateUpgradeUnionFinishTime, this);
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateRecycleUnionFinishTime,
                    OnUpdateRecycleUnionFinishTime, this);
            }

            protected override void UnregisterEvent()
            {
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            private void OnUnionShipStateChanged(long shipID, UnionShipState last, UnionShipState shipState)
            {
                RefreshView();
            }

            private void OnUpdateUpgradeUnionFinishTime()
            {
                RefreshView();
            }

            private void OnUpdateRecycleUnionFinishTime()
            {
                RefreshView();
            }

            private void RefreshView()
            {
                // The old timer is stopped first, so repeated refreshes from events never leave
                // two timers on the same text.
                UIHelper.StopTiming(mGARBEZOTextTextSlider);

                var unionMeta = G.Player.GetMeta<UnionMeta>();
                // The red point is reset to None on every refresh. Only the active branch below
                // switches it to UnionFreeSpeedUp.
                mGo.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                // A missing UnionMeta or a ship id of 0 means there is no flagship, so the slot is
                // hidden.
                if (unionMeta == null || unionMeta.UnionShipId == 0)
                {
                    mGo.SetActive(false);
                    return;
                }

                //不是空基地就先看升级，升级上面拆分两个状态，没升级才是修复
                long upgradeTime = unionMeta.UnionShipFinishLevelTime;
                long repairTime = unionMeta.UnionShipRepairFinishTime;
                long current = GameCommon.GameTime.Time;
                // The slot is active when either finish time is still in the future compared with
                // the game clock.
                if (upgradeTime > current || repairTime > current)
                {
                    mGo.AddRedPoint(RedPointType.UnionFreeSpeedUp, redPointMode: RedPointMode.Point);
                    mGo.SetActive(true);
                    mGoEffect.SetActive(true);
                    mGoTextReady.SetActive(false);
                    mGoTextName.SetActive(false);
                    // For example, with current 400, upgrade time 500 and repair time 800,
                    // upgrading is true and endTime is 500. The repair countdown appears only once
                    // no upgrade is pending.
                    mIsUpgrading = upgradeTime > current;
                    long endTime = mIsUpgrading ? upgradeTime : repairTime;
                    // timerCD is the full span the slider covers. It is the next level's
                    // UpgradeTime when upgrading, so level 3 reads the row for level 4, and the
                    // current level's RebuildCD when repairing. It falls back to 0 when the config
                    // row is missing.
                    long timerCD = mIsUpgrading
                        ? GameCommon.Cfg.CUnionShipLevel.I(unionMeta.UnionShipLevel + 1)?.UpgradeTime ?? 0
                        : GameCommon.Cfg.CUnionShipLevel.I(unionMeta.UnionShipLevel)?.RebuildCD ?? 0;
                    // When the timer ends, OnRefreshEnd runs RefreshView again, so the slot either
                    // hides or moves from the upgrade countdown to a pending repair.
                    UIHelper.StartTiming(mGARBEZOTextTextSlider, endTime,
                        onEnd: OnRefreshEnd, sliderDuration: timerCD, slider: mSliderTimeSlider);
                    return;
                }

                // Both finish times are at or before the current time, so nothing is in progress.
                mGo.SetActive(false);
            }

            private void OnRefreshEnd()
            {
                RefreshView();
            }

            private void OnBtnFlagShipTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIAllianceShip>(new UIAllianceShipData() { SelectIndex = 0 });
            }
        }
    }
}
