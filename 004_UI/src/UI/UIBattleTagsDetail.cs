/*
 * Window that shows battle tags and, optionally, a two-column comparison of attacker and defender
 * injure and death rates. On each show, RefreshView takes the tag IDs from the passed data, or
 * from the battle value config if there are none, and resizes the tag child group. When
 * ShowBilateral is set, it reads the attacker rates from the battle type's config and the defender
 * rates from the config of the matching defend battle type. It formats these as percentages and
 * orders the columns by the viewer's side. Child groups call the Bind methods per index, and each
 * RateItem writes its title and two values to its text fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;

namespace UI
{
	public class UIBattleTagsDetailData : UIData
	{
		public alteria.TroopBattleType BattleType;
		public bool IsAttacker;
		public bool ShowBilateral;
		public List<int> BattleTagIDs;
	}

	[Identifier(-1140219430)]
	[UIDescribe("Assets/Res/UI/Prefab/Common/UIBattleTagsDetail.prefab", "Window", UILabel.Purple)]
	public partial class UIBattleTagsDetail : UIBase<UIBattleTagsDetailData>
	{
		private List<int> mBattleTagIDs = new List<int>();
		private List<(int, string, string)> mRateItems = new List<(int, string, string)>();
		protected GameObject mGoItem;
		protected GameObject mGoBilateral;
		protected ChildGroupController mChildGroupBattleTags;
		protected ChildGroupController mChildGroupRate;
		protected GameObject mBtnReturn;

		protected override void OnLoad()
		{
			OnAutoLoad();
			mChildGroupBattleTags.AddRefreshBarEvent<BattleTagTemplate>(BindTagItemData);
			mChildGroupRate.AddRefreshBarEvent<RateItem>(BindRateItemData);
		}

		protected override void OnShown()
		{
			base.OnShown();
			
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void RefreshView()
		{
			mBattleTagIDs.Clear();
			// A null or empty BattleTagIDs both fall back to the config for BattleType.
			if (Data.BattleTagIDs?.Count > 0)
			{
				mBattleTagIDs.AddRange(Data.BattleTagIDs);
			}
			else
			{
				var cfg = GameCommon.Cfg.CBattleValue.I((int)Data.BattleType);
				if (cfg != null)
				{
					mBattleTagIDs.AddRange(cfg.BattleTags);
				}
			}

			this.mChildGroupBattleTags.RefreshChildCount(mBattleTagIDs.Count);

			if (Data.ShowBilateral)
			{
				mRateItems.Clear();
				var cfg = GameCommon.Cfg.CBattleValue.I((int)Data.BattleType);
				if (cfg != null)
				{
					// Rates are stored in hundredths of a percent, so 1500 prints as 15%. A value
					// that is not a whole percent keeps two decimals in the current culture's
					// number format, so 1234 gives 12.34% and 1250 gives 12.50%.
					var attackerInjureRateStr = cfg.InjureRate % 100 == 0 ? $"{cfg.InjureRate / 100}%" : $"{cfg.InjureRate / 100f:N2}%";
					var attackerDeathRateStr = cfg.DeathRate % 100 == 0 ? $"{cfg.DeathRate / 100}%" : $"{cfg.DeathRate / 100f:N2}%";
					// Defender values come from the defend battle type's config, and a missing row
					// counts as 0.
					var defBattleType = GameCommon.Troop.TroopUtils.GetDefendBattleType(Data.BattleType, false);
					var defBattleValueCfg = GameCommon.Cfg.CBattleValue.I((int)defBattleType);
					var defenderInjureRateVal = defBattleValueCfg?.InjureRate ?? 0;
					var defenderDeathRateVal = defBattleValueCfg?.DeathRate ?? 0;
					var defenderInjureRateStr = defenderInjureRateVal % 100 == 0 ? $"{defenderInjureRateVal / 100}%" : $"{defenderInjureRateVal / 100f:N2}%";
					var defenderDeathRateStr = defenderDeathRateVal % 100 == 0 ? $"{defenderDeathRateVal / 100}%" : $"{defenderDeathRateVal / 100f:N2}%";
					// When both defender rates are 0, each defender cell shows the string
					// Text_Hero_Skill_Null instead of 0%.
					if (defenderInjureRateVal == 0 && defenderDeathRateVal == 0)
					{
						defenderInjureRateStr = "Text_Hero_Skill_Null";
						defenderDeathRateStr = "Text_Hero_Skill_Null";
					}
					// The first value of each tuple is the rate type (1 for injure, 2 for death),
					// and the viewer's own side always goes in the left column.
					if (Data.IsAttacker)
					{
						mRateItems.Add((1, attackerInjureRateStr, defenderInjureRateStr));
						mRateItems.Add((2, attackerDeathRateStr, defenderDeathRateStr));
					}
					else
					{
						mRateItems.Add((1, defenderInjureRateStr, attackerInjureRateStr));
						mRateItems.Add((2, defenderDeathRateStr, attackerDeathRateStr));
					}
				}
				// The section is shown even when the config row is missing; it then has no rate
				// rows.
				mGoBilateral.SetActive(true);
				this.mChildGroupRate.RefreshChildCount(mRateItems.Count);
			}
			else
			{
				mGoBilateral.SetActive(false);
			}
		}

		private void BindTagItemData(int index, BattleTagTemplate model)
		{
			// Every tag is bound with true here, unlike UIBattleTags, where only the first one is.
			model.BindData(this.mBattleTagIDs[index], true);
		}

		private void BindRateItemData(int index,RateItem model)
		{
			model.BindData(this.mRateItems[index].Item1, this.mRateItems[index].Item2, this.mRateItems[index].Item3);
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}

	public partial class UIBattleTagsDetail
	{
		private void OnAutoLoad()
		{
			this.mGoItem = this.GameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Bilateral/RateContent/Item");
			this.mGoBilateral = this.GameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Bilateral");
			this.mChildGroupBattleTags = this.GameObject.GetComponent<ChildGroupController>("Root/Scroll View/Viewport/Content/UIBattleTags");
			this.mChildGroupRate = this.GameObject.GetComponent<ChildGroupController>("Root/Scroll View/Viewport/Content/Bilateral/RateContent");

			// Clicking the Return node closes the window, and the found node is kept in
			// mBtnReturn.
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/BG/UITitle/Return", this.OnBtnReturnTrigger, out this.mBtnReturn);
		}

		[UINodeDescribe(typeof(UIBattleTagsDetail), "Root/Scroll View/Viewport/Content/Bilateral/RateContent/Item")]
		private partial class RateItem : UIWidget
		{
			private int mBattleTagRateType;

			private string mLeftStr;

			private string mRightStr;
		
			private GARBEZOText mTextRateTitle;
			public GARBEZOText TextRateTitle => this.mTextRateTitle;
		
			private GARBEZOText mTextRateLeftNum;
			public GARBEZOText TextRateLeftNum => this.mTextRateLeftNum;
		
			private GARBEZOText mTextRateRightNum;
			public GARBEZOText TextRateRightNum => this.mTextRateRightNum;

			public RateItem()
			{
			}

			public RateItem(GameObject go)
			{
				this.GameObject = go;
			}
		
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
		
				GameEvent.EventMgr.I.UnregisterEvent(this);
			}

			public void BindData(int battleTagRateType, string leftStr, string rightStr)
			{
				// The values are stored before RefreshView writes them, so the item shows what the
				// last BindData passed.
				mBattleTagRateType = battleTagRateType;
				mLeftStr = leftStr;
				mRightStr = rightStr;
				
				RefreshView();
			}

			private void RefreshView()
			{
				// An unknown rate type gets an empty title.
				this.mTextRateTitle.text = GameCommon.Mail.MailConst.BattleTagRateType2Name.GetValueOrDefault(mBattleTagRateType, "");
				this.mTextRateLeftNum.text = mLeftStr;
				this.mTextRateRightNum.text = mRightStr;
			}

			private void OnAutoLoad()
			{
				this.mTextRateTitle = this.mGo.GetComponent<GARBEZOText>("Title");
				this.mTextRateLeftNum = this.mGo.GetComponent<GARBEZOText>("LeftNum");
				this.mTextRateRightNum = this.mGo.GetComponent<GARBEZOText>("RightNum");
			}
		}
	}
}
