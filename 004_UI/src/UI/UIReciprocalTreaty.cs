/*
 * Shows the two players in a reciprocal treaty (the local player and the partner named in a buff's
 * extra data), each player's income from the treaty, and a countdown to the buff's end time.
 * RefreshReciprocalTreatyUnitCount builds mShowPlayerIds and then sets the child count, and the
 * callback registered in OnLoad gives each UIReciprocalTreatyUnit the id at its index. It also
 * fills the description from the skill's affix values. The panel refreshes when it is shown and on
 * each UpdateReciprocalTreatyData event, and it sends a reward data request when shown. Clicking
 * the item on the local player's own row claims rewards that are ready.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(2057055571)]
    [UIDescribe("Assets/Res/UI/Prefab/Public/UIReciprocalTreaty.prefab", "Window")]
    public class UIReciprocalTreaty : UIBase
    {
        /// <summary>
        /// One row per player id, bound to the Content1 node. A row shows the player's name, avatar
        /// and total income, plus an item view that also acts as the claim button.
        /// </summary>
        [UINodeDescribe(typeof(UIReciprocalTreaty), "Animation/Reward/Viewport/Content/Content1")]
        class UIReciprocalTreatyUnit : UIWidget
        {
            private GameObject                              mGoPlayerHead;
            private GameObject                              mGoEffect;
            private GARBEZOText                                 mGARBEZOTextTxtName;
            private GARBEZOText                                 mGARBEZOTextTxtIncome;
            private ItemUnitView                            mItemUnitViewUIItemTemplate;
            private UIPlayerAvatar                          mUIPlayerAvatar;
            public UIReciprocalTreatyUnit() { }
            public UIReciprocalTreatyUnit(GameObject go) { GameObject = go; }

            public GameObject GoPlayerHead
            {
                get { return mGoPlayerHead; }
            }

            public GameObject GoEffect
            {
                get { return mGoEffect; }
            }

            public GARBEZOText GARBEZOTextTxtName
            {
                get { return mGARBEZOTextTxtName; }
            }

            public GARBEZOText GARBEZOTextTxtIncome
            {
                get { return mGARBEZOTextTxtIncome; }
            }

            public ItemUnitView ItemUnitViewUIItemTemplate
            {
                get { return mItemUnitViewUIItemTemplate; }
            }

            void OnAutoLoad()
            {
                mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
                mGoEffect = mGo.FindByFullPath("Income/Effect");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Txt_Name");
                mGARBEZOTextTxtIncome = mGo.GetComponent<GARBEZOText>("Txt_Income");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Income/UIItemTemplate");
            }
            /// <summary>
            /// OnAutoLoad has to run first, because the avatar widget and the click handler are
            /// attached to nodes it looks up.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
                mItemUnitViewUIItemTemplate.onClick = OnClickItemUnitView;
            }
            protected override void RegisterEvent() { base.RegisterEvent(); }
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }
            /// <summary>
            /// isUsePlayerId is true only for the row at index 0, so it picks the Income1 text key,
            /// and every later row gets Income2. PlayerID is stored so that a click can later be
            /// checked against the local player.
            /// </summary>
            public void Refresh(long playerId, bool isUsePlayerId)
            {
                PlayerID = playerId;
                UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextTxtName, mUIPlayerAvatar);
                long totalNum = Logic.G.Player.GetMeta<HeroMeta>().GetTotalAddSkillTradeResNums(playerId);
                mGARBEZOTextTxtIncome.text = LocalizationMgr.Format(
                    isUsePlayerId ? "Text_Skill_Treaty_Total_Income1" : "Text_Skill_Treaty_Total_Income2",
                    UIHelper.ThreeDigitsCommaSeparated(totalNum));

                long availableNum = Logic.G.Player.GetMeta<HeroMeta>().GetCanReceivedAddSkillTradeResNums(playerId);
                mItemUnitViewUIItemTemplate.Refresh(1001L, availableNum);
                // Tips are turned off and the effect is turned on under the same condition: the
                // row is the local player's and the available count is above zero. In that case a
                // click goes to the claim path and does not show tips.
                mItemUnitViewUIItemTemplate.showTips = !(availableNum > 0 && Logic.G.PlayerID == playerId);
                mGoEffect.SetActive(availableNum > 0 && Logic.G.PlayerID == playerId);
            }

            void OnClickItemUnitView(ItemUnitView unit)
            {
                // The available count is read again at click time, not taken from the last
                // Refresh, so a row that is out of date sends no request once the count has
                // dropped to zero.
                if (G.PlayerID != PlayerID) return;
                long num = G.Player.GetMeta<HeroMeta>().GetCanReceivedAddSkillTradeResNums(PlayerID);
                if (num <= 0) return;

                var ret = G.Player.GetMeta<HeroMeta>().ReqReceiveAddSkillTradeReward();
                UIHelper.CheckErrorCode(ret);
            }
            public long PlayerID { get; private set; }
        }

        /// <summary>
        /// Row order depends on this list. Index 0 is the first row and is the only row that uses
        /// the Income1 text. The list is rebuilt from scratch on every refresh.
        /// </summary>
        private List<long>                                  mShowPlayerIds = new List<long>();
        protected GameObject                                  mGoContent1;
        protected ChildGroupController                          mChildGroupControllerContent;
        protected GARBEZOText                                 mGARBEZOTextTxtDesc;
        protected GARBEZOText                                 mGARBEZOTextTxtTime;
        protected GameObject                                  mBtnBtnClose;
        private void OnAutoLoad()
        {
            mGoContent1 = mGo.FindByFullPath("Animation/Reward/Viewport/Content/Content1");
            mChildGroupControllerContent = mGo.GetComponent<ChildGroupController>("Animation/Reward/Viewport/Content");
            mGARBEZOTextTxtDesc = mGo.GetComponent<GARBEZOText>("Animation/Reward/Viewport/Txt_desc");
            mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZOText>("Animation/Txt_time");
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The callback indexes mShowPlayerIds, so RefreshChildCount must only be called after
            // the list has been filled.
            mChildGroupControllerContent.AddRefreshBarEvent<UIReciprocalTreatyUnit>(RefreshReciprocalTreatyUnit);
        }

        /// <summary>
        /// Reads the treaty buff by the configured id and rebuilds the row list from it. It then
        /// restarts the countdown and formats the description from the skill's affix values.
        /// </summary>
        void RefreshReciprocalTreatyUnitCount()
        {
            mShowPlayerIds.Clear();

            BuffNumericInfo info = G.Player.GetMeta<BuffMeta>().GetBuff(CConstCfg.Instance.SkillReciprocalTreatyID);
            // If there is no buff or no extra data, the rows are cleared to zero and the method
            // returns before the timer or the description is touched.
            if (info == null || info.extraData == null)
            {
                mChildGroupControllerContent.RefreshChildCount(0);
                return;
            }
            // isSelf puts the local player first; otherwise the partner comes first. Either way
            // there are exactly two rows, and the first one uses the Income1 text.
            if (info.extraData.isSelf)
            {
                mShowPlayerIds.Add(G.PlayerID);
                mShowPlayerIds.Add(info.extraData.player.id);
            }
            else
            {
                mShowPlayerIds.Add(info.extraData.player.id);
                mShowPlayerIds.Add(G.PlayerID);
            }
            mChildGroupControllerContent.RefreshChildCount(mShowPlayerIds.Count);

            // Any countdown already running on the time text is stopped before a new one is
            // started against info.endTime.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
            UIHelper.StartTiming(mGARBEZOTextTxtTime, info.endTime,"Text_Speedup_left_time");

            CHeroSkillCfg cfg = CHeroSkill.I(info.extraData.skillCfgId);
            // The array is sized to the affix count and filled in enumeration order, so the first
            // affix becomes the first format argument of "Text_Skill_Treaty_desc".
            string[] vals = new string[cfg.AffixInfos.Count];
            int idx = 0;
            foreach (var kv in cfg.AffixInfos)
            {
                kv.Deconstruct(out int affixID, out long v);
                vals[idx] = UIHelper.GetAffixShowVal(affixID, v);
                idx++;
            }

            mGARBEZOTextTxtDesc.text = LocalizationMgr.Format("Text_Skill_Treaty_desc", vals);
        }

        void RefreshReciprocalTreatyUnit(int index, UIReciprocalTreatyUnit unit)
        {
            unit.Refresh(mShowPlayerIds[index], index == 0);

        }

        void OnUpdateReciprocalTreatyData()
        {
            RefreshReciprocalTreatyUnitCount();
        }

        /// <summary>
        /// The rows are built from current data first, then a request is sent. The
        /// UpdateReciprocalTreatyData event that follows triggers another refresh.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            RefreshReciprocalTreatyUnitCount();
            G.Player.GetMeta<HeroMeta>().ReqGetAddSkillTradeResReward();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown started in RefreshReciprocalTreatyUnitCount so it does not keep
            // running while the panel is hidden.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each update event rebuilds both rows, the countdown and the description through
            // RefreshReciprocalTreatyUnitCount.
            EventMgr.I.RegisterEvent(TEventType.UpdateReciprocalTreatyData, OnUpdateReciprocalTreatyData, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }

}
