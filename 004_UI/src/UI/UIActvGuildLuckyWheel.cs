/*
 * Runs a guild lucky wheel activity window. On show, the activity config leads through CGVGBase to
 * a wheel config, which gives the reward list, the consume item and the two draw prices; the
 * turntable gets one cell per reward, and the single and ten-draw buttons send a lottery request.
 * The server result arrives as the OnGvGFlagshipLottery event with reward config IDs. Unless
 * skipping is on, the arrow tween spins once per result, and its OnFinished calls MoveNextReward
 * until the list is used up; a delayed task then restores the buttons and opens the rewards popup.
 * mRewardCfgIDs, mPlayAnimIndex, mRewardCountDic and mCts are shared by the event handler, the
 * tween callback, the mask click and OnHidden.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Framework;
using Game;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using Tween;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace UI;

/// <summary>
/// Data is the activity payload; OnShown reads ActivityId and CfgId from it each time the window is
/// shown.
/// </summary>
[UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildLuckyWheel.prefab", "Window", UILabel.Activity), Identifier(-237901020)]
public class UIActvGuildLuckyWheel : UIBase<UIActivityData>
{
    long mActivityId;
    /// <summary>
    /// Keys CActvOnline and is also appended to the skip-animation preference key.
    /// </summary>
    int mActivityCfgId;
    /// <summary>
    /// Keys CGVGBase, whose ActvID in turn keys CGvGLuckyWheel.
    /// </summary>
    int mContentID;
    /// <summary>
    /// Item spent by both draw buttons; resource and storage events for this ID refresh the red
    /// points.
    /// </summary>
    int mConsumeID;

    /// <summary>
    /// Reward config IDs in wheel order; a result's position in this list decides both its cell and
    /// the arrow's landing angle.
    /// </summary>
    IReadOnlyList<int> mWheelCfgIDs;
    /// <summary>
    /// Built on the first probability click and cached; OnShown resets it to null so another
    /// activity rebuilds it.
    /// </summary>
    IReadOnlyList<(int, int, string)> mWheelProbs;

    bool mSkipAnim;
    /// <summary>
    /// Skip value loaded at show; OnHidden compares against it so the preference is only written
    /// when the toggle changed.
    /// </summary>
    bool mOriSkipAnim;
    UIBtnGemUnlock mBtnGem;
    UIBtnGemUnlock mBtnTenGem;
    /// <summary>
    /// Position in mRewardCfgIDs of the next result to spin to.
    /// </summary>
    int mPlayAnimIndex;

    /// <summary>
    /// Whole turns the arrow makes before landing on each result.
    /// </summary>
    const int WHEEL_ROTATION_COUNT = 8;
    UIBtnGift mUIBtnGift;
    UIBtnProperty mUIBtnProperty;
    DailyGift mDailyGift;

    /// <summary>
    /// Cancels a pending delayed reward display; a new source is created each time one is
    /// scheduled.
    /// </summary>
    CancellationTokenSource mCts;
    int mRankType;
    bool mShowEnd;
    /// <summary>
    /// True while a reward display is waiting on its delay, so a mask click does not schedule a
    /// second one.
    /// </summary>
    bool mIsInRewardDisplay;

    UITopResourceActiveConfig mTopResourceActiveConfig;

    const string SKIP_ANIM_KEY = "UIActvGuildLuckyWheel_SkipAnim";

    /// <summary>
    /// How many times each reward config ID has been landed on in the current draw; filled only
    /// when a draw has more than one result, and shown as numbers on the cells.
    /// </summary>
    private Dictionary<int, int> mRewardCountDic = new Dictionary<int, int>();
    /// <summary>
    /// Results of the latest lottery that have not yet been handed to the rewards popup.
    /// </summary>
    private List<int> mRewardCfgIDs = new List<int>();

    protected GameObject mGoJump;
    protected GameObject mGoButtonRoot;
    protected GameObject mGoUIBtnGem;
    protected GameObject mGoUIBtnFree;
    protected GameObject mGoTime;
    protected GameObject mGoJumpImg;
    protected GameObject mGoTurntableMask;
    protected GameObject mGoUITurntableUnit;
    protected GameObject mGoRed;
    protected GameObject mGoUIBtnTenGem;
    protected GameObject mGoDiscount;
    protected GameObject mGoUIBtnGift;
    protected GameObject mGoUIBtnProperty;
    protected GameObject mGoBottom;
    protected GameObject mGoDailyGift;
    protected GARBEZOImage mGARBEZOImageBG;
    protected GARBEZOText mGARBEZOTextRefreshTime;
    protected GARBEZOText mGARBEZOTextTxtTitle;
    protected GARBEZOText mGARBEZOTextTxtDesc;
    protected GARBEZOImage mGARBEZOImageBgImg;
    protected GARBEZOImage mGARBEZOImageTurntableBg;
    protected ChildGroupController mChildGroupControllerContent;
    protected EffectDisplay mEffectDisplaySpine;
    protected GARBEZOImage mGARBEZOImageRoleImg;
    protected GARBEZOText mGARBEZOTextTime;
    protected GARBEZOText mGARBEZOTextDiscount;
    protected GARBEZOText mGARBEZOTextTips;
    protected TweenRotation mTweenRotationArrow;
    protected GARBEZOImage mGARBEZOImageArrow;
    protected GameObject mBtnUIBtnFree;
    protected GameObject mBtnInfo;
    protected GameObject mBtnSkipAnim;
    protected GameObject mBtnTurntableMask;
    protected GameObject mBtnSpine;
    protected GameObject mBtnProb;
    protected GameObject mBtnReturn;
    protected GameObject mBtnRank;

    #region OnLoad&Show&Hide

    /// <summary>
    /// OnAutoLoad must run first because it assigns the node fields passed to AddSingle below.
    /// </summary>
    protected override void OnLoad()
    {
        OnAutoLoad();
        mTopResourceActiveConfig = GetComponent<UITopResourceActiveConfig>();
        mBtnGem = WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGem);
        mBtnTenGem = WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnTenGem);
        mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
        mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
        mChildGroupControllerContent.AddRefreshBarEvent<UITurntableUnit>(BindTurntableItemData);
        // Each finished spin calls MoveNextReward, which chains the spins for a multi-draw.
        mTweenRotationArrow.OnFinished += MoveNextReward;
        mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
    }

    protected override void OnShown()
    {
        base.OnShown();
        mActivityId = Data.ActivityId;
        mActivityCfgId = Data.CfgId;
        var activityCfg = CActvOnline.I(mActivityCfgId);
        // Without an activity config, the fields below keep whatever values a previous show left.
        if (activityCfg == null) return;
        mContentID = activityCfg.ContentID;
        mRankType = activityCfg.RankID;
        
        var wheelCfg = CGvGLuckyWheel.I(CGVGBase.I(mContentID).ActvID);
        var rewardGroup = wheelCfg.RewardGroup;
        mConsumeID = wheelCfg.Consume;
        var rewardGroupCfg = CGvGLuckyWheelReward.Instance;
        // The order of this list defines the wheel layout used for angles and cells.
        mWheelCfgIDs = rewardGroupCfg.ContentIndexIds[rewardGroup].Vals;
        mWheelProbs = null;

        // The key joins the constant with the activity config ID, so each activity config has its
        // own per-role skip setting.
        mOriSkipAnim = GamePlayerPrefs.GetBoolByRole($"{SKIP_ANIM_KEY}{mActivityCfgId}", false);
        mSkipAnim = mOriSkipAnim;
        
        RefreshView();
        RefreshTurntableReward();
        // A previous show may have left the arrow at a landed angle; zeroing it makes the first
        // spin start from 0.
        ResetTurntableArrow();
        RefreshButtonRedPoint();
        
        if (mTopResourceActiveConfig != null)
        {
            var resIDs = new List<int>()
            {
                wheelCfg.Consume
            };
            mTopResourceActiveConfig.SetResIDsAndTryShow(resIDs);
        }
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        // Persists the toggle only when it differs from the loaded value.
        if (mSkipAnim != mOriSkipAnim)
        {
            GamePlayerPrefs.SetByRole($"{SKIP_ANIM_KEY}{mActivityCfgId}", mSkipAnim);
        }
        mBtnGem.Hide();
        mBtnTenGem.Hide();
        mUIBtnGift.Hide();
        mUIBtnProperty.Hide();
        mGARBEZOTextTime.StopTiming();
        mGARBEZOTextRefreshTime.StopTiming();
        // Completes any running spin before EndPlayTurntableAnim restores the buttons, and
        // CancelToke drops a pending reward display.
        mTweenRotationArrow.ResetToEnd();
        EndPlayTurntableAnim();
        CancelToke();
    }

    #endregion

    #region 事件处理

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        // The lottery event carries the activity ID and reward config IDs; the handler ignores
        // other activities.
        EventMgr.I.RegisterEvent<long, List<int>>(TEventType.OnGvGFlagshipLottery, OnGvGFlagshipLottery, this);
        EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
        EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        // Removes every handler registered with this window as owner.
        EventMgr.I.UnregisterEvent(this);
    }

    void OnResChanged(int resID, long count, string reason)
    {
        if (resID == mConsumeID) RefreshButtonRedPoint();
    }

    void OnStorageChanged(HashSet<int> updateItemCfgIDs)
    {
        if (updateItemCfgIDs.Contains(mConsumeID)) RefreshButtonRedPoint();
    }

    #endregion

    #region 界面显示

    private void RefreshView()
    {
        mGARBEZOTextRefreshTime.text = "";
        // Fills the common activity header first; the title is then replaced with the wheel name
        // when a wheel config exists.
        UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, null, null, mGoTime, null,
            mEffectDisplaySpine, null, null, null);

        var wheelCfg = CGvGLuckyWheel.I(CGVGBase.I(mContentID).ActvID);
        if (wheelCfg != null)
        {
            mGARBEZOTextTxtTitle.text = wheelCfg.WheelName;
            var heroCfg = CHero.I(wheelCfg.Hero);
            if (heroCfg != null)
            {
                mEffectDisplaySpine.DisplayKey = heroCfg.DKSpine;
            }
        }

        mBtnInfo.SetActive(false);
        ShowLuckyWheelInfo();
    }

    void ShowLuckyWheelInfo()
    {
        var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
        // No player data for this activity leaves the buttons and left-corner widgets unset.
        if (activityData == null) return;

        var wheelCfg = CGvGLuckyWheel.I(CGVGBase.I(mContentID).ActvID);
        
        mGoDiscount.SetActive(false);
        mGARBEZOTextDiscount.text = string.Empty;
        
        #region 跳过动画

        mGoJumpImg.SetActive(mSkipAnim);

        #endregion

        #region 左上角

        mUIBtnGift.ShowGift(mActivityId);
        mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
        mDailyGift.Show(mActivityId);

        #endregion

        #region 按钮

        // The single button costs ItemNum of the consume item and the ten button costs ItemNum10;
        // both send the same request with a different isMulti flag.
        mBtnGem.Show(wheelCfg.Consume, wheelCfg.ItemNum, () => ReqStartLuckyWheel(false));
        mBtnTenGem.Show(wheelCfg.Consume, wheelCfg.ItemNum10, () => ReqStartLuckyWheel(true));
        // The free button and its refresh timer stay hidden, and the free click handler does
        // nothing.
        mGoUIBtnFree.SetActive(false);
        mGARBEZOTextRefreshTime.gameObject.SetActive(false);

        #endregion

        #region 概率

        mGARBEZOTextTips.text = string.Empty;

        #endregion
    }

    void OnGvGFlagshipLottery(long activityID, List<int> cardIds)
    {
        if (activityID != mActivityId)
        {
            return;
        }
        // With skipping on, the popup opens at once and the turntable state is left untouched.
        if (mSkipAnim)
        {
            UIHelper.ShowGvGLuckyWheelRewards(cardIds);
            return;
        }

        // Copies the results and resets the counters before the first spin, so a new draw does not
        // inherit the previous one's numbers.
        mRewardCfgIDs.Clear();
        mRewardCfgIDs.AddRange(cardIds);
        mPlayAnimIndex = 0;
        mRewardCountDic.Clear();
        StartPlayTurntableAnim();
    }

    #endregion

    #region 转盘显示

    private void ResetTurntableArrow()
    {
        mGoTurntableMask.SetActive(false);
        mGoButtonRoot.SetActive(true);
        mGoBottom.SetActive(true);
        mTweenRotationArrow.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Attaches point-style red points to both buttons, keyed by the activity ID with a separate
    /// type for single and multi draws.
    /// </summary>
    void RefreshButtonRedPoint()
    {
        RedPointComponentHelper.AddRedPoint(mBtnGem.GameObject, RedPointType.ActivityGvGLotteryTicket, mActivityId, redPointMode: RedPointMode.Point);
        RedPointComponentHelper.AddRedPoint(mBtnTenGem.GameObject, RedPointType.ActivityGvGLotteryTicketMulti, mActivityId, redPointMode: RedPointMode.Point);
    }

    void RefreshTurntableReward()
    {
        // Rebinding every cell through BindTurntableItemData also redraws the counts from
        // mRewardCountDic.
        mChildGroupControllerContent.RefreshChildCount(mWheelCfgIDs.Count);
    }

    void BindTurntableItemData(int index, UITurntableUnit unit)
    {
        var key = mWheelCfgIDs[index];
        unit.RefreshReward(key);
        // A reward missing from the dictionary gets 0, which hides the cell's number.
        unit.SetNum(mRewardCountDic.GetValueOrDefault(key));
    }

    /// <summary>
    /// The mask covers the turntable so a click can skip the spins; the buttons are hidden and the
    /// main tab mask is raised until EndPlayTurntableAnim lowers it.
    /// </summary>
    void StartPlayTurntableAnim()
    {
        mGoTurntableMask.SetActive(true);
        mGoButtonRoot.SetActive(false);
        mGoJump.SetActive(false);
        mGoBottom.SetActive(false);
        EventMgr.I.FireEvent(TEventType.SetActivityMainTabMaskVisible, true);
        MoveNextReward();
    }

    /// <summary>
    /// Reverses StartPlayTurntableAnim and clears the counts, so cells show no numbers after the
    /// draw.
    /// </summary>
    void EndPlayTurntableAnim()
    {
        mPlayAnimIndex = 0;
        mGoTurntableMask.SetActive(false);
        mGoButtonRoot.SetActive(true);
        mGoJump.SetActive(true);
        mGoBottom.SetActive(true);
        EventMgr.I.FireEvent(TEventType.SetActivityMainTabMaskVisible, false);
        mRewardCountDic.Clear();
    }

    /// <summary>
    /// Called once by StartPlayTurntableAnim and then by the tween's OnFinished after each spin.
    /// </summary>
    void MoveNextReward()
    {
        // All results have been spun, so the reward display is scheduled with a one-second delay.
        if (mPlayAnimIndex >= mRewardCfgIDs.Count)
        {
            RefreshTurntableReward();
            CancelToke();
            mCts = new CancellationTokenSource();
            OpenRewardDisplayPanel(1f, mCts.Token).Forget();
            return;
        }

        // Runs before this result is counted, so each landing's count appears when the next spin
        // starts or when the draw ends.
        RefreshTurntableReward();

        var key = mRewardCfgIDs[mPlayAnimIndex];
        var index = mWheelCfgIDs.IndexOf(key);
        // Counts are kept only for multi-result draws; a single draw shows no numbers on the
        // cells.
        if (mRewardCfgIDs.Count > 1) mRewardCountDic[key] = mRewardCountDic.GetValueOrDefault(key) + 1;
        
        var oriRotation = mTweenRotationArrow.transform.localEulerAngles;
        // Reading the angle back, truncating it to int and applying % 360 keeps the start within
        // one turn, so the arrow does not unwind across earlier spins.
        mTweenRotationArrow.from = new Vector3(0, 0, (int)oriRotation.z % 360);
        // Integer division; for example, 7 cells give 51 degrees each.
        int singleItemDegree = 360 / mWheelCfgIDs.Count;
        // Rotates clockwise by eight turns plus one cell step per index; for example, 10 cells
        // give 36 degrees each, so index 2 ends at -8*360 - 72 = -2952.
        mTweenRotationArrow.to = new Vector3(0, 0, -WHEEL_ROTATION_COUNT * 360 - singleItemDegree * index);
        mTweenRotationArrow.ResetToBegin();
        mTweenRotationArrow.PlayForward();
        // Advanced after starting the tween, so the next OnFinished picks the following result.
        mPlayAnimIndex++;
    }

    async UniTaskVoid OpenRewardDisplayPanel(float delay, CancellationToken token)
    {
        // With nothing to show, the animation state is restored immediately and no popup opens.
        if (mRewardCfgIDs.Count <= 0)
        {
            EndPlayTurntableAnim();
            RefreshTurntableReward();
            return;
        }

        // Results are copied and the list is cleared, so a later mask click cannot recount or
        // reschedule them.
        var reward = new int[mRewardCfgIDs.Count];
        mRewardCfgIDs.CopyTo(reward);
        mRewardCfgIDs.Clear();
        mIsInRewardDisplay = true;
        delay = delay <= 0 ? 1f : delay;
        // If the token is cancelled, the await throws, and neither the UI restore nor the popup
        // below runs.
        await UniTask.Delay(TimeSpan.FromSeconds(delay), cancellationToken: token);
        EndPlayTurntableAnim();
        RefreshTurntableReward();
        UIHelper.ShowGvGLuckyWheelRewards(reward);
        mIsInRewardDisplay = false;
    }

    #endregion

    #region 点击事件

    void OnBtnInfoTrigger(GameObject go, PointerEventData data)
    {
        UIHelper.ShowActivityRuleInfo(mActivityCfgId);
    }

    void OnBtnProbTrigger(GameObject go, PointerEventData data)
    {
        // Builds (ItemID, ItemNum, WeighStr) tuples in wheel order once and reuses them on later
        // clicks.
        if (mWheelProbs == null)
        {
            var probs = new List<(int, int, string)>(mWheelCfgIDs.Count);
            foreach (var index in mWheelCfgIDs)
            {
                var cfg = CGvGLuckyWheelReward.I(index);
                probs.Add((cfg.ItemID, cfg.ItemNum, cfg.WeighStr));
            }

            mWheelProbs = probs;
        }
        
        WndMgr.Show<UIActvLuckyWheelProb>(new UIActvLuckyWheelProbData()
        {
            Probs = mWheelProbs,
        });
    }

    void OnBtnSkipAnimTrigger(GameObject go, PointerEventData data)
    {
        // The toggle lives only in memory until OnHidden writes it to role preferences.
        mSkipAnim = !mSkipAnim;
        mGoJumpImg.SetActive(mSkipAnim);
    }

    void OnBtnUIBtnFreeTrigger(GameObject go, PointerEventData data)
    {
    }

    void OnBtnTurntableMaskTrigger(GameObject go, PointerEventData data)
    {
        // Jumps the current spin to its end. The counts are then rebuilt from the whole result
        // list, including results not yet spun, so the cells show the final totals for a
        // multi-draw.
        mTweenRotationArrow.ResetToEnd();
        mRewardCountDic.Clear();
        if (mRewardCfgIDs.Count > 1)
        {
            foreach (var key in mRewardCfgIDs)
            {
                mRewardCountDic[key] = mRewardCountDic.GetValueOrDefault(key) + 1;
            }
        }
        RefreshTurntableReward();
        // If a display is already waiting, for example one scheduled after the last spin, it is
        // kept; otherwise one is scheduled with a half-second delay.
        if (!mIsInRewardDisplay)
        {
            CancelToke();
            mCts = new CancellationTokenSource();
            OpenRewardDisplayPanel(0.5f, mCts.Token).Forget();
        }
    }

    void OnBtnRankTrigger(GameObject go, PointerEventData data)
    {
        UIHelper.ShowActivityGvGLotteryRank(Data.ActivityId);
    }

    void OnBtnSpineTrigger(GameObject go, PointerEventData data)
    {
        var meta = G.Player.GetMeta<ActivityMeta>();
        var onlineCfg = CActvOnline.I(meta.GetActivityCfgID(mActivityId));
        // Hero preview only opens when the activity's online config names a hero ID above zero.
        if (onlineCfg.Hero > 0) UIHelper.ShowHeroPreview(onlineCfg.Hero);
    }

    private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
    {
        CloseSelf();
    }

    void ReqStartLuckyWheel(bool isMulti)
    {
        // Only the error code comes back here; a successful draw's results arrive later through
        // the lottery event.
        var errCode = G.Player.GetMeta<ActivityMeta>().ReqGvGFlagshipLottery(mActivityId, isMulti);
        if (errCode != ErrCodeCommon.ErrCodeSuccess)
        {
            UIHelper.PopErrCodeTips(errCode);
        }
    }

    #endregion

    /// <summary>
    /// Cancels and disposes any pending display and clears the waiting flag, so a later mask click
    /// can schedule a new one.
    /// </summary>
    void CancelToke()
    {
        mCts?.Cancel();
        mCts?.Dispose();
        mCts = null;
        mIsInRewardDisplay = false;
    }

    /// <summary>
    /// Node paths are resolved from the window root and must match the prefab layout; AddListener
    /// also returns each clickable node through its out argument.
    /// </summary>
    void OnAutoLoad()
    {
        mGoJump = GameObject.FindByFullPath("Root/Animation/Jump");
        mGoButtonRoot = GameObject.FindByFullPath("Root/Animation/Button");
        mGoUIBtnGem = GameObject.FindByFullPath("Root/Animation/Button/Btn1/UIBtnGemUnlock");
        mGoUIBtnFree = GameObject.FindByFullPath("Root/Animation/Button/Btn1/UIBtnFree");
        mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
        mGoJumpImg = GameObject.FindByFullPath("Root/Animation/Jump/Btn/Img");
        mGoTurntableMask = GameObject.FindByFullPath("Root/Animation/Turntable/TurntableMask");
        mGoUITurntableUnit = GameObject.FindByFullPath("Root/Animation/Turntable/Content/UITurntableUnit");
        mGoRed = GameObject.FindByFullPath("Root/Animation/Button/Btn1/Red");
        mGoUIBtnTenGem = GameObject.FindByFullPath("Root/Animation/Button/Btn2/UIBtnGemUnlock");
        mGoDiscount = GameObject.FindByFullPath("Root/Animation/Button/Btn2/Discount");
        mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
        mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
        mGoBottom = GameObject.FindByFullPath("Root/Animation/Bottom");
        mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
        mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG");
        mGARBEZOTextRefreshTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Btn1/Time");
        mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
        mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
        mGARBEZOImageBgImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Turntable/BgImg");
        mGARBEZOImageTurntableBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Turntable/TurntableBg");
        mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/Turntable/Content");
        mEffectDisplaySpine = GameObject.GetComponent<EffectDisplay>("Root/Animation/Role/Spine");
        mGARBEZOImageRoleImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Role/RoleImg");
        mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
        mGARBEZOTextDiscount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Btn2/Discount/Txt");
        mGARBEZOTextTips = GameObject.GetComponent<GARBEZOText>("Root/Animation/Button/Tips");
        mTweenRotationArrow = GameObject.GetComponent<TweenRotation>("Root/Animation/Turntable/Arrow");
        mGARBEZOImageArrow = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Turntable/Arrow/Arrow");
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Button/Btn1/UIBtnFree", OnBtnUIBtnFreeTrigger, out mBtnUIBtnFree);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Jump/Btn", OnBtnSkipAnimTrigger, out mBtnSkipAnim);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Turntable/TurntableMask", OnBtnTurntableMaskTrigger, out mBtnTurntableMask);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Role/Spine", OnBtnSpineTrigger, out mBtnSpine);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Prob", OnBtnProbTrigger, out mBtnProb);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/BtnRank", OnBtnRankTrigger, out mBtnRank);
    }

    /// <summary>
    /// One cell per wheel reward, created under the turntable content node and bound by
    /// BindTurntableItemData.
    /// </summary>
    [UINodeDescribe(typeof(UIActvGuildLuckyWheel), "Root/Animation/Turntable/Content/UITurntableUnit")]
    class UITurntableUnit : UIWidget
    {
        GameObject mGoNum;
        ItemUnitView mItemUnitView;
        GARBEZOText mNumTxt;

        public UITurntableUnit()
        {
        }

        /// <summary>
        /// Builds the cell around an existing GameObject.
        /// </summary>
        public UITurntableUnit(GameObject go)
        {
            GameObject = go;
        }

        public GameObject GoNum => mGoNum;

        public ItemUnitView ItemUnitView => mItemUnitView;

        public GARBEZOText NumTxt => mNumTxt;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void RefreshReward(int cfgID)
        {
            var cfg = CGvGLuckyWheelReward.I(cfgID);
            mItemUnitView.Refresh(cfg.ItemID, cfg.ItemNum);
        }

        /// <summary>
        /// A zero count hides the number node, though its text is still set.
        /// </summary>
        public void SetNum(int num)
        {
            mGoNum.SetActive(num > 0);
            mNumTxt.text = num.ToString();
        }

        void OnAutoLoad()
        {
            // Paths are relative to the cell's own root.
            mGoNum = mGo.FindByFullPath("Num");
            mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            mNumTxt = mGo.GetComponent<GARBEZOText>("Num/Txt");
        }
    }
}
