/*
 * Drives a research-progress button that runs in one of two modes set by IsUnionTech: personal
 * research, split into group types 1, 2 and 3, or union research. RegisterEvent reads IsUnionTech
 * to subscribe either the single union event or the personal events, and each handler just reruns
 * the matching refresh. A refresh hides the child widgets, then shows the name, the ready text, or
 * a progress slider that HandleProgress animates with a tween and a countdown whose finish calls
 * RefreshView again. A click either finishes completed research or opens the window for the mode
 * and group.
 */
namespace UI
{
    using alteria;
    using DG.Tweening;
    using GameCommon;
    using GameEvent;
    using Logic;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class TechResearchBtn : UIWidget
    {
        /// <summary>
        /// Groups 1 and 2 are gated on buildings 1425001 and 1427001, group 3 on the ExpdMeta
        /// season; union mode also shows only when this is 1.
        /// </summary>
        public int PersonalTechGroupType { get; set; } = 1;
        /// <summary>
        /// Must be set before RegisterEvent runs, because the choice of events is made there.
        /// </summary>
        public bool IsUnionTech { get; set; }
        /// <summary>
        /// Tween moving the slider to 1, kept so ReleaseTween can kill it before a new one starts
        /// or when events are unregistered.
        /// </summary>
        private Tweener mSliderTimeTween;
        
        // 子节点缓存
        private GameObject mGoEffect;
        private Slider mSliderProgress;
        private GARBEZOText mTextName;
        private GARBEZOText mTextReady;
        private GARBEZOText mTextSlider;

        public TechResearchBtn()
        {
        }

        public TechResearchBtn(GameObject go)
        {
            this.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, this.OnClick);
        }

        protected override void UnregisterEvent()
        {
            // Removes every subscription made with this as owner, whichever mode registered them,
            // then stops the slider tween.
            EventMgr.I.UnregisterEvent(this);
            this.ReleaseTween();
        }

