/*
 * Drives a window for a hero-skill trial activity that shows the activity's task list, daily gift,
 * header info and one configured hero skill, and sends the player to a city on the world map.
 * OnLoad finds the widgets and sets up the looping task list, then OnShown may open an NPC
 * dialogue before RefreshView fills every part. RefreshTaskList rebuilds mSubActivityDatas and
 * BindTaskUnitData reads it per cell, so the list must be rebuilt before the cell count is
 * changed. Event handlers check the activity id before redrawing, and a server acknowledgement
 * finishes GoTo when no local city is found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using alteria;

using GameCommon;
using GameEvent;
using Logic;
using Map;

namespace UI
{
    [Identifier(-2059286169)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSkillTryOut.prefab", "Window", UILabel.Window)]
    public class UIActvHeroSkillTryOut : UIBase<UIActivityData>
    {
        private HeroMainSkillTemplate mHeroMainSkillTemplate;
        private DailyGift mDailyGift;
        #region UI Auto generate fields

        protected GameObject mGoUIBtnGift;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvTaskTemplate;
        protected GameObject mGoSkill;
        protected GameObject mGoHeroMainSkillTemplate;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected LoopVerticalScrollRect mLoopTask;
        protected GARBEZOText mGARBEZOTextName;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnUIBtnObtain;
        protected GameObject mBtnUIBtnTryOut;
        protected GameObject mBtnUIBtnUse;

        #endregion
        protected override void OnLoad()
        {
            OnAutoLoad();

            // BindTaskUnitData is the per-cell callback, so every cell reads from
            // mSubActivityDatas.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopTask,
                mGoActvTaskTemplate,
                BindTaskUnitData);

            mHeroMainSkillTemplate = WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroMainSkillTemplate);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // The config key is the activity's content id, and it falls back to 0 when the player
            // or its activity meta is null. A null config skips the dialogue below.
            var skillTryUseCfg = GameCommon.Cfg.CActvHeroSkillTryUse.I(G.Player?.GetMeta<ActivityMeta>()?.GetContentId(Data.ActivityId) ?? 0);
            // The dialogue opens only on the first status and only when the config names a
            // positive dialogue id.
            if (Data.FirstStatus && skillTryUseCfg != null && skillTryUseCfg.Dialogue > 0)
            {
                //对话框
                var data = new UINpcDialogueData()
                {
                    firstDialogueCfgID = skillTryUseCfg.Dialogue, 
                };
                WndMgr.Show<UINpcDialogue>(data);
            }

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// RefreshView passes the default true, while the sub-activity event passes false. The flag
        /// goes straight to RefreshCellsCount.
        /// </summary>
        void RefreshTaskList(bool refill = true)
        {
            // The list is cleared first so that it holds only what the meta writes for this
            // activity.
            mSubActivityDatas.Clear();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(Data.ActivityId, ref mSubActivityDatas);
            mLoopTask.RefreshCellsCount(mSubActivityDatas.Count, refill);
        }

        void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            // Cells may ask for an index outside the current list, and those requests are ignored.
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }

            unit.BindData(mSubActivityDatas[index]);
        }

        void RefreshView()
        {
            RefreshTaskList();

            RefreshSkill();
            
            mDailyGift.Show(Data.ActivityId);

            UIHelper.SetActivityBaseInfo(Data.ActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, null,null,null, null, mEffectDisplayRole,mGoUIBtnGift);
        }
        
        private void RefreshSkill()
        {
            // Both the hero id and the skill id checked for ownership come from constant config.
            // The same hero id also keys the skill display and the skill info lookup.
            var heroId = GameCommon.Cfg.CConstCfg.Instance.HeroSkillHeatherPoisoning;
            var heroHasSkill = G.Player.GetMeta<HeroMeta>().CheckHeroHaveSkill(GameCommon.Cfg.CConstCfg.Instance.HeroSkillHeatherID, heroId);
            // Without the skill the level stays 1. With it, the owned level is used, so at level 3
            // skillId becomes GenHeroSkillID(heroId, 3) and the description shows level 3.
            int skillId = 0, level = 1;
            // A player who does not own the skill sees Obtain and Try Out. An owner sees only Use.
            if (!heroHasSkill)
            {
                level = 1;
                mBtnUIBtnObtain.SetActive(true);
                mBtnUIBtnTryOut.SetActive(true);
                mBtnUIBtnUse.SetActive(false);
            }
            else
            {
               
                level = G.Player.GetMeta<HeroMeta>().GetSkillLevel(heroId, false);
                mBtnUIBtnObtain.SetActive(false);
                mBtnUIBtnTryOut.SetActive(false);
                mBtnUIBtnUse.SetActive(true);
            }
            skillId = GameCommon.Hero.HeroUtils.GenHeroSkillID(heroId, level);  
            mHeroMainSkillTemplate.ShowSkill(heroId, null, level,true);
            var heroSkillInfoCfg = GameCommon.Cfg.CHeroSkillInfo.I(heroId);
            // A missing skill info config leaves the name empty instead of throwing.
            mGARBEZOTextName.text = heroSkillInfoCfg != null ? heroSkillInfoCfg.Name : string.Empty;
            mGARBEZOTextDesc.text = UIHelper.GetHeroSkillDesc(skillId);
        }
        
        private void OnBtnUIBtnObtainTrigger(GameObject go, PointerEventData data)
        {
            // Obtain opens the activity's pack view instead of acting on the skill directly.
            UIHelper.ShowPackCommon(Data.ActivityId);
        }
        
        /// <summary>
        /// Try Out and Use share the same navigation.
        /// </summary>
        private void OnBtnUIBtnTryOutTrigger(GameObject go, PointerEventData data)
        {
            GoTo();
        }
        
        private void OnBtnUIBtnUseTrigger(GameObject go, PointerEventData data)
        {
            GoTo();
        }

        private void GoTo()
        {
            // If the city component finds the city for the stored position and sea area, the view
            // jumps there and closes this window. Otherwise a server lookup is sent, and this
            // window stays open.
            if (G.City != null)
            {
                var city = G.City.GetComponent<CityComp>().FindCityByCfgId(G.CityPosition,G.CurSeaArea);
                if (city != null)
                {
                    UIHelper.GoToWorldByUnitIDAndSelectUnit(city.ID);
                    CloseSelf();
                    return;
                }
            }
            
            G.Player.GetMeta<SceneMeta>().ReqFindCityUnit(G.CityPosition,G.CurSeaArea);
        }
        
        /// <summary>
        /// A daily free reward change redraws the whole view.
        /// </summary>
        private void OnRefreshActivityDailyFreeReward(long activityId)
        {
            if (activityId == Data.ActivityId)
            {
                RefreshView();
            }
        }
        
        /// <summary>
        /// A sub-activity change rebuilds only the task list, passing false to the cell refresh.
        /// </summary>
        private void OnOnRefreshSubActivityUI(long activityId, int arg2)
        {
            if (activityId == Data.ActivityId)
            {
                RefreshTaskList(false);
            }
        }

        private void OnFindCityUnitAck(alteria.FindCityUnitAck ack)
        {
            // A unit id of 0 or less means no city was found, and nothing happens.
            if (ack.unitID > 0)
            {
                UIHelper.GoToWorldByUnitIDAndSelectUnit(ack.unitID);
            }
        }

        #region 事件

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each handler is registered with this window as owner, which lets
            // UnregisterEvent(this) remove all three at once.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshActivityDailyFreeReward,OnRefreshActivityDailyFreeReward, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI,OnOnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<FindCityUnitAck>(TEventType.OnFindCityUnitAck, OnFindCityUnitAck, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        #region UI Auto generate method

        /// <summary>
        /// This list is shared by RefreshTaskList, which fills it, and BindTaskUnitData, which
        /// reads it.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();

        /// <summary>
        /// Every path must match the prefab hierarchy. The three buttons get click listeners here,
        /// and their objects come back through the out parameters so RefreshSkill can toggle them.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
            mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
            mGoActvTaskTemplate = GameObject.FindByFullPath("Root/Task/List/View/ActvTaskTemplate");
            mGoSkill = GameObject.FindByFullPath("Root/Skill");
            mGoHeroMainSkillTemplate = GameObject.FindByFullPath("Root/Skill/HeroMainSkillTemplate");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
            mLoopTask = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Task/List");
            mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Root/Skill/Name");
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Skill/Desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Skill/BtnGroup/UIBtnObtain", OnBtnUIBtnObtainTrigger, out mBtnUIBtnObtain);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Skill/BtnGroup/UIBtnTryOut", OnBtnUIBtnTryOutTrigger, out mBtnUIBtnTryOut);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Skill/BtnGroup/UIBtnUse", OnBtnUIBtnUseTrigger, out mBtnUIBtnUse);
        }

        #endregion
    }
}
