/*
 * Shows a hero verify activity. The previews cover the kill and rally rewards, the monster model
 * and skill, and the activity skill, gated on owning its skin. When no monster task exists the
 * window offers a summon cost button, and when one does it shows a countdown and a go-to button.
 * OnShown reads the activity ids and the content id from Data, then calls RefreshView. RefreshView
 * rebuilds all visible state from the player's metas and the config tables. The three registered
 * events and the countdown's end all lead back to RefreshView, so the view never keeps state
 * between draws beyond the reward lists and mTaskId.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Hero;
using GameEvent;
using alteria;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroVerify.prefab", "Window", UILabel.Window)]
    [Identifier(-1724235146)]
    public partial class UIActvHeroVerify: UIBase<UIActivityData>
    {
        /// <summary>
        /// mActivityId is the instance id, used for meta lookups and to filter events.
        /// mActivityCfgId keys CActvOnline and the rule info popup.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        
        /// <summary>
        /// This is the ContentID of the CActvOnline row. It keys CActvHeroVerify and is set in
        /// OnShown before the first RefreshView.
        /// </summary>
        private int mContentID;
        // The monster task the view was last drawn with; 0 when there is none.
        private long mTaskId;
        private UIBtnGift mUIBtnGift;
        private DailyGift mDailyGift;
        private HeroMainSkillTemplate mHeroSkillUnit;
        private HeroMainSkillTemplate mMonsterSkillUnit;
        /// <summary>
        /// These back the two scroll lists. RefreshView replaces them, and the bind callbacks index
        /// into them.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        private IReadOnlyList<EndowItemData> mRallyEndowItemDatas;
        
        private UIBtnCost mUIBtnCost;

        /// <summary>
        /// OnAutoLoad must run first, because every widget and scroll list below is built on the
        /// fields it fills.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollKillRewardList, mGoUIItemTemplate, BindItemData, WidgetContainer);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRallyRewardList, mGoUIItemTemplate1, BindRallyItemData, WidgetContainer);
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mHeroSkillUnit = (HeroMainSkillTemplate)WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroMainSkillTemplate);
            mMonsterSkillUnit = (HeroMainSkillTemplate)WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroMainSkillTemplateMonster);
            // Only the monster skill widget reacts to clicks, opening a skill bubble.
            mMonsterSkillUnit.onClickAction = OnClickMonsterSkill;
            mUIBtnCost = (UIBtnCost)WidgetContainer.AddSingle<UIBtnCost>(mGoUIBtnCall);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = Data.ActivityId;
            this.mActivityCfgId = Data.CfgId;
            // A missing config row would throw here.
            var cfg = CActvOnline.I(this.mActivityCfgId);
            mContentID = cfg.ContentID;
            RefreshView();
        }

        /// <summary>
        /// Stops the monster countdown so its end callback does not call RefreshView on the hidden
        /// window.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(this.mTextMonsterTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each of the three handlers ends in RefreshView.
            EventMgr.I.RegisterEvent<long>(TEventType.CreateActivityHeroVerifyMonster, OnCreateActivityHeroVerifyMonster, this);
            EventMgr.I.RegisterEvent<IReadOnlyList<long>, IReadOnlyList<IntelligenceTaskData>>(TEventType.IntelligenceUpdateTask, OnUpdateTask, this);
            EventMgr.I.RegisterEvent<Dictionary<int, long>>(TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Creation events for other activity instances are ignored.
        /// </summary>
        private void OnCreateActivityHeroVerifyMonster(long activityID)
        {
            if (mActivityId != activityID)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// Redraws only when the batch deletes the shown task or updates a task of this activity.
        /// </summary>
        private void OnUpdateTask(IReadOnlyList<long> delTaskIDs, IReadOnlyList<IntelligenceTaskData> updateTasks)
        {
            // Deleting the monster task the view shows also counts, so the view falls back to the
            // summon button once it is gone. The activity's task id is already 0 by this event.
            if (delTaskIDs.Contains(this.mTaskId)
                || updateTasks.Any(t => t.actvID == this.mActivityId))
            {
                RefreshView();
            }
        }

        /// <summary>
        /// A skin unlock can change skin ownership, which drives the obtain button and the skill
        /// level shown.
        /// </summary>
        private void OnRefreshHeroSkinUI(Dictionary<int, long> unlockSkins)
        {
            RefreshView();
        }

        /// <summary>
        /// Redraws the whole window. It runs from OnShown, from the three events and from the end
        /// of the countdown.
        /// </summary>
        private void RefreshView()
        {
            // Stops any running countdown first. It is restarted below only while a live task
            // remains.
            UIHelper.StopTiming(this.mTextMonsterTime);
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var actvItem = actvMeta.GetActivityData(mActivityId);
            // With no activity data it returns early, leaving the previous content in place and
            // the timer stopped.
            if (null == actvItem)
            {
                return;
            }
            
            // Creates an empty record on the activity item so that the reads below and mTaskId
            // never see null.
            actvItem.heroVerifyData ??= new ActivityHeroVerifyData();
            mTaskId = actvItem.heroVerifyData.taskId;
            UIHelper.SetActivityBaseInfo(this.mActivityId, this.mTextTitle, this.mTextDesc, this.mTextTime, 
                this.mImageBG, this.mBtnInfo, null, this.mGoTime, default, this.mEffectDisplayRole);
            mUIBtnGift.ShowGift(this.mActivityId);
            mDailyGift.Show(this.mActivityId);
            var actvCfg = CActvHeroVerify.I(mContentID);
            
            // Chains the activity config's IntelligenceTask to that task's Value, which is the
            // monster config id. A missing row at any step would throw.
            var unitMonsterCfg = CUnitConfigMonster.I(CIntelligenceTask.I(actvCfg.IntelligenceTask).Value);
            mEndowItemDatas = EndowHelper.GetPreviewEndowItems(unitMonsterCfg.Reward);
            mLoopScrollKillRewardList.totalCount = mEndowItemDatas.Count;
            mLoopScrollKillRewardList.RefreshCells();
            
            // Only the first team reward is previewed. An empty list yields 0.
            var rewardId = unitMonsterCfg.TeamReward.FirstOrDefault();
            mRallyEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardId);
            mLoopScrollRallyRewardList.totalCount = mRallyEndowItemDatas.Count;
            mLoopScrollRallyRewardList.RefreshCells();
            
            mModelDisplayConfig.DisplayKey = unitMonsterCfg.DKPrefab;
            
            // The first skill id decides the section. A value of 0 or less hides it.
            var monsterSkill = unitMonsterCfg.Skill.FirstOrDefault();
            if (monsterSkill > 0)
            {
                mGoMonsterSkill.SetActive(true);
                var confSkillMax = HeroUtils.GetMaxSkillLevel(monsterSkill);
                mMonsterSkillUnit.ShowSkill(monsterSkill, default(HeroData), confSkillMax, true);
            }
            else
            {
                mGoMonsterSkill.SetActive(false);
            }

            var heroMeta = Logic.G.Player.GetMeta<HeroMeta>();
            var verifySkillId = actvCfg.SkillID;
            // The level starts at the configured maximum and is replaced by the owning hero's
            // level once the skin is owned. For example, with a maximum of 5 and the hero at 3,
            // the description is built for level 3.
            int confSkillMaxLevel = HeroUtils.GetMaxSkillLevel(verifySkillId);
            CHeroSkin.Instance.Skill2HeroSkinID.TryGetValue(verifySkillId, out var skinId);
            bool haveSkin = heroMeta.IsHaveSkin(skinId);
            mBtnObtain.SetActive(!haveSkin);
            if (haveSkin)
            {
                var heroGroupId = HeroUtils.GetHeroGroupIDBySkillID(verifySkillId);
                var heroData = heroMeta.GetHeroWithCfgID(heroGroupId);
                if (null != heroData)
                {
                    confSkillMaxLevel = HeroUtils.GetHeroSkillLevelBySkillID(verifySkillId, heroData, false);
                }
            }
            mHeroSkillUnit.ShowSkill(verifySkillId, null, confSkillMaxLevel, true);
            var verifySkillInfo = CHeroSkillInfo.I(verifySkillId);
            if (null != verifySkillInfo)
            {
                this.mTextSkillName.text = verifySkillInfo.Name;
                // Combines the base skill id and the level into the per-level id that the
                // description lookup needs.
                int skillID = HeroUtils.GenHeroSkillID(verifySkillId, confSkillMaxLevel);
                this.mTextSkillDesc.text = UIHelper.GetHeroSkillDesc(skillID);
            }

            var haveTask = actvMeta.CheckHaveHeroVerifyTask(mActivityId);
            if (!haveTask)
            {
                var costData = new Dictionary<int, int>();
                var actvData = actvItem.heroVerifyData;
                // The first summon costs nothing because the dictionary stays empty. After
                // usedFree is set, it costs Item × ItemNum, for example {Item: 1} when ItemNum is
                // 1.
                if (actvData.usedFree)
                {
                    costData[actvCfg.Item] = actvCfg.ItemNum;
                }
                this.mUIBtnCost.Show(costData, CreateActivityHeroVerifyMonster);
                this.mTextMonsterTime.gameObject.SetActive(false);
            }
            else
            {
                this.mUIBtnCost.Hide();
                this.mTextMonsterTime.gameObject.SetActive(true);
                var taskMeta = Logic.G.Player.GetMeta<IntelligenceMeta>();
                var taskInfo = taskMeta.GetTask(actvItem.heroVerifyData.taskId);
                // A countdown runs only while the task's destroy time is still ahead. When it
                // ends, RefreshView checks again whether the task still exists.
                if (taskInfo.destroyTime > GameTime.Time)
                {
                    UIHelper.StartTiming(this.mTextMonsterTime, taskInfo.destroyTime, "Text_Hero_Verify_Last_Time", 
                        onEnd: RefreshView);
                }
            }
            mBtnGoto.SetActive(haveTask);
        }
        
        private void BindItemData(UIItemTemplate model, int index)
        {
            // The guard skips cells whose index falls outside the current list.
            if (index < 0 || index >= mEndowItemDatas.Count)
            {
                return;
            }
            model.Refresh(mEndowItemDatas[index]);
        }
        
        private void BindRallyItemData(UIItemTemplate model, int index)
        {
            if (index < 0 || index >= mRallyEndowItemDatas.Count)
            {
                return;
            }
            model.Refresh(mRallyEndowItemDatas[index]);
        }

        /// <summary>
        /// The summon path runs only when the config exists, the skill maps to a skin and the
        /// player owns that skin. If the skin isn't owned, a tip names it and nothing is sent. The
        /// view updates later through the creation event, not here.
        /// </summary>
        private void CreateActivityHeroVerifyMonster()
        {
            var actvCfg = CActvHeroVerify.I(mContentID);
            if (null == actvCfg)
            {
                return;
            }

            if (!CHeroSkin.Instance.Skill2HeroSkinID.TryGetValue(actvCfg.SkillID, out var skinID))
            {
                return;
            }
            
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            if (!heroMeta.IsHaveSkin(skinID))
            {
                // A missing skin row gives an empty name to localize.
                var skinName = LocalizationMgr.Get(CHeroSkin.I(skinID)?.Name ?? string.Empty);
                UIHelper.PopTips(LocalizationMgr.Format("Text_Hero_Verify_Attack_Limit", skinName));
                return;
            }
            
            var errorCode = G.Player.GetMeta<ActivityMeta>().CreateActivityHeroVerifyMonster(mActivityId);
            // When the returned code tests false, its error tip is shown.
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
        
        private void OnClickMonsterSkill(HeroMainSkillTemplate model)
        {
            // The bubble uses the skill id and level that the widget is currently showing.
            UIHelper.ShowUIHeroSkillBubble(
                HeroUtils.GenHeroSkillID(model.SkillCfgID, model.SkillLevel),
                ArrowDir.Down,
                model.GameObject.transform as RectTransform,
                BubbleType.SkillWithoutUp);
        }
        
        private void OnBtnGotoTrigger(GameObject go, PointerEventData data)
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var actvItem = actvMeta.GetActivityData(mActivityId);
            if (null == actvItem)
            {
                return;
            }
            actvItem.heroVerifyData ??= new ActivityHeroVerifyData();
            // The task id is read fresh from the meta at click time. The async navigation runs
            // fire-and-forget and is cancelled if the player object is destroyed.
            UIHelper.GoToWorldMapAndWatchTaskAsync(G.GetCancellationTokenOnPlayerDestroyed(), actvItem.heroVerifyData.taskId).Forget();
        }
        
        private void OnBtnObtainTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowPackCommon(this.mActivityId);
        }
        
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(this.mActivityCfgId);
        }
    }
}
