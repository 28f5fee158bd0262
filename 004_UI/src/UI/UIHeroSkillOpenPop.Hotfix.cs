/*
 * Shows a pop-up that lists heroes, each paired with a skill config id, so the player can choose
 * whether each skill should spend its item cost on the troop being created. OnShown snapshots the
 * hero ids, and the loop scroll view asks ProvideData to fill a reused row for each index. Each
 * row's toggle adds or removes that hero's skill cost and stat bonuses in the shared
 * createTroopReq.extraData, then raises OnRefresh so the window redraws the before and after
 * combat power. Rows also redraw their cost colour when the player's stock of the cost item
 * changes.
 */
using System;
using GameCommon;
using System.Collections.Generic;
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
    [Identifier(1265389561)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIHeroSkillOpenPop.prefab", "Window", UILabel.Window)]
    public class UIHeroSkillOpenPop : UIBase<UIHeroSkillOpenPopData>
    {
        #region 节点
		protected GameObject mGoUIBtnGemUnlock = null;
		protected GameObject mGoContent = null;
		protected GameObject mGoSkill = null;
		protected GARBEZOText mGARBEZOTextLeftPower = null;
		protected GARBEZOText mGARBEZOTextRightPower = null;
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect = null;
		protected GameObject mBtnCloseBtn = null;
		protected GameObject mBtnUIBtnGemUnlock = null;
		
		private void OnAutoLoad()
		{
			mGoUIBtnGemUnlock = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/animation/Btn/UIBtnGemUnlock");
			mGoContent = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/animation/Loop Vertical Scroll Rect/Viewport/Content");
			mGoSkill = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/animation/Loop Vertical Scroll Rect/Viewport/Skill");
			mGARBEZOTextLeftPower = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/animation/Power/NumLeft/Txt");
			mGARBEZOTextRightPower = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/animation/Power/NumRight/Txt");
			mLoopVerticalScrollRectLoopVerticalScrollRect = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject, "Root/animation/Loop Vertical Scroll Rect");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/animation/Title/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/animation/Btn/UIBtnGemUnlock", OnBtnUIBtnGemUnlockTrigger, out mBtnUIBtnGemUnlock);
        }
        #endregion
        
        #region 事件
        protected override void OnLoad()
		{
			OnAutoLoad();
			// The skill row template is handed to the loop scroll factory, which builds rows from
			// it on demand and fills each one through ProvideData.
			LoopScrollFactory.Create<UIHeroSkillOpenPopSkillItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoSkill, ProvideData, WidgetContainer);
        }


        #endregion
		
		#region 节点事件

		/// <summary>
		/// One list row: it shows the cost item, up to two stat bonuses, and a toggle that writes
		/// or removes this hero's skill cost in the troop request.
		/// </summary>
		[UINodeDescribe(typeof(UIHeroSkillOpenPop), "Root/animation/Loop Vertical Scroll Rect/Viewport/Skill")]
		private class UIHeroSkillOpenPopSkillItem : UIWidget{
		#region 节点
			private GameObject mGoAttack = null;
			public GameObject GoAttack {
				get { return mGoAttack; }
			}
			private GameObject mGoDef = null;
			public GameObject GoDef {
				get { return mGoDef; }
			}
			private GARBEZOText mGARBEZOTextAttack = null;
			public GARBEZOText GARBEZOTextAttack {
				get { return mGARBEZOTextAttack; }
			}
			private GARBEZOText mGARBEZOTextDef = null;
			public GARBEZOText GARBEZOTextDef {
				get { return mGARBEZOTextDef; }
			}
			private GARBEZOText mGARBEZOTextTips = null;
			public GARBEZOText GARBEZOTextTips {
				get { return mGARBEZOTextTips; }
			}
			private Toggle mTogglePreviewSwitch = null;
			public Toggle TogglePreviewSwitch {
				get { return mTogglePreviewSwitch; }
			}
			private GARBEZOImage mGARBEZOImageIcon = null;
			public GARBEZOImage GARBEZOImageIcon {
				get { return mGARBEZOImageIcon; }
			}
			private GARBEZOText mGARBEZOTextTitle = null;
			public GARBEZOText GARBEZOTextTitle {
				get { return mGARBEZOTextTitle; }
			}

			public UIHeroSkillOpenPopSkillItem()
			{
			}

			public UIHeroSkillOpenPopSkillItem(GameObject go)
			{
				GameObject = go;
			}
			
			private void OnAutoLoad()
			{
				mGoAttack = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Prop/Attack");
				mGoDef = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Prop/Def");
				mGARBEZOTextAttack = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Prop/Attack");
				mGARBEZOTextDef = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Prop/Def");
				mGARBEZOTextTips = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Tips");
				mTogglePreviewSwitch = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.Toggle>(mGo, "PreviewSwitch");
				mGARBEZOImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "CostBg/cost/icon");
				mGARBEZOTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "CostBg/cost/title");
			}
			#endregion
			protected override void OnLoad()
			{
				OnAutoLoad();
				// The two bonus texts are the same nodes as the Attack and Def objects, so at most
				// two bonuses can ever be shown.
				mAttrTexts.Clear();
				mAttrTexts.Add(mGARBEZOTextAttack);
				mAttrTexts.Add(mGARBEZOTextDef);
				mTogglePreviewSwitch.onValueChanged.AddListener(OnToggleToggleTrigger);
			}

			public event Action OnRefresh;
			
			/// <summary>
			/// Any of these three resource events can change the owned count of the cost item, and
			/// each handler redraws only when the event concerns this row's mResID.
			/// </summary>
			protected override void RegisterEvent()
			{
				base.RegisterEvent();
				EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
				EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
				EventMgr.I.RegisterEvent<int>(TEventType.UpdateUnionRes, OnUpdateUnionRes, this);
			}

			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}

			private void OnResChanged(int resID, long count, string reason)
			{
				if (resID == mResID)
				{
					ShowResInfo();
				}
			}

			private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
			{
				if (updateItemCfgIDs.Contains(mResID))
				{
					ShowResInfo();
				}
			}
			private void OnUpdateUnionRes(int resID)
			{
				if(resID == mResID)
				{
					ShowResInfo();
				}
			}

			/// <summary>
			/// Bonuses from the current skill, keyed by attribute, kept so that toggling off can
			/// subtract exactly what toggling on added.
			/// </summary>
			private Dictionary<long,long> mNumericData = new();
			private List<GARBEZOText> mAttrTexts = new();
			private long mHeroID;
			private int mSkillCfgID;
			private int mResID;
			private int mSoldierType;
			/// <summary>
			/// True only while this row's bonuses are summed into extraNumericData, so an off
			/// toggle never subtracts twice.
			/// </summary>
			private bool mAddNumeric;
			private UIHeroSkillOpenPopData mData;
			private long mNeedNum;
			/// <summary>
			/// Rows are reused by the scroll view, so the same row can be shown again for a
			/// different hero.
			/// </summary>
			public void Show(long heroID, int skillCfgID, UIHeroSkillOpenPopData data)
			{
				Show();
				// Clear what this row wrote for its previous hero while its ids still apply.
				if (mData != null)
				{
					mTogglePreviewSwitch.isOn = false;
				}
				mHeroID = heroID;
				mSkillCfgID = skillCfgID;
				mData = data;
				ShowHeroSkillInfo();
			}

			/// <summary>
			/// A need of 0 hides the cost text. Otherwise the text turns red while the owned count
			/// is below the need, for example owned 800 with need 1,000.
			/// </summary>
			private void ShowResInfo()
			{
				if (mNeedNum == 0)
				{
					mGARBEZOTextTitle.gameObject.SetActive(false);
					return;
				}
				
				mGARBEZOTextTitle.gameObject.SetActive(true);
				mGARBEZOTextTitle.text = UIHelper.ThreeDigitsCommaSeparated(mNeedNum);
				var myNum = G.Player.GetMeta<StorageMeta>().GetItemNum(mResID);
				if (myNum >= mNeedNum)
				{
					UIHelper.SetColorToWhite(mGARBEZOTextTitle);
				}
				else
				{
					UIHelper.SetColorToRed(mGARBEZOTextTitle);
				}
			}
			
			/// <summary>
			/// Sets the toggle to off first, then back to on only when stock covers the cost, so
			/// each fill fires the toggle handler and adds this row's contribution again.
			/// </summary>
			private void ShowHeroSkillInfo()
			{
				mTogglePreviewSwitch.isOn = false;
				var heroMeta = G.Player.GetMeta<HeroMeta>();
				var heroData = heroMeta.GetHeroWithID(mHeroID);
				var heroName = LocalizationMgr.Get(UIHelper.GetHeroName(heroData));
				
				var skillCfg = CHeroSkill.I(mSkillCfgID);
				mResID = skillCfg.UseItem;
				long myItemNum = 0;
				if(mResID > 0)
				{
					mGARBEZOImageIcon.gameObject.SetActive(true);
					var itemCfg = CItem.I(mResID);
					UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, itemCfg?.DKIcon);
					//先暂时固定为白道具
					var itemId = skillCfg.UseItem;
					myItemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(itemId);
					// The needed amount is computed from the owned count, so it has to be
					// recomputed each time the row is filled.
					mNeedNum = GameCommon.Hero.HeroUtils.GetHeroSkillCostNeedNum(mSkillCfgID, myItemNum);
				}
				else
				{
					mGARBEZOImageIcon.gameObject.SetActive(false);
					mNeedNum = 0;
				}

				var skillInfoCfg = CHeroSkillInfo.I(skillCfg.SkillId);
				var skillName = LocalizationMgr.Get(skillInfoCfg.Name);
				mGARBEZOTextTips.text = LocalizationMgr.Format("Text_Hero_GoldSkill_Use", heroName + "-" + skillName);

				// The cost text is drawn before the bonuses because the bonus lookup below depends
				// on mNeedNum.
				ShowResInfo();
				
				mGoAttack.SetActive(false);
				mGoDef.SetActive(false);
				mNumericData.Clear();
				// The bonuses depend on the hero's soldier type and on the amount spent, and
				// numericIDs maps each attribute key to the id used to format its name and value.
				var numeric = GameCommon.Hero.HeroUtils.GetHeroSkillCostExtraNumerics(mSkillCfgID, heroData.SoldierType, mNeedNum, out var numericIDs);
				var count = 0;
				var extraProp = mData.createData.ExtraData ?? new TroopCalcNumericExtraData();
				foreach (var pair in numeric)
				{
					// Each pair is stored before the slot check, so the loop ends after storing
					// the first pair that finds no free text slot.
					mNumericData[pair.Key] = pair.Value;
					if(count >= mAttrTexts.Count)
						break;
					var attrText = mAttrTexts[count];
					count++;
					attrText.gameObject.SetActive(true);
					var attrKey = pair.Key;
					var attrVal = pair.Value;
					var numericID = numericIDs[attrKey];
					var valStr = UIHelper.GetAffixShowVal(numericID, attrVal, true);
					var nameStr = LocalizationMgr.Get(UIHelper.GetAffixName(numericID));
					attrText.text = nameStr + ": " + valStr;
				}
				var sufficient = mNeedNum <= myItemNum;
				mTogglePreviewSwitch.isOn = sufficient;
			}

			private void OnToggleToggleTrigger(bool isOn)
			{
				if (isOn)
				{
					//判断材料还是增加的那些属性
					if (mResID > 0 && mNeedNum > 0)
					{
						//道具不足，阻止
						var checkRes = G.Player.GetMeta<StorageMeta>().CheckItemEnough(mResID, mNeedNum);
						if (!checkRes)
						{
							// Setting the toggle back to off runs this handler again with false,
							// before the early return.
							mTogglePreviewSwitch.isOn = false;
							return;
						}
					}
					var createReq = mData.createTroopReq;
					var extraProp = createReq.extraData;
					if (extraProp == null)
					{
						// The request's extra data is created on first use, so later rows add to
						// the same object.
						createReq.extraData = extraProp = new TroopCalcNumericExtraData();
					}
					extraProp = mData.createTroopReq.extraData;
					extraProp.autoCostHero2SkillID[mHeroID] = mSkillCfgID;
					extraProp.skillCostNums[mSkillCfgID] = mNeedNum;
					foreach (var pair in mNumericData)
					{
						extraProp.extraNumericData.TryGetValue(pair.Key, out var current);
						// Bonuses are summed per attribute across rows: with 30 already there and
						// this row adding 50, the value becomes 80.
						extraProp.extraNumericData[pair.Key] = current + pair.Value;
					}
					mAddNumeric = true;
				}
				else
				{
					var createReq = mData.createTroopReq;
					if (createReq.extraData == null)
					{
						createReq.extraData = new();
					}

					var extraProp = mData.createTroopReq.extraData;
					if (mAddNumeric)
					{
						foreach (var pair in mNumericData)
						{
							extraProp.extraNumericData.TryGetValue(pair.Key, out var current);
							// Subtracting 50 from 80 leaves 30. A result of exactly 0 removes the
							// key, so an empty bonus map makes the power display fall back to the
							// base value.
							var remain = current - pair.Value;
							if (remain == 0)
							{
								extraProp.extraNumericData.Remove(pair.Key);
							}
							else
							{
								extraProp.extraNumericData[pair.Key] = remain;
							}
						}
						mAddNumeric = false;
					}
					// The hero and skill entries are removed even when no bonus was added.
					extraProp.autoCostHero2SkillID.Remove(mHeroID);
					extraProp.skillCostNums.Remove(mSkillCfgID);
				}
				OnRefresh?.Invoke();
			}
			
		
		}
		#endregion
		/// <summary>
		/// The scroll view can ask for indexes beyond the list; those rows are left unchanged.
		/// </summary>
		private void ProvideData(UIHeroSkillOpenPopSkillItem model, int index)
		{
			if (index < 0 || index >= mHeroIDs.Count)
			{
				return;
			}
			var heroID = mHeroIDs[index];
			// Removing the handler before adding it keeps a reused row from calling the power
			// redraw more than once.
			model.OnRefresh -= ShowTroopCombatPowerInfo;
			model.OnRefresh += ShowTroopCombatPowerInfo;
			model.Show(heroID, Data.heroSkillCfgIds[heroID], Data);
		}

		private List<long> mHeroIDs = new();
		protected override void OnShown()
		{
			base.OnShown();
			mHeroIDs.Clear();
			// The dictionary keys are copied into a list so that each scroll index maps to a fixed
			// hero while the window is open.
			mHeroIDs.AddRange(Data.heroSkillCfgIds.Keys);
			mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mHeroIDs.Count;
			mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
			ShowTroopCombatPowerInfo();
		}

		/// <summary>
		/// Refuses to open when there is no troop request or when any listed pair fails one check:
		/// missing hero, hero config or skill config, hero group not flagged for auto-use checks, a
		/// skill info id of 0, skill info missing or not marked for auto-use, or skill level 0. An
		/// empty dictionary passes straight to the base check.
		/// </summary>
		protected override bool ShowCheck(UIHeroSkillOpenPopData data)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			if (data.createTroopReq == null)
			{
				return false;
			}
			foreach (var pair in data.heroSkillCfgIds)
			{
				var heroID = pair.Key;
				var skillID = pair.Value;
				var hero = heroMeta.GetHeroWithID(heroID);
				if (hero == null)
				{
					return false;
				}
				var heroCfg = CHero.I(hero.cfgID);
				if (heroCfg == null)
				{
					return false;
				}
				// GetValueOrDefault gives false for a hero group with no entry, so unlisted groups
				// are refused.
				if (!CHero.Instance.NeedCheckAutoUseSkillHeros.GetValueOrDefault(heroCfg.HeroGroup))
				{
					return false;
				}
				var heroSkillCfg = CHeroSkill.I(skillID);
				if (heroSkillCfg == null)
				{
					return false;
				}
				var skillInfoID = heroSkillCfg.SkillId;
				if (skillInfoID == 0)
				{
					return false;
				}
				var skillInfo = CHeroSkillInfo.I(skillInfoID);
				if (!(skillInfo?.NeedAutoUse ?? false))
				{
					return false;
				}
				if (heroSkillCfg.Level == 0)
				{
					return false;
				}
			}
			return base.ShowCheck(data);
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
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// The left text always shows the stored combat power. The right text shows CurPower() only
		/// while the create data holds at least one extra bonus, and otherwise repeats the stored
		/// value.
		/// </summary>
		private void ShowTroopCombatPowerInfo()
		{
			mGARBEZOTextLeftPower.text = UIHelper.ThreeDigitsCommaSeparated(Data.combatPower);
			if ((Data.createData.ExtraData?.extraNumericData.Count ?? 0) > 0)
			{
				mGARBEZOTextRightPower.text = UIHelper.ThreeDigitsCommaSeparated(Data.createData.CurPower());
			}
			else
			{
				mGARBEZOTextRightPower.text = UIHelper.ThreeDigitsCommaSeparated(Data.combatPower);
			}
		}
		
        #region 事件响应
        /// <summary>
        /// This button only closes the window, and the toggles have already written their choices
        /// into the request.
        /// </summary>
        private void OnBtnUIBtnGemUnlockTrigger(GameObject go, PointerEventData data)
        {
        	CloseSelf();
        }
        
        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
        	CloseSelf();
        }
		#endregion
    }
}
