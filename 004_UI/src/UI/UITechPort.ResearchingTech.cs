/*
 * Shows the research that is running in the tech window, with its template, a progress slider, a
 * countdown text and the action buttons. RefreshView reads the running entry from TechMeta and
 * switches off all four buttons. While time remains it starts the countdown and the slider tween
 * and offers Cancel with either Help or Speedup; otherwise it fills the slider and offers Finish.
 * Show(int) stores the ID before the base Show runs, and OnHide stops the timer and the tween. The
 * buttons forward to TechMeta, UnionMeta or the speed-up popup and show failed requests as error
 * tips.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using DG.Tweening;
using GameCommon.Const;
using Logic;
using Utils;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public partial class UITechPort
    {
        [UINodeDescribe(typeof(UITechPort),"Root/Animation/Researching")]
        class ResearchingTech: UIWidget
        {
            private GameObject mGoResearchTemplate;
            private Slider mSliderTime;
            private GARBEZOText mTextLeftTime;
            private GameObject mBtnFinish;
            private GameObject mBtnSpeedup;
            private GameObject mBtnHelp;
            private GameObject mBtnCancel;
        
            /// <summary>
            /// Tween that drives the slider to 1. It is kept so ReleaseTween can kill it before a
            /// new one starts or the widget hides.
            /// </summary>
            private Tweener mSliderTimeTween;
            private ResearchTemplate mResearchTemplate;
            /// <summary>
            /// The research shown here; set by Show(int) and read by every button handler.
            /// </summary>
            private int mResearchID;
            public ResearchingTech() { }
            public ResearchingTech(GameObject go)
            {
                this.GameObject = go;
            }
            
            public GameObject GoResearchTemplate =>mGoResearchTemplate;
            public Slider SliderTime =>mSliderTime;
            public GARBEZOText TextLeftTime =>mTextLeftTime;
            public GameObject BtnFinish =>mBtnFinish;
            public GameObject BtnSpeedup =>mBtnSpeedup;
            public GameObject BtnHelp =>mBtnHelp;
            public GameObject BtnCancel =>mBtnCancel;
            private void OnAutoLoad()
            {
                mGoResearchTemplate = this.mGo.FindByFullPath("ResearchTemplate");
                mSliderTime = this.mGo.GetComponent<Slider>("TimeSlider");
                mTextLeftTime = this.mGo.GetComponent<GARBEZOText>("TimeSlider/LeftTime");
                mBtnFinish = this.mGo.FindByFullPath("BtnFinish");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnFinish,OnBtnFinishTrigger);
                mBtnSpeedup = this.mGo.FindByFullPath("BtnSpeedup");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnSpeedup,OnBtnSpeedupTrigger);
                mBtnHelp = this.mGo.FindByFullPath("BtnHelp");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnHelp,OnBtnHelpTrigger);
                mBtnCancel = this.mGo.FindByFullPath("BtnCancel");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnCancel,OnBtnCancelTrigger);
            }
            protected override void OnLoad()
            {
                OnAutoLoad();

                mResearchTemplate = new ResearchTemplate(mGoResearchTemplate);
            }
            /// <summary>
            /// RefreshView runs before the template is shown, so the template already holds this
            /// research's data.
            /// </summary>
            protected override void OnShow()
            {
                RefreshView();
                mResearchTemplate.Show();
            }
            protected override void OnHide()
            {
                ReleaseTween();
                mResearchTemplate.Hide();
            }

            /// <summary>
            /// Stops the text countdown and kills the slider tween. Without this, each refresh
            /// would add another tween pushing the same slider.
            /// </summary>
            void ReleaseTween()
            {
                UIHelper.StopTiming(mTextLeftTime);

                if (mSliderTimeTween != null)
                {
                    mSliderTimeTween.Kill();
                    mSliderTimeTween = null;
                }
            }

            /// <summary>
            /// The ID is stored before Show so that OnShow's RefreshView reads the new research.
            /// </summary>
            public void Show(int researchID)
            {
                mResearchID = researchID;
                Show();
            }
            /// <summary>
            /// All buttons are switched off first, and then only those for the current state are
            /// turned back on. While time remains, Cancel is shown along with Help when UnionMeta
            /// allows asking for help on this research, or Speedup when it does not.
            /// </summary>
            public void RefreshView()
            {
                mBtnFinish.SetActive(false);
                mBtnHelp.SetActive(false);
                mBtnSpeedup.SetActive(false);
                mBtnCancel.SetActive(false);
                var metaTech = G.Player.GetMeta<TechMeta>();
                var researchInfo = metaTech.GetTechResearchingInfo(mResearchID);
                mResearchTemplate.Show(mResearchID, false, false);
                ReleaseTween();
                if (metaTech.GetLeftTime(researchInfo) > 0)
                {
                    mBtnCancel.SetActive(true);
                    if (G.Player.GetMeta<UnionMeta>().CheckCanSeekUnionHelp(UnionHelpType.Research,mResearchID))
                    {
                        mBtnHelp.SetActive(true);
                    }
                    else
                    {
                        mBtnSpeedup.SetActive(true);
                    }
                    HandleProgress(researchInfo.researchStartTime, researchInfo.researchEndTime, researchInfo.researchUpTime);
                }
                else
                {
                    // With no time left, only Finish is offered, and the slider is set full
                    // without a tween.
                    mBtnFinish.SetActive(true);
                    mSliderTime.value = 1;
                    mTextLeftTime.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
                }
            }

            /// <summary>
            /// Times are in milliseconds, because the remaining span is divided by 1000 to give the
            /// tween duration in seconds. The speed-up amount is taken off the end time. For
            /// example, start 0, end 100000, speed-up 20000 and now 30000 give leftTime 50000. The
            /// slider then starts at (30000+20000-0)/100000 = 0.5 and runs linearly to 1 over 50
            /// seconds.
            /// </summary>
            void HandleProgress(long startTime,long endTime,long speedupTime)
            {
                ReleaseTween();
                var serverTime = GameTime.Time;
                var leftTime = endTime - serverTime-speedupTime;
                var timeToEnd = endTime - speedupTime;
            
                // The countdown gets the effective end time, endTime minus speedupTime, and
                // RefreshView as its callback.
                UIHelper.StartTiming(mTextLeftTime,timeToEnd,null,string.Empty,true,RefreshView);
                if (leftTime > 0)
                {
                    mSliderTime.value = (float)(serverTime + speedupTime - startTime) / (float)(endTime - startTime);
                    var time = leftTime / 1000f;
                    mSliderTimeTween = mSliderTime.DOValue(1, time).SetEase(Ease.Linear);
                }
                else
                {
                    mSliderTime.value = 1;
                    mTextLeftTime.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
                }
            }
        
            private void OnBtnCancelTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowCancelResearchTechBoxTips(mResearchID);
            }
        
            /// <summary>
            /// Asks the union for help on the next level, which is the current level plus one.
            /// Nothing is sent at max level, and the end time is passed as 0 when there is no
            /// running entry.
            /// </summary>
            private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
            {
                var metaTech = G.Player.GetMeta<TechMeta>();
                if (metaTech.IsTechLevelMax(mResearchID))
                    return;
                var curLevel = metaTech.GetTechLevel(mResearchID)+1;
                var researchInfo = G.Player.GetMeta<TechMeta>().GetTechResearchingInfo(mResearchID);
                var err = G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(UnionHelpType.Research, mResearchID, curLevel, researchInfo?.researchEndTime??0);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                }
            }
            /// <summary>
            /// Opens the speed-up popup with the full research duration, end minus start rather
            /// than the time left, and the gem cost per minute from CConstCfg.
            /// </summary>
            private void OnBtnSpeedupTrigger(GameObject go, PointerEventData data)
            {
                var info = G.Player.GetMeta<TechMeta>().GetTechResearchingInfo(mResearchID);
                if (info == null)
                    return;
                WndMgr.Show<UISpeedupPopup>(new UISpeedupData()
                {
                    SpeedUpType = (int)SpeedUpType.Research,
                    TotalTime = info.researchEndTime-info.researchStartTime,
                    GemCostPerMinute = CConstCfg.Instance.ResearchDiamondPerMinute,
                    ExtraInfo = new SpeedUpExtraInfo{researchID = mResearchID}
                });
            }
            /// <summary>
            /// Asks TechMeta to finish the research and shows a tip for any code other than
            /// success.
            /// </summary>
            private void OnBtnFinishTrigger(GameObject go, PointerEventData data)
            {
                var err = G.Player.GetMeta<TechMeta>().FinishResearchTech(mResearchID);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                }
            }
        }
    }
}
