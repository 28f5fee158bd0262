/*
 * Shows a hero-skill sale activity window: header info, gift widgets, the monster model, a
 * claimable reward, the hero's main skill and a short log of recent records. OnAutoLoad binds
 * prefab nodes, and OnLoad attaches widgets to them. OnShown resolves the activity and content ids
 * and runs RefreshView. RefreshView redraws everything from ActivityMeta and the configs. It then
 * starts an async fill of the record text from player caches. Events for the same activity id
 * trigger a redraw, and the buttons send claim or find requests or open the record popup.
 */
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Hero;
using GameEvent;
using Logic;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSkillSell.prefab", "Window", UILabel.Activity)]
    public class UIActvHeroSkillSell : UIBase<UIActivityData>
    {
        /// <summary>
        /// Runtime id of the activity instance. Every event handler compares its payload against
        /// it, and all ActivityMeta queries use it.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Used only in OnShown to look up the online activity config that supplies mContentID.
        /// </summary>
        private int mActivityCfgId;
        /// <summary>
        /// Key into the hero-skill-sell config, read by RefreshView and OnBtnObtainTrigger.
        /// </summary>
        private int mContentID;

        //ui
        private UIBtnGift mUIBtnGift;
        private DailyGift mDailyGift;
        private HeroMainSkillTemplate mHeroSkillTemplate;

        //data
        private string mHeroSkillName;
        /// <summary>
        /// Together with mHeroSkillName above, these are reset to empty at each refresh. If a
        /// config lookup fails, the tip text and record lines then use empty names.
        /// </summary>
        private string mMonsterName;

        //nodes
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoDailyGift;
        protected GameObject mGoHeroMainSkillTemplate;
        protected GameObject mGoEffectReward;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextTime;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextSkillName;
        protected GARBEZOText mTextSkillDesc;
        protected ModelDisplayConfig mModelDisplayConfigMonster;
        protected ItemUnitView mItemUnitViewReward;
        protected GARBEZOText mTextTips;
        protected GARBEZOImage mImageBG;
        protected GARBEZOText mTextRecordDesc;
        protected GameObject mBtnObtain;
        protected GameObject mBtnGoto;
        protected GameObject mBtnBubble;
        protected GameObject mBtnRecord;

        /// <summary>
        /// OnAutoLoad must run first, because it resolves the GameObjects that AddSingle attaches
        /// the gift, daily gift and skill template widgets to.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mHeroSkillTemplate = (HeroMainSkillTemplate)WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroMainSkillTemplate);
        }

        /// <summary>
        /// Ids come from the window data, and the content id from the online activity config. The
        /// reward click is bound before the first refresh.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            CActvOnlineCfg activityCfg = CActvOnline.I(mActivityCfgId);
            mContentID = activityCfg.ContentID;
            mItemUnitViewReward.onClick = ClaimReward;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// All subscriptions are registered with this window as owner, so the single
        /// UnregisterEvent(this) call removes them together.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnUpdateHeroSkillRecords, OnUpdateHeroSkillRecords, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnClaimHeroSkillReward, OnClaimHeroSkillReward, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnClaimHeroSkillRecordReward, OnClaimHeroSkillRecordReward, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent<long, UnitSummary>(TEventType.OnFindHeroSkillTrialMonster, OnFindHeroSkillTrialMonster, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #region Event

        private void OnUpdateHeroSkillRecords(long activityID)
        {
            if (activityID != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void OnClaimHeroSkillReward(long activityID)
        {
            if (activityID != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void OnClaimHeroSkillRecordReward(long activityID)
        {
            if (activityID != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// The pack id in this event is compared with the activity id, so only gift refreshes
        /// tagged with this activity redraw the window.
        /// </summary>
        private void OnRefreshPackGiftUI(long packID)
        {
            if (packID != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// Moves to the world and selects the unit carried by the event. Events for other
        /// activities are ignored.
        /// </summary>
        private void OnFindHeroSkillTrialMonster(long activityID, UnitSummary unit)
        {
            if (activityID != mActivityId)
            {
                return;
            }
            UIHelper.GoToWorldByUnitIDAndSelectUnit(unit.unitID);
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Redraws the whole window from current meta data and configs, then starts the async
        /// record text update last.
        /// </summary>
        private void RefreshView()
        {
            mHeroSkillName = string.Empty;
            mMonsterName = string.Empty;
            // The header, gift button and daily gift refresh before the activity lookup, so they
            // update even when the activity data or content config is missing.
            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mImageBG, null, null,
            mGoTime,null, mEffectDisplayRole);
            
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);

            // A missing activity or content config ends the refresh here, leaving the monster,
            // reward, skill, tip and record sections as they were.
            ActivityItem activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activity == null)
            {
                return;
            }
            CActvHeroSkillSellCfg actvHeroSkillSellCfg = CActvHeroSkillSell.I(mContentID);
            if (actvHeroSkillSellCfg == null)
            {
                return;
            }
            CUnitConfigMonsterCfg unitConfigMonsterCfg = CUnitConfigMonster.I(actvHeroSkillSellCfg.MonsterID);
            if (unitConfigMonsterCfg != null)
            {
                mModelDisplayConfigMonster.DisplayKey = unitConfigMonsterCfg.DKPrefab;
                mMonsterName = LocalizationMgr.Get(unitConfigMonsterCfg.Name);
            }

            // ErrorCode converts to bool here, so the reward effect shows only when the claim
            // check passes. The record bubble below uses the same pattern.
            ErrorCode errorClaimReward = G.Player.GetMeta<ActivityMeta>().CheckCanClaimHeroSkillReward(mActivityId);
            mGoEffectReward.SetActive(errorClaimReward);

            ErrorCode errorClaimRecordReward = G.Player.GetMeta<ActivityMeta>().CheckCanClaimHeroSkillRecordReward(mActivityId);
            mBtnBubble.SetActive(errorClaimRecordReward);

            // Only the first previewed item of the configured Reward is shown, and an empty reward
            // leaves the item view untouched. Claimed state is false when the activity has no
            // hero-skill-sell data.
            EndowItemData endowItemData = EndowHelper.GetPreviewEndowItems(actvHeroSkillSellCfg.Reward).FirstOrDefault();
            if (endowItemData != null)
            {
                mItemUnitViewReward.Refresh(endowItemData);
                bool isClaimed = activity.heroSkillSellData?.isClaimedHeroSkillReward ?? false;
                mItemUnitViewReward.SetReceived(isClaimed);
            }

            CHeroSkinCfg heroSkinCfg = CHeroSkin.I(actvHeroSkillSellCfg.HeroID);
            if (heroSkinCfg != null)
            {
                mEffectDisplayRole.DisplayKey = heroSkinCfg.DKSpine;
                // The first skill in the hero skin config is the one displayed. An empty list
                // yields 0.
                int skillCfgID = heroSkinCfg.SkillList.FirstOrDefault();
                // Default preview data: level 1, star 1, step 0, with the chosen skill at level 1.
                HeroData heroData = new HeroData()
                {
                    cfgID = actvHeroSkillSellCfg.HeroID,
                    level = 1,
                    starLevel = 1,
                    starStep = 0,
                    skillLevels = { { skillCfgID, 1 } }
                };
                HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
                HeroData ownedHeroData = heroMeta.GetHeroWithCfgID(actvHeroSkillSellCfg.HeroID);
                bool haveSkin = heroMeta.IsHaveSkin(actvHeroSkillSellCfg.HeroID);
                // Owned data replaces the preview only when the player has both the hero and its
                // skin. Owning the hero alone still shows the level-1 preview.
                if (ownedHeroData != null && haveSkin)
                {
                    heroData = ownedHeroData.Clone();
                }

                // The obtain button appears only while the skin is not owned.
                mBtnObtain.gameObject.SetActive(!haveSkin);
                mHeroSkillTemplate.ShowSkill(skillCfgID, heroData, 1, true);
                // The displayed level is read back from whichever hero data was chosen. It is then
                // combined with the skill cfg id into the id whose name and description are shown.
                int showLevel = HeroUtils.GetHeroSkillLevelBySkillID(skillCfgID, heroData, false);
                UIHelper.SetSkillBaseInfo(HeroUtils.GenHeroSkillID(skillCfgID, showLevel), heroData, heroData.starLevel,
                    heroData.starStep, mTextSkillName, mTextSkillDesc, null, "#488E28");
                
                CHeroSkillInfoCfg heroSkillInfoCfg = CHeroSkillInfo.I(skillCfgID);
                if (heroSkillInfoCfg != null)
                {
                    mHeroSkillName = LocalizationMgr.Get(heroSkillInfoCfg.Name);
                }
            }

            // Built after both names are resolved, either of which may still be empty.
            mTextTips.text = LocalizationMgr.Format("Text_Actv_Hero_Skill_Sell_Tips", mHeroSkillName, mMonsterName);
            // Fire-and-forget, so the record text fills in once player caches arrive without
            // holding up this refresh.
            RefreshRecordContent().Forget();
        }

        /// <summary>
        /// Shows at most the three most recent records, oldest first. Example: 5 records give
        /// startIndex 2 and count 3 (indices 2 to 4), and 2 records give startIndex 0 and count 2.
        /// </summary>
        private async UniTask RefreshRecordContent()
        {
            string content = string.Empty;
            ActivityItem activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            var records = activity?.heroSkillSellData;
            if (records?.heroSkillRecords.Count > 0)
            {
                int totalCount = records.heroSkillRecords.Count;
                int startIndex = Mathf.Max(0, totalCount - 3);
                int count = totalCount - startIndex;
                List<HeroSkillRecord> lastTree = records.heroSkillRecords.GetRange(startIndex, count);
                // Ids are deduplicated, so a player appearing in several records is requested
                // once.
                HashSet<long> playerIDs = new HashSet<long>();
                foreach (HeroSkillRecord record in lastTree)
                {
                    playerIDs.Add(record.playerID);
                }
                // The lookup is tied to the hide cancellation token of this window.
                var list = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCachesAsync(playerIDs,
                    cancellationToken: GetCancellationTokenOnHide());
                // Null entries are skipped, and a repeated player id keeps the last cache seen.
                Dictionary<long, PlayerCacheInfoNew> caches = new Dictionary<long, PlayerCacheInfoNew>();
                if (list != null)
                {
                    foreach (PlayerCacheInfoNew cache in list)
                    {
                        if (cache != null)
                        {
                            caches[cache.playerID] = cache;
                        }
                    }
                }

                // Records whose player has no cache entry are left out, so fewer than three lines
                // can appear.
                foreach (HeroSkillRecord record in lastTree)
                {
                    if (caches.TryGetValue(record.playerID, out var cache))
                    {
                        string formatTime = UIHelper.GetFormatDateTime(record.time);
                        content += formatTime + " " +
                                   LocalizationMgr.Format("Text_Actv_Hero_Skill_Sell_Info", cache.playerName,
                                       mHeroSkillName, mMonsterName);
                        content += "\n";
                    }
                }
            }

            // With no records the text is set to empty.
            mTextRecordDesc.text = content;
        }

        #endregion

        #region Event

        /// <summary>
        /// Checks locally first and returns silently when the reward cannot be claimed. Only a
        /// failed request shows an error tip.
        /// </summary>
        private void ClaimReward(ItemUnitView itemUnit)
        {
            ErrorCode errorClaimReward = G.Player.GetMeta<ActivityMeta>().CheckCanClaimHeroSkillReward(mActivityId);
            if (!errorClaimReward)
            {
                return;
            }

            ErrorCode errorReq = G.Player.GetMeta<ActivityMeta>().ReqClaimHeroSkillReward(mActivityId);
            if (!errorReq)
            {
                UIHelper.PopErrCodeTips(errorReq);
            }
        }

        /// <summary>
        /// Does nothing without a content config; otherwise opens the common pack view for this
        /// activity.
        /// </summary>
        private void OnBtnObtainTrigger(GameObject go, PointerEventData data)
        {
            CActvHeroSkillSellCfg actvHeroSkillSellCfg = CActvHeroSkillSell.I(mContentID);
            if (actvHeroSkillSellCfg == null)
            {
                return;
            }
            UIHelper.ShowPackCommon(mActivityId);
        }

        /// <summary>
        /// Only a failed request is reported here. Navigation happens in
        /// OnFindHeroSkillTrialMonster when its event arrives for this activity.
        /// </summary>
        private void OnBtnGotoTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode errorReq = G.Player.GetMeta<ActivityMeta>().ReqFindHeroSkillTrialMonster(mActivityId);
            if (!errorReq)
            {
                UIHelper.PopErrCodeTips(errorReq);
            }
        }

        /// <summary>
        /// The bubble and the whole battle report panel open the same record popup for this
        /// activity.
        /// </summary>
        private void OnBtnBubbleTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvHeroSkillSellPop>(new UIActvHeroSkillSellPopData { activityId = mActivityId });
        }

        private void OnBtnRecordTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvHeroSkillSellPop>(new UIActvHeroSkillSellPopData { activityId = mActivityId });
        }

        #endregion

        /// <summary>
        /// Resolves nodes by fixed paths under the prefab root. The AddListener calls also output
        /// the button GameObjects that RefreshView toggles.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
            mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
            mGoHeroMainSkillTemplate = GameObject.FindByFullPath("Root/Skill/HeroMainSkillTemplate");
            mGoEffectReward = GameObject.FindByFullPath("Root/Bubble/Effect");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
            mTextSkillName = GameObject.GetComponent<GARBEZOText>("Root/Skill/SkillName");
            mTextSkillDesc = GameObject.GetComponent<GARBEZOText>("Root/Skill/SkillDesc");
            mModelDisplayConfigMonster = GameObject.GetComponent<ModelDisplayConfig>("Root/MonsterModel");
            mItemUnitViewReward = GameObject.GetComponent<ItemUnitView>("Root/Bubble/UIItemTemplate");
            mTextTips = GameObject.GetComponent<GARBEZOText>("Root/Tips");
            mImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mTextRecordDesc = GameObject.GetComponent<GARBEZOText>("Root/BattleReport/Desc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Skill/UIBtnCommon", OnBtnObtainTrigger, out mBtnObtain);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/UIBtnGoto", OnBtnGotoTrigger, out mBtnGoto);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BattleReport/Bubble", OnBtnBubbleTrigger, out mBtnBubble);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BattleReport", OnBtnRecordTrigger, out mBtnRecord);
        }
    }
}
