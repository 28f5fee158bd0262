/*
 * Runs an activity window. When it is shown, it takes the activity id and config id from its data,
 * resolves the rank type, and lets RefreshView fill the sub-widgets, the score, the skill list and
 * the hero section from the exercise config. OnLoad must run before OnShown, because it finds the
 * child objects and creates the sub-widgets that every later call uses. Three events keep the view
 * current: a score update, a damage calculation and a self-rank reply. The buttons lead to rules,
 * rewards, hero preview, hero info, item sources and troop creation.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameEvent;
using GARBEZO.UI;
using Utils;
using Activity = GameCommon.Activity;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(1408589819)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvExercise.prefab", "Window", UILabel.Label3)]
    public class UIActvExercise : UIBase<UIActivityData>
    {
        /// <summary>
        /// Runtime id of the activity being shown, set in OnShown. Events and requests for other
        /// activities are filtered against it.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Config id of the activity. The exercise config is looked up through
        /// ActivityUtils.GetActvExerciseID from this id, not from mActivityId.
        /// </summary>
        private int mActivityCfgId;
        /// <summary>
        /// Rank type taken from the online-activity config in OnShown. Self-rank replies for any
        /// other rank type are dropped.
        /// </summary>
        private int mRankType;

        private UIBtnGift mUIBtnGift;
        private ActvRank mActvRank;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        private UIRankTopThree mUIRankTopThree;
        private UIHeroSquareUnit mUIHeroSquareUnit;

        /// <summary>
        /// Skill ids from the exercise config, replaced on every RefreshView. ProvideData indexes
        /// into this list, so it must be set before the scroll view refreshes its cells.
        /// </summary>
        private IReadOnlyList<int> mSkillIDs;

        protected GameObject mGoTime;
        protected GameObject mGoModel;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoBtn;
        protected GameObject mGoDailyGift;
        protected GameObject mGoUIRankTopThree;
        protected GameObject mGoHeroRoot;
        protected GameObject mGoHeroSquareTemplate;
        protected GameObject mGoActvRank;
        protected GameObject mGoHeroMainSkillTemplate;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected EffectDisplay mEffectDisplayModel;
        protected GARBEZOText mGARBEZOTextBuff;
        protected GARBEZOText mGARBEZOTextPower;
        protected GARBEZOText mGARBEZOTextTxtRank;
        protected GARBEZOText mGARBEZOTextTxtEndTip;
        protected GARBEZOText mGARBEZOTextHeroDesc;
        protected GARBEZOImage mImageMask;
        protected GARBEZOText mGARBEZOTextDamageTitle;
        protected LoopHorizontalScrollRect mLoopVerticalScrollRectScrollView;
        protected GameObject mBtnInfo;
        protected GameObject mBtnReward;
        protected GameObject mBtnUIBtnAttack;
        protected GameObject mBtnUIHeroPower;
        protected GameObject mBtnUIHeroGet;
        
        protected override void OnLoad()
        {
            // Must come first: the AddSingle calls below read the GameObject fields that
            // OnAutoLoad fills, and they would get null without it.
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mActvRank = WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mUIRankTopThree = WidgetContainer.AddSingle<UIRankTopThree>(mGoUIRankTopThree);
            mUIHeroSquareUnit = WidgetContainer.AddSingle<UIHeroSquareUnit>(mGoHeroSquareTemplate);
            // Clicking the hero square opens the hero preview for the configured hero.
            mUIHeroSquareUnit.onClickUnit = OnBtnHeroTrigger;
            // The scroll view builds HeroMainSkillTemplate cells from the template and calls
            // ProvideData to fill each visible index.
            LoopScrollFactory.Create<HeroMainSkillTemplate>(mLoopVerticalScrollRectScrollView, mGoHeroMainSkillTemplate, ProvideData, WidgetContainer);
        }
        

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // The rank type depends only on the config id, so it is resolved once per show, before
            // the top-three widget is bound and the view is filled.
            mRankType = CActvOnline.I(mActivityCfgId).RankID;
            mUIRankTopThree.BindRankType(mRankType,mActivityId);
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown on the activity time text, which UIHelper.SetActivityBaseInfo is
            // given in RefreshView.
            UIHelper.StopTiming(mGARBEZOTextTime);
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mActvRank.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Score updates arrive as three longs: activity id, new score and old score. Only the
            // id is used for filtering, and the view then reads the score again itself.
            EventMgr.I.RegisterEvent<long, long,long>(TEventType.OnUpdateActivityProgressScore,OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot,OnGetSelfRankSlot, this);
            EventMgr.I.RegisterEvent(TEventType.OnActivityExerciseDamageCalculate, OnActivityExerciseDamageCalculate, this);
        }

        private void OnActivityExerciseDamageCalculate()
        {
            // Rebinds with the stored rank type and activity id so the top-three list reflects the
            // newly calculated damage.
            mUIRankTopThree.BindRankType(mRankType,mActivityId);
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner in one call, so it covers
            // all three events above.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            // Progress updates for other activities are ignored. A match redraws the whole view,
            // not only the score text.
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void ProvideData(HeroMainSkillTemplate unit, int index)
        {
            // Cells outside the current skill list are left unchanged, for example when the scroll
            // view asks for an index after the list has shrunk.
            if(index<0||index>=mSkillIDs.Count)
            {
                return;
            }
            // Cells are reused while scrolling, so the handler is removed before it is added.
            // Otherwise one click would open the bubble once for each time the cell was filled.
            unit.onClickAction -= OnMainSkillClick;
            unit.onClickAction += OnMainSkillClick;
            unit.ShowSkill(mSkillIDs[index], null);
        }

        private void OnMainSkillClick(HeroMainSkillTemplate model)
        {
            // The bubble is anchored to the clicked cell's RectTransform with the arrow pointing
            // down. The skill id is built from the cell's skill config id with 1 as the second
            // argument.
            UIHelper.ShowUIHeroSkillBubble(
                HeroUtils.GenHeroSkillID(model.SkillCfgID, 1), ArrowDir.Down,
                model.GameObject.transform as RectTransform, BubbleType.Skill, false);
        }

        private void RefreshView()
        {
            // Each sub-widget fills itself from the activity id. After that, the shared base info
            // fills the title, description, time, mask, info button and model.
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId);
            mDailyGift.Show(mActivityId);
            mActvRank.ShowRank(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId,mGARBEZOTextTitle,mGARBEZOTextDesc,mGARBEZOTextTime,mImageMask,mBtnInfo,null, mGoTime,null,mEffectDisplayModel);
            var cfg = CActvExercise.I(Activity.ActivityUtils.GetActvExerciseID(mActivityCfgId));
            // The skill list is swapped first, then the count is set and cells are refreshed, so
            // ProvideData always indexes the new list.
            mSkillIDs = cfg.SkillContentID;
            mLoopVerticalScrollRectScrollView.totalCount = mSkillIDs.Count;
            mLoopVerticalScrollRectScrollView.RefreshCells();
            var score = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityProgressScore(mActivityId);
            // Settlement type 2 selects a different localization key for the score title; every
            // other value uses the damage key.
            mGARBEZOTextDamageTitle.text=cfg.ActvSettlementType==2?"Text_Actv_LingShuang_Score_Desc":"Text_Actv_Exercise_Rank_Dmg";
            // A score of 0 means nothing has been recorded yet. The text then shows a localized
            // prompt built with the monster's name from the config's MonsterID instead of the
            // number.
            if (score==0)
            {
                var monsterName = LocalizationMgr.Get(CUnitConfigMonster.I(cfg.MonsterID).Name);
                mGARBEZOTextPower.text = LocalizationMgr.Format("Text_Actv_Exercise_Dmg_Desc", monsterName);
            }
            else
            {
                mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(score);            
            }
            // In the end-show phase, the buff text and the attack button area are hidden, and the
            // rank text and the end tip are shown instead.
            var isEnd = Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            mGARBEZOTextBuff.gameObject.SetActive(!isEnd);
            mGoBtn.SetActive(!isEnd);
            mGARBEZOTextTxtRank.gameObject.SetActive(isEnd);
            mGARBEZOTextTxtEndTip.gameObject.SetActive(isEnd);
            RefreshHeroInfo();
            mUIRankTopThree.Refresh();
            // The end-show check is repeated here to pick what goes into the shown widgets. The
            // rank request is answered through OnGetSelfRankSlot, and the tip counts down to the
            // end-show time and calls ShowEndTimeOver when it finishes.
            if (Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckIsActivityEndShow(mActivityId))
            {
                Logic.G.Player.GetMeta<Logic.RankMeta>().ReqGetSelfRankSlot(mRankType,mActivityId);
                UIHelper.StartTiming(mGARBEZOTextTxtEndTip, 
                    Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityEndShowTime(mActivityId), 
                    "Text_Actv_End_Show_Time_Tip",  null,true,ShowEndTimeOver,null,false,1,null,1);
            }
            else
            {
                // Before the end, the buff text is filled from the configured buff and its value.
                var affixDesc = UIHelper.GetAffixInfo(cfg.Buff, cfg.BuffValue, true);
                mGARBEZOTextBuff.text = affixDesc;
            }
        }

        private void RefreshHeroInfo()
        {
            var cfg = CActvExercise.I(Activity.ActivityUtils.GetActvExerciseID(mActivityCfgId));
            // A HeroID of zero or less, or an id with no hero config, hides the whole hero section
            // and skips the rest.
            if (cfg.HeroID<=0)
            {
                mGoHeroRoot.SetActive(false);
                return;
            }
            var heroCfg = CHero.I(cfg.HeroID);
            if (heroCfg==null)
            {
                mGoHeroRoot.SetActive(false);
                return;
            }
            mGoHeroRoot.SetActive(true);
            // StarValue is divided by 10000 and printed with one decimal: 15000 shows as "1.5" and
            // 5000 as "0.5".
            mGARBEZOTextHeroDesc.text = LocalizationMgr.Format("Text_ActvExercise_Hero_Star_Add", LocalizationMgr.Get(heroCfg.Name),(cfg.StarValue/10000f).ToString("F1"));
            var heroData = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(cfg.HeroID);
            var haveHero = Logic.G.Player.GetMeta<Logic.HeroMeta>().IsHaveHero(cfg.HeroID);
            // A hero that is not owned gives null heroData, so isMaxStar is false and the square
            // is drawn with star level and step 0.
            var isMaxStar = heroData!=null && HeroUtils.IsMaxStar(heroData.starLevel, heroData.starStep);
            // The get button shows only when the hero is missing. The power button shows only when
            // the hero is owned and not at max star, so the two never show together.
            mBtnUIHeroGet.SetActive(!haveHero);
            mBtnUIHeroPower.SetActive(haveHero && !isMaxStar);
            mUIHeroSquareUnit.Show();
            mUIHeroSquareUnit.RefreshHero(cfg.HeroID,0,heroData?.starLevel??0,heroData?.starStep??0);
        }

        public void ShowEndTimeOver()
        {
            // Called when the end-show countdown finishes; only the tip is hidden, and the rank
            // text stays.
            mGARBEZOTextTxtEndTip.gameObject.SetActive(false);
        }
        public void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            // Failed replies and replies for another rank type are ignored. A missing slot item
            // shows rank 0.
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            if (ack.key.rankType != mRankType)
            {
                return;
            }

            UIHelper.ShowSelfRankText(ack.selfRankSlotItemData?.rank??0, mGARBEZOTextTxtRank);
            
        }
        private void OnBtnInfoTrigger(GameObject go,PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        private void OnBtnRankTrigger(int rankType)
        {
            // Rank types of zero or less open nothing. Otherwise the rank sub-window is opened
            // with the activity id used as both RankID and ActivityID.
            if (rankType <= 0)
            {
                return;
            }
            
            var actvType=CActvOnline.I(mActivityCfgId).ActvType;
            
            ShowSub<UIRank>(new UIRankDataEx()
            {
                RankType= rankType, 
                RankID= mActivityId,
                ActivityID = mActivityId,
                ActivityType = actvType,
            });
        }
        private void OnBtnRewardTrigger(GameObject go,PointerEventData data)
        {
            UIHelper.ShowActivityExerciseReward(mActivityId, UIActvExerciseRewardType.Damage);
        }
        private void OnBtnHeroTrigger(UIHeroSquareUnit unit)
        {
            var cfg=CActvExercise.I(Activity.ActivityUtils.GetActvExerciseID(mActivityCfgId));
            // A HeroID of zero or less opens nothing; the same guard is used in the other hero
            // buttons.
            if (cfg.HeroID<=0)
            {
                return;
            }
            UIHelper.ShowHeroPreview(cfg.HeroID);
        }
        private void OnBtnUIHeroPowerTrigger(GameObject arg0, PointerEventData arg1)
        {
            var cfg=CActvExercise.I(Activity.ActivityUtils.GetActvExerciseID(mActivityCfgId));
            if (cfg.HeroID<=0)
            {
                return;
            }
            // Opens hero info on the level tab for the configured hero.
            WndMgr.Show<UIHeroInfo>(new UIHeroInfoData(){heroCfgID = cfg.HeroID, tabIndex = (int)UIHeroInfo.TabIndex.Level});
        }

        private void OnBtnUIHeroGetTrigger(GameObject arg0, PointerEventData arg1)
        {
            var cfg=CActvExercise.I(Activity.ActivityUtils.GetActvExerciseID(mActivityCfgId));
            if (cfg.HeroID<=0)
            {
                return;
            }

            var heroData= Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(cfg.HeroID);
            // A hero that is not owned and has a non-empty ObtainTips only pops that tip.
            // Otherwise the hero's item id is looked up, and an id that is missing from the map
            // (default 0) or not positive opens nothing.
            if (heroData==null && cfg.ObtainTips !=null && !string.IsNullOrEmpty(cfg.ObtainTips))
            {
                UIHelper.PopTips(cfg.ObtainTips);
                return;            
            }
            
            var itemId = CItem.Instance.ObtainHeroToItemIDMap.GetValueOrDefault(cfg.HeroID);
            if (itemId <= 0)
            {
                return;
            }

            UIHelper.ShowItemObtain(itemId);
        }

        private void OnBtnUIBtnAttackTrigger(GameObject go, PointerEventData data)
        {
            // The snapshot request is sent before the troop screen opens. The recommended soldier
            // type always comes from the exercise config.
            Logic.G.Player.GetMeta<Logic.TroopMeta>().ReqGetTroopSnapshot(mActivityId);
            var cfg=CActvExercise.I(Activity.ActivityUtils.GetActvExerciseID(mActivityCfgId));
            var troopData = new UITroopCreateDataActivity(mActivityId);
            troopData.RecommendSoldierType = cfg.SoldierType;
            TroopCalcNumericExtraData extraData=null;
            // The star bonus applies only when both a hero and a positive StarValue are configured
            // and the player holds that hero. It is keyed by the hero's instance id, not its
            // config id. With a StarValue of 15000, the addition map gets {id: 15000}.
            if (cfg.HeroID > 0 && cfg.StarValue>0)
            {
                var id = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroContainCfgID(cfg.HeroID)?.id ?? 0;
                if (id > 0)
                {
                    troopData.RecommendHeroCfgIds.Add(cfg.HeroID);
                    extraData = new TroopCalcNumericExtraData()
                    {
                        heroStarAdditions = { { id, cfg.StarValue } },
                    };
                    troopData.ExtraData = extraData;
                }
            }
            WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData(){createData=troopData});
        }

        private void OnAutoLoad()
        {
            // Every path is resolved under this window's root object, so renaming or moving a
            // prefab node breaks the matching field.
            mGoTime = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/Time");
            mGoModel = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/Model");
            mGoUIBtnGift = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnProperty");
            mGoBtn = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/Btn");
            mGoDailyGift = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/DailyGift");
            mGoUIRankTopThree = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/UIRankTopThree");
            mGoHeroRoot = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/HeroRoot");
            mGoHeroSquareTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/HeroRoot/HeroSquareTemplate");
            mGoActvRank = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/ActvRank");
            mGoHeroMainSkillTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/Scroll View/Viewport/HeroMainSkillTemplate");
            mGARBEZOTextTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/txt_title");
            mGARBEZOTextDesc = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/Info/txt_desc");
            mGARBEZOTextTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/Time/txt");
            mEffectDisplayModel = GameObjectExtensions.GetComponent<EffectDisplay>(GameObject, "Root/Animation/Content/Model");
            mGARBEZOTextBuff = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Buff");
            mGARBEZOTextPower = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/Damage/Title/Img/Power");
            mGARBEZOTextTxtRank = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/txt_Rank");
            mGARBEZOTextTxtEndTip = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/txt_end_tip");
            mGARBEZOTextHeroDesc = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/HeroRoot/HeroDesc");
            mImageMask = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/mask");
            mGARBEZOTextDamageTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/Damage/Title");
            mLoopVerticalScrollRectScrollView = GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(GameObject, "Root/Animation/Top/Scroll View");
            // Each AddListener binds a click handler to the node at the path and passes that node
            // back through the out field; the hero buttons' visibility is later toggled through
            // these fields.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Reward", OnBtnRewardTrigger, out mBtnReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Btn/UIBtnAttack", OnBtnUIBtnAttackTrigger, out mBtnUIBtnAttack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/HeroRoot/UIHeroPower", OnBtnUIHeroPowerTrigger, out mBtnUIHeroPower);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/HeroRoot/UIHeroGet", OnBtnUIHeroGetTrigger, out mBtnUIHeroGet);
        }
        
    }
}
