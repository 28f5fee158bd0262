/*
 * Rank reward window with two levels of tabs. Big tabs list rank types, and sub tabs switch
 * between daily, weekly and season reward lists. On show it collects the big tabs, first the glory
 * ranks that have any reward path, then the KVK season and personal ranks when the expedition
 * activity exists. It then selects the tab matching Data.RankType. A big tab click records the
 * index and calls Refresh, which builds the sub tabs from the rank config. Refresh either shows
 * the season list directly or lets the sub tab decide, then asks for the player's own rank. The
 * sub tab type selects both the reward ID source for the scroll view and the countdown target, and
 * the countdown restarts itself and on day or week updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Framework;
using Logic;
using alteria;
using RankType = GameCommon.Const.RankType;

namespace UI;

[UIDescribe("Assets/Res/UI/Prefab/Alliance/UIRankRewardVarious.prefab", "Window", UILabel.None)]
[Identifier(540876036)]
public class UIRankRewardVarious : UIBase<UIRankRewardVariousData>
{
    /// <summary>
    /// Rebuilt on each show. Its index is the big tab index, so it must not change between
    /// RefreshChildCount and later clicks.
    /// </summary>
    private List<BigTabInfo> BigTabInfos = new List<BigTabInfo>();

    /// <summary>
    /// Holds SUB_TAB_* values in display order. Sub tab index i maps to SubTabs[i].
    /// </summary>
    private List<Int32> SubTabs = new List<Int32>(3);//0：每日点券；1：每周普通奖品；2：赛季排名

    /// <summary>
    /// Stays -1 until the first big tab click. TryGetCurRankInfo treats any out-of-range value as
    /// "no current rank".
    /// </summary>
    int mBigTabClickIndex = -1;//由于大Tab有每周均匀发放奖励，需要区分前往时及时刷新的情况下的tab标识符，防止点击事件错乱
    /// <summary>
    /// One of the SUB_TAB_* values. ShowRankRewards, ShowRefreshTime and ProviderData all branch on
    /// it.
    /// </summary>
    int mSubTabType;
    /// <summary>
    /// Season rows hold rank slot IDs, and periodic rows hold reward IDs. After ShowRankRewards
    /// this is never null.
    /// </summary>
    IReadOnlyList<int> mRankItemDatas;//按列表排列的奖励项ID

    const int SUB_TAB_DAILY = 0;//每日点券
    const int SUB_TAB_WEEKLY = 1;//每周普通奖品
    const int SUB_TAB_FINAL = 2;//赛季排名

    protected GameObject mGoTabItem;
    protected GameObject mGoUIRankAwardTemplate;
    protected GameObject mGoTxtMyRank;
    protected GameObject mGoTabs;
    protected GameObject mGoSubTab;
    protected GARBEZOText mGARBEZOTextTime;
    protected LoopVerticalScrollRect mLoopVerticalScrollRectRankList;
    protected GARBEZOText mGARBEZOTextTxtMyRank;
    protected TabGroupController mTabGroupControllerBig;
    protected TabGroupController mTabGroupControllerSub;
    protected GameObject mBtnBtnInfo;
    protected GameObject mBtnBtnClose;

    /// <summary>
    /// Registers the handlers that fill and react to both tab groups, and binds each scroll row to
    /// ProviderData.
    /// </summary>
    protected override void OnLoad()
    {
        OnAutoLoad();
        mTabGroupControllerBig.AddRefreshBarEvent<TabItem>(RefreshBigTab);
        mTabGroupControllerBig.AddAnyButtonClickEvent(OnClickBigTab);
        mTabGroupControllerSub.AddRefreshBarEvent<TabItem>(RefreshSubTab);
        mTabGroupControllerSub.AddAnyButtonClickEvent(OnClickSubTab);

        //实装滚动条
        LoopScrollFactory.Create<UIRankAwardTemplate>(mLoopVerticalScrollRectRankList, mGoUIRankAwardTemplate, ProviderData);
    }


    /// <summary>
    /// Stops any countdown left from the previous show and hides the own-rank text until a rank is
    /// known. If Data.RankType matches the third collected entry, tab 2 is selected; with no match,
    /// tab 0 is selected.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();
        UIHelper.StopTiming(mGARBEZOTextTime);
        mGARBEZOTextTxtMyRank.gameObject.SetActive(false);//先暂时隐藏，收到协议后再显示
        CollectRandInfos();
        //预处理进入时应该对哪个标签选中
        var tabIndex = 0;
        var tabCount = BigTabInfos.Count;
        for (var i = 0; i < tabCount; ++i)
        {
            if (BigTabInfos[i].rankType == Data.RankType)
            {
                tabIndex = i;
                break;
            }
        }
        mTabGroupControllerBig.RefreshChildCount(tabCount);
        mTabGroupControllerBig.SwitchTab(tabIndex, true);
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        UIHelper.StopTiming(mGARBEZOTextTime);
    }

    /// <summary>
    /// Day and week updates move the next-reset timestamps, so the countdown is restarted. Own-rank
    /// replies arrive through OnGetSelfRankSlot.
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        EventMgr.I.RegisterEvent(TEventType.DayUpdate, ShowRefreshTime, this);
        EventMgr.I.RegisterEvent(TEventType.WeekUpdate, ShowRefreshTime, this);
        EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        EventMgr.I.UnregisterEvent(this);
    }

    /// <summary>
    /// The label comes from the rank config's RankRewardTab. A missing config leaves the cell's
    /// text unchanged.
    /// </summary>
    private void RefreshBigTab(int index, TabItem item)
    {
        if (index < 0 || index >= BigTabInfos.Count) return;
        var typeCfg = CRankCfg.I(BigTabInfos[index].rankType);
        if (typeCfg != null)
        {
            item.SetName(typeCfg.RankRewardTab);
        }
    }

    /// <summary>
    /// The index is stored before Refresh, so handlers called during Refresh can resolve the
    /// current rank.
    /// </summary>
    private void OnClickBigTab(int index)
    {
        if (index < 0 || index >= BigTabInfos.Count) return;
        mBigTabClickIndex = index;
        var bigTabInfo = BigTabInfos[index];
        Refresh(ref bigTabInfo);
    }

    /// <summary>
    /// Passes localization keys to the cell. A value outside the three constants leaves the label
    /// unchanged.
    /// </summary>
    private void RefreshSubTab(int index, TabItem item)
    {
        if (index < 0 || index >= SubTabs.Count) return;
        var value = SubTabs[index];
        switch (value)
        {
            case SUB_TAB_FINAL:
                item.SetName("Text_KVK_Rank_Reward_Season");
                break;
            case SUB_TAB_DAILY:
                item.SetName("Text_KVK_Rank_Reward_Daily");
                break;
            case SUB_TAB_WEEKLY:
                item.SetName("Text_KVK_Rank_Reward_Week");
                break;
        }
    }

    /// <summary>
    /// Switching the sub tab reloads the list for the current big tab and moves the countdown to
    /// that period.
    /// </summary>
    private void OnClickSubTab(int index)
    {
        if (index < 0 || index >= SubTabs.Count) return;
        mSubTabType = SubTabs[index];
        //根据子标签切换时，需要刷新当前的排行类型奖励列表
        if (TryGetCurRankInfo(out var rankInfo)) ShowRankRewards(rankInfo.rankType);
        ShowRefreshTime();
    }

    /// <summary>
    /// Opens the rule tips only when the current rank config has a positive RuleTip ID.
    /// </summary>
    private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
    {
        if (!TryGetCurRankInfo(out var rankInfo)) return;
        var cfgID = CRankCfg.I(rankInfo.rankType)?.RuleTip ?? 0;
        if (cfgID > 0) UIHelper.ShowRuleTips(cfgID);
    }

    /// <summary>
    /// Glory entries get only a rank type, so their rankID and endTime stay 0. KVK entries carry
    /// the expedition activity ID and the activity end time.
    /// </summary>
    private void CollectRandInfos()
    {
        //收集所有此时应该展示的子排行，未开启则不展示
        BigTabInfos.Clear();
        var actvMeta = G.Player.GetMeta<ActivityMeta>();
        //光荣探险的排行信息从基础排行遍历
        var gloryRankList = RankType.GetGloryRankList(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
        foreach (var rankType in gloryRankList)
        {
            CRankCfgCfg rankCfg = CRankCfg.I(rankType);
            if (rankCfg == null) continue;
            // A rank with no mail reward and zero daily and weekly groups has nothing to claim, so
            // it gets no tab.
            if (!rankCfg.NeedSendMailReward //这三个字段都为空时说明无领奖需求
                && rankCfg.DailyRewardGroup == 0
                && rankCfg.WeekRewardGroup == 0) continue;//无领奖需求，跳过
            var rankInfo = new BigTabInfo { rankType = rankType };
            BigTabInfos.Add(rankInfo);
        }

        //KVK赛季标签需要检查是否开启
        var expdMeta = G.Player.GetMeta<ExpdMeta>();
        var expdActv = actvMeta.GetActivityData(expdMeta.ExpdActivityID);
        // These returns drop only the KVK tabs. Glory tabs collected above remain.
        if (expdActv == null) return;
        var actvCfg = CActvOnline.I(expdActv.cfgID);
        if (actvCfg == null) return;//活动没有附带数据，不用展示
        //KVK赛季
        var endTs = expdActv.endTime;//排行结束时间算KVK活动结束时间上
        var kvkTemplate = CKvkTemplate.I(actvCfg.ContentID);
        var seasonRank = kvkTemplate?.SeasonRank;
        if (seasonRank != null && seasonRank.Count > 0)
        {
            foreach (var rankType in seasonRank)
            {
                var rankInfo = new BigTabInfo { rankType = rankType, rankID = expdMeta.ExpdActivityID, endTime = endTs };
                BigTabInfos.Add(rankInfo);
            }
        }
        //KVK赛季个人
        {
            // The personal entry is added whenever the activity config exists, even when the
            // template lists no season ranks.
            var rankInfo = new BigTabInfo { rankType = actvCfg.RankID, rankID = expdMeta.ExpdActivityID, endTime = endTs };
            BigTabInfos.Add(rankInfo);
        }
    }

    /// <summary>
    /// Returns a copy of the current big tab entry, or a zeroed one with false when no valid tab is
    /// selected.
    /// </summary>
    private bool TryGetCurRankInfo(out BigTabInfo info)
    {
        if (mBigTabClickIndex < 0 || mBigTabClickIndex >= BigTabInfos.Count)
        {
            info = default;
            return false;
        }
        info = BigTabInfos[mBigTabClickIndex];
        return true;
    }

    /// <summary>
    /// Sub tab rules: daily if DailyRewardGroup &gt; 0, weekly if WeekRewardGroup &gt; 0, and
    /// season only when at least one of those exists and NeedSendMailReward is set. For example,
    /// daily = 3, weekly = 0, mail = true gives [DAILY, FINAL]. With no periodic group the sub tab
    /// bar is hidden and the season list shows directly. Refresh always ends with the own-rank
    /// request.
    /// </summary>
    private void Refresh(ref BigTabInfo info)
    {
        var cfgID = CRankCfg.I(info.rankType)?.RuleTip ?? 0;
        mBtnBtnInfo.SetActive(cfgID > 0);
        //确定有哪些标签，没有标签的情况则直接显示列表
        SubTabs.Clear();
        CRankCfgCfg rankCfg = CRankCfg.I(info.rankType);
        if (rankCfg.DailyRewardGroup > 0)//每日点券领取
        {
            SubTabs.Add(SUB_TAB_DAILY);
        }

        if (rankCfg.WeekRewardGroup > 0)//周普通奖励领取
        {
            SubTabs.Add(SUB_TAB_WEEKLY);
        }
        if (SubTabs.Count > 0)
        {
            if (rankCfg.NeedSendMailReward)//赛季展示，但没有对应的领取途径，即只有一次性邮件领取
            {
                SubTabs.Add(SUB_TAB_FINAL);
            }
            mGoSubTab.SetActive(true);
            mTabGroupControllerSub.RefreshChildCount(SubTabs.Count);
            mTabGroupControllerSub.SwitchTab(0, true);
        }
        else//对于没有周期性领取奖励的标签，直接展示赛季排名
        {
            mGoSubTab.SetActive(false);
            mSubTabType = SUB_TAB_FINAL;
            ShowRankRewards(info.rankType);
            ShowRefreshTime();
        }
        //获取我的排行信息
        ReqGetSelfRankSlot(info.rankType, info.rankID);
    }

    /// <summary>
    /// Picks reward IDs by sub tab. The season list is keyed by rank type, while daily and weekly
    /// are keyed by the config's reward group. A missing config or group gives an empty list.
    /// </summary>
    private void ShowRankRewards(Int32 rankType)
    {
        IReadOnlyList<Int32> newRankItemDatas = null;
        switch (mSubTabType)
        {
            case SUB_TAB_FINAL://赛季
                {
                    newRankItemDatas = CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(rankType)?.Vals;
                    break;
                }
            case SUB_TAB_DAILY://每日
                {
                    var groupId = CRankCfg.I(rankType)?.DailyRewardGroup ?? 0;
                    newRankItemDatas = CSpecialRewardSettlement.Instance.GroupRewardIds.GetValueOrDefault(groupId)?.Vals;
                    break;
                }
            case SUB_TAB_WEEKLY://每周
                {
                    var groupId = CRankCfg.I(rankType)?.WeekRewardGroup ?? 0;
                    newRankItemDatas = CSpecialRewardSettlement.Instance.GroupRewardIds.GetValueOrDefault(groupId)?.Vals;
                    break;
                }
        }
        // Falls back to an empty array, so totalCount becomes 0 and ProviderData's index guard
        // never runs against null.
        mRankItemDatas = newRankItemDatas ?? Array.Empty<Int32>();
        mLoopVerticalScrollRectRankList.totalCount = mRankItemDatas.Count;
        mLoopVerticalScrollRectRankList.RefreshCells(true);
    }

    /// <summary>
    /// The running timer is always stopped first, so only one countdown drives the text. The season
    /// case uses the current tab's endTime. When there is no current tab, or for glory entries,
    /// that value is 0 and the text is cleared.
    /// </summary>
    private void ShowRefreshTime()
    {
        UIHelper.StopTiming(mGARBEZOTextTime);
        long timeAt;
        switch (mSubTabType)
        {
            case SUB_TAB_DAILY://每日
                timeAt = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
                break;
            case SUB_TAB_WEEKLY://每周
                timeAt = G.Player.GetMeta<BasicMeta>().NextWeekUpdateUtcTs;
                break;
            default:
                TryGetCurRankInfo(out var rankInfo);
                //结束时间
                timeAt = rankInfo.endTime;
                break;
        }
        if (timeAt <= 0)
        {
            mGARBEZOTextTime.text = "";
            return;
        }
        // When the countdown finishes, the callback calls this method again and reads the next
        // target timestamp.
        UIHelper.StartTiming(
            mGARBEZOTextTime,
            timeAt,
            "Text_award_tally_time",
            null,
            true,
            () => ShowRefreshTime());
    }

    private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
    {
        CloseSelf();
    }

    /// <summary>
    /// Drops replies for a different rank ID or type, such as a late reply for a tab the user has
    /// already left. A missing slot gives -1, which means not ranked.
    /// </summary>
    private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
    {
        if (!TryGetCurRankInfo(out var rankInfo)) return;
        if (ack.key.ID != rankInfo.rankID
            || ack.key.rankType != rankInfo.rankType) return;//不是当前排行信息
        var rank = ack.selfRankSlotItemData?.rank ?? -1;//-1代表未上榜
        ShowSelfRank(rank);
    }

    private void ShowSelfRank(int rank)
    {
        mGARBEZOTextTxtMyRank.gameObject.SetActive(true);
        UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtMyRank);
    }
    
    /// <summary>
    /// Season rows bind the current tab's rank type with a slot ID, while periodic rows bind a
    /// reward ID.
    /// </summary>
    private void ProviderData(UIRankAwardTemplate item, int index)
    {
        if (index >= mRankItemDatas.Count || index < 0) return;
        if (mSubTabType == SUB_TAB_FINAL)//赛季排行，数据行为排行名次对应索引
        {
            var rInfo = BigTabInfos[mBigTabClickIndex];
            item.BindData(rInfo.rankType, mRankItemDatas[index]);
        }
        else//周期性奖励领取数据行为奖励id
        {
            item.BindSpecialRankData(mRankItemDatas[index]);
        }
    }

    /// <summary>
    /// A cached rank is shown at once. Otherwise a request goes out and the reply reaches
    /// OnGetSelfRankSlot through the registered event.
    /// </summary>
    private void ReqGetSelfRankSlot(Int32 rankType, Int64 rankID)
    {
        var rankMeta = G.Player.GetMeta<RankMeta>();
        if (rankMeta.GetSelfRank(rankType, rankID, out var rank))
        {
            ShowSelfRank(rank);
        }
        else
        {
            rankMeta.ReqGetSelfRankSlot(rankType, rankID);
        }
    }

    /// <summary>
    /// Resolves the prefab nodes by path and attaches the info and close button click handlers.
    /// </summary>
    private void OnAutoLoad()
    {
        mGoTabItem = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Item");
        mGoUIRankAwardTemplate = GameObject.FindByFullPath("Root/Animation/RankList/Viewport/UIRankAwardTemplate");
        mGoTxtMyRank = GameObject.FindByFullPath("Root/Animation/Down/TxtMyRank");
        mGoTabs = GameObject.FindByFullPath("Root/Animation/Tabs");
        mGoSubTab = GameObject.FindByFullPath("Root/Animation/SubTab");
        mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Time/Text");
        mLoopVerticalScrollRectRankList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/RankList");
        mGARBEZOTextTxtMyRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Down/TxtMyRank");
        mTabGroupControllerBig = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
        mTabGroupControllerSub = GameObject.GetComponent<TabGroupController>("Root/Animation/SubTab/tabs");
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Down/TxtMyRank/btnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
    }

    /// <summary>
    /// Cell widget shared by the big and sub tab groups. SetName writes the same text under both
    /// Normal and Select.
    /// </summary>
    [UINodeDescribe(typeof(UIRankRewardVarious), "Root/Animation/Tabs/tabs/Item")]
    class TabItem : UIWidget
    {
        public GARBEZOText TextNormal => mTextNormal;
        private GARBEZOText mTextNormal;
        public GARBEZOText TextSelect => mTextSelect;
        private GARBEZOText mTextSelect;

        public TabItem()
        {
        }

        public TabItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetName(string name)
        {
            mTextNormal.text = name;
            mTextSelect.text = name;
        }

        private void OnAutoLoad()
        {
            mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Text");
            mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Text");
        }
    }
    

    /// <summary>
    /// Value type, so TryGetCurRankInfo and Refresh work on copies of the list entries.
    /// </summary>
    struct BigTabInfo
    {
        public Int32 rankType;
        public Int64 rankID;
        public Int64 endTime;
    }
}
