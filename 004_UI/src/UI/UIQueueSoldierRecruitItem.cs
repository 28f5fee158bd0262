/*
 * Shows one soldier type's recruit queue slot, for either the player's barracks or the union
 * flagship. The first time Show runs, it chooses a PlayerDataProvider or a UnionDataProvider based
 * on QueueType. Show records the soldier type and calls RefreshUI, which every subscribed event
 * also calls. RefreshUI clears the previous tween, timer and red point, then renders the slot as
 * hidden, idle, paused, counting down with a tweened bar, or ready. Which events are subscribed
 * depends on QueueType, and a click opens the barracks, reports a paused queue, or collects
 * finished personal recruits.
 */
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using Framework;
using GameCommon;
using Logic;
using Red;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIQueueSoldierRecruitItem : UIWidget
    {
        private GameObject mGoEffect;
        private GameObject mGoTextReady;
        private Slider mSliderTime;
        private GARBEZO.UI.GARBEZOText mText;
        private GameObject mBtnRoot;

        /// <summary>
        /// This is the int form of the soldier type. It is set on each Show and used as the key for
        /// every data provider query and for the barracks window.
        /// </summary>
        private int mSoldierType;

        private DG.Tweening.Tweener mSliderTimeTween;

        /// <summary>
        /// It is created lazily in Show, so RefreshUI and the click handler rely on Show having run
        /// at least once.
        /// </summary>
        private UISoldierBarrack.IDataProvider mDataProvider;

        public UIQueueSoldierRecruitItem()
        {
        }

        public UIQueueSoldierRecruitItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoEffect = mGo.FindByFullPath("Root/Effect");
            mGoTextReady = mGo.FindByFullPath("Root/TextReady");
            mSliderTime = mGo.GetComponent<Slider>("Root/TimeSlider");
            mText = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Text");
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        /// <summary>
        /// This is read when events are registered, when the provider is chosen, when red points
        /// are set and when clicks are handled.
        /// </summary>
        public UIQueueSoldier.UIQueueType QueueType { get; set; }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Personal slots listen to building unlocks and personal recruit changes. Union slots
        /// listen to ship id, ship recruit info, union class and ship state changes. Every one of
        /// these handlers simply reruns RefreshUI.
        /// </summary>
        protected override void RegisterEvent()
        {
            if (QueueType == UIQueueSoldier.UIQueueType.Personal)
            {
                GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.BuildingUnlocked, OnBuildingUnlocked,
                    this);
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SoldierRecruitInfoChanged,
                    OnSoldierRecruitInfoChanged, this);
            }
            else
            {
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UnionShipIDUpdated, OnUnionShipIDUpdated,
                    this);
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.ShipSoldierRecruitInfoChanged,
                    OnShipSoldierRecruitInfoChanged, this);
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnPlayerUnionClassChanged,
                    OnPlayerUnionClassChanged, this);
                GameEvent.EventMgr.I.RegisterEvent<long, alteria.UnionShipState, alteria.UnionShipState>(
                    GameEvent.TEventType.UnionShipStateChanged, OnUnionShipStateChanged, this);
            }
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The provider is chosen only once, so changing QueueType after the first Show does not
        /// replace it. The soldier type is set before RefreshUI reads it.
        /// </summary>
        public void Show(int soldierType)
        {
            if (mDataProvider == null)
            {
                mDataProvider = this.QueueType == UIQueueSoldier.UIQueueType.Personal
                    ? new UISoldierBarrack.PlayerDataProvider()
                    : new UISoldierBarrack.UnionDataProvider();
            }
            base.Show();
            mSoldierType = soldierType;
            RefreshUI();
        }

        protected override void OnHide()
        {
            UIHelper.StopTiming(mText);
            ReleaseTween();
            base.OnHide();
        }

        private void OnBuildingUnlocked(int buildingID)
        {
            // GetValueOrDefault yields 0 for a soldier type missing from the map, so only the
            // building mapped to this slot's type triggers a refresh.
            if (buildingID == GameCommon.Cfg.CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(mSoldierType))
            {
                RefreshUI();
            }
        }

        private void OnSoldierRecruitInfoChanged()
        {
            RefreshUI();
        }

        private void OnShipSoldierRecruitInfoChanged()
        {
            RefreshUI();
        }

        private void OnPlayerUnionClassChanged()
        {
            RefreshUI();
        }

        private void OnUnionShipStateChanged(long arg1, alteria.UnionShipState last, alteria.UnionShipState arg2)
        {
            RefreshUI();
        }

        private void OnUnionShipIDUpdated()
        {
            RefreshUI();
        }

        private void RefreshUI()
        {
            ReleaseTween();
            UIHelper.StopTiming(mText);
            // The red point falls back to None on every refresh, and only a union countdown below
            // raises it again.
            mBtnRoot.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
            // The bar is cleared first, so the hidden and idle states show it empty.
            mSliderTime.value = 0;
            // The provider decides visibility per soldier type, and a hidden slot skips all
            // further work.
            var showQueueSoldierItem = mDataProvider.CheckShowQueueSoldierItem(mSoldierType);
            mGo.SetActive(showQueueSoldierItem);
            if (!showQueueSoldierItem)
            {
                return;
            }

            var recruitInfo = mDataProvider.GetSoldierRecruitInfo(mSoldierType);
            // No recruit record means the queue is idle: no effect, no ready text, just the idle
            // string.
            if (recruitInfo == null)
            {
                mGoEffect.SetActive(false);
                mGoTextReady.SetActive(false);
                mText.gameObject.SetActive(true);
                mText.text = "Text_Btn_recruit_title";
                return;
            }

            var leftTime = recruitInfo.GetLeftTime();
            // A recruit that has already finished skips the tween and shows the ready state
            // straight away.
            if (leftTime <= 0)
            {
                OnRecruitEnd();
                return;
            }

            mGoTextReady.SetActive(false);
            mText.gameObject.SetActive(true);
            mSliderTime.value = recruitInfo.GetPercent();

            // When paused, the bar stays at the elapsed fraction and a pause label is shown with no
            // effect and no countdown.
            if (mDataProvider.IsRecruitPaused(mSoldierType))
            {
                mGoEffect.SetActive(false);
                mText.text = "Text_FalgShip_Queue_pause";
                return;
            }

            // The bar animates from the elapsed fraction to 1 over the remaining milliseconds. For
            // example, 0.25 with 60000 ms left takes 60 seconds.
            var duration = leftTime / 1000f;
            mSliderTimeTween = mSliderTime.DOValue(1, duration).SetEase(DG.Tweening.Ease.Linear);

            // Only union slots advertise the free speed-up red point, and only while a recruit is
            // actually counting down.
            if (QueueType == UIQueueSoldier.UIQueueType.Union)
            {
                mBtnRoot.AddRedPoint(RedPointType.UnionFreeSpeedUp, redPointMode: RedPointMode.Point);
            }

            mGoEffect.SetActive(true);
            mText.text = UIHelper.FormatTimeStr(leftTime);
            // The format callback captures this recruitInfo object, so each tick formats its
            // remaining time without querying the provider again. OnRecruitEnd runs when the
            // countdown reaches the end time after speed-up.
            UIHelper.StartTiming(mText, recruitInfo.GetEndTimeAfterSpeedUp(), null, "Text_Btn_recruit_title",
                onEnd: OnRecruitEnd, onUpdateFormat: _ => OnUpdateRecruitFormat(recruitInfo));
        }

        private string OnUpdateRecruitFormat(SoldierRecruitInfo recruitInfo)
        {
            return UIHelper.FormatTimeStr(recruitInfo.GetLeftTime());
        }

        /// <summary>
        /// The tween is killed before the slider is set to 1, so it cannot pull the bar back.
        /// </summary>
        private void OnRecruitEnd()
        {
            ReleaseTween();
            mGoTextReady.SetActive(true);
            mText.gameObject.SetActive(false);
            mSliderTime.value = 1;
        }

        private void ReleaseTween()
        {
            // The null check lets this run when no tween exists, and clearing the field makes
            // repeated calls harmless.
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }

        /// <summary>
        /// The checks run in order. A paused queue pops the flagship-destroyed error. A finished
        /// recruit is collected for personal slots and only logged for union slots. Every other
        /// case, including an idle queue or one still counting down, opens the barracks window for
        /// this soldier type.
        /// </summary>
        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            if (mDataProvider.IsRecruitPaused(mSoldierType))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeSoldierRecruitFlagshipDestroyed);
                return;
            }
            var recruitInfo = mDataProvider.GetSoldierRecruitInfo(mSoldierType);
            if (recruitInfo != null && recruitInfo.GetLeftTime() <= 0)
            {
                // For union slots, finished recruits are not collected from this click; it only
                // writes a debug log and returns.
                if (QueueType == UIQueueSoldier.UIQueueType.Union)
                {
                    GARBEZO.D.I?.Debug("旗舰士兵自动收菜，不需要手动");
                    return;
                }
                // The result is used as a condition, and the error tip appears only when it
                // evaluates false.
                var errCode = G.Player.GetMeta<SoldierMeta>().TryFinishRecruitSoldier(mSoldierType);
                if (!errCode)
                {
                    UIHelper.PopErrCodeTips(errCode);
                }
                return;
            }
            // The barracks type follows QueueType, and the slot's soldier type is passed so the
            // window opens on the same soldier.
            WndMgr.Show<UISoldierBarrack>(
                new UISoldierBarrackData()
                {
                    SoldierBarrackType = this.QueueType == UIQueueSoldier.UIQueueType.Personal
                        ? UISoldierBarrackType.Personal
                        : UISoldierBarrackType.Union,
                    SoldierType = mSoldierType, 
                    Reason = "UIQueueSoldierRecruitItem-Recruit",
                });
        }
    }
}
