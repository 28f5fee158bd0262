/*
 * Shows tips to the player. Toasts go through UITipsBase, and bubble tips and other windows go
 * through WndMgr.Show with a data object filled from the arguments. A value-change notice is sent
 * as an event instead of opening a window. Error results reach the toast through CheckErrorCode or
 * PopErrCodeTips, which filter codes before calling PopTips. GetGameTipsAndChangeIndex keeps its
 * rotation position in GamePlayerPrefs between calls.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using GARBEZOExtension;
using UnityEngine;

namespace UI
{
    public static partial class UIHelper
    {
        #region Tips

        public static void PopErrCodeTips(ErrorCode errCode)
        {
            // Blacklisted codes stop here with no log and no toast; codes that pass both checks
            // are logged and shown as their localized text.
            if (MessageMgrEx.IsBlackErrCode((int)errCode))
            {
                return;
            }
            if (errCode == GameCommon.ErrCode.ErrCodeResNotEnoughNoShow || errCode == GameCommon.ErrCode.ErrCodeStorageNotEnoughNoShow)
            {
                return; //资源不足不需要toast 这两个值资源不足弹窗里也有对应逻辑
            }
            D.I?.InfoFormat("PopErrCodeTips: {0}", errCode);
            PopTips(MessageMgrEx.GetErrorCodeLocalization((int)errCode));
        }

        /// <summary>
        /// 进行“AutoLan”本地化
        /// </summary>
        public static void PopTips(string content)
        {
            // Null or empty content shows nothing, so a code whose localization comes back empty
            // produces no toast.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            UITipsBase<UIFloatTips, string>.Show(content);
        }

        public static void PopCritTips(int crit)
        {
            // The crit value fills the Text_Donate_Critical template and is shown with the
            // crit-specific float tip type.
            UITipsBase<UIFloatCritTips, string>.Show(LocalizationMgr.Format("Text_Donate_Critical", crit));
        }

        public static void ShowUIBubbleTip(string title, string desc, ArrowDir arrowDir, RectTransform rect, System.Action jumpEvent = null, string jumpTitle = "")
        {
            // Title and description arrive as keys and are localized here; jumpTitle is passed as
            // given.
            BubbleTipData tipData = new BubbleTipData
            {
                title = LocalizationMgr.Get(title),
                arrowDir = arrowDir,
                rectTransform = rect,
                desc = LocalizationMgr.Get(desc),
                jumpEvent = jumpEvent,
                jumpTitle = jumpTitle
            };
            WndMgr.Show<UIBubbleTip>(tipData);
        }
        
        public static void ShowUIHeroSkillBubble(int skillCfgID, ArrowDir arrowDir, RectTransform rect, BubbleType bubbleType = BubbleType.Skill, bool showTips = false)
        {
            UIHeroSkillBubbleData data = new UIHeroSkillBubbleData
            {
                skillCfgID = skillCfgID,
                arrowDir = arrowDir,
                rectTransform = rect,
                bubbleType = bubbleType,
                showTips = showTips
            };
            WndMgr.Show<UIHeroSkillBubble>(data);
        }

        public static void ShowUISaveRewardBubble(long activityID, int subID, ArrowDir arrowDir, RectTransform rect)
        {
            UISaveRewardBubbleData data = new UISaveRewardBubbleData
            {
                activityID = activityID,
                subID = subID,
                arrowDir = arrowDir,
                rectTransform = rect,
            };
            WndMgr.Show<UISaveRewardBubble>(data);
        }

        public static void ShowUIActivityBuffBubble(long activityID, ArrowDir arrowDir, RectTransform rect, BubbleType bubbleType = BubbleType.Buff, int invadeDebuffLevel = 0)
        {
            // Reuses the skill bubble window and its data type. activityID, the bubble type and
            // the debuff level are filled in, and skillCfgID is left at its default.
            UIHeroSkillBubbleData data = new UIHeroSkillBubbleData
            {
                activityID = activityID,
                arrowDir = arrowDir,
                rectTransform = rect,
                bubbleType = bubbleType,
                invadeDebuffLevel = invadeDebuffLevel,
            };
            WndMgr.Show<UIHeroSkillBubble>(data);
        }

        public static void ShowUILimitBuffBubble(long buffId, ArrowDir arrowDir, RectTransform rect)
        {
            UIHeroSkillBubbleData data = new UIHeroSkillBubbleData
            {
                buffId = buffId,
                arrowDir = arrowDir,
                rectTransform = rect,
                bubbleType = BubbleType.LimitBuff
            };

            WndMgr.Show<UIHeroSkillBubble>(data);
        }

        public static void ShowUIHeroSkillLevelBubble(int skillCfgID, int skillLevel, int skillExtraLevel, ArrowDir arrowDir, RectTransform rect)
        {
            UIHeroSkillLevelBubbleData data = new UIHeroSkillLevelBubbleData
            {
                skillCfgID = skillCfgID,
                arrowDir = arrowDir,
                rectTransform = rect,
                skillLevel = skillLevel,
                skillExtraLevel = skillExtraLevel
            };
            WndMgr.Show<UIHeroSkillLevelBubble>(data);
        }

        public static void ShowUIRouteLevelBubble(int routeCfgID, int level, ArrowDir arrowDir, RectTransform rect)
        {
            UIRouteLevelItemTipsData data = new UIRouteLevelItemTipsData
            {
                routeCfgID = routeCfgID,
                level = level,
                arrowDir = arrowDir,
                rectTransform = rect
            };
            WndMgr.Show<UIRouteLevelItemTips>(data);
        }

        public static bool CheckErrorCode(GameCommon.ErrorCode code, bool showTip = true)
        {
            // Returns true only on success. The toast appears only on failure, and only when
            // showTip is set.
            if (code != GameCommon.ErrCodeCommon.ErrCodeSuccess && showTip)
            {
                PopErrCodeTips(code);
            }

            return code == GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        public static void PopChangeTips(ChangeTipType tipType, int curValue, int maxValue, int addValue, int typeId = 0)
        {
            UIUpperRightTipData tipData = new UIUpperRightTipData
            {
                TipType = tipType,
                CurValue = curValue,
                MaxValue = maxValue,
                AddValue = addValue,
                TipID = typeId,
            };
            // Sent as an event rather than a window, so only subscribers to OnMainChangedTips
            // display it; typeId travels as TipID.
            EventMgr.I.FireEvent(TEventType.OnMainChangedTips, tipData);
        }

        public static string GetGameTipsAndChangeIndex()
        {
            // Rotates through tip entries from 1 up to Count - 1 and saves the next index, so the
            // wrap never lands on 0. With Count 5 and stored index 4, tip 4 is returned and 1 is
            // saved. A missing entry returns an empty string but still advances the index.
            int index = GamePlayerPrefs.GetInt("LoadingTipsIndex", 1);
            string ret = Cfg.CGameTips.I(index)?.GameTips ?? "";
            index++;
            if (index >= Cfg.CGameTips.Count)
            {
                index = 1;
            }

            GamePlayerPrefs.Set("LoadingTipsIndex", index);
            return ret;
        }

        /// <summary>
        /// 弹出规则说明(兼容单参数)
        /// </summary>
        public static void ShowRuleTips(int ruleId)
        {
            // Wraps the single id in a list so both overloads share one validation path.
            ShowRuleTips(new List<int> { ruleId });
        }

        /// <summary>
        /// 弹出规则说明(多参数)
        /// </summary>
        public static void ShowRuleTips(IReadOnlyList<int> ruleIds)
        {
            if (ruleIds == null || ruleIds.Count == 0)
            {
                return;
            }

            //检查table中是否有对应内容，有错误时输出日志
            bool isError = false;
            // Every id is checked before any window opens, and each bad id is logged. One
            // non-positive or unknown id cancels the whole display.
            foreach (int ruleId in ruleIds)
            {
                if (ruleId <= 0 || !Cfg.CRuleTips.ContainsKey(ruleId))
                {
                    D.I?.ErrorFormat("ShowRuleTips: ruleId {0} not exist", ruleId);
                    isError = true;
                }
            }

            if (isError)
            {
                return;
            }

            UIRuleDescData data = new UIRuleDescData
            {
                RuleIds = ruleIds,
            };
            WndMgr.Show<UIRuleDesc>(data);
        }

        public static void ShowCrossExitTimeTips()
        {
            SceneMeta sceneMeta = G.Player.GetMeta<SceneMeta>();
            // Zero means no cross exit is recorded, so there is no cooldown to report.
            if (sceneMeta.CrossExitTime == 0)
            {
                return;
            }

            //退出距今时间 < kvk重进cd时间，增加toast
            long gameTime = GameTime.Time;
            // The remaining cooldown is the exit time plus KVKRejoinCD minus now, and
            // FormatTimeStr reads it as milliseconds. An exit at 1000, a cooldown of 600 and a
            // current time of 1300 leave 300.
            long endCD = sceneMeta.CrossExitTime + Cfg.CConstCfg.Instance.KVKRejoinCD - gameTime;
            if (endCD <= 0)
            {
                return;
            }

            PopTips(LocalizationMgr.Format("Text_Wonder_Map_Enter_CD_tip", FormatTimeStr(endCD)));
        }

        /// <summary>
        /// 道具锁或品质弹窗
        /// </summary>
        public static void ShowItemLockOrHighQualityTips(List<long> tipsMaterials, System.Action onConfirm = null)
        {
            if (tipsMaterials.Count <= 0)
            {
                return;
            }

            UICostItemData tipsData = new UICostItemData();
            foreach (long itemUid in tipsMaterials)
            {
                // Green-quality items are marked Locked and any other quality HighQuality; a
                // repeated uid overwrites its earlier entry.
                alteria.ItemQualityType qualityType = ItemUtils.GetItemQualityType(itemUid);
                tipsData.costItems[itemUid] = qualityType == alteria.ItemQualityType.ItemQualityTypeGreen 
                    ? TipsItemType.Locked 
                    : TipsItemType.HighQuality;
            }

            if (tipsData.costItems.Count == 0)
            {
                return;
            }

            tipsData.onConfirm = onConfirm;
            WndMgr.Show<UICostItem>(tipsData);
        }

        /// <summary>
        /// 对话框
        /// </summary>
        public static void ShowDialogue(int dialogueID, bool showSkip = true, bool canSkip = true, System.Action onClose = null)
        {
            // onClose is attached to the shown window's OnHiddenCallback, so it runs when that
            // window hides.
            UINpcDialogue dialogueUI = WndMgr.Show<UINpcDialogue>(new UINpcDialogueData { firstDialogueCfgID = dialogueID, showSkip = showSkip, canSkip = canSkip });
            if (onClose != null)
            {
                dialogueUI.OnHiddenCallback += onClose;
            }
        }

        /// <summary>
        /// 显示充值界面
        /// </summary>
        public static void ShowPowerUp(int showType = 0)
        {
            WndMgr.Show<UIPowerUpMain>(new UIPowerUpMainData() { ShowType = showType });
        }
        #endregion
    }
}
