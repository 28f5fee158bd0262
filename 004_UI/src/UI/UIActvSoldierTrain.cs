/*
 * Activity window for soldier training tasks. On each show it reads the activity and config ids
 * from its UIActivityData, then calls RefreshView. RefreshView redraws the gift, daily-gift and
 * property buttons, the title and timer, and a sorted task list. It also draws a soldier panel
 * whose soldier type comes from the task configs of type 3003 or 3004. That soldier type also
 * drives the portrait, the attack and defense texts and the building popup button. RefreshView
 * runs again on a sub-activity refresh for this activity and on any soldier equipment change.
 * Hiding the window hides the buttons and stops timing on the time text.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZOImage = GARBEZO.UI.GARBEZOImage;
using GARBEZOText = GARBEZO.UI.GARBEZOText;
using G = Logic.G;

namespace UI
{
    [GameCommon.Identifier(-181488055)]
    [UIDescribe(
        "Assets/Res/UI/Prefab/Activity/UIActvSoldierTrain.prefab",
        "Window",
        UILabel.Actv
    )]
    public class UIActvSoldierTrain : UIBase<UIActivityData>
    {
        #region 成员变量
        private long mActivityId;
        /// <summary>
        /// Maps soldier type 1 to 3 to localization keys. Inner key 1 selects the attack text and
        /// key 2 the defense text.
        /// </summary>
        private static Dictionary<int, Dictionary<int, string>> SoldierTypeTids = new Dictionary<int, Dictionary<int, string>>()
        {
            {1, new Dictionary<int, string>() { { 1, "Text_SoldierTrain_HunterAtk" }, { 2, "Text_SoldierTrain_HunterDef" } } },
            {2, new Dictionary<int, string>() { { 1, "Text_SoldierTrain_ArcherAtk" }, { 2, "Text_SoldierTrain_ArcherDef" } } },
            {3, new Dictionary<int, string>() { { 1, "Text_SoldierTrain_FighterAtk" }, { 2, "Text_SoldierTrain_FighterDef" } } },
        };
        /// <summary>
        /// Refilled on every RefreshView. After sorting, its order is the order the task list cells
        /// index into.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();


        private int mActivityCfgId;

        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;

        //兵种类型
        private int mSoldierType;

        protected GameObject mGoUIBtnGift;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvTaskTemplate;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mTFWTTimeTxt;
        protected GARBEZOText mGARBEZOTextTextAtk;
        protected GARBEZOText mGARBEZOTextTextDef;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectTaskList;
        protected GARBEZOImage mGARBEZOImageSoldierHeadBottom;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnUIBtnCommon;
        #endregion

        #region 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The sub-widgets and loop-scroll cells belong to WidgetContainer. Cells are filled on
            // demand through BindTaskUnitData.
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectTaskList, mGoActvTaskTemplate, BindTaskUnitData, this.WidgetContainer);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // The ids are re-read on every show, so reopening the window with other data redraws
            // it for that activity.
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();

            // Stops timing on the same text that SetActivityBaseInfo receives as the time field.
            UIHelper.StopTiming(mTFWTTimeTxt);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.SoldierEquipChanged, OnSoldierEquipChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// Refreshes on any equipment change, ignoring both arguments.
        /// </summary>
        private void OnSoldierEquipChanged(int a, int _){
            RefreshView();
        }
        #endregion

        private void RefreshView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, global::ArrowDir.Right);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mTFWTTimeTxt, mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime);

            // Cleared before refilling, so entries from a previous refresh do not remain.
            mSubActivityDatas.Clear();
            G.Player.GetMeta<Logic.ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            mSubActivityDatas.Sort(UIHelper.CompareSubActivityData);

            // Reset on every refresh. When several tasks match, the last one in sorted order
            // decides the type. Parameter1 is treated as a teach level id: its level info's Item1
            // goes to GetSoldierEquipInfo, whose Item2 becomes the type.
            mSoldierType = 0;
            foreach (var item in mSubActivityDatas)
            {
                var cfg = GameCommon.Cfg.CActvTask.I(item.SubActivityId);
                if (cfg.TaskType == 3003 || cfg.TaskType == 3004)
                {
                    int teachLvlId = cfg.Parameter1;
                    mSoldierType = GameCommon.Const.SoldierConst.GetSoldierEquipInfo(GameCommon.Const.SoldierConst.GetSoldierEquipLevelInfo(teachLvlId).Item1).Item2;
                }
            }

            // With no matching task the method returns here. That also skips updating the list's
            // totalCount and RefreshCells below.
            if (mSoldierType <= 0)
            {
                return;
            }
            // The portrait shows the soldier at the highest level the player can produce for this
            // type.
            var level = G.Player.GetMeta<Logic.SoldierMeta>().GetSoldierProduceMaxLevel(mSoldierType);
            var soldierId = GameCommon.Const.SoldierConst.GetSoldierID(mSoldierType, level);
            var cfgSoldier = GameCommon.Cfg.CSoldier.I(soldierId);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageSoldierHeadBottom, cfgSoldier.DKFullbody);

            // Each text is formatted from the key chosen by type and the player's current
            // equipment attack or defense value.
            mGARBEZOTextTextAtk.text = GARBEZO.Localization.LocalizationMgr.Format(SoldierTypeTids.GetValueOrDefault(mSoldierType).GetValueOrDefault(1), G.Player.GetMeta<Entity.Player.SoldierEquipMeta>().GetSoldierEquipAtk(mSoldierType));
            mGARBEZOTextTextDef.text = GARBEZO.Localization.LocalizationMgr.Format(SoldierTypeTids.GetValueOrDefault(mSoldierType).GetValueOrDefault(2), G.Player.GetMeta<Entity.Player.SoldierEquipMeta>().GetSoldierEquipDef(mSoldierType));

            // Setting the count and then calling RefreshCells rebinds the visible cells through
            // BindTaskUnitData.
            mLoopVerticalScrollRectTaskList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectTaskList.RefreshCells();
        }

        #region 事件回调
        /// <summary>
        /// 点击Ui活动通用规则文字内容
        /// </summary>
        private void OnBtnBtnInfoTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            // Cells outside the list's range are left unbound.
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }
            unit.BindData(mSubActivityDatas[index]);
        }

        private void OnBtnUIBtnCommonTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A soldier type with no building mapping yields ID 0, for example before any training
            // task has set the type. The popup still opens with that ID.
            int buildingId = GameCommon.Cfg.CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(mSoldierType);

            WndMgr.Show<UI.UIBuildingPopup>(new UIBuildingData { BuildingID = buildingId });
        }
        #endregion
        #region 自动生成代码

        public UIActvSoldierTrain() : base()
        {
        }

        private void OnAutoLoad()
        {
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoActvTaskTemplate = GameObject.FindByFullPath("Root/Animation/Page/TaskList/Viewport/ActvTaskTemplate");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTFWTTimeTxt = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTextAtk = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/SoldierInfo/TextAtk");
            mGARBEZOTextTextDef = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/SoldierInfo/TextDef");
            mLoopVerticalScrollRectTaskList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/TaskList");
            mGARBEZOImageSoldierHeadBottom = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Page/SoldierInfo/SoldierHeadBottom");
            // The out parameter returns the info button, which RefreshView passes to
            // SetActivityBaseInfo.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/SoldierInfo/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);

        }

        #endregion
    }
}