        protected override void RegisterEvent()
        {
            // Union mode listens only to union research updates and skips every personal event.
            if (IsUnionTech)
            {
                EventMgr.I.RegisterEvent<UnionTechResearchingInfo>(TEventType.OnUpdateUnionTechResearching,
                    this.OnUpdateUnionTechResearching, this);

                return;
            }

            EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnStartResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnCancelResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnFinishResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateTechInfo, OnUpdateTechInfo, this);
            EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnGemSpeedUpResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
        }

        protected override void OnShow()
        {
            this.RefreshView();
        }

        private void OnUpdateUnionTechResearching(UnionTechResearchingInfo info)
        {
            this.RefreshUnionView();
        }

        private void OnStartResearchTech(int researchID)
        {
            this.RefreshPersonalView();
        }

        private void OnCancelResearchTech(int researchID)
        {
            this.RefreshPersonalView();
        }

        private void OnFinishResearchTech(int researchID)
        {
            this.RefreshPersonalView();
        }

        private void OnUpdateTechInfo(int researchID)
        {
            this.RefreshPersonalView();
        }

        private void OnGemSpeedUpResearchTech(int researchID)
        {
            this.RefreshPersonalView();
        }

        private void OnResearchSpeedUpTimeChanged(int researchID)
        {
            RefreshPersonalView();
        }

        private void OnBuildingUnlocked(int buildingID)
        {
            // Only the building that gates this button's group triggers a refresh, so group 3
            // ignores unlocks.
            if (buildingID == 1425001
                && PersonalTechGroupType == 1)
            {
                RefreshPersonalView();
                return;
            }

            if (buildingID == 1427001
                && PersonalTechGroupType == 2)
            {
                RefreshPersonalView();
            }
        }

        private void RefreshView()
        {
            if (this.IsUnionTech)
            {
                this.RefreshUnionView();
            }
            else
            {
                this.RefreshPersonalView();
            }
        }

        private void RefreshPersonalView()
        {
            // Sets the red point to None on each refresh; the personal view never sets another
            // type.
            RedPointComponentHelper.AddRedPoint(this.mGo, Red.RedPointType.None, redPointMode: Red.RedPointMode.Point);
            // The old tween and countdown stop first so new ones don't run alongside them.
            this.ReleaseTween();
            UIHelper.StopTiming(this.mTextSlider);
            if (PersonalTechGroupType == 3)
            {
                // A season ID of 0 hides the group 3 button and ends the refresh.
                if (G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID == 0)
                {
                    this.Hide();

                    return;
                }
            }
            else
            {
                // Group 1 checks building 1425001, and every other group reaching here checks
                // 1427001.
                var buildingID = PersonalTechGroupType == 1
                    ? 1425001
                    : 1427001;

                // The result is true when the building is unlocked. It sets the button's
                // visibility directly, and a locked building ends the refresh.
                var error = G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingID);
                mGo.SetActive(error);
                if (!error)
                {
                    return;
                }
            }

            // All four children are hidden so that exactly one of the later branches decides what
            // shows.
            mGoEffect.SetActive(false);
            mTextName.gameObject.SetActive(false);
            mTextReady.gameObject.SetActive(false);
            mSliderProgress.gameObject.SetActive(false);

            var techMeta = G.Player.GetMeta<TechMeta>();
            var researchingId = techMeta.GetResearchingIds(PersonalTechGroupType);
            // A positive ID means research is running in this group; 0 or less shows only the
            // name.
            if (researchingId > 0)
            {
                var info = techMeta.GetTechResearchingInfo(researchingId);

                mGoEffect.SetActive(true);
                this.mSliderProgress.gameObject.SetActive(true);
                mTextSlider.text = string.Empty;
                // Time left animates the slider. With none left, the ready text shows with a full
                // slider, and OnClickPersonal then finishes the research on click.
                if (techMeta.GetLeftTime(info) > 0)
                {
                    HandleProgress(info.researchStartTime, info.researchEndTime, info.researchUpTime);
                }
                else
                {
                    this.mTextReady.gameObject.SetActive(true);
                    this.mSliderProgress.value = 1;
                }
            }
            else
            {
                mTextName.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Speed-up time is taken off the end time. Example with start 0, end 100000, speed-up
        /// 20000 and now 30000: left is 50000 and finish is 80000. The slider starts at (30000 +
        /// 20000) / 100000 = 0.5 and tweens to 1 over 50 seconds.
        /// </summary>
        private void HandleProgress(long startTime, long endTime, long speedupTime)
        {
            this.ReleaseTween();
            var time = GameTime.Time;
            var left = endTime - time - speedupTime;
            var finishTime = endTime - speedupTime;
            // The countdown runs to finishTime and calls RefreshView when done, which redraws
            // whichever mode the button is in.
            UIHelper.StartTiming(this.mTextSlider, finishTime, null, string.Empty, true, RefreshView, UIHelper.FormatTimeStr, false, 1f, null, 1L);
            if (left > 0)
            {
                this.mSliderProgress.value = (float) (time + speedupTime - startTime) / (endTime - startTime);
                // Dividing by 1000 turns the millisecond gap into the seconds DOValue takes.
                var dur = left / 1000f;
                // A linear ease keeps the bar moving at the clock's pace.
                mSliderTimeTween = mSliderProgress.DOValue(1, dur).SetEase(Ease.Linear);
            }
            else
            {
                this.mSliderProgress.value = 1;
            }
        }

        /// <summary>
        /// Kill stops the tween where it is, and the field is cleared so a second call does
        /// nothing.
        /// </summary>
        private void ReleaseTween()
        {
            if (null != mSliderTimeTween)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }

        private void RefreshUnionView()
        {
            RedPointComponentHelper.AddRedPoint(this.mGo, Red.RedPointType.None, redPointMode: Red.RedPointMode.Point);
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            // Union research shows only when an ID is set and the group type is 1.
            var show = unionMeta.ResearchID > 0 && PersonalTechGroupType == 1;
            mGo.SetActive(show);
            if (!show)
            {
                return;
            }

            mGoEffect.SetActive(false);
            mTextName.gameObject.SetActive(false);
            mTextReady.gameObject.SetActive(false);
            this.mSliderProgress.gameObject.SetActive(false);

            // While union research runs, the red point switches to UnionFreeSpeedUp. Once time
            // runs out, the whole button is hidden instead of showing a ready state.
            if (unionMeta.GetResearchLeftTime() > 0)
            {
                RedPointComponentHelper.AddRedPoint(this.mGo, Red.RedPointType.UnionFreeSpeedUp,
                    redPointMode: Red.RedPointMode.Point);

                this.mSliderProgress.gameObject.SetActive(true);
                HandleProgress(unionMeta.ResearchStartTime, unionMeta.ResearchEndTime,
                    unionMeta.ResearchUpTime);
            }
            else
            {
                mGo.SetActive(false);
            }
        }

        private void OnClick(GameObject go, PointerEventData data)
        {
            if (IsUnionTech)
            {
                this.OnClickUnion();
            }
            else
            {
                this.OnClickPersonal();
            }
        }

        private void OnClickPersonal()
        {
            var techMeta = G.Player.GetMeta<TechMeta>();
            var researchingId = techMeta.GetResearchingIds(PersonalTechGroupType);
            // Left time is read even when no research runs; the ID check below keeps that case
            // from finishing anything.
            var leftTime = techMeta.GetLeftTime(researchingId);
            // This click claims finished research instead of opening a window.
            if (researchingId > 0 && leftTime <= 0)
            {
                techMeta.FinishResearchTech(researchingId);
                return;
            }

            // Group 2 opens UITechPort, group 3 opens UIKVKResearchMain, and 1 or any other value
            // opens UITech.
            switch (PersonalTechGroupType)
            {
                case 2:
                    WndMgr.Show<UITechPort>();
                    break;
                case 3:
                    WndMgr.Show<UIKVKResearchMain>();
                    break;
                default:
                    WndMgr.Show<UITech>();
                    break;
            }
        }

        private void OnClickUnion()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The union window opens on the research that is currently running.
            WndMgr.Show<UIAllianceTech>(new UIAllianceTechData {openResearchID = unionMeta.ResearchID});
        }

        private void OnAutoLoad()
        {
            // Paths are relative to the button's root, and TextSlider must sit under TimeSlider.
            mGoEffect = mGo.FindByFullPath("Effect");
            mSliderProgress = mGo.GetComponent<Slider>("TimeSlider");
            mTextName = mGo.GetComponent<GARBEZOText>("TextName");
            mTextReady = mGo.GetComponent<GARBEZOText>("TextReady");
            mTextSlider = mGo.GetComponent<GARBEZOText>("TimeSlider/TextSlider");
        }
    }
}
