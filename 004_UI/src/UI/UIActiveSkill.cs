/*
 * Shows a window that lists the player's heroes with active skills in a looping vertical scroll,
 * with a detail panel and a use button for the selected one. Selection travels through the
 * ActiveSkillSelect event: a clicked cell fires it, every cell updates its own highlight, and the
 * window stores the hero config id and redraws the detail panel. RefreshView rebuilds the shared
 * id list from HeroMeta and redraws both parts. It runs on show, after a skill use, when the
 * selected hero's injury state changes, and when the detail cooldown runs out. The id list must be
 * filled before the scroll's totalCount and RefreshCells, because cells read it by index.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Object = System.Object;

namespace UI
{
    //Active Skill

    [UIDescribe("Assets/Res/UI/Prefab/Role/UIActiveSkill.prefab", "Window", UILabel.Window)]
    [Identifier(-2078811518)]
    public class UIActiveSkill : UIBase
	{
		protected GameObject mGoMainSkillItem;
		protected GameObject mGoUITitle;
		protected GameObject mGoHeroSpine;
		protected GameObject mGoEmpty;
		protected GARBEZOText mTextSkillName;
		protected LoopVerticalScrollRect mLoopScrollSkill;
		protected GARBEZOText mTextSkillDesc;
		protected GARBEZOText mTextSkillCD;
		protected GARBEZOText mTextCost;
		protected GARBEZOImage mImageHerorPortrait;
		protected GameObject mBtnUse;

		private UITitle mUITitle;

		//百战英雄配置ID，只有这个ID是配置文件里有的，是基础ID
		private int mSelectSkillHeroCfgID = 0;

		/// <summary>
		/// Hero instance id for the selected config id, or 0 when the player has no such hero;
		/// OnHeroHurtChanged compares incoming ids against it.
		/// </summary>
		private long mSelectHeroID = 0;

		/// <summary>
		/// Spine effect for the selected hero; it is released before a new one is created and again
		/// when the window hides.
		/// </summary>
		private Services.Effect.EffectManager.EffectHandler mSpineHandler;
        /// <summary>
        /// Backs the scroll cells: BindItemData reads entry i for cell i, so its order sets the
        /// order of the list.
        /// </summary>
        private List<int> mSkillHeroCfgIDs = new List<int>();
		/// <summary>
		/// One reusable scroll cell for a single hero config id, showing skill icon, level, injury
		/// widget and a cooldown overlay with its own countdown.
		/// </summary>
		[UINodeDescribe(typeof(UIActiveSkill), "Root/Skills/LoopVer/Viewport/Content/MainSkillItem")]
		private class MainSkillItem : UIWidget
		{
			private GameObject mGoCoolDown;
			private GameObject mGoHurting;
			private ButtonState mButtonStateMainSkillItem;
			private GARBEZOText mTextLevel;
			private GARBEZOText mTextTime;
			private GARBEZOImage mImageSkillIcon;
			private int mSkillHeroCfgID;
			private UIHeroHurting mUIHeroHurting;

			public MainSkillItem()
			{}

			public MainSkillItem(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoCoolDown => mGoCoolDown;

			public GameObject GoHurting => mGoHurting;

			public ButtonState ButtonStateMainSkillItem => mButtonStateMainSkillItem;

			public GARBEZOText TextLevel => mTextLevel;

			public GARBEZOText TextTime => mTextTime;

			public GARBEZOImage ImageSkillIcon => mImageSkillIcon;

			/// <summary>
			/// A click on the cell fires ActiveSkillSelect with the cell's id, which both the
			/// window and every cell handle.
			/// </summary>
			private void OnAutoLoad()
			{
				mGoCoolDown = mGo.FindByFullPath("CoolDown");
				mGoHurting = mGo.FindByFullPath("Hurting");
				mButtonStateMainSkillItem = mGo.GetComponent<ButtonState>("");
				mTextLevel = mGo.GetComponent<GARBEZOText>("Text");
				mTextTime = mGo.GetComponent<GARBEZOText>("CoolDown/Time");
				mImageSkillIcon = mGo.GetComponent<GARBEZOImage>("Mask/Icon");
				UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger, false);
			}

			/// <summary>
			/// The injury widget is attached to the Hurting node, so OnAutoLoad must run first to
			/// find it.
			/// </summary>
			protected override void OnLoad()
			{
				OnAutoLoad();
				mUIHeroHurting = (UIHeroHurting)WidgetContainer.AddSingle<UIHeroHurting>(mGoHurting);
			}

			protected override void OnShow()
			{
			}

			/// <summary>
			/// Stops the cooldown countdown so a hidden cell no longer keeps a timer on its text.
			/// </summary>
			protected override void OnHide()
			{
				UIHelper.StopTiming(mTextTime);
			}

			protected override void UnregisterEvent()
			{
				EventMgr.I.UnregisterEvent(this);
			}

			protected override void RegisterEvent()
			{
				EventMgr.I.RegisterEvent<int>(TEventType.ActiveSkillSelect, OnActiveSkillSelect, this);
			}

			private void OnActiveSkillSelect(int skillHeroCfgID)
			{
				SetSelect(skillHeroCfgID == mSkillHeroCfgID);
			}
			/// <summary>
			/// Cells are reused for different ids, so the old countdown is stopped before the new
			/// id is stored. When the main skill id is not positive, only the injury widget is
			/// hidden, and the level, icon and overlay are left as they were.
			/// </summary>
			public void Refresh(int skillHeroCfgID)
			{
				GameObject.name = $"MainSkillItem_{skillHeroCfgID}";
				UIHelper.StopTiming(mTextTime);
				mSkillHeroCfgID = skillHeroCfgID;
				var heroMeta = G.Player.GetMeta<HeroMeta>();
				var mainSkillID = HeroUtils.GetHeroMainSkillID(mSkillHeroCfgID);
				var skillTriggerData = heroMeta.GetSkillTriggerData(mainSkillID);
				if (mainSkillID > 0)
				{
					var hero = heroMeta.GetHeroWithCfgID(skillHeroCfgID);
					// The hero can be null when the player does not own it; id 0 is then used for
					// the injury widget and the injury check.
					var heroID = hero?.id ?? 0;
					mUIHeroHurting.Show(heroID);
					var skillLevel = HeroUtils.GetHeroMainSkillLevel(hero, false);
					var skillID = HeroUtils.GenHeroSkillID(mainSkillID, skillLevel);
					if (CHeroSkill.I(skillID) != null)
					{
						mTextLevel.text = LocalizationMgr.Format("Text_Title_Level", skillLevel);
						UIHelper.SetHeroSkillIcon(mainSkillID, mImageSkillIcon);
					}
					// An injured hero hides the cooldown overlay instead of counting down.
					if (heroMeta.IsInjured(heroID))
					{
						mGoCoolDown.SetActive(false);
					}
					else
					{
						// With no trigger data the end time is 0, so the delta is negative and no
						// overlay shows. With an end time of 1000 and a game time of 940, 60
						// remains, so the overlay shows and a countdown starts.
						var cdEndTime = skillTriggerData?.cdEndTime ?? 0;
						var deltaTime = cdEndTime - GameTime.Time;
						mGoCoolDown.SetActive(deltaTime > 0);
						mTextTime.text = "";
						if (deltaTime > 0)
						{
							// When the countdown ends the cell refreshes itself, which finds no
							// time left and hides the overlay.
							UIHelper.StartTiming(mTextTime, cdEndTime, null, string.Empty, true, () => { Refresh(skillHeroCfgID); },
												 deltaTime => UIHelper.GetFormatTime(deltaTime), false);
						}
					}
				}
				else
				{
					mUIHeroHurting.Hide();
				}
			}

			public void SetSelect(bool select)
			{
				mButtonStateMainSkillItem.SetSelect(select);
			}

			private void OnBtnItemTrigger(GameObject go, PointerEventData data)
			{
				EventMgr.I.FireEvent<int>(TEventType.ActiveSkillSelect, mSkillHeroCfgID);
			}
		}

		private void OnAutoLoad()
		{
			mGoMainSkillItem = GameObject.FindByFullPath("Root/Skills/LoopVer/Viewport/Content/MainSkillItem");
			mGoUITitle = GameObject.FindByFullPath("Root/UITitle");
			mGoHeroSpine = GameObject.FindByFullPath("Root/Mask/HeroSpine");
			mGoEmpty = GameObject.FindByFullPath("Root/Mask/Empty");
			mTextSkillName = GameObject.GetComponent<GARBEZOText>("Root/Info/Name");
			mLoopScrollSkill = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Skills/LoopVer");
			mTextSkillDesc = GameObject.GetComponent<GARBEZOText>("Root/Info/LoopVer/Viewport/Content/Desc");
			mTextSkillCD = GameObject.GetComponent<GARBEZOText>("Root/Info/SkillCD");
			mTextCost = GameObject.GetComponent<GARBEZOText>("Root/Info/Cost");
			mImageHerorPortrait = GameObject.GetComponent<GARBEZOImage>("Root/Mask/HerorPortrait");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnUse", OnBtnUseTrigger, out mBtnUse);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			mUITitle = new UITitle(mGoUITitle);
			LoopScrollFactory.Create<MainSkillItem>(mLoopScrollSkill, mGoMainSkillItem, BindItemData);
		}

		protected override void OnShown()
		{
			base.OnShown();
			RefreshView(true);
		}

		/// <summary>
		/// Releases the spine, clears the cells and stops the detail countdown, so nothing keeps
		/// running while the window is hidden.
		/// </summary>
		protected override void OnHidden()
		{
			base.OnHidden();
			mSpineHandler.Release();
			mLoopScrollSkill.ClearCells();
			mUITitle.Hide();
			UIHelper.StopTiming(mTextSkillCD);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<int>(TEventType.ActiveSkillSelect, OnActiveSkillSelect, this);
			EventMgr.I.RegisterEvent<int>(TEventType.UseActiveSkill, OnUseActiveSkill, this);
			EventMgr.I.RegisterEvent<long>(TEventType.HeroHurtChanged, OnHeroHurtChanged, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// Receives the hero config id fired by a cell, not a skill id, and redraws only the detail
		/// panel.
		/// </summary>
		private void OnActiveSkillSelect(int skillID)
		{
			mSelectSkillHeroCfgID = skillID;
			RefreshSkillInfo();
		}

		private void OnHeroHurtChanged(long heroID)
		{
			if (mSelectHeroID == heroID)
			{
				RefreshView(false);
			}
		}

		private void OnUseActiveSkill(int cfgID)
		{
			RefreshView(false);
		}

		/// <summary>
		/// With resetSelect true, the first id is selected, or 0 when the list is empty. With
		/// false, the current selection is kept across rebuilds.
		/// </summary>
		private void RefreshView(bool resetSelect = true)
		{
			mUITitle.SetData(new UITitleData(), CloseSelf);
			var activeSkillHeroCfgIDs = G.Player.GetMeta<HeroMeta>().GetActiveSkillHeroCfgIDs();
			mSkillHeroCfgIDs.Clear();
			mSkillHeroCfgIDs.AddRange(activeSkillHeroCfgIDs);
			if (resetSelect)
			{
				mSelectSkillHeroCfgID = mSkillHeroCfgIDs.Count > 0 ? mSkillHeroCfgIDs.First() : 0;
			}

			mLoopScrollSkill.totalCount = mSkillHeroCfgIDs.Count;
			mLoopScrollSkill.RefreshCells();
			RefreshSkillInfo();
		}

		/// <summary>
		/// Clears every detail field and hides the use button first, so a selection with no skill
		/// config or no main skill shows nothing stale.
		/// </summary>
		private void RefreshSkillInfo()
		{
			UIHelper.StopTiming(mTextSkillCD);
			mSpineHandler.Release();

			mTextSkillName.text = string.Empty;
			mTextSkillDesc.text = string.Empty;
			mTextSkillCD.text = string.Empty;
			mTextCost.text = string.Empty;
			mBtnUse.SetActive(false);

			if (mSelectSkillHeroCfgID == 0)
			{
				mGoEmpty.SetActive(true);
				return;
			}

			mGoEmpty.SetActive(false);
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var skillTriggerData = heroMeta.GetSkillTriggerData(mSelectSkillHeroCfgID);

			var hero = heroMeta.GetHeroWithCfgID(mSelectSkillHeroCfgID);
			var heroID = hero?.id ?? 0;

			mSelectHeroID = heroID;

			var mainSkillID = HeroUtils.GetHeroMainSkillID(mSelectSkillHeroCfgID);
			if (mainSkillID > 0)
			{
                mSpineHandler = UIHelper.CreateHeroSpine(mSelectSkillHeroCfgID, mGoHeroSpine, mImageHerorPortrait);
				long cost = 0;
				if (heroMeta.FreeSkillCount <= 0)
				{
					// Charged only when no free uses remain. The max count is scaled by
					// ActiveSkillCost in ten-thousandths, with integer division. For example,
					// 50000 × 2000 / 10000 gives a cost of 10000.
					cost = G.Player.GetMeta<ResMeta>().GetResMaxCount(1003) * CConstCfg.Instance.ActiveSkillCost / 10000;
				}
				mTextCost.text = LocalizationMgr.Format("Text_ActiveSkill_Cost_Tips", cost);
				var skillLevel = heroMeta.GetSkillLevel(mainSkillID, false);
				var skillID = HeroUtils.GenHeroSkillID(mainSkillID, skillLevel);
				if (CHeroSkill.I(skillID) != null)
				{
					// The use button is shown only when a skill config exists for the main skill
					// at the hero's level.
					mBtnUse.SetActive(true);
					UIHelper.SetSkillBaseInfo(skillID, hero, hero?.starLevel ?? 0, hero?.starStep ?? 0, mTextSkillName,
											  mTextSkillDesc, null, "#488E28");
				}

				var cdEndTime = skillTriggerData?.cdEndTime ?? 0;
				var deltaTime = cdEndTime - GameTime.Time;
				mTextSkillCD.text = string.Empty;
				if (deltaTime>0)
				{
					// When the cooldown ends, the view is rebuilt with the selection kept, which
					// re-enables the button.
					UIHelper.StartTiming(mTextSkillCD, cdEndTime, null, string.Empty, true, () =>
					{
						RefreshView(false);
					}, deltaTime => LocalizationMgr.Format("Text_Skill_CoolDown_Time", UIHelper.GetFormatTime(deltaTime)), false);
				}

				// The button accepts clicks only when the hero is not injured and no cooldown time
				// remains.
				if (heroMeta.IsInjured(heroID))
				{
					UIHelper.SetEventEnabled(mBtnUse, false);
				}
				else
				{
					UIHelper.SetEventEnabled(mBtnUse, deltaTime <= 0);
				}
			}
			else
			{
				// With no main skill the button stays hidden. It is only disabled for input here
				// when the hero is injured.
				if (heroMeta.IsInjured(heroID))
				{
					UIHelper.SetEventEnabled(mBtnUse, false);
				}
			}
		}

		/// <summary>
		/// Called by the loop scroll for each cell it fills, and sets the highlight from the
		/// current selection.
		/// </summary>
		private void BindItemData(MainSkillItem model, int index)
		{
			model.Refresh(mSkillHeroCfgIDs[index]);
			model.SetSelect(mSkillHeroCfgIDs[index] == mSelectSkillHeroCfgID);
		}

		/// <summary>
		/// Checks the cooldown locally and shows a tip instead of sending a request. Any error code
		/// other than success from the request is shown as a tip.
		/// </summary>
		private void OnBtnUseTrigger(GameObject go, PointerEventData data)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var mainSkillID = HeroUtils.GetHeroMainSkillID(mSelectSkillHeroCfgID);
			var skillTriggerData = heroMeta.GetSkillTriggerData(mainSkillID);
			if (skillTriggerData != null && skillTriggerData.cdEndTime > GameTime.Time)
			{
				UIHelper.PopTips(LocalizationMgr.Get("Text_Tips_SkillCD"));
				return;
			}

			var errCode = heroMeta.ReqUseSweetheartSkill(mSelectSkillHeroCfgID);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(errCode);
			}
		}
	}
}
