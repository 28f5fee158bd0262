/*
 * Lists the player's battle reports for routes, one tab per route, newest first in a recycling
 * scroll list. With an activity id set, only the route given in Data gets a tab; otherwise every
 * route config id gets one, sorted ascending. Selecting a tab stores its route id, and
 * RefreshMailBriefs reloads that route's reports from the player's RouteMeta into mShowMailBriefs,
 * which ProvideData reads by row index. Each row shows both sides' power as text and bars, a win
 * or loss marker, and controls that open the mail detail or a battle replay. A mail-deletion event
 * reloads the list only when it touches a shown report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AssetType = GARBEZO.AssetType;
using EventTriggerType = GARBEZO.EventTriggerType;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(1626381379), UIDescribe(@"Assets/Res/UI/Prefab/Route/UIRouteReport.prefab", @"Window", UILabel.UI23)]
    public class UIRouteReport : UIBase<UIRouteReportData>
    {
        // Generated fields: auto-generated-codegen
        protected UnityEngine.GameObject mGoItem;
        protected UnityEngine.GameObject mGoBtn;
        protected TabGroupController mTabGroupControllerTabs;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
        protected UnityEngine.GameObject mBtnBtnClose;

        /// <summary>
        /// Route config id of the selected tab, used to fetch its reports.
        /// </summary>
        private int mSelectedRouteCfgId;
        /// <summary>
        /// Tab index i maps to entry i of this list, both for click handling and for tab labels.
        /// </summary>
        private List<int> mRouteCfgIds = new List<int>();
        /// <summary>
        /// Reports of the selected route, newest first. The scroll list's totalCount comes from its
        /// Count, and rows index into it.
        /// </summary>
        private List<MailBriefEx> mShowMailBriefs = new List<MailBriefEx>();
        private void OnAutoLoad()
        {
            // Generated code: auto-generated-codegen
            mGoItem = GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Item");
            mGoBtn = GameObject.FindByFullPath("Root/Tabs/Viewport/Tabs/Btn");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Tabs/Viewport/Tabs");
            mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Content/Loop Vertical Scroll Rect");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgBar/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mTabGroupControllerTabs.AddRefreshBarEvent<UIRouteReportTabSlotItem>(BindTabItemData);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            // Each visible row is filled by ProvideData with that row's index into
            // mShowMailBriefs.
            LoopScrollFactory.Create<UIRouteReportSlotItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoItem, ProvideData);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner so UnregisterEvent can drop it by passing only
            // this.
            EventMgr.I.RegisterEvent<List<long>>(TEventType.DelMailNtf, OnDelMailNtf, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            // Cleared because OnShown runs on each show; without this the ids would be added
            // again.
            mRouteCfgIds.Clear();
            var index = 0;
            if (Data.ActivityId>0)
            {
                // 有活动信息，就只显示一条路线信息，否则会有bug，因为挑战只记录到活动记录中，大家都可以看到迪安后的记录
                mRouteCfgIds.Add(Data.RouteCfgId);
            }
            else
            {
                // Sorting makes the tabs follow ascending route id, so ids 3, 1, 2 give tabs 1, 2,
                // 3. The index lookup below must come after the sort.
                mRouteCfgIds.AddRange(CRoute.Instance.Ids);
                mRouteCfgIds.Sort();
                index = mRouteCfgIds.IndexOf(Data.RouteCfgId);
                // A route id not in the list falls back to the first tab.
                if (index < 0)
                {
                    index = 0;
                }
            }

            // Tab count follows mRouteCfgIds, whose entries BindTabItemData reads by index.
            mTabGroupControllerTabs.RefreshChildCount(mRouteCfgIds.Count, false);
            mTabGroupControllerTabs.SwitchTab(index);
            // Loads the chosen tab's reports right away on show.
            OnClickTab(index);
        }

        void OnClickTab(int index)
        {
            if (index < 0 || index >= mRouteCfgIds.Count)
            {
                return;
            }

            mSelectedRouteCfgId = mRouteCfgIds[index];
            RefreshMailBriefs();
        }

        void RefreshMailBriefs()
        {
            // The list is passed by ref for GetRouteReports to fill. The sort and count below use
            // whatever it holds afterwards.
            G.Player.GetMeta<RouteMeta>().GetRouteReports(mSelectedRouteCfgId, ref mShowMailBriefs);
            // Compares b to a, so the larger CreateTime comes first: times 100, 300, 200 become
            // 300, 200, 100.
            mShowMailBriefs.Sort((a,b)=>b.CreateTime.CompareTo(a.CreateTime));
            mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mShowMailBriefs.Count;
            // totalCount is set before RefreshCells so the rows are rebuilt for the new length.
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
        }
        
        void OnDelMailNtf(List<long> deletedMailIds)
        {
            // Reloads only when at least one deleted id is among the shown reports. Deletions of
            // other mails leave the list as it is.
            if( mShowMailBriefs.Any(mailBriefEx => deletedMailIds.Contains(mailBriefEx.MailId)) )
            {
                // 有可能自动删除的，需要刷新一下
                RefreshMailBriefs();
            }
        }


        private void ProvideData(UIRouteReportSlotItem model, int index)
        {
            // Ignores rows that ask for an index outside the current report list.
            if (index < 0 || index >= mShowMailBriefs.Count)
            {
                return;
            }
            // The activity id is passed through to the row so its level title is formatted for
            // that activity.
            model.BindData(mShowMailBriefs[index], Data.ActivityId);

        }

        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // nodeName: btn_close
            // nodePath: Root/BgBar/btn_close
            // componentInfo: UnityEngine.UI.Button, Root/BgBar/btn_close
            // methodName: OnBtnBtnCloseTrigger
            // methodParam: CloseSelf
            CloseSelf();
        }


        private void BindTabItemData(int index, UIRouteReportTabSlotItem slot)
        {
            if (index >= mRouteCfgIds.Count || index <0)
            {
                return;
            }
            slot.BindData(mRouteCfgIds[index]);
        }
        /// <summary>
        /// One report row showing time, title and result, plus the power of the player on the left
        /// and the monster on the right, taken from the report's replay info.
        /// </summary>
        private class UIRouteReportSlotItem : UIWidget
        {
            private UnityEngine.GameObject mGoLeftUIPlayerAvatar;
            private UnityEngine.GameObject mGoRightUIPlayerAvatar;
            private UnityEngine.GameObject mGoVictory;
            private UnityEngine.GameObject mGoFail;
            private GARBEZOText mGARBEZOTextTime;
            private GARBEZOText mGARBEZOTextTitle;
            private UnityEngine.UI.Slider mLeftSliderSlider;
            private UnityEngine.UI.Slider mRightSliderSlider;
            private GARBEZOText mGARBEZOTextLeft;
            private GARBEZOText mGARBEZOTextRight;
            private UnityEngine.GameObject mBtnReportBtn;
            

            private UIPlayerAvatar mLeftPlayerAvatar;
            private UIPlayerAvatar mRightPlayerAvatar;
            /// <summary>
            /// Replay data of this row's report, handed to UIBattleReplay by the report button.
            /// </summary>
            private ReplayInfos mReplayInfos;
            private MailBriefEx mMail;
            /// <summary>
            /// Taken from the report's extra info. When false, clicking the row does nothing.
            /// </summary>
            private bool mShowMailDetail;
            public UIRouteReportSlotItem(){}
            public UIRouteReportSlotItem(GameObject go) { GameObject = go;}
            public UnityEngine.GameObject GoLeftUIPlayerAvatar {get{return mGoLeftUIPlayerAvatar;}}
            public UnityEngine.GameObject GoRightUIPlayerAvatar {get{return mGoRightUIPlayerAvatar;}}
            public UnityEngine.GameObject GoVictory {get{return mGoVictory;}}
            public UnityEngine.GameObject GoFail {get{return mGoFail;}}
            public GARBEZOText GARBEZOTextTime {get{return mGARBEZOTextTime;}}
            public GARBEZOText GARBEZOTextTitle {get{return mGARBEZOTextTitle;}}
            public UnityEngine.UI.Slider LeftSliderSlider {get{return mLeftSliderSlider;}}
            public UnityEngine.UI.Slider RightSliderSlider {get{return mRightSliderSlider;}}
            public GARBEZOText GARBEZOTextLeft {get{return mGARBEZOTextLeft;}}
            public GARBEZOText GARBEZOTextRight {get{return mGARBEZOTextRight;}}
            public UnityEngine.GameObject BtnReportBtn {get{return mBtnReportBtn;}}
            private void OnAutoLoad()
            {
                mGoLeftUIPlayerAvatar = GameObject.FindByFullPath("Left/UIPlayerAvatar");
                mGoRightUIPlayerAvatar = GameObject.FindByFullPath("Right/UIPlayerAvatar");
                mGoVictory = GameObject.FindByFullPath("Results/Victory");
                mGoFail = GameObject.FindByFullPath("Results/Fail");
                mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Time/Txt");
                mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Title/Txt");
                mLeftSliderSlider = GameObject.GetComponent<UnityEngine.UI.Slider>("Left/Slider");
                mRightSliderSlider = GameObject.GetComponent<UnityEngine.UI.Slider>("Right/Slider");
                mGARBEZOTextLeft = GameObject.GetComponent<GARBEZOText>("Left/Slider/Txt");
                mGARBEZOTextRight = GameObject.GetComponent<GARBEZOText>("Right/Slider/Txt");
                // The row's root object mGo is itself clickable for the mail detail, separately
                // from the report button.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger);
                mBtnReportBtn = GameObject.FindByFullPath("ReportBtn");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnReportBtn, OnBtnReportBtnTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The avatar widgets are created once on load and reused each time the row is
                // rebound to another report.
                mLeftPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoLeftUIPlayerAvatar);
                mRightPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoRightUIPlayerAvatar);
            }

            /// <summary>
            /// Rebinds the row to a report. Rows are recycled, so every shown field is set here.
            /// </summary>
            public void BindData(MailBriefEx brief, long activityId)
            {
                var extraInfo = brief.TitleExtraInfo.routeExtraInfo;
                mShowMailDetail = extraInfo.showMail;
                mMail = brief;
                mReplayInfos = extraInfo.replayInfo;
                
                mGARBEZOTextTime.text = UIHelper.FormatTimestamp((long)brief.CreateTime);
                mGARBEZOTextTitle.text = UIHelper.GetRouteLevelStr(extraInfo.level, true, activityId);

                mGoFail.SetActive(!extraInfo.isWin);
                mGoVictory.SetActive(extraInfo.isWin);

                // The replay button is shown only when the replay info says the battle can be
                // replayed.
                mBtnReportBtn.SetActive(mReplayInfos.CanReplay);
                // 左边是主角
                mLeftPlayerAvatar.Show(G.PlayerID);
                // fightInfos[0] is taken as the player's side and fightInfos[1] as the monster's,
                // so the replay info needs at least two entries.
                var playerFightInfo = extraInfo.replayInfo.fightInfos[0];
                var leftAttack = playerFightInfo.startPower;
                var leftCurAttack = playerFightInfo.curPower;

                mGARBEZOTextLeft.text = $"{UIHelper.ThreeDigitsCommaSeparated(leftCurAttack)}/{UIHelper.ThreeDigitsCommaSeparated(leftAttack)}";
                // Bar fill is current power over starting power: a start of 2000 with current 500
                // gives 0.25. A starting power of 0 shows a full bar instead of dividing by zero.
                var fLeftSlider =(leftAttack == 0 ? 1.0f :  ((float)leftCurAttack)/((float)leftAttack));
                mLeftSliderSlider.value = fLeftSlider;

                var monsterFightInfo = extraInfo.replayInfo.fightInfos[1];
                // The monster side's avatar comes from the monster unit config found by its
                // typeID, not from a player id.
                var leftData = CUnitConfigMonster.I(monsterFightInfo.typeID);
                mRightPlayerAvatar.Show(new UIPlayerAvatar.CustomData( leftData.DKHead));
                var rightAttack = monsterFightInfo.startPower;
                var rightCurAttack = monsterFightInfo.curPower;
                mGARBEZOTextRight.text = $"{UIHelper.ThreeDigitsCommaSeparated(rightCurAttack)}/{UIHelper.ThreeDigitsCommaSeparated(rightAttack)}";
                var fRightSlider =  rightAttack == 0 ? 1.0f :  ((float)rightCurAttack)/((float)rightAttack);
                mRightSliderSlider.value = fRightSlider;
            }

            void OnBtnItemTrigger(GameObject go, PointerEventData data)
            {
                // Opens the detail window with a one-mail list at index 0, so only this report can
                // be viewed there.
                if( mShowMailDetail)
                {
                    // b)显示，点击只显示该封邮件，不可以移动
                    WndMgr.Show<UILedgerDetail>(new UILedgerDetailData
                    {
                        MailBriefs = new List<MailBriefEx>{mMail}, 
                        Index = 0,
                        IsShowUtc = true});
                }
            }

            void OnBtnReportBtnTrigger(GameObject go, PointerEventData data)
            {
                // nodeName: btn_UIBtnBasic
                // nodePath: ReportBtn
                // componentInfo: UnityEngine.RectTransform, ReportBtn
                // methodName: OnBtnReportBtnTrigger
                // methodParam: ClickReportBtn

                if (mReplayInfos == null)
                {
                    // Nothing opens when the row has no replay info.
                    return;
                }
                    
                WndMgr.Show<UIBattleReplay>(new UIBattleReplayData
                {
                    replayInfos = mReplayInfos
                });
            }
        }
        
        private class UIRouteReportTabSlotItem : UIWidget
        {
            private GARBEZOText mGARBEZOTextSelected;
            private GARBEZOText mGARBEZOTextNoSelected;

            public UIRouteReportTabSlotItem(){}
            public UIRouteReportTabSlotItem(GameObject go) { GameObject = go;}
            public GARBEZOText GARBEZOTextSelected {get{return mGARBEZOTextSelected;}}
            public GARBEZOText GARBEZOTextNoSelected {get{return mGARBEZOTextNoSelected;}}
            private void OnAutoLoad()
            {
                mGARBEZOTextSelected = GameObject.GetComponent<GARBEZOText>("Selected/Txt");
                mGARBEZOTextNoSelected = GameObject.GetComponent<GARBEZOText>("NotSelected/Txt");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int cfgId)
            {
                var cfg = CRoute.I(cfgId);
                mGARBEZOTextSelected.text = cfg.Name;
                mGARBEZOTextNoSelected.text = cfg.Name;
            }
        }
    }
}
