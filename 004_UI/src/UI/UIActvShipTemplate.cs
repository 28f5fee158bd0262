/*
 * Shows one ship entry in a dwarf-rescue activity. SetDwarfData stores the activity and sub ids
 * and calls RefreshDwarfView. RefreshDwarfView reads the CActvSaveDwarves config for the sub id,
 * sets the icon and the need-hero hint, and enables clicks only up to the player's current dwarf.
 * RefreshDwarfTips then picks between a red point, a bubble, or neither. Three events re-run the
 * refresh: a sub-activity refresh, a special-reward receipt and a hero gain. The goto button does
 * one of three things: it offers a hero pack, forces the next dwarf, or jumps to the linked
 * world-map task.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;
using ActivityType = alteria.ActivityType;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZOImage = GARBEZO.UI.GARBEZOImage;
using GARBEZOText = GARBEZO.UI.GARBEZOText;
using G = Logic.G;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Activity/UIActvShipTemplate.prefab")]
    public class UIActvShipTemplate : UIWidget
    {
        #region 成员变量
        private long mActivityId;

        private int mContentID;

        private int mSubID;

        private GameObject mGoBubbleTips;
        private GameObject mGoSelectLight;
        private GameObject mGoRedPointTips;
        private GARBEZOImage mImageIcon;
        private GARBEZOText mTextNeedTips;
        private GameObject mBtnTouch;
        private GameObject mBtnGoto;
        #endregion

        #region 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each event is registered with this widget as owner, so the single
            // UnregisterEvent(this) call removes all three.
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnReceiveActivityDwarfSpecialReward, OnReceiveActivityDwarfSpecialReward, this);
            GameEvent.EventMgr.I.RegisterEvent<GameCommon.ErrorCode, int, long>(GameEvent.TEventType.GainHero, OnGainHero, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // The sub id is ignored, so any sub-activity refresh for this activity redraws the
            // entry.
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshDwarfView();
        }

        /// <summary>
        /// 领取救人小矮人的特殊奖励
        /// </summary>
        private void OnReceiveActivityDwarfSpecialReward(long activityId, int subId)
        {
            // Unlike the general refresh, this one needs both the activity and this entry's sub id
            // to match.
            if (activityId == mActivityId && subId == mSubID)
            {
                RefreshDwarfView();
            }
        }

        private void OnGainHero(GameCommon.ErrorCode arg1, int arg2, long arg3)
        {
            // Refreshes on every hero gain, whatever the error code or ids.
            RefreshDwarfView();
        }
        #endregion

        public void SetDwarfData(long activityId, int contentID, int subID)
        {
            // The widget is made visible before the ids are stored and drawn.
            this.Show();
            mActivityId = activityId;
            mContentID = contentID;
            mSubID = subID;
            RefreshDwarfView();
        }

        private void RefreshDwarfView()
        {
            var actvSaveDwarvesCfg = GameCommon.Cfg.CActvSaveDwarves.I(mSubID);
            if (actvSaveDwarvesCfg == null)
            {
                return;
            }
            UIHelper.SetImageWithDisplayKey(mImageIcon, actvSaveDwarvesCfg.DKShipImage);

            // The hint appears only when NeedHero matches an existing skin config and the player
            // lacks that skin; otherwise it is cleared.
            if (GameCommon.Cfg.CHeroSkin.I(actvSaveDwarvesCfg.NeedHero) != null
                && !G.Player.GetMeta<Logic.HeroMeta>().IsHaveSkin(actvSaveDwarvesCfg.NeedHero))
            {
                mTextNeedTips.text = actvSaveDwarvesCfg.SaveHeroDesc;
            }
            else
            {
                mTextNeedTips.text = string.Empty;
            }

            int dwarfID = G.Player.GetMeta<Logic.ActivityMeta>().GetCurrentDwarfID(mActivityId);
            // Example: current dwarf 3 enables sub ids 1 to 3 and disables 4. A current dwarf of 0
            // or below enables every entry.
            bool enabled = dwarfID <= 0 || mSubID <= dwarfID;
            UIHelper.SetEventEnabled(base.GameObject, enabled);

            // Only the current dwarf's entry shows the light, the goto button and the hint text.
            // On any other entry the hint set above stays hidden.
            bool isSelected = dwarfID == mSubID;
            mGoSelectLight.SetActive(isSelected);
            mBtnGoto.SetActive(isSelected);
            mTextNeedTips.gameObject.SetActive(isSelected);
            RefreshDwarfTips();
        }

        private void RefreshDwarfTips()
        {
            // Both indicators are hidden first, so every early return below leaves neither
            // showing.
            mGoBubbleTips.SetActive(false);
            mGoRedPointTips.SetActive(false);

            var actvSaveDwarvesCfg = GameCommon.Cfg.CActvSaveDwarves.I(mSubID);
            if (actvSaveDwarvesCfg == null)
            {
                return;
            }
            Logic.ActivityMeta activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
            var actvData = activityMeta.GetActivityData(mActivityId);
            if (actvData == null)
            {
                return;
            }
            // Creates dwarfData on the shared activity data if it is absent, so receivedSpecialIDs
            // can be read below.
            actvData.dwarfData ??= new alteria.ActivityDwarfData();

            bool isFinished = activityMeta.CheckSubActivityFinished(mActivityId, mSubID);
            bool isReceived = activityMeta.CheckSubActivityReceived(mActivityId, mSubID);
            // An unfinished entry shows nothing. A finished one shows the red point while its
            // normal reward is unclaimed. It shows nothing once the special reward is claimed, the
            // red point while the special reward is claimable, and otherwise the bubble.
            if (isFinished)
            {
                // 可领取普通奖励
                if (!isReceived)
                {
                    mGoRedPointTips.SetActive(true);
                    return;
                }
                // 已领取特殊奖励
                if (actvData.dwarfData.receivedSpecialIDs.Contains(mSubID))
                {
                    return;
                }
                // 可领取特种奖励
                bool ableGiftSpecial = actvSaveDwarvesCfg.ClaimCondition <= 0
                    || G.Player.GetMeta<Logic.HeroMeta>().IsHaveSkin(actvSaveDwarvesCfg.ClaimCondition);
                if (ableGiftSpecial)
                {
                    mGoRedPointTips.SetActive(true);
                    return;
                }
                // 已完成但未解锁皮肤 暂不可领取特殊奖励
                mGoBubbleTips.SetActive(true);
            }
        }

        #region 事件回调

        /// <summary>
        /// 点击可查看奖励
        /// </summary>
        private void OnBtnTouchTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The bubble is anchored to the touch button rather than to the clicked object.
            UIHelper.ShowUISaveRewardBubble(mActivityId, mSubID, global::ArrowDir.Auto, this.mBtnTouch.transform as RectTransform);
        }

        /// <summary>
        /// 点击前往
        /// </summary>
        private void OnBtnGotoTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var activityMeta = G.Player.GetMeta<Logic.ActivityMeta>();
            var actvData = activityMeta.GetActivityData(mActivityId);
            if (actvData == null)
            {
                return;
            }

            // 需要某解锁某皮肤对应的英雄
            var actvSaveDwarvesCfg = GameCommon.Cfg.CActvSaveDwarves.I(mSubID);
            // The player lacks the required skin here. Hero and pack lists from the base config,
            // looked up by the activity meta's content id, pair by index. Example: HeroIDs [a, b]
            // with a owned and b missing opens PackIDs[1]. If every hero is owned, nothing
            // happens.
            if (actvSaveDwarvesCfg != null && actvSaveDwarvesCfg.NeedHero > 0)
            {
                var heroMeta = G.Player.GetMeta<Logic.HeroMeta>();
                if (!heroMeta.IsHaveSkin(actvSaveDwarvesCfg.NeedHero))
                {
                    var actvSaveDwarvesBaseCfg = GameCommon.Cfg.CActvSaveDwarvesBase.I(activityMeta.GetContentId(mActivityId));
                    if (actvSaveDwarvesBaseCfg == null)
                    {
                        return;
                    }
                    IReadOnlyList<int> heroList = actvSaveDwarvesBaseCfg.HeroIDs;
                    IReadOnlyList<int> packList = actvSaveDwarvesBaseCfg.PackIDs;
                    for (int i = 0; i < heroList.Count; i++)
                    {
                        if (!heroMeta.IsHaveHero(heroList[i]))
                        {
                            UIHelper.ShowPackCommon(packList[i]);
                            return;
                        }
                    }
                    return;
                }
            }

            actvData.dwarfData ??= new alteria.ActivityDwarfData();
            int currentDwarfID = activityMeta.GetCurrentDwarfID(mActivityId);
            // 小矮人时间已到 要强制下一个小矮人出现
            if (actvData.dwarfData.dwarfID == 0 && currentDwarfID > 0)
            {
                UIHelper.CheckErrorCode(activityMeta.CreateDwarfMonster(mActivityId, mSubID), true);
                return;
            }

            Logic.IntelligenceMeta intelligenceMeta = G.Player.GetMeta<Logic.IntelligenceMeta>();
            // The world-map task is looked up by activity id. Without one the click does nothing.
            intelligenceMeta.GetTaskDataByActvID(mActivityId, out alteria.IntelligenceTaskData taskData);
            if (taskData == null)
            {
                return;
            }

            // Fire-and-forget. Cancellation is tied to the player being destroyed.
            UIHelper.GoToWorldMapAndWatchTaskAsync(G.GetCancellationTokenOnPlayerDestroyed(), taskData.id).Forget();
        }
        #endregion
        #region 自动生成代码

        public UIActvShipTemplate() : base()
        {
        }

        public UIActvShipTemplate(GameObject go) : base()
        {
            base.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBubbleTips = mGo.FindByFullPath("BubbleTips");
            mGoSelectLight = mGo.FindByFullPath("SelectLight");
            mGoRedPointTips = mGo.FindByFullPath("RedPointTips");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
            mTextNeedTips = mGo.GetComponent<GARBEZOText>("Txt_need");
            mBtnTouch = mGo.FindByFullPath("Touch");
            // Touch opens the reward bubble for any entry. Goto is only visible on the selected
            // entry.
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTouch, OnBtnTouchTrigger);
            mBtnGoto = mGo.FindByFullPath("BtnGoto");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGoto, OnBtnGotoTrigger);

        }

        #endregion
    }
}
