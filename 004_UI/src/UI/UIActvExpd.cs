/*
 * Shows an activity page in three parts. The first is a timeline of scheduled stages placed along
 * a progress slider by their time offsets. The second is a grid of unions that have gained access.
 * The third is a donation and access area whose buttons depend on union membership and access
 * state. OnLoad binds nodes and creates widgets. OnShown copies ids from Data, adds red points,
 * refreshes all three parts and requests union access data; when that data updates, the event
 * re-runs only the access part. Child group controllers call BindMainScheduleBoxItem and
 * BindExpdUnionItem per child index, and the first reads mMainScheduleInfos, which
 * RefreshMainScheduleView fills and sorts before resizing the timeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using GameCommon.Cfg;
using Red;
using alteria;
namespace UI
{
    /// <summary>
    /// The window type, bound to its prefab and window layer by attributes; Data supplies the
    /// activity instance id and config id that every refresh and button handler uses.
    /// </summary>
    [Identifier(610705802)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpd/UIActvExpd.prefab", nameof(UILayer.Window), UILabel.CanvasHigh)]

    public class UIActvExpd : UIBase<UIActivityData>
    {
        /// <summary>
        /// One timeline entry, bound to the Item node under DateStage; it holds two label sets
        /// (plain and _up) and three state objects toggled by whether the entry's time has passed.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpd), "Root/Animation/Page/DateStage/Item")]
        class BoxItem : UIWidget
        {
            private GameObject mGoBgOff;
            private GameObject mGoBgOn;
            private GameObject mGoLock;
            private GameObject mGoTxtTitle;
            private GameObject mGoTxtDate;
            private GameObject mGoTxtTitleUp;
            private GameObject mGoTxtDateUp;

            private GARBEZOText mGARBEZOTextTxtTitle;
            private GARBEZOText mGARBEZOTextTxtDate;
            private GARBEZOText mGARBEZOTextTxtTitleUp;
            private GARBEZOText mGARBEZOTextTxtDateUp;
            /// <summary>
            /// OnAutoLoad must run here, before any BindData call, because BindData dereferences
            /// every field it fills.
            /// </summary>
            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            /// <summary>
            /// Both label sets always get the same text, so index parity only decides which set is
            /// visible: indices 0, 2, 4 show the _up pair, and 1, 3, 5 show the plain pair, so
            /// neighbouring entries alternate.
            /// </summary>
            public void BindData(MainScheduleInfo scheduleInfo, int index)
            {
                Boolean isValueZero = index % 2 == 0;
                mGoTxtDate.SetActive(!isValueZero);
                mGoTxtTitle.SetActive(!isValueZero);

                mGoTxtDateUp.SetActive(isValueZero);
                mGoTxtTitleUp.SetActive(isValueZero);

                String dateStr = UIHelper.FormatTimestamp(scheduleInfo.time,"/",0);
                mGARBEZOTextTxtTitle.text = scheduleInfo.name;
                mGARBEZOTextTxtDate.text = dateStr;
                mGARBEZOTextTxtTitleUp.text = scheduleInfo.name;
                mGARBEZOTextTxtDateUp.text = dateStr;

                // The comparison includes equality, so an entry whose time is exactly now already
                // counts as passed: BgOn shows, and BgOff and Lock hide.
                Boolean isPass = (scheduleInfo.time <= GameTime.Time);
                mGoBgOff.SetActive(!isPass);
                mGoBgOn.SetActive(isPass);
                mGoLock.SetActive(!isPass);
            }

            public BoxItem()
            {
            }

            /// <summary>
            /// Wraps an existing GameObject instead of waiting for the container to assign one.
            /// </summary>
            public BoxItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoBgOff {
				get{ return mGoBgOff; }
			}

			public GameObject GoBgOn {
				get{ return mGoBgOn; }
			}

			public GameObject GoLock {
				get{ return mGoLock; }
			}

			public GameObject GoTxtTitle {
				get{ return mGoTxtTitle; }
			}

			public GameObject GoTxtDate {
				get{ return mGoTxtDate; }
			}

			public GameObject GoTxtTitleUp {
				get{ return mGoTxtTitleUp; }
            }
            
            public GameObject GoTxtDateUp
            {
                get { return mGoTxtDateUp; }
            }

            public GARBEZOText GARBEZOTextTxtTitle
            {
                get { return mGARBEZOTextTxtTitle; }
            }
            public GARBEZOText GARBEZOTextTxtDate
            {
                get { return mGARBEZOTextTxtDate; }
            }
            public GARBEZOText GARBEZOTextTxtTitleUp
            {
                get { return mGARBEZOTextTxtTitleUp; }
            }
            public GARBEZOText GARBEZOTextTxtDateUp
            {
                get { return mGARBEZOTextTxtDateUp; }
            }
            /// <summary>
            /// Paths are relative to the item's own root, and each text component is looked up by
            /// the same name as its GameObject node.
            /// </summary>
            void OnAutoLoad()
            {
                mGoBgOff = mGo.FindByFullPath("BgOff");
                mGoBgOn = mGo.FindByFullPath("BgOn");
                mGoLock = mGo.FindByFullPath("Lock");
                mGoTxtTitle = mGo.FindByFullPath("txt_title");
                mGoTxtDate = mGo.FindByFullPath("txt_date");
                mGoTxtTitleUp = mGo.FindByFullPath("txt_title_up");
                mGoTxtDateUp = mGo.FindByFullPath("txt_date_up");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("txt_title");
                mGARBEZOTextTxtDate = mGo.GetComponent<GARBEZOText>("txt_date");
                mGARBEZOTextTxtTitleUp = mGo.GetComponent<GARBEZOText>("txt_title_up");
                mGARBEZOTextTxtDateUp = mGo.GetComponent<GARBEZOText>("txt_date_up");
            }
        }
    
        /// <summary>
        /// One cell of the union grid; a union id of 0 marks an empty slot that shows placeholder
        /// text instead of a symbol and name.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpd), "Root/Animation/Page/GuildList/MemberRoot/ActvExpdUnionItem")]
        class UIActvExpdUnionItem : UIWidget
        {
            private long mUnionID;
            private UIAllianceSymbolUnit mSymbolUnit;
            private GameObject mGoSymbolUnit;
            private GARBEZOText mTextUnionName;
            private GARBEZOText mTextUnionNone;
            /// <summary>
            /// The symbol widget is created over mGoSymbolUnit, so OnAutoLoad has to fill that
            /// field first; clicks on it open info for whatever mUnionID was stored last.
            /// </summary>
            protected override void OnLoad()
            {
                this.OnAutoLoad();
                mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(this.mGoSymbolUnit);
                mSymbolUnit.OnClick += OnBtnSymbolUnitTrigger;
            }

            /// <summary>
            /// The id is stored before any branching so the click handler always uses the latest
            /// value; a nonzero id fills the name text and symbol from cached union info, while 0
            /// hides both and shows the placeholder.
            /// </summary>
            public void Refresh(long unionID)
            {
                mUnionID = unionID;
                if (unionID == 0)
                {
                    mGoSymbolUnit.SetActive(false);
                    mTextUnionName.gameObject.SetActive(false);
                    mTextUnionNone.gameObject.SetActive(true);
                }
                else
                {
                    mGoSymbolUnit.SetActive(true);
                    mTextUnionName.gameObject.SetActive(true);
                    mTextUnionNone.gameObject.SetActive(false);
                    UIHelper.ShowUnionBasicCacheInfo(unionID, this.mTextUnionName, this.mSymbolUnit);
                }
            }

            /// <summary>
            /// The symbol is hidden when the id is 0, so this is normally reached with a real union
            /// id.
            /// </summary>
            private void OnBtnSymbolUnitTrigger()
            {
                UIHelper.ShowUnionInfo(mUnionID);
            }

            public UIActvExpdUnionItem()
            {
            }

            public UIActvExpdUnionItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoSymbolUnit {
				get{ return mGoSymbolUnit; }
			}

			public GARBEZOText TextUnionName {
				get{ return mTextUnionName; }
			}

			public GARBEZOText TextUnionNone {
				get{ return mTextUnionNone; }
			}

			/// <summary>
			/// Node lookups are relative to the cell's root and match the names used in the prefab.
			/// </summary>
			void OnAutoLoad()
            {
                mGoSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
                mTextUnionName = mGo.GetComponent<GARBEZOText>("UnionName");
                mTextUnionNone = mGo.GetComponent<GARBEZOText>("UnionNone");
            }
        }

        /// <summary>
        /// mActivityId is the runtime activity instance, and mActivityCfgId is its config row;
        /// mContentID comes from that row and is the key for both the season schedule list and the
        /// template config.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// These four widgets are created in OnLoad over the GameObjects found by OnAutoLoad.
        /// </summary>
        UIBtnGift mUIBtnGift;
        UIBtnProperty mUIBtnProperty;
        UIBtnGemUnlock mBtnDonate;
        UIBtnGemUnlock mBtnDonateAll;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoBtnDonate;
        protected GameObject mGoBuildProgress;
        protected GameObject mGoActvExpdUnionItem;
        protected GameObject mGoItem;
        protected GameObject mGoBtnDonate1;
        protected GameObject mGoNoAccessTips;
        protected GameObject mGoBtnDonateAll;
        protected GameObject mGoGetMp;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mTextBuildingProgess;
        protected Slider mSliderBuildingProgress;
        protected GARBEZOText mTextDonateTips;
        protected ChildGroupController mChildGroupControllerUnion;
        protected ChildGroupController mChildGroupControllerBoxGroup;
        protected Slider mSliderSlider;
        protected GARBEZOText mTextAccessTips;
        protected GARBEZOText mTextRewardMpCount;
        protected GARBEZOText mTextRewardConCount;
        protected GameObject mBtnInfo;
        protected GameObject mBtnGo;
        protected GameObject mBtnJoinGuild;
        protected GameObject mBtnBtnGuide;
        protected GameObject mBtnBtnGroup;
        protected GameObject mBtnBtnRank;
        protected GameObject mBtnBtnReward;
        protected GameObject mBtnBtnPortal;
        protected GameObject mBtnBtnShop;

        /// <summary>
        /// The order matters: OnAutoLoad fills the GameObject and controller fields that the
        /// AddSingle calls and the bind-callback registrations below depend on.
        /// </summary>
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            mUIBtnGift = this.WidgetContainer.AddSingle<UIBtnGift>(this.mGoUIBtnGift);
            mUIBtnProperty = this.WidgetContainer.AddSingle<UIBtnProperty>(this.mGoUIBtnProperty);
            mChildGroupControllerUnion.AddRefreshBarEvent<UIActvExpdUnionItem>(BindExpdUnionItem);
            mChildGroupControllerBoxGroup.AddRefreshBarEvent<BoxItem>(BindMainScheduleBoxItem);
            mBtnDonate = this.WidgetContainer.AddSingle<UIBtnGemUnlock>(this.mGoBtnDonate);
            mBtnDonateAll = this.WidgetContainer.AddSingle<UIBtnGemUnlock>(this.mGoBtnDonateAll);
        }

        /// <summary>
        /// The ids are copied from Data before RefreshView because every refresh reads them. The
        /// access-data request comes last, and its reply arrives through the event registered
        /// below, which refreshes the access section again.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = Data.ActivityId;
            this.mActivityCfgId = Data.CfgId;
            this.mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RedPointComponentHelper.AddRedPoint(mBtnBtnPortal, RedPointType.ExpdTp, RedPointMode.Point, true);
            RedPointComponentHelper.AddRedPoint(mBtnBtnGuide, RedPointType.ActivityGuideReward, mActivityId, RedPointMode.Point, true);
            RefreshView();

            UIHelper.CheckErrorCode(G.Player.GetMeta<ActivityMeta>().ReqGetKvkSeasonUnionAccessData(this.mActivityId));
        }

        /// <summary>
        /// Stops the timing tied to the activity time text while the window is not visible.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(this.mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, so the single UnregisterEvent(this) call below
            // removes it.
            EventMgr.I.RegisterEvent(TEventType.OnExpdUnionAccessDataInfoUpdated, OnExpdUnionAccessDataInfoUpdated, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Each section is refreshed independently; the access section is the only one that is also
        /// refreshed on its own, from the event.
        /// </summary>
        private void RefreshView()
        {
            RefreshTopView();
            RefreshUnionAccessInfo();
            RefreshMainScheduleView();
        }

        /// <summary>
        /// Kept as a field because the timeline controller's bind callback reads entries by index
        /// after this method has filled the list.
        /// </summary>
        List<MainScheduleInfo> mMainScheduleInfos = new();
        /// <summary>
        /// Rebuilds the timeline. Nothing changes if the activity data is missing.
        /// </summary>
        void RefreshMainScheduleView()
        {
            ActivityItem actvItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mActivityId);
            if (actvItem == null) return;

            long actvDur = actvItem.endTime - actvItem.startTime;
            // The slider shows the elapsed fraction of the activity: start 1000, end 1600 and now
            // 1300 give 300/600 = 0.5; values before the start or after the end fall outside 0 to
            // 1 and are clamped by Unity's Slider into its range.
            mSliderSlider.value = (GameTime.Time - actvItem.startTime) * 1.0f / actvDur;

            {
                // Init 
                mMainScheduleInfos.Clear();

                // Two fixed entries always mark the activity's start and end, so the timeline has
                // at least two items even when no schedule config exists.
                mMainScheduleInfos.Add(new() { name = "Text_Expd_Actv_Stage1", time = actvItem.startTime });
                mMainScheduleInfos.Add(new() { name = "Text_Expd_Actv_Stage2", time = actvItem.endTime });

                CListInt32InnerMessage scheduleIdList;
                // If the content id has no schedule list, only the two fixed entries remain;
                // config rows or activity rows that are missing are skipped without error.
                if (CActvKvkSeason.Instance.MainScheduleIds.TryGetValue(mContentID, out scheduleIdList))
                {
                    foreach (var scheduleId in scheduleIdList.Vals)
                    {
                        CActvKvkSeasonCfg scheduleCfg = CActvKvkSeason.I(scheduleId);
                        if (scheduleCfg != null)
                        {
                            CActvOnlineCfg actvItemCfg = CActvOnline.I(scheduleCfg.ActvID);
                            if (actvItemCfg != null)
                            {
                                // Each entry's time is the activity start plus the configured
                                // offset: start 1000 and StartTime 200 give 1200.
                                mMainScheduleInfos.Add(new() { name = actvItemCfg.ActvName, time = actvItem.startTime + scheduleCfg.StartTime, cfgId = scheduleId });
                            }
                        }
                    }
                }

                // Sorting by time makes index order match left-to-right order, which the parity
                // labels and the position update rely on; List.Sort is not stable, so entries with
                // equal times may swap.
                mMainScheduleInfos.Sort((MainScheduleInfo a, MainScheduleInfo b) => { return a.time.CompareTo(b.time); });
                // The child count is set to the list size first, so the loop below can fetch
                // exactly one child GameObject per entry.
                mChildGroupControllerBoxGroup.RefreshChildCount(mMainScheduleInfos.Count);

                List<long> offsetTimeList = new();
                List<GameObject> itemGOList = new();
                int index = 0;
                foreach (MainScheduleInfo info in mMainScheduleInfos)
                {
                    // Offsets are measured from the activity start, so the start entry is 0 and
                    // the end entry equals the full duration; UpdateChildrenPosX places each child
                    // by its offset against that total duration.
                    offsetTimeList.Add(info.time - actvItem.startTime);
                    itemGOList.Add(mChildGroupControllerBoxGroup.GetChildGameObject(index++));
                }

                UIHelper.UpdateChildrenPosX(mChildGroupControllerBoxGroup.transform, actvItem.endTime - actvItem.startTime, offsetTimeList, itemGOList);
            }
        }

        /// <summary>
        /// Fills the header: gift and property buttons, plus title, description, time, background,
        /// info button and shop button through the shared activity helper.
        /// </summary>
        void RefreshTopView()
        {
            mUIBtnGift.ShowGift(this.mActivityId);
            mUIBtnProperty.ShowProperty(this.mActivityId, ArrowDir.Left);
            UIHelper.SetActivityBaseInfo(this.mActivityId, this.mGARBEZOTextTxtTitle, this.mGARBEZOTextTxtDesc, this.mGARBEZOTextTime, this.mGARBEZOImageBG, this.mBtnInfo, goTime: this.mGoTime, shopBtn: this.mBtnBtnShop);
        }

        void OnExpdUnionAccessDataInfoUpdated()
        {
            RefreshUnionAccessInfo();
        }

        /// <summary>
        /// Every optional element is hidden first, and then exactly one branch turns on what
        /// applies. That keeps leftovers from an earlier call hidden when the state changes. The
        /// portal button shows only when the player's side has access.
        /// </summary>
        void RefreshUnionAccessInfo()
        {
            bool isHassAccess = G.Player.GetMeta<ActivityMeta>().CheckHasKvKSeasonAccess(this.mActivityId);
            this.mBtnBtnPortal.SetActive(isHassAccess);
            mGoBuildProgress.SetActive(false);
            mBtnGo.SetActive(false);
            mGoNoAccessTips.SetActive(false);
            mBtnJoinGuild.SetActive(false);
            mGoGetMp.SetActive(false);
            mBtnDonate.Hide();
            mBtnDonateAll.Hide();

            ExpdMeta expdMeta = G.Player.GetMeta<ExpdMeta>();
            // A null access list counts as zero unions.
            int unionNum = expdMeta.AccessedUnionUnions?.Count ?? 0;
            CKvkTemplateCfg ExpdTemplateCfg = CKvkTemplate.I(this.mContentID);

            this.mTextAccessTips.text = LocalizationMgr.Format("Text_Expd_Actv_GuildList_title", unionNum, ExpdTemplateCfg.MaxGuild);

            // The grid is at least MaxGuild cells, so free slots show as placeholders: 3 unions
            // with MaxGuild 8 give 8 cells, 5 of them empty; if more unions than MaxGuild have
            // access, every one still gets a cell.
            Int32 effGridNum = Math.Max(unionNum, ExpdTemplateCfg.MaxGuild);
            mChildGroupControllerUnion.RefreshChildCount(effGridNum);

            // Without a union, only the join button is shown, and no donation or progress UI
            // appears.
            if (G.Player.GetMeta<UnionMeta>().HaveUnion == false)
            {
                mBtnJoinGuild.SetActive(true);
            }
            else
            {
                // Having access, or finding every slot already taken, leads to the Go button; it
                // is grayed and the no-access tip appears only in the full-but-no-access case.
                if (isHassAccess ||
                    unionNum >= ExpdTemplateCfg.MaxGuild)
                {
                    mBtnGo.SetActive(true);
                    UIHelper.SetGray(mBtnGo, !isHassAccess);
                    this.mGoNoAccessTips.SetActive(!isHassAccess);
                }
                else
                {
                    // 获得奖励
                    long mpReward = 0;
                    long conReward = 0;
                    // Yields null when the invest item has no donate info, so the MP reward below
                    // falls back to 0.
                    var contributionItemParam = CItem.Instance.DonateItemInfos.GetValueOrDefault(ExpdTemplateCfg.InvestItem);
                    long itemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(ExpdTemplateCfg.InvestItem, ItemQualityType.White, true);
                    // The item count decides between one bulk donation and single-item donation.
                    if (itemNum >= CConstCfg.Instance.ActvExpdBtnShowCondition)
                    {
                        // The amount offered is the smaller of what is held and what is still
                        // needed: AccessRequest 500 with 320 influence needs 180, so holding 250
                        // donates 180. The lambda captures this value at the time of the refresh.
                        var needCount = ExpdTemplateCfg.AccessRequest - expdMeta.MyUnionInfluence;
                        var donateCount = Math.Min(itemNum, needCount);
                        mBtnDonateAll.Show(ExpdTemplateCfg.InvestItem, donateCount, callBack: () => { OnDonate((Int32)donateCount); });
                        // 获得奖励
                        mpReward = donateCount * (contributionItemParam?.GuildDonateMP ?? 0);
                        conReward = donateCount * CConstCfg.Instance.KVKInfluenceItemContribution;
                    }
                    else
                    {
                        // Below the threshold, the button always donates exactly one item, and the
                        // rewards shown are the per-item values.
                        mBtnDonate.Show(ExpdTemplateCfg.InvestItem, 1, callBack: () => { OnDonate(1); });
                        mpReward = contributionItemParam?.GuildDonateMP ?? 0;
                        conReward = CConstCfg.Instance.KVKInfluenceItemContribution;
                    }

                    // The reward row appears only when the MP reward is positive; a positive
                    // contribution alone does not show it.
                    if (mpReward > 0)
                    {
                        mGoGetMp.SetActive(true);
                        mTextRewardMpCount.text =  LocalizationMgr.Format("Text_Count", UIHelper.ThreeDigitsCommaSeparated(mpReward));
                        mTextRewardConCount.text = LocalizationMgr.Format("Text_Count", UIHelper.ThreeDigitsCommaSeparated(conReward));
                    }
                    else
                    {
                        mGoGetMp.SetActive(false);
                    }
                    
                    // 联盟捐资进度
                    mGoBuildProgress.SetActive(true);
                    // Text and slider show the same ratio: 320 influence against a 500 request
                    // reads "320/500", and the slider is 0.64.
                    mTextBuildingProgess.text = $"{UIHelper.ThreeDigitsCommaSeparated(expdMeta.MyUnionInfluence)}/{ExpdTemplateCfg.AccessRequest}";
                    mSliderBuildingProgress.value = ((expdMeta.MyUnionInfluence * 1.0f) / ExpdTemplateCfg.AccessRequest);
                }
            }
        }


        /// <summary>
        /// The donate request returns an error code right away; on success, a fly effect plays from
        /// the single-donate button's position, and on failure the error is shown as tips.
        /// </summary>
        void OnDonate(Int32 count)
        {
            ErrorCode errCode = G.Player.GetMeta<ActivityMeta>().ReqDonateUnionAccessInfluence(mActivityId, count);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
            else
            {
                UIHelper.FlyUnionSliver(1, mGoBtnDonate.transform.position);
            }
        }

        /// <summary>
        /// Indices past the end of the access list, or a null list, give id 0, so those cells
        /// render as empty placeholders.
        /// </summary>
        void BindExpdUnionItem(int index, UIActvExpdUnionItem item)
        {
            var expdUnionAccessDatas = G.Player.GetMeta<ExpdMeta>().AccessedUnionUnions;
            Int64 unionId = expdUnionAccessDatas?.ElementAtOrDefault(index)?.unionID ?? 0;
            item.Refresh(unionId);
        }

        /// <summary>
        /// Guards against the controller asking for an index outside the current schedule list.
        /// </summary>
        void BindMainScheduleBoxItem(int index, BoxItem item)
        {
            if (index < 0 || index >= mMainScheduleInfos.Count) return;
            item.BindData(mMainScheduleInfos[index], index);
        }

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(this.mActivityCfgId);
        }

        void OnBtnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityShop(this.mActivityCfgId);
        }

        /// <summary>
        /// An existing portal unit takes priority and the view jumps to it. Otherwise creation is
        /// checked first: a cooldown error offers a paid reset, and any other error is reported.
        /// Only a successful check hides the main activity panel and starts placement at the city
        /// position.
        /// </summary>
        void OnBtnBtnPortalTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            if (unionMeta.ExpdTpUnitID > 0)
            {
                UIHelper.GoToWorldByUnitID(unionMeta.ExpdTpUnitID, null, true);
                return;
            }

            ErrorCode errCode = G.Player.GetMeta<ActivityMeta>().CheckCanCreateExpdTp(this.mActivityId, false, false, false);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                if (errCode == ErrCode.ErrCodeExpdTpInCD)
                {
                    // Remaining cooldown is the configured cooldown minus the time since removal:
                    // a cooldown of 3600 with removal 1000 seconds ago leaves 2600.
                    long leftTime = CConstCfg.Instance.ExpdPortalRebuildCD - (GameTime.Time - unionMeta.ExpdTpRemoveTime);
                    string content = LocalizationMgr.Format("Text_Expd_portal_Rebuild_Popup_Tips", UIHelper.FormatTimeStr(leftTime), UIHelper.ThreeDigitsCommaSeparated(CConstCfg.Instance.ExpdPortalRebuildCDCost));
                    UIHelper.ShowMsgBoxOptions((string)null, content, () =>
                    {
                        ErrorCode resetErrCode = G.Player.GetMeta<ActivityMeta>().ReqResetCreateExpdTpCd(this.mActivityId);
                        // The ErrorCode is cast to bool, and a false result pops the error tips.
                        if (!(bool)resetErrCode)
                        {
                            UIHelper.PopErrCodeTips(resetErrCode);
                        }
                    });
                    return;
                }
                UIHelper.CheckErrorCode(errCode);
                return;
            }

            Coord cityPos = G.Player.GetMeta<SceneMeta>().CityPos;
            int buildingCfgId = 9001;
            WndMgr.Hide<UIActvMainPanel>(false);
            // The create request is sent only if placement succeeds, using the position the player
            // chose; a failed placement shows a tip instead.
            UIHelper.StartCreateBuilding(cityPos.Pos3, 22, buildingCfgId, (bool isSuccess, Vector3 pos) =>
            {
                if (isSuccess)
                {
                    G.Player.GetMeta<ActivityMeta>().ReqCreateExpdTp(this.mActivityId, pos);
                    return;
                }
                UIHelper.PopTips("Text_Unable_Building");
            });
        }

        /// <summary>
        /// Entering the map needs a union; without one, the not-joined error is shown and nothing
        /// else happens.
        /// </summary>
        void OnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            if (unionMeta.HaveUnion == false)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }
            UIHelper.GoToExpdMapByUnitID(mActivityId, unionMeta.UnionID, null, true, 2);
        }

        void OnBtnBtnGuideTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityGuide(this.mActivityCfgId,mActivityId);
        }

        void OnBtnBtnGroupTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvExpdGroup>(new UIActivityData() { ActivityId = this.mActivityId, CfgId = this.mActivityCfgId });
        }

        void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowExpdRank(true, true);
        }

        /// <summary>
        /// Nothing opens if the activity data is missing; the rank type for the reward window comes
        /// from the activity's config row.
        /// </summary>
        void OnBtnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            ActivityItem aItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mActivityId);
            if (aItem == null) return;

            WndMgr.Show<UIRankRewardVarious>(new UIRankRewardVariousData() { RankType = GameCommon.Cfg.CActvOnline.I(this.mActivityCfgId).RankID });
        }

        void OnBtnJoinGuildTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceList>();
        }

        /// <summary>
        /// Besides finding nodes, each AddListener call returns its button's GameObject through
        /// out, and those fields are later used for visibility toggling, graying and red points.
        /// </summary>
        void OnAutoLoad()
        {
            mGoTime = mGo.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = mGo.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = mGo.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoBtnDonate = mGo.FindByFullPath("Root/Animation/Page/Btn/BtnDonate");
            mGoBuildProgress = mGo.FindByFullPath("Root/Animation/Page/BuildProgress");
            mGoActvExpdUnionItem = mGo.FindByFullPath("Root/Animation/Page/GuildList/MemberRoot/ActvExpdUnionItem");
            mGoItem = mGo.FindByFullPath("Root/Animation/Page/DateStage/Item");
            mGoBtnDonate1 = mGo.FindByFullPath("Root/Animation/Page/Btn/BtnDonate");
            mGoNoAccessTips = mGo.FindByFullPath("Root/Animation/Page/Btn/BtnGo/NoAccessTips");
            mGoBtnDonateAll = mGo.FindByFullPath("Root/Animation/Page/Btn/BtnDonateAll");
            mGoGetMp = mGo.FindByFullPath("Root/Animation/Page/GetMp");
            mGARBEZOImageBG = mGo.GetComponent<GARBEZOImage>("Root/BG");
            mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtDesc = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextBuildingProgess = mGo.GetComponent<GARBEZOText>("Root/Animation/Page/BuildProgress/txt/TxtBuildingProgess");
            mSliderBuildingProgress = mGo.GetComponent<Slider>("Root/Animation/Page/BuildProgress/SliderBuildingProgress");
            mTextDonateTips = mGo.GetComponent<GARBEZOText>("Root/Animation/Page/BuildProgress/DonateTips");
            mChildGroupControllerUnion = mGo.GetComponent<ChildGroupController>("Root/Animation/Page/GuildList/MemberRoot");
            mChildGroupControllerBoxGroup = mGo.GetComponent<ChildGroupController>("Root/Animation/Page/DateStage/BoxGroup");
            mSliderSlider = mGo.GetComponent<Slider>("Root/Animation/Page/DateStage/Slider");
            mTextAccessTips = mGo.GetComponent<GARBEZOText>("Root/Animation/Page/GuildList/bg/AccessTips");
            mTextRewardMpCount = mGo.GetComponent<GARBEZOText>("Root/Animation/Page/GetMp/Mp/txt_RewardCount");
            mTextRewardConCount = mGo.GetComponent<GARBEZOText>("Root/Animation/Page/GetMp/Contribution/txt_RewardCount");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Top/Info", this.OnBtnInfoTrigger,out mBtnInfo );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/Btn/BtnGo", this.OnBtnGoTrigger,out mBtnGo );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/Btn/BtnJoinGuild", this.OnBtnJoinGuildTrigger,out mBtnJoinGuild );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/BottomList/BtnGuide", this.OnBtnBtnGuideTrigger,out mBtnBtnGuide );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/BottomList/BtnGroup", this.OnBtnBtnGroupTrigger,out mBtnBtnGroup );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/BottomList/BtnRank", this.OnBtnBtnRankTrigger,out mBtnBtnRank );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/BottomList/BtnReward", this.OnBtnBtnRewardTrigger,out mBtnBtnReward );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/BottomList/BtnPortal", this.OnBtnBtnPortalTrigger,out mBtnBtnPortal );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Page/BottomList/BtnShop", this.OnBtnBtnShopTrigger,out mBtnBtnShop );
        }
    }
}
