/*
 * Draws one hero skill card with the hero's skin icon, the skill name, the use counter, the cost
 * item and a try-out marker, and reports clicks through OnClickHeroSkill. RefreshSkillByInfoID
 * turns a skill id into a level-specific skill id: it uses the owned hero's level, or level 1 when
 * a running try-out activity covers a locked skill. RefreshSkill stores HeroId and SkillLevelId so
 * the skill-trigger event can redraw the same card later.
 */
using System;
using GameCommon;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using GameEvent;
using GARBEZO.UI;
using UnityEngine.UI;
using alteria;
using GARBEZO.Localization;
using Logic;
using GameCommon.Cfg;
using GameCommon.Hero;
using EventTriggerType = GARBEZO.EventTriggerType;
namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Role/UIHeroSkillUnit.prefab")]
    public class UIHeroSkillUnit : UIWidget
    {
        #region 节点
		private GameObject mGoSkillCost = null;
		private GameObject mGoHurting = null;
		private GameObject mGoTryOut = null;
		private GameObject mGoSkillNum = null;
		private ItemUnitView mItemUnitViewSkillCost = null;
		private GARBEZOImage mGARBEZOImageIcon = null;
		private GARBEZOText mGARBEZOTextSkillName = null;
		private CircleBloodComp mCircleBloodCompSkillNum = null;
		private GARBEZOImage mGARBEZOSkillNumImageImg = null;
		private GameObject mBtnRoot = null;
		
		private void OnAutoLoad()
		{
			mGoSkillCost = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/SkillCost");
			mGoHurting = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/Hurting");
			mGoTryOut = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/TryOut");
			mGoSkillNum = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/SkillNum");
			mItemUnitViewSkillCost = GARBEZO.GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "Root/SkillCost");
			mGARBEZOImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Root/mask/Icon");
			mGARBEZOTextSkillName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Root/SkillName");
			mCircleBloodCompSkillNum = GARBEZO.GameObjectExtensions.GetComponent<CircleBloodComp>(mGo, "Root/SkillNum");
			mGARBEZOSkillNumImageImg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Root/SkillNum/Img");
			mBtnRoot = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }
        #endregion

		public UIHeroSkillUnit()
        {
        }

        public UIHeroSkillUnit(GameObject go)
        {
            GameObject = go;
        }

		/// <summary>
		/// This holds the hero config id, not a hero instance id, because RefreshSkill looks the
		/// hero up with GetHeroWithCfgID.
		/// </summary>
		public int HeroId { get; set; }
		public int SkillLevelId { get; set; }
		public System.Action<UIHeroSkillUnit> OnClickHeroSkill;

		/// <summary>
		/// 其ID为当前活动中的ID
		/// </summary>
		public long ActivityId { get; set; }
		
		private UIHeroHurting mUIHeroHurting;
		
		protected override void OnLoad()
        {
			OnAutoLoad();
			// The damage sub-widget is created once here, and RefreshSkill updates it each time.
			mUIHeroHurting = (UIHeroHurting) WidgetContainer.AddSingle<UIHeroHurting>(mGoHurting);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// The saved HeroId and SkillLevelId let this event redraw the card without the caller
			// supplying them again.
			EventMgr.I.RegisterEvent(TEventType.UpdateHeroSkillTriggerInfos, UpdateHeroSkillTriggerInfos,this);
		}

		private void UpdateHeroSkillTriggerInfos()
		{
			RefreshSkill(HeroId, SkillLevelId);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}


		/// <summary>
		/// 使用技能信息刷新英雄技能
		/// </summary>
		/// <param name="skillId"></param>
		/// <returns></returns>
		public bool RefreshSkillByInfoID(int skillId)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var heroCfgID = HeroUtils.GetHeroCfgIDBySkillID(skillId);
			var heroData = heroMeta.GetHeroWithCfgID(heroCfgID);
			var skillLevel =  HeroUtils.GetHeroSkillLevelBySkillID(skillId, heroData);
			// A level of 0 or less means the hero is not owned or the skill is locked, and only a
			// matching try-out activity keeps the card visible.
			if (skillLevel <= 0)
			{
				//没有解锁，但是在活动里面
				var activeResult = CheckActivity(skillId, out var curActivityId);
				if (!activeResult)
				{
					Hide();
					return false;
				}

				ActivityId = curActivityId;
				// The try-out always shows the level-1 version of the skill and marks the card as
				// a trial.
				var tryOutSkillLevelId = HeroUtils.GenHeroSkillID(skillId, 1);
				RefreshSkill(heroCfgID, tryOutSkillLevelId);
				mGoTryOut.SetActive(true);
			}
			else
			{
				mGoTryOut.SetActive(false);
				var curSkillLevelId = HeroUtils.GenHeroSkillID(skillId, skillLevel);
				RefreshSkill(heroCfgID, curSkillLevelId);
			}

			return true;
		}

		/// <summary>
		/// Returns the first running hero-skill try-out activity whose config names this skill.
		/// Activities with content id 0 or no config are skipped, and when none match the method
		/// returns false with curActivityId left at 0.
		/// </summary>
		private bool CheckActivity(int skillId, out long curActivityId)
		{
			curActivityId = 0;
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			//把活动id找出来
			var activityIds = activityMeta.GetActivityIdsByType(GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_SKILL_TRY_OUT);
			foreach (var id in activityIds)
			{
				var contentID = activityMeta.GetContentId(id);
				if (contentID == 0)
				{
					continue;
				}

				var cfg = CActvHeroSkillTryUse.I(contentID);
				if (cfg == null)
				{
					continue;
				}

				if (cfg.HeroSkill != skillId)
				{
					continue;
				}

				curActivityId = id;
				return true;
			}
			return false;
		}

		private void RefreshSkill(int heroID, int skillLevelId)
		{
			// Show comes first because RefreshSkillByInfoID may have hidden this card on an
			// earlier call.
			Show();
			SkillLevelId = skillLevelId;
			HeroId = heroID;
			var skillCfg = CHeroSkill.I(skillLevelId);
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var isInCD = heroMeta.CheckSkillInCD(skillCfg.SkillId);
			var heroData = heroMeta.GetHeroWithCfgID(heroID);
			// When the hero is not owned, heroData is null, so the config id is used for the skin
			// and 0 for the damage widget's hero id.
			UIHelper.SetHeroSkinBasicInfo(heroData?.DressID ?? heroID, null, false, mGARBEZOImageIcon);
			mUIHeroHurting.ShowBySkillLevelId(heroData?.id ?? 0, skillLevelId);
			var skillInfoCfg = CHeroSkillInfo.I(skillCfg.SkillId);

			UIHelper.ShowSkillUseInfo(skillCfg.SkillId, mCircleBloodCompSkillNum);
			mGARBEZOTextSkillName.text = (skillInfoCfg.Name);

			if (isInCD)
			{
				mItemUnitViewSkillCost.gameObject.SetActive(false);
			}

			// The cost view shows the item and the amount from the skill config and is hidden when
			// the skill has no cost item.
			if (skillCfg.UseItem > 0)
			{
				mItemUnitViewSkillCost.gameObject.SetActive(true);
				mItemUnitViewSkillCost.Refresh(skillCfg.UseItem, skillCfg.ItemCostNum);
			}
			else
			{
				mItemUnitViewSkillCost.gameObject.SetActive(false);
			}
		}

		#region 事件响应
		private void OnBtnRootTrigger(GameObject go, PointerEventData data)
		{
        	OnClickHeroSkill?.Invoke(this);
        }
		#endregion
    }
}
