/*
 * Drives the screen for one hero champion road activity. On show it reads the activity's config
 * and player data, then fills in the story dialogue with up to two choice slots, the stage reward
 * track, the attack and defence stats, the action count, the score and the top ranked player.
 * Event handlers rerun RefreshView or RefreshGoalInfo when activity data, the action item or hero
 * ownership change. RefreshView also asks for the top rank entry, and that reply arrives later in
 * OnPullRankList. The nested OptionItem sends the chosen option to ActivityMeta. The nested
 * StageItem shows one stage reward and claims it when it can be claimed.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using GameCommon.Activity;
using alteria;
using GARBEZO.UI;
using UnityEngine;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using Framework;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// Screen for one activity instance, opened with a UIActivityData that supplies the activity's
    /// runtime id, its config id and whether this is the first open.
    /// </summary>
    [Identifier(-875093146)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroChampionRoad.prefab")]
    public class UIActvHeroChampionRoad : UIBase<UIActivityData>
    {
        /// <summary>
        /// Runtime activity id from Data. It is the key for ActivityMeta lookups and is compared
        /// with the ids carried by incoming events.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Config id from Data. It selects the CActvOnline row and the rule text.
        /// </summary>
        private int mActivityCfgId;
        /// <summary>
        /// Rank id from the activity config. It is used to request the rank list and to filter
        /// replies in OnPullRankList.
        /// </summary>
        private int mRankType;
        /// <summary>
        /// ContentID of the CActvOnline row. It is the key into CActvHeroChampionRoad, which holds
        /// the hero, the stage group and the dialogue settings.
        /// </summary>
        private int mContentID;

        /// <summary>
        /// Stage ids for the reward track. RefreshView rebuilds this list, and BindStageItemData
        /// reads it by index.
        /// </summary>
        private List<int> mStageCfgIDs = new List<int>();
        private UIBtnGift mUIBtnGift;
        private UIBtnGift mMaskUIBtnGift;
        private ActvRank mActvRank;
        private List<OptionItem> mOptionItems = new List<OptionItem>();
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        private UIPlayerAvatar mUIPlayerAvatar;
        /// <summary>
        /// Number of choice slots built in OnLoad. They map to the Choose children Left and Right.
        /// </summary>
        private const int OPTION_COUNT = 2;
        /// <summary>
        /// World position for the find button. It stays null when ActivityMeta has no position, and
        /// the position update event replaces it.
        /// </summary>
        private Vec3 mPos;

        protected override void OnLoad()
        {
            // Widget fields must be resolved first, because the AddSingle calls and the stage
            // binding below use them.
            OnAutoLoad();

            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mActvRank = WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            // The stage controller calls BindStageItemData for each child it creates after
            // RefreshChildCount.
            mChildGroupControllerStage.AddRefreshBarEvent<StageItem>(BindStageItemData);
            for (int i = 0; i < OPTION_COUNT; ++i)
            {
                // Slot 0 wraps Choose/Left and slot 1 wraps Choose/Right. Their order sets the
                // option index later sent with a selection.
                string path = i == 0 ? "Left" : "Right";
                var go = mGoChoose.FindByFullPath(path);
                mOptionItems.Add(new OptionItem(go));
            }
        }


        protected override void OnShown()
        {
            base.OnShown();
            // The ids are copied from Data on every show, so a reused window picks up whichever
            // activity it was opened for.
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var cfg = CActvOnline.I(mActivityCfgId);
            mContentID = cfg.ContentID;

            mRankType = cfg.RankID;
            mUIBtnGift.ShowGift(mActivityId);
            mActvRank.ShowRank(mActivityId);

            var chRoadCfg = CActvHeroChampionRoad.I(mContentID);
            // The opening dialogue is shown only when Data marks a first open and the config has a
            // positive dialogue id.
            if (Data.FirstStatus && chRoadCfg.OpenDialogueID > 0)
            {
                WndMgr.Show<UINpcDialogue>(new UINpcDialogueData
                {
                    firstDialogueCfgID = chRoadCfg.OpenDialogueID
                });
            }

            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // If the player does not own the road's hero, the activity's opening gift pack is
            // shown at once. RefreshView covers the same case with the mask.
            if (!heroMeta.IsHaveHero(chRoadCfg.HeroID))
            {
                UIHelper.ShowPackCommon(G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId).heroChampionRoadData.openGiftId);
            }

            mPos = G.Player.GetMeta<ActivityMeta>().GetActivityUnitPos(mActivityId);
            // The find button is only usable once a unit position is known.
            // OnActvHeroChampionRoadUnitPosUpdate turns it on later.
            mBtnFindBtn.SetActive(mPos != null);
            // The preview button appears only when the config names a skin to preview.
            mBtnBtnHeroInfo.SetActive(chRoadCfg.BigRewardSkinPreview > 0);
            
            UIHelper.SetActivityBaseInfo(
                mActivityId,
                mGARBEZOTextTxtTitle,
                mGARBEZOTextActvDesc,
                mGARBEZOTextTime,
                mGARBEZOImageBG,
                mBtnBtnInfo,
                null,
                mGoTime);

            // RefreshView runs first because it rebuilds mStageCfgIDs and the stage list.
            // RefreshGoalInfo only reads config and activity data.
            RefreshView();
            RefreshGoalInfo();
        }


        protected override void OnHidden()
        {
            base.OnHidden();
            // Choice slots are hidden on close. RefreshView shows again only the slots it binds.
            foreach (var item in mOptionItems)
            {
                item.Hide();
            }
        }


        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each handler is registered with this as owner, so the single UnregisterEvent(this)
            // call removes all seven.
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnActvHeroChampionRoadInfoUpdate, OnActvHeroChampionRoadInfoUpdate, this);
            EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, OnGainHero, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<long, Vec3>(TEventType.ActvHeroChampionRoadUnitPosUpdate, OnActvHeroChampionRoadUnitPosUpdate, this);
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// The controller may ask for indexes beyond the list after a refresh shrinks it. Those
        /// calls are ignored. The last stage is flagged so it can show the big reward background.
        /// </summary>
        private void BindStageItemData(int index, StageItem model)
        {
            if (index < 0 || index >= mStageCfgIDs.Count) return;
            model.BindData(mActivityId, mStageCfgIDs[index], index == mStageCfgIDs.Count - 1);
        }
        
        /// <summary>
        /// Stores the new position for the find button and makes the button visible.
        /// </summary>
        private void OnActvHeroChampionRoadUnitPosUpdate(long activityId,Vec3 pos)
        {
            mBtnFindBtn.SetActive(true);
            mPos = pos;
        }

        private void OnActvHeroChampionRoadInfoUpdate(long activityId)
        {
            // Updates for other activities are ignored. Matching ones refresh the goal and the
            // full view.
            if (activityId != mActivityId) return;

            RefreshGoalInfo();
            RefreshView();
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // The action item feeds the displayed action count, so any storage change that
            // includes it triggers a full refresh.
            if (updateItemCfgIDs.Contains(CConstCfg.Instance.ActvHeroChampionRoadItem))
            {
                RefreshView();
            }
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            // Same check as OnStorageChanged, for changes reported as a resource change.
            if (resID == CConstCfg.Instance.ActvHeroChampionRoadItem)
            {
                RefreshView();
            }
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // A sub-activity change can finish a stage, which changes the next goal. StageItem
            // handles its own redraw.
            if (activityId != mActivityId) return;

            RefreshGoalInfo();
        }

        private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroId)
        {
            // Refreshes only when errorCode tests true, the same test the option click uses. There
            // a false result leads to an error tip. Heroes other than this road's hero are
            // ignored.
            if (errorCode)
            {
                if (!HeroUtils.IsSameHero(CActvHeroChampionRoad.I(mContentID).HeroID, heroCfgId)) return;
                RefreshView();
            }
        }

        /// <summary>
        /// Rebuilds everything that depends on player data. It returns early, leaving the previous
        /// values on screen, when the activity or its champion road data is missing.
        /// </summary>
        private void RefreshView()
        {
            // Asks for rank entries from position 0. The reply goes to OnPullRankList, which
            // accepts only replies with begin 0 and a matching rank type.
            G.Player.GetMeta<RankMeta>().ReqPullRankList(mRankType, mActivityId, 0, 1);
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem == null || activityItem.heroChampionRoadData == null) return;

            // A positive chanceContentId opens the reward window over this one, passing the same
            // activity data.
            if (activityItem.heroChampionRoadData.chanceContentId > 0)
            {
                WndMgr.Show<HeroChampionReward>(Data);
            }

            mGARBEZOTextTotalActionNum.text = UIHelper.ThreeDigitsCommaSeparated(activityItem.heroChampionRoadData.actionTotalNum);

            var chRoadCfg = CActvHeroChampionRoad.I(mContentID);

            
            mStageCfgIDs.Clear();
            // The stage ids come from the stage progress group named in the road config. If the
            // group is missing, the list stays empty and the track shows no children.
            if (CStageProgress.Instance.Group2RewardIds.TryGetValue(chRoadCfg.StageProgressGroupID, out var messge))
            {
                mStageCfgIDs.AddRange(messge.Vals);
            }
            mChildGroupControllerStage.RefreshChildCount(mStageCfgIDs.Count);

            // The mask over the pack stays up until the player owns the road's hero.
            mGoMaskPack.SetActive(!G.Player.GetMeta<HeroMeta>().IsHaveHero(chRoadCfg.HeroID));

            // Once the stage named by GetPropStage is finished, the plain text is shown. Until
            // then the condition text names that stage and the hero.
            if (activityItem.finishSubItems.TryGetValue(chRoadCfg.GetPropStage, out var subItem) && subItem.finished)
            {
                mGoTxt.SetActive(true);
                mGARBEZOTextConditionDesc.gameObject.SetActive(false);
            }
            else
            {
                mGoTxt.SetActive(false);
                mGARBEZOTextConditionDesc.gameObject.SetActive(true);
                var stageProgressCfg = CStageProgress.I(chRoadCfg.GetPropStage);
                var heroCfg = CHero.I(chRoadCfg.HeroID);
                mGARBEZOTextConditionDesc.text = LocalizationMgr.Format("Text_Actv_Champion_Road_Prop_Desc",
                    LocalizationMgr.Get(stageProgressCfg.StageName), LocalizationMgr.Get(heroCfg.Name));
            }


            mGARBEZOTextAtkNum.text = UIHelper.GetAttrPctShowVal(activityItem.heroChampionRoadData.atkNum);
            mGARBEZOTextDefNum.text = UIHelper.GetAttrPctShowVal(activityItem.heroChampionRoadData.defNum);


            // The current story node comes from the player's data, not the config. It supplies the
            // picture, the dialogue text and the options.
            var contentCfg = CChampionRoadContent.I(activityItem.heroChampionRoadData.contentId);

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageContentImg, contentCfg.ContentImg);
            mGARBEZOTextDialgueTxt.text = contentCfg.PlotContent;


            // A null option hides its slot but still uses up an index, so each bound slot's index
            // equals the option's position in the config. For example, with Options [A, null],
            // slot 0 is bound with index 0 and slot 1 is hidden. With Options [A], the trailing
            // loop hides slot 1.
            int index = 0;
            foreach (var option in contentCfg.Options)
            {
                if (option == null)
                {
                    mOptionItems[index].Hide();
                    ++index;
                }
                else
                {
                    mOptionItems[index].BindData(mActivityId, index, contentCfg.ID, option);
                    ++index;
                }
            }
            for (; index < mOptionItems.Count; ++index)
            {
                mOptionItems[index].Hide();
            }


            // The action count adds today's remaining action time to the White quality count of
            // the action item. For example, 3 and 5 show 8.
            mGARBEZOTextActionNum.text = UIHelper.ThreeDigitsCommaSeparated(activityItem.heroChampionRoadData.todayActionTime +
                G.Player.GetMeta<StorageMeta>().GetItemNum(CConstCfg.Instance.ActvHeroChampionRoadItem, ItemQualityType.White));



            // The score is computed from the road data and the content id rather than read from a
            // field.
            mGARBEZOTextPowerNum.text = UIHelper.ThreeDigitsCommaSeparated(ActivityHotfixUtils.GetHeroChampionRoadScore(activityItem.heroChampionRoadData,mContentID));
        }

        /// <summary>
        /// Shows the condition of the next unmet stage. It walks the group's stages in config order
        /// and stops at the first one that is not in finishSubItems and has a positive
        /// StageCondition.
        /// </summary>
        private void RefreshGoalInfo()
        {
            var chRoadCfg = CActvHeroChampionRoad.I(mContentID);
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);

            if (!CStageProgress.Instance.Group2RewardIds.TryGetValue(chRoadCfg.StageProgressGroupID, out var messagevalue)) return;

            string conditionText = null;
            foreach (var id in messagevalue.Vals)
            {
                // Presence in finishSubItems is enough to skip a stage here, whatever its finished
                // flag. For stages [101, 102, 103], where 101 is present, 102 has condition 0 and
                // 103 has condition 7, the text comes from 103.
                if (activityItem.finishSubItems.ContainsKey(id)) continue;
                var stageProgressCfg = CStageProgress.I(id);
                if (stageProgressCfg.StageCondition > 0)
                {
                    var stageConditionCfg = CStageCondition.I(stageProgressCfg.StageCondition);
                    conditionText = LocalizationMgr.Format(stageConditionCfg.ConditionDesc, stageConditionCfg.ConditionValue,
                        LocalizationMgr.Get(stageProgressCfg.StageName));
                    break;
                }
            }

            // When no stage qualifies, the goal panel is hidden.
            mGoGoal.SetActive(conditionText != null);
            if (conditionText != null)
            {
                mGARBEZOTextGoalTxt.text = conditionText;
            }
        }

        private void OnPullRankList(PullRankListAck msg)
        {
            // Replies for another rank type, another page or an empty list hide the champion
            // panel.
            if (msg.key.rankType != mRankType || msg.begin != 0 || msg.totalRanklist.Count <= 0)
            {
                mGoChampionShow.SetActive(false);
                return;
            }
            
            mGoChampionShow.SetActive(true);
            
            
            
            // Entry 0 of the list is the top player. Their cached name and avatar fill the
            // champion panel.
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(msg.totalRanklist[0].id, mGARBEZOTextTop1PlayerName, mUIPlayerAvatar);

            // My rank is shown only when the reply carries the player's own slot.
            mGoMyRank.SetActive(msg.selfRankSlotItemData != null);
            if (msg.selfRankSlotItemData != null)
            {
                UIHelper.ShowSelfRankText(msg.selfRankSlotItemData.rank, mGARBEZOTextMyRank);
            }
        }

        //前往按钮
        private void OnBtnFindBtnTrigger(GameObject go, PointerEventData data)
        {
            // Travel is refused while the scene is crossing, and an error tip is shown instead.
            if (G.Player.GetMeta<SceneMeta>().IsCrossing)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
                return;
            }

            // The activity main panel is closed before moving the view to the stored world
            // position.
            WndMgr.Hide<UIActvMainPanel>();
            UIHelper.GoToWorldByPosition(mPos.V3);
        }

        private void OnBtnBtnHeroInfoTrigger(GameObject go, PointerEventData data)
        {
            var actvHeroChampionRoadCfg = CActvHeroChampionRoad.I(mContentID);
            WndMgr.Show<UIHeroSkinPreview>(new UIHeroSkinPreviewData()
            {
                SkinID = actvHeroChampionRoadCfg.BigRewardSkinPreview,
            });

        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            // Opens the ways to obtain the action item, the same item counted in the action
            // number.
            UIHelper.ShowItemObtain(
                CConstCfg.Instance.ActvHeroChampionRoadItem,
                1,
                0,
                true);
        }

        /// <summary>
        /// Button on the mask pack. It reopens the activity's opening gift pack, the same one
        /// OnShown shows when the hero is missing.
        /// </summary>
        private void OnBtnUIBtnGiftTrigger(GameObject go, PointerEventData data)
        {
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // With no activity data there is no gift id to show.
            if (activityItem == null)  return;
            UIHelper.ShowPackCommon(activityItem.heroChampionRoadData.openGiftId);
        }

        #region GeneratedContent

        protected GameObject mGoTime;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoActvRank;
        protected GameObject mGoMyRank;
        protected GameObject mGoItem;
        protected GameObject mGoGoal;
        protected GameObject mGoLeft;
        protected GameObject mGoMaskPack;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoTxt;
        protected GameObject mGoChampionShow;
        protected GameObject mGoChoose;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextActvDesc;
        protected GARBEZOText mGARBEZOTextMyRank;
        protected ChildGroupController mChildGroupControllerStage;
        protected GARBEZOText mGARBEZOTextPowerNum;
        protected GARBEZOText mGARBEZOTextActionNum;
        protected GARBEZOText mGARBEZOTextAtkNum;
        protected GARBEZOText mGARBEZOTextDefNum;
        protected GARBEZOText mGARBEZOTextGoalTxt;
        protected GARBEZOImage mGARBEZOImageContentImg;
        protected GARBEZOText mGARBEZOTextDialgueTxt;
        protected GARBEZOText mGARBEZOTextConditionDesc;
        protected GARBEZOText mGARBEZOTextTop1PlayerName;
        protected GARBEZOText mGARBEZOTextTotalActionNum;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnUIBtnGift;
        protected GameObject mBtnBtnAdd;
        protected GameObject mBtnBtnHeroInfo;
        protected GameObject mBtnFindBtn;

        /// <summary>
        /// Resolves every widget by its path under the prefab root and attaches click handlers. The
        /// out parameters return the button objects, so OnShown can toggle FindBtn and BtnHeroInfo.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Top/Time");
            mGoUIPlayerAvatar = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Top/ChampionShow/UIPlayerAvatar");
            mGoActvRank = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Top/ActvRank");
            mGoMyRank = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Top/ChampionShow/MyRank");
            mGoItem = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Info/StageInfo/Stage/Item");
            mGoGoal = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Info/Goal");
            mGoLeft = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Info/Dialogue/ContentImg/Choose/Left");
            mGoMaskPack = GameObjectExtensions.FindByFullPath(GameObject, @"Root/MaskPack");
            mGoUIBtnGift = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Top/UIBtnGift");
            mGoTxt = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Info/Prop/Txt");
            mGoChampionShow = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Top/ChampionShow");
            mGoChoose = GameObjectExtensions.FindByFullPath(GameObject, @"Root/Actv/Info/Dialogue/ContentImg/Choose");
            mGARBEZOImageBG = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, @"Root/BG");
            mGARBEZOTextTxtTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Top/txt_title");
            mGARBEZOTextTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Top/Time/txt");
            mGARBEZOTextActvDesc = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Top/ActvDesc");
            mGARBEZOTextMyRank = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Top/ChampionShow/MyRank/txt");
            mChildGroupControllerStage = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, @"Root/Actv/Info/StageInfo/Stage");
            mGARBEZOTextPowerNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/Power/Bg/Num");
            mGARBEZOTextActionNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/ActionTime/Bg/Num");
            mGARBEZOTextAtkNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/Prop/ATK/Num");
            mGARBEZOTextDefNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/Prop/DEF/Num");
            mGARBEZOTextGoalTxt = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/Goal/Condition/Txt");
            mGARBEZOImageContentImg = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, @"Root/Actv/Info/Dialogue/ContentImg");
            mGARBEZOTextDialgueTxt = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/Dialogue/ContentImg/ImgDesc");
            mGARBEZOTextConditionDesc = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/Prop/ConditionDesc");
            mGARBEZOTextTop1PlayerName = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Top/ChampionShow/Bg/PlayerName/Txt");
            mGARBEZOTextTotalActionNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, @"Root/Actv/Info/UseActionTime/Bg/Num");

            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, @"Root/Actv/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, @"Root/MaskPack/Title/UIBtnGift", OnBtnUIBtnGiftTrigger, out mBtnUIBtnGift);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, @"Root/Actv/Info/ActionTime/BtnAdd", OnBtnBtnAddTrigger, out mBtnBtnAdd);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, @"Root/Actv/Info/StageInfo/BtnInfo", OnBtnBtnHeroInfoTrigger, out mBtnBtnHeroInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, @"Root/Actv/Top/FindBtn", OnBtnFindBtnTrigger, out mBtnFindBtn);

        }

        /// <summary>
        /// One choice slot in the dialogue. The parent binds it to one config option at a time, and
        /// clicking anywhere on it sends that option as the player's selection.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroChampionRoad), @"Root/Actv/Info/Dialogue/ContentImg/Choose/Left")]
        class OptionItem: UIWidget
        {
            private long mActivityId;
            private int mOptionIndex;
            private int mContentId;
            private CChampionRoadContentOption mOptionInfo;

            public OptionItem()
            {
            }

            /// <summary>
            /// Wraps an existing Left or Right child of Choose, created by the parent's OnLoad.
            /// </summary>
            public OptionItem(GameObject go)
            {
                GameObject = go;
            }

            #region UIWidget

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
                EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            #endregion

            #region Event

            /// <summary>
            /// Only options that cost an item watch storage. The Have count is redrawn when that
            /// item changes.
            /// </summary>
            private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
            {
                if (mOptionInfo.CostItem <= 0) return;
                if (updateItemCfgIDs.Contains(mOptionInfo.CostItem))
                {
                    RefreshView();
                }
            }

            /// <summary>
            /// Same rule as OnStorageChanged, for resource change events.
            /// </summary>
            private void OnResChanged(int resID, long count, string reason)
            {
                if (mOptionInfo.CostItem <= 0)  return;
                if (resID == mOptionInfo.CostItem)
                {
                    RefreshView();
                }
            }

            #endregion

            /// <summary>
            /// Shows the slot if it is hidden, because OnHidden and RefreshView hide unused slots.
            /// It then stores the ids the click handler sends and redraws.
            /// </summary>
            public void BindData(long activityId, int optionIndex, int contentId, CChampionRoadContentOption optionInfo)
            {
                if (!IsActive)  Show();
                mActivityId = activityId;
                mOptionIndex = optionIndex;
                mContentId = contentId;
                mOptionInfo = optionInfo;
                RefreshView();
            }

            /// <summary>
            /// Options without a cost show only their text. Otherwise the cost box shows the item
            /// icon, the cost, the player's owned count of that item and the effect text.
            /// </summary>
            private void RefreshView()
            {
                mGoCostBox.SetActive(mOptionInfo.CostItem > 0);
                mGARBEZOTextTxt.text = mOptionInfo.OptionsTxt;
                if (mOptionInfo.CostItem > 0)
                {
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageItemIcon, CItem.I(mOptionInfo.CostItem).DKIcon);
                    mGARBEZOTextCostNum.text = UIHelper.ThreeDigitsCommaSeparated(mOptionInfo.CostNum);
                    mGARBEZOTextHave.text = LocalizationMgr.Format("Text_Actv_Champion_Road_Rank_Have", G.Player.GetMeta<StorageMeta>().GetItemNum(mOptionInfo.CostItem, ItemQualityType.White));
                    mGARBEZOTextEffect.text = mOptionInfo.EffectDesc;
                }
            }


            /// <summary>
            /// Bound to the slot's root object, so both the Left and Right slots use it. Sends the
            /// activity id, the content id and this slot's option index. A false result shows the
            /// matching error tip. The screen itself updates through the info update event.
            /// </summary>
            private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
            {
                var ret = G.Player.GetMeta<ActivityMeta>().ReqActivityHeroChampionRoadSelectOptionReq(mActivityId, mContentId, mOptionIndex);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }
            }

            #region GeneratedContent

            protected GameObject mGoCostBox;
            protected GARBEZOImage mGARBEZOImageItemIcon;
            protected GARBEZOText mGARBEZOTextCostNum;
            protected GARBEZOText mGARBEZOTextEffect;
            protected GARBEZOText mGARBEZOTextHave;
            protected GARBEZOText mGARBEZOTextTxt;

            public GameObject GoCostBox => mGoCostBox;
            public GARBEZOImage GARBEZOImageItemIcon => mGARBEZOImageItemIcon;
            public GARBEZOText GARBEZOTextCostNum => mGARBEZOTextCostNum;
            public GARBEZOText GARBEZOTextEffect => mGARBEZOTextEffect;
            public GARBEZOText GARBEZOTextHave => mGARBEZOTextHave;
            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            /// <summary>
            /// Paths are relative to this slot's object. The click listener is attached to the slot
            /// root.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoCostBox = GameObjectExtensions.FindByFullPath(mGo, @"CostBox");
                mGARBEZOImageItemIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, @"CostBox/Img/ItemIcon");
                mGARBEZOTextCostNum = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, @"CostBox/Img/Cost/Num");
                mGARBEZOTextEffect = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, @"CostBox/Effect");
                mGARBEZOTextHave = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, @"CostBox/Have");
                mGARBEZOTextTxt = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, @"Bg/Txt");

                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnLeftTrigger);
            }

            #endregion
        }

        /// <summary>
        /// One reward on the stage track. It shows the stage's reward item and name and a red
        /// point, and it either claims the reward or shows a tip for it.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroChampionRoad), @"Root/Actv/Info/StageInfo/Stage/Item")]
        class StageItem : UIWidget
        {
            private long mActivityID;
            private int mSubActivityID;

            public StageItem()
            {
            }

            public StageItem(GameObject go)
            {
                GameObject = go;
            }

            #region UIWidget

            protected override void OnLoad()
            {
                OnAutoLoad();
                // Tapping the reward icon goes to OnBtnIconTrigger with the tapped item view.
                mItemUnitViewUIItemTemplate.onClick = OnBtnIconTrigger;
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            #endregion

            /// <summary>
            /// Adds a red point keyed by activity id and stage id. It then fills the reward and
            /// name from the stage progress config, and shows the big reward background only for
            /// the last stage.
            /// </summary>
            public void BindData(long activityID, int subActivityID, bool isLast)
            {
                RedPointComponentHelper.AddRedPoint(mGo, RedPointType.Activity, activityID, subActivityID);
                mActivityID = activityID;
                mSubActivityID = subActivityID;

                var subActvTemplateId = CStageProgress.I(mSubActivityID);
                mItemUnitViewUIItemTemplate.Refresh(subActvTemplateId.RewardID);
                mGARBEZOTextTxt.text = subActvTemplateId.StageName;

                mGoBgbigreward.SetActive(isLast);

                RefreshView();
            }

            /// <summary>
            /// State comes from finishSubItems. An absent stage counts as neither finished nor
            /// received. Finished but not received shows the effect and the light. Finished and
            /// received shows only the light and the received mark.
            /// </summary>
            private void RefreshView()
            {
                var meta = G.Player.GetMeta<ActivityMeta>();
                var activityItem = meta.GetActivityData(mActivityID);
                bool received = false;
                bool finished = false;

                if (activityItem != null && activityItem.finishSubItems.TryGetValue(mSubActivityID, out var subItemValue))
                {
                    received = subItemValue.received;
                    finished = subItemValue.finished;
                }
                mItemUnitViewUIItemTemplate.SetReceived(received);
                mGoEffect.SetActive(finished && !received);
                mGoLight.SetActive(finished);
            }

            private void OnRefreshSubActivityUI(long activityID, int subActivityID)
            {
                // Only events for this exact activity and stage redraw this item.
                if (activityID != mActivityID || mSubActivityID != subActivityID) return;
                RefreshView();
            }

            private void OnBtnIconTrigger(ItemUnitView itemUnitView)
            {
                var meta = G.Player.GetMeta<ActivityMeta>();

                // A claimable reward is claimed at once. The claim result goes through
                // CheckErrorCode, and no tip is shown.
                if (meta.CheckCanReceiveActivityReward(mActivityID, mSubActivityID))
                {
                    UIHelper.CheckErrorCode(meta.ReceiveActivityReward(mActivityID, mSubActivityID));
                    return;
                }
                var subActvTemplateId = CStageProgress.I(mSubActivityID);

                // Otherwise a bubble tip listing the stage's reward opens above the tapped icon,
                // anchored at its RectTransform.
                var itemRt = itemUnitView.iconImage.transform as RectTransform;
                WndMgr.Show<UIBubbleTip>(new BubbleTipData()
                {
                    title = "",
                    arrowDir = ArrowDir.Down,
                    rectTransform = itemRt,
                    rewardID = subActvTemplateId.RewardID,
                });

            }

            #region GeneratedContent

            protected GameObject mGoEffect;
            protected GameObject mGoLight;
            protected GameObject mGoBgbigreward;
            protected ItemUnitView mItemUnitViewUIItemTemplate;
            protected GARBEZOText mGARBEZOTextTxt;

            public GameObject GoEffect => mGoEffect;
            public GameObject GoLight => mGoLight;
            public GameObject GoBgbigreward => mGoBgbigreward;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            private void OnAutoLoad()
            {
                mGoEffect = GameObjectExtensions.FindByFullPath(mGo, @"BG/Reward/Effect");
                mGoLight = GameObjectExtensions.FindByFullPath(mGo, @"BG/Light");
                mGoBgbigreward = GameObjectExtensions.FindByFullPath(mGo, @"BG/Reward/bgbigreward");
                mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(mGo, @"BG/Reward/UIItemTemplate");
                mGARBEZOTextTxt = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, @"BG/Txt");
            }

            #endregion
        }
        #endregion
    }
}
