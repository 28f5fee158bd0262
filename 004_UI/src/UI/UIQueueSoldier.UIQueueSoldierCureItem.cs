/*
 * Drives the hospital cure slot in the soldier queue list. The slot is hidden while the hospital
 * building is locked. It shows an idle string when no soldiers are curing. Otherwise it shows a
 * progress bar tweened to full and a countdown until the cure is done. RefreshUI rebuilds the
 * whole state from SoldierMeta on show, on hospital unlock and on cure info changes, and it first
 * cancels any running tween and timer so only one of each is active. OnCureEnd switches the slot
 * to its ready look; it is reached from the timer's end callback or when RefreshUI finds no time
 * left.
 */
using DG.Tweening;
using Framework;
using GameCommon;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public partial class UIQueueSoldier
    {
        [UINodeDescribe(typeof(UIQueueSoldier), "List/Viewport/Content/CureRoot")]
        private class UIQueueSoldierCureItem : UIWidget
        {
            private GameObject mGoCureEffect;
            private GameObject mGoTextCureReady;
            private Slider mSliderCure;
            private GARBEZO.UI.GARBEZOText mTextCure;

            /// <summary>
            /// This is held so ReleaseTween can kill it before a new tween starts, and again when
            /// the widget is hidden or the cure ends.
            /// </summary>
            private DG.Tweening.Tweener mSliderCureTween;

            public UIQueueSoldierCureItem()
            {
            }

            /// <summary>
            /// This wraps an existing scene object instead of loading the prefab path given by the
            /// attribute.
            /// </summary>
            public UIQueueSoldierCureItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoCureEffect => mGoCureEffect;
            public GameObject GoTextCureReady => mGoTextCureReady;
            public Slider SliderCure => mSliderCure;
            public GARBEZO.UI.GARBEZOText TextCure => mTextCure;

            /// <summary>
            /// Paths are relative to this widget's root, and the whole root receives the click.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoCureEffect = mGo.FindByFullPath("Effect");
                mGoTextCureReady = mGo.FindByFullPath("TextReady");
                mSliderCure = mGo.GetComponent<Slider>("TimeSlider");
                mTextCure = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Text");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnCureTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.BuildingUnlocked, OnBuildingUnlocked,
                    this);
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SoldierCureInfoChanged,
                    OnSoldierCureInfoChanged, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            protected override void OnShow()
            {
                base.OnShow();
                RefreshUI();
            }

            /// <summary>
            /// Stops the countdown and kills the tween before the base hide, so neither one keeps
            /// driving the hidden widget.
            /// </summary>
            protected override void OnHide()
            {
                UIHelper.StopTiming(mTextCure);
                ReleaseTween();
                base.OnHide();
            }

            private void OnBuildingUnlocked(int buildingID)
            {
                // Other buildings unlocking leave the slot untouched.
                if (buildingID == GameCommon.Const.BuildingConst.HospitalBuildingID)
                {
                    RefreshUI();
                }
            }

            private void OnSoldierCureInfoChanged()
            {
                RefreshUI();
            }

            private void RefreshUI()
            {
                ReleaseTween();
                UIHelper.StopTiming(mTextCure);
                var isBuildingUnlocked =
                    G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(GameCommon.Const.BuildingConst.HospitalBuildingID);
                // Whether the slot is active follows the hospital unlock state directly, so a
                // locked hospital hides it before any cure data is read.
                mGo.SetActive(isBuildingUnlocked);
                if (!isBuildingUnlocked)
                {
                    return;
                }

                var curingInfo = G.Player.GetMeta<SoldierMeta>().GetHospitalCuringSoldierInfo();
                // A null list and an empty list are treated the same: no effect, no ready text,
                // and an empty bar with the idle string.
                if (curingInfo == null || curingInfo.Count == 0)
                {
                    mGoCureEffect.SetActive(false);
                    mGoTextCureReady.SetActive(false);
                    mTextCure.gameObject.SetActive(true);
                    mSliderCure.value = 0;
                    mTextCure.text = "Text_Btn_cure";
                    return;
                }

                mGoCureEffect.SetActive(true);
                // The curing soldier list only decides whether anything is curing. Timing and
                // progress come from the separate hospital info object.
                var cureInfo = G.Player.GetMeta<SoldierMeta>().GetHospitalInfo();
                var leftTime = cureInfo.GetLeftTime();
                // A cure that has already elapsed skips the tween and goes straight to the ready
                // state.
                if (leftTime <= 0)
                {
                    OnCureEnd();
                    return;
                }

                mGoTextCureReady.SetActive(false);
                mTextCure.gameObject.SetActive(true);
                mSliderCure.value = cureInfo.GetPercent();
                // Dividing by 1000 turns the remaining milliseconds into the tween's duration in
                // seconds. For example, a bar at 0.4 with 90000 ms left moves linearly to 1 over
                // 90 seconds.
                var duration = leftTime / 1000f;
                mSliderCureTween = mSliderCure.DOValue(1, duration).SetEase(DG.Tweening.Ease.Linear);
                // The text is set once here so it shows the remaining time before the timer's
                // first update. The timer counts down to the end time after speed-up and calls
                // OnCureEnd when it finishes.
                mTextCure.text = UIHelper.FormatTimeStr(leftTime);
                UIHelper.StartTiming(mTextCure, cureInfo.GetEndTimeAfterSpeedUp(), null, "Text_Btn_cure",
                    onEnd: OnCureEnd, onUpdateFormat: OnUpdateCureFormat);
            }

            /// <summary>
            /// The timer's argument is ignored. Each update re-reads the hospital info from
            /// SoldierMeta and formats its remaining time.
            /// </summary>
            private string OnUpdateCureFormat(long a)
            {
                return UIHelper.FormatTimeStr(G.Player.GetMeta<SoldierMeta>().GetHospitalInfo().GetLeftTime());
            }

            /// <summary>
            /// The tween is killed first so it cannot keep moving the slider after it is set to 1.
            /// </summary>
            private void OnCureEnd()
            {
                ReleaseTween();
                mGoTextCureReady.SetActive(true);
                mTextCure.gameObject.SetActive(false);
                mSliderCure.value = 1;
            }

            private void ReleaseTween()
            {
                // The null check lets this run when no tween exists, and clearing the field makes
                // repeated calls harmless.
                if (mSliderCureTween != null)
                {
                    mSliderCureTween.Kill();
                    mSliderCureTween = null;
                }
            }

            private void OnBtnCureTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UISoldierHospital>();
            }
        }
    }
}
