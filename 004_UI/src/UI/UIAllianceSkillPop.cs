/*
 * Drives an alliance skill popup with two tabs: index 0 lists the configured union skills and
 * shows the selected skill's name, description, cost and use button, and index 1 lists skill-use
 * log entries. OnShown resets to the skill tab, selects the first configured skill and asks
 * UnionMeta for the log. The reply arrives later through the OnPullUnionSkillLogs event, which
 * fills mLogInfos. Both lists are loop scroll rects that call the bind methods by row index, so
 * mSkillIDs and mLogInfos are filled before totalCount is set. Skill-use and cooldown events
 * redraw only while the skill tab is visible.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace UI
{
    [Identifier(1428410115)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceSkillPop.prefab", "Window", default(UILabel))]
    public partial class UIAllianceSkillPop : UIBase
    {
        /// <summary>
        /// Map unit types, keyed by number, that a skill use can target, each paired with the
        /// battle type sent in the request; OnBtnUseTrigger scans them in dictionary enumeration
        /// order.
        /// </summary>
        private static readonly Dictionary<int, TroopBattleType> SupportUnitTypes = new Dictionary<int, TroopBattleType>()
        {
            { 19, TroopBattleType.AttackMonument },
            { 20, TroopBattleType.AttackThrone }
        };

        /// <summary>
        /// 0 is the skill tab and 1 the log tab; RefreshView does nothing for any other value.
        /// </summary>
        private int mViewIndex;
        private List<int> mSkillIDs = new List<int>();
        private List<UnionSkillLogInfo> mLogInfos = new List<UnionSkillLogInfo>();
        /// <summary>
        /// A configured skill ID, not a hero skill ID; RefreshSkillView and OnBtnUseTrigger convert
        /// it with GenHeroSkillID(id, 1).
        /// </summary>
        private int mSelectSkillID;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            // Each visible row is a clone of the template, and the scroll rect fills it through
            // the bind callback with its row index.
            LoopScrollFactory.Create<LogItem>(mLoopScrollLogs, mGoItem, BindLogItemData);
            LoopScrollFactory.Create<HeroMainSkillTemplate>(mLoopScrollSkills, mGoHeroMainSkillTemplate, BindSkillItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mViewIndex = 0;
            // FirstOrDefault yields 0 when UnionSkillList is empty.
            mSelectSkillID = CConstCfg.Instance.UnionSkillList.FirstOrDefault();
            // Logs from an earlier showing are dropped, so the log tab stays empty until the new
            // pull reply arrives.
            mLogInfos.Clear();
            RefreshView();
            // If this switch fires OnClickTab, the equality guard there returns early, because
            // mViewIndex already equals the index.
            mTabGroup.SwitchTab(mViewIndex,true);
            // 拉去记录
            G.Player.GetMeta<UnionMeta>().ReqPullUnionSkillLogs();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<List<UnionSkillLogInfo>>(TEventType.OnPullUnionSkillLogs, OnPullUnionSkillLogs, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnUseUnionSkill, OnUseUnionSkill, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshSkillCDInfo, OnRefreshSkillCDInfo, this);
        }
    
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this as owner, which covers the three added in
            // RegisterEvent.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnPullUnionSkillLogs(List<UnionSkillLogInfo> logs)
        {
            mLogInfos.Clear();
            mLogInfos.AddRange(logs);
            // 让时间更近的排在上面
            mLogInfos.Reverse();
            // The list is stored in every case, but it is redrawn now only if the log tab is open;
            // otherwise OnClickTab draws it when the user switches to tab 1.
            if (mViewIndex == 1)
            {
                RefreshLogView();
            }
        }
        
        /// <summary>
        /// The skill ID is not used; the whole skill page is redrawn so that cost and button state
        /// pick up the change.
        /// </summary>
        private void OnUseUnionSkill(int skillID)
        {
            if (mViewIndex == 0)
            {
                RefreshSkillView();
            }
        }
        
        private void OnRefreshSkillCDInfo(int skillID)
        {
            if (mViewIndex == 0)
            {
                RefreshSkillView();
            }
        }

        private void OnClickTab(int index)
        {
            // Re-clicking the current tab skips a redundant redraw.
            if (mViewIndex == index) return;
            mViewIndex = index;
            RefreshView();
        }
        
        private void RefreshView()
        {
            switch (mViewIndex)
            {
                case 0:
                    mGoRecord.SetActive(false);
                    mGoSkill.SetActive(true);
                    RefreshSkillView();
                    break;
                case 1:
                    mGoRecord.SetActive(true);
                    mGoSkill.SetActive(false);
                    RefreshLogView();
                    break;
            }
        }

        private void RefreshLogView()
        {
            // With zero logs the empty tip shows and totalCount 0 leaves the list with no rows.
            mGoNullTips.SetActive(mLogInfos.Count == 0);
            mLoopScrollLogs.totalCount = mLogInfos.Count;
            mLoopScrollLogs.RefreshCells(true);
        }

        private void BindLogItemData(LogItem model, int index)
        {
            // index is in range because totalCount was set to mLogInfos.Count in RefreshLogView.
            model.SetData(mLogInfos[index]);
        }

        private void RefreshSkillView()
        {
            // 技能列表
            mSkillIDs.Clear();
            mSkillIDs.AddRange(CConstCfg.Instance.UnionSkillList);
            // 技能详情
            var heroSkillID = HeroUtils.GenHeroSkillID(mSelectSkillID, 1);
            UIHelper.SetSkillBaseInfo(heroSkillID, null, 0, 0, mTextSkillName, mTextSkillDesc);
            // 技能消耗
            var cfg = CHeroSkill.I(heroSkillID);
            // Without a config, the cost icon and number keep whatever the previous selection left
            // in them.
            if (cfg != null)
            {
                var item = CItem.I(cfg.UseItem);
                if (item != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageCostIcon, item.DKIcon);
                }

                // The union resource with ID 1502 is the amount the cost is compared against.
                var mp = G.Player.GetMeta<UnionMeta>().GetUnionRes(1502);
                var cost = Utils.UnionUtils.CalCostUnionMp(mp, cfg.ItemCostRate, cfg.ItemCostNum);
                // Only the current amount is coloured red when it is below the cost, and the text
                // always reads current/cost.
                var needText = mp >= cost ? UIHelper.ThreeDigitsCommaSeparated(mp) : UIHelper.AddColor(UIHelper.ThreeDigitsCommaSeparated(mp), "FF0000FF");
                mTextCostNum.text = needText + "/" + UIHelper.ThreeDigitsCommaSeparated(cost);
            }

            // 使用权限
            if (G.Player.GetMeta<UnionMeta>().ClassID < 4)
            {
                // Members whose ClassID is below 4 get the permission tip, and the scene check
                // below is never reached for them.
                mBtnUse.SetActive(false);
                mTextSkillTips.gameObject.SetActive(true);
                mTextSkillTips.text = "Text_Union_Skill_Use_Permissions_Tips";
            }
            // 使用条件
            else if (UIHelper.CheckCanShowUseUnionSkillBtn())
            {
                // The scene check passed, so the button replaces the tip.
                mBtnUse.SetActive(true);
                mTextSkillTips.gameObject.SetActive(false);
            }
            else
            {
                mBtnUse.SetActive(false);
                mTextSkillTips.gameObject.SetActive(true);
                mTextSkillTips.text = "Text_Union_Skill_Use_Scene_Tips";
            }

            // The skill list is rebound on every refresh, so selection highlights follow
            // mSelectSkillID.
            mLoopScrollSkills.totalCount = mSkillIDs.Count;
            mLoopScrollSkills.RefreshCells();
        }

        private void BindSkillItemData(HeroMainSkillTemplate model, int index)
        {
            model.ShowSkill(mSkillIDs[index], null, 1);
            model.SetSelect(mSelectSkillID == mSkillIDs[index]);
            // Rows are recycled, so the click callback is reassigned on every bind.
            model.onClickAction = OnSelectSkillItem;
        }

        private void OnSelectSkillItem(HeroMainSkillTemplate model)
        {
            // Stores the clicked row's config ID, then RefreshSkillView redraws the details and
            // rebinds every row with the new highlight.
            mSelectSkillID = model.SkillCfgID;
            RefreshSkillView();
        }

        private void OnBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Uses the entrance check, not the show-button check used in RefreshSkillView, before
            // sending anything.
            if (!UIHelper.CheckCanShowUnionSkillEntrance())
            {
                return;
            }
            
            if (G.CurScene == null)
                return;
            var skillID = HeroUtils.GenHeroSkillID(mSelectSkillID, 1);
            var unitSystem = G.CurScene.GetSystem<Map.UnitSystem>();
            var meta = G.Player.GetMeta<UnionMeta>();
            foreach (var kv in SupportUnitTypes)
            {
                var unitType = kv.Key;
                var battleType = kv.Value;
                var units = unitSystem.GetUnitsByUnitType(unitType);
                foreach (var unit in units)
                {
                    var mailbox = unit.MailBox;
                    var extra = new UnionSkillExtraInfo()
                    {
                        battleType = battleType,
                    };
                    // Each request carries the battle type paired with the unit's type in
                    // SupportUnitTypes.
                    var ret = meta.ReqUseUnionSkill(mailbox, skillID, extra);
                    if (ret != ErrCodeCommon.ErrCodeSuccess)
                    {
                        UIHelper.PopErrCodeTips(ret);
                    }

                    // The handler returns after the first unit found, so a click sends at most one
                    // request, aimed at the first unit of the first listed type that has any. If
                    // no units exist, nothing is sent and no tip shows.
                    return;
                }
            }
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        [UINodeDescribe(typeof(UIAllianceSkillPop), "Root/Animation/Content/Record/Loop Vertical Scroll Rect/Viewport/Item")]
        private partial class LogItem : UIWidget
        {
            /// <summary>
            /// Set by SetData before RefreshView reads it, so RefreshView needs SetData to have
            /// been called first.
            /// </summary>
            private UnionSkillLogInfo mLogInfo;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            public void SetData(UnionSkillLogInfo logInfo)
            {
                mLogInfo = logInfo;
                RefreshView();
            }

            private void RefreshView()
            {
                // Splits the stored hero skill ID back into its config skill ID, which is what
                // CHeroSkillInfo is keyed by.
                var (skillID, modifyLevel) = HeroUtils.ParseHeroSkillID(mLogInfo.skillID);
                var skillCfg = CHeroSkillInfo.I(skillID);
                // If the config is missing, the raw stored ID is used as the localization key.
                var name = LocalizationMgr.Get(skillCfg?.Name ?? $"{mLogInfo.skillID}");
                mTextLogDesc.text = LocalizationMgr.Format("Text_Union_Skill_Use_Tips", mLogInfo.playerName, name);
                // Times in the log rows are always formatted with showUtc set to true.
                ShowTime(true);
            }

            private void ShowTime(bool showUtc)
            {
                mTextLogTime.text = UIHelper.GetFormatDateTime(mLogInfo.logTime, showUtc);
            }
        }
    }
}
