/*
 * Shows a preview window for the hero config in Data.HeroCfgID. Each OnShown resets the UI toggle
 * and rebuilds the whole view in RefreshView. Stats, skill levels and comparison values come from
 * the HeroData that HeroUtils.GetMaxHeroData returns. The Spine model uses the DressID of the hero
 * in G.Player's HeroMeta when one exists. The skill list is a loop scroll created once in OnLoad;
 * its cells read mSkillIDs and mShowHeroData through BindItemData, so both are set before
 * RefreshCells. When Data.FromHeroCfgID names another hero, a hidden comparison panel is filled,
 * and a button toggles it. Other buttons close the window, open a try-out, or start the item
 * obtain flow for promotion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using alteria;


namespace UI
{
	/// <summary>
	/// 武将预览界面UI
	/// </summary>
	[UIDescribe(AssetPath = "Assets/Res/UI/Prefab/Role/UIHeroPreview.prefab", Layer = nameof(UILayer.Window), Music = UILabel.Hero)]
	[Identifier(184996225)]
	public class UIHeroPreview : UIBase<UIHeroPreviewData>
	{
		protected GameObject mGoHeroSpine;
		protected GameObject mGoHeroMainSkillTemplate;
		protected GameObject mGoHeroViceSkillITemplate;
		protected GameObject mGoHeroSoldierType;
		protected GameObject mGoUseLab;
		protected GameObject mGoHeroEvent;
		protected GameObject mGoHeroAttrUp;
		protected GameObject mGoHeroTag;
		protected GameObject mGoHeroUI;
		protected GARBEZOImage mImageHerorPortrait;
		protected GARBEZOText mTextHeroName;
		protected GARBEZOText mTextAtkName;
		protected GARBEZOText mTextAtkVal;
		protected GARBEZOText mTextDefName;
		protected GARBEZOText mTextDefVal;
		protected GARBEZOText mTextCapName;
		protected GARBEZOText mTextCapVal;
		protected GARBEZOText mTextPopularName;
		protected GARBEZOText mTextPopularVal;
		protected GARBEZOImage mGARBEZOImageUseLabIcon;
		protected LoopHorizontalScrollRect mLoopScrollSkill;
		protected GARBEZOText mGARBEZOTextHeroEventDesc;
		protected GARBEZOText mTextTagNum;
		protected GARBEZOText mTextLeftAttack;
		protected GARBEZOText mTextRightAttack;
		protected GARBEZOText mTextLeftDefense;
		protected GARBEZOText mTextRightDefense;
		protected GARBEZOText mTextLeftSoldierCap;
		protected GARBEZOText mTextRightSoldierCap;
		protected GARBEZOText mTextLeftPopularity;
		protected GARBEZOText mTextRightPopularity;
		protected GARBEZOText mTextQuality;
		protected GameObject mBtnOK;
		protected GameObject mBtnTryOut;
		protected GameObject mBtnPromote;
		protected GameObject mBtnContrast;
		protected GameObject mBtnHideUI;
		protected GameObject mBtnShowUI;
		
		/// <summary>
		/// Handle to the current Spine model. It is released at the start of each refresh and on
		/// hide, so the old model is freed before a new one is created.
		/// </summary>
		private Services.Effect.EffectManager.EffectHandler mSpineHandler;
		private HeroSoldierType mHeroSoldierType;
		/// <summary>
		/// Skill ids read by index from the scroll cells. RefreshView fills it with the main skill
		/// only, so the list has one cell.
		/// </summary>
		private List<int> mSkillIDs = new List<int>();
		private int mMainSkillID;
		private int mViceSkillID;
		/// <summary>
		/// HeroData whose numbers drive the attribute texts and skill levels. RefreshView sets it,
		/// and BindItemData and OnMainSkillClick read it.
		/// </summary>
		private HeroData mShowHeroData;
		/// <summary>
		/// True while the hero info panel is visible. OnShown resets it to true, so a hidden panel
		/// does not persist across showings.
		/// </summary>
		private bool mShowUI;
		
		private void OnAutoLoad()
		{
			mGoHeroSpine = GameObject.FindByFullPath("Root/HeroSpine");
			mGoHeroMainSkillTemplate = GameObject.FindByFullPath("Root/Hero/Middle/HeroSkill/Skill/Viewport/Content/HeroMainSkillTemplate");
			mGoHeroViceSkillITemplate = GameObject.FindByFullPath("Root/Hero/Middle/HeroSkill/HeroViceSkillITemplate");
			mGoHeroSoldierType = GameObject.FindByFullPath("Root/Hero/Personal/HeroSoldierType");
			mGoUseLab = GameObject.FindByFullPath("Root/Hero/Personal/UseLab");
			mGoHeroEvent = GameObject.FindByFullPath("Root/Hero/Middle/HeroEvent");
			mGoHeroAttrUp = GameObject.FindByFullPath("Root/Hero/Middle/HeroAttrUp");
			mGoHeroTag = GameObject.FindByFullPath("Root/Hero/Middle/HeroTag");
			mGoHeroUI = GameObject.FindByFullPath("Root/Hero");
			mImageHerorPortrait = GameObject.GetComponent<GARBEZOImage>("Root/HerorPortrait");
			mTextHeroName = GameObject.GetComponent<GARBEZOText>("Root/Hero/Personal/Name/txt_name");
			mTextAtkName = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/Attack/title");
			mTextAtkVal = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/Attack/Text");
			mTextDefName = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/Defense/title");
			mTextDefVal = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/Defense/Text");
			mTextCapName = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/SoldierCap/title");
			mTextCapVal = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/SoldierCap/Text");
			mTextPopularName = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/Popularity/title");
			mTextPopularVal = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Attribute/Popularity/Text");
			mGARBEZOImageUseLabIcon = GameObject.GetComponent<GARBEZOImage>("Root/Hero/Personal/UseLab/UseLabIcon");
			mLoopScrollSkill = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Hero/Middle/HeroSkill/Skill");
			mGARBEZOTextHeroEventDesc = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroEvent/Loopscroll/Viewport/List/Desc");
			mTextTagNum = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroTag/TagNum");
			mTextLeftAttack = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/Attack/LeftTxt");
			mTextRightAttack = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/Attack/RightTxt");
			mTextLeftDefense = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/Defense/LeftTxt");
			mTextRightDefense = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/Defense/RightTxt");
			mTextLeftSoldierCap = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/SoldierCap/LeftTxt");
			mTextRightSoldierCap = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/SoldierCap/RightTxt");
			mTextLeftPopularity = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/Popularity/LeftTxt");
			mTextRightPopularity = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/HeroAttrUp/Attr/Popularity/RightTxt");
			mTextQuality = GameObject.GetComponent<GARBEZOText>("Root/Hero/Middle/Txt_Quality");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Hero/Btn/UIBtnUse", OnBtnOKTrigger, out mBtnOK);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Hero/Btn/TryOutBtn/UIBtnCommon", OnBtnTryOutTrigger, out mBtnTryOut);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Hero/Btn/UIBtnPromote", OnBtnPromoteTrigger, out mBtnPromote);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Hero/Middle/BtnContrast", OnBtnContrastTrigger, out mBtnContrast);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/MiddleControl/BtnHideUI", OnBtnHideUITrigger, out mBtnHideUI);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/MiddleControl/BtnShowUI", OnBtnShowUITrigger, out mBtnShowUI);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Built once around its node. RefreshView shows it with the config's soldier, and
			// OnHidden hides it.
			mHeroSoldierType = new HeroSoldierType(mGoHeroSoldierType);
			// Cells are bound through BindItemData. The cell count is set later, in RefreshView,
			// once mSkillIDs is filled.
			LoopScrollFactory.Create<HeroMainSkillTemplate>(mLoopScrollSkill, mGoHeroMainSkillTemplate, BindItemData, WidgetContainer);
		}

		protected override void OnShown()
		{
			base.OnShown();
			mShowUI = true;
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			mSpineHandler.Release(true);
			mHeroSoldierType.Hide();
		}

		private void RefreshView()
		{
			RefreshShowUI();
			// These resets run on every refresh. The comparison panel collapses, the promote
			// button follows Data.ShowPromoteButton, and the portrait and Spine node are hidden
			// with the previous model freed.
			mGoHeroAttrUp.SetActive(false);
			mBtnPromote.SetActive(Data.ShowPromoteButton);
			mImageHerorPortrait.gameObject.SetActive(false);
            mGoHeroSpine.SetActive(false);
			mSpineHandler.Release(true);
			// Returning here, or on a missing config, leaves the portrait and Spine hidden and the
			// earlier texts unchanged.
			mShowHeroData = HeroUtils.GetMaxHeroData(Data.HeroCfgID, false);
			if (mShowHeroData == null)
				return;

			//在字典中通过HeroCfgID,查找对应的HeroCfg
			var heroCfg = CHero.I(Data.HeroCfgID);
			if (heroCfg == null)
				return;

			// The tag row appears only for a non-empty HeroStrengthTag, and that string is shown
			// as is.
			if (!string.IsNullOrEmpty(heroCfg.HeroStrengthTag))
			{
				mGoHeroTag.SetActive(true);
				mTextTagNum.text = heroCfg.HeroStrengthTag;
			}
			else
			{
				mGoHeroTag.SetActive(false);
			}
			UIHelper.SetHeroUseLabel(Data.HeroCfgID, mGARBEZOImageUseLabIcon);
			// Clearing first keeps a single entry across repeated shows. totalCount then becomes
			// 1, and RefreshCells rebinds that cell.
			mSkillIDs.Clear();
			int mainSkillID = HeroUtils.GetHeroMainSkillID(Data.HeroCfgID);
			mSkillIDs.Add(mainSkillID);
			mLoopScrollSkill.totalCount = mSkillIDs.Count;
			mLoopScrollSkill.RefreshCells();
			
			//骨骼动画
			var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.HeroCfgID);
			// A hero in HeroMeta gets its skin Spine from its DressID; otherwise the default Spine
			// for the config id is made. Both targets are mGoHeroSpine and mImageHerorPortrait.
			mSpineHandler = heroData != null ? 
				UIHelper.CreateHeroSkinSpine(heroData.DressID, mGoHeroSpine, mImageHerorPortrait): 
				UIHelper.CreateHeroSpine(Data.HeroCfgID, mGoHeroSpine, mImageHerorPortrait);
			
			//姓名,头像,星级,星代,阵营形象
			UIHelper.SetHeroBasicInfo(Data.HeroCfgID, mTextHeroName, true, null, null, mTextQuality);
			mHeroSoldierType.Show(heroCfg.Soldier);
			//武将属性
			var heroNumeric = mShowHeroData.HeroNumeric;
			// Attack and defense are percentages formatted by GetAttrPctShowVal. Capacity and
			// popularity go through GetAttrShowVal with the same fixed first arguments the
			// comparison rows use below.
			mTextAtkVal.text = UIHelper.GetAttrPctShowVal(mShowHeroData.AtkPct);
			mTextDefVal.text = UIHelper.GetAttrPctShowVal(mShowHeroData.DefPct);
			mTextCapVal.text = UIHelper.GetAttrShowVal(1020L, heroNumeric.TroopCapacity);
			mTextPopularVal.text = UIHelper.GetAttrShowVal(1002L, heroNumeric.EnergyCap);
			//武将专属事件
			bool isHeroEventExist = CHeroSellEvent.Instance.Group2HeroId.Values.Contains(Data.HeroCfgID);
			mGoHeroEvent.SetActive(isHeroEventExist);
			if (isHeroEventExist)
			{
				mGARBEZOTextHeroEventDesc.text =  CHero.I(Data.HeroCfgID)?.HeroSellDesc??"";
			}
			
			//对比功能
			bool contrastCondition = Data.FromHeroCfgID > 0 && !HeroUtils.IsContainsHero(Data.FromHeroCfgID ,Data.HeroCfgID);
			if (contrastCondition)
			{
				mBtnContrast.SetActive(true);
				var leftHeroData = HeroUtils.GetMaxHeroData(Data.FromHeroCfgID, false);
				var leftNumeric = leftHeroData.HeroNumeric;
				// The left column takes the origin hero's data and the right column the previewed
				// hero's. The panel stays hidden until the contrast button toggles it.
				mTextLeftAttack.text = UIHelper.GetAttrPctShowVal(leftHeroData.AtkPct);
				mTextLeftDefense.text = UIHelper.GetAttrPctShowVal(leftHeroData.DefPct);
				mTextLeftSoldierCap.text = UIHelper.GetAttrShowVal(1020L, leftNumeric.TroopCapacity);
				mTextLeftPopularity.text = UIHelper.GetAttrShowVal(1002L, leftNumeric.EnergyCap);
				mTextRightAttack.text = UIHelper.GetAttrPctShowVal(mShowHeroData.AtkPct);
				mTextRightDefense.text = UIHelper.GetAttrPctShowVal(mShowHeroData.DefPct);
				mTextRightSoldierCap.text = UIHelper.GetAttrShowVal(1020L, heroNumeric.TroopCapacity);
				mTextRightPopularity.text = UIHelper.GetAttrShowVal(1002L, heroNumeric.EnergyCap);
			}
			else
			{
				mBtnContrast.SetActive(false);
			}
			
		}

		private void RefreshShowUI()
		{
			// The show and hide buttons are always opposite. When mShowUI is true, the panel and
			// the hide button are visible.
			mGoHeroUI.SetActive(mShowUI);
			mBtnShowUI.SetActive(!mShowUI);
			mBtnHideUI.SetActive(mShowUI);
		}
		
		private void BindItemData(HeroMainSkillTemplate model, int index)
		{
			// Every cell uses mShowHeroData and passes 1 as the last argument.
			model.ShowSkill(mSkillIDs[index],mShowHeroData,1);
			model.onClickAction = OnMainSkillClick;
		}

		private void OnMainSkillClick(HeroMainSkillTemplate model)
		{
			// The level comes from mShowHeroData and is combined with the skill config id into the
			// hero skill id the bubble displays. The bubble is anchored to the clicked cell's rect
			// with a downward arrow.
			var skillLevel = HeroUtils.GetHeroSkillLevelBySkillID(model.SkillCfgID, mShowHeroData);
			var heroSkillID = HeroUtils.GenHeroSkillID(model.SkillCfgID, skillLevel);
			UIHelper.ShowUIHeroSkillBubble(heroSkillID,ArrowDir.Down,model.GameObject.transform as RectTransform);
		}

		private void OnBtnShowUITrigger(GameObject go, PointerEventData data)
		{
			mShowUI = true;
			RefreshShowUI();
		}

		private void OnBtnHideUITrigger(GameObject go, PointerEventData data)
		{
			mShowUI = false;
			RefreshShowUI();
		}

		private void OnBtnContrastTrigger(GameObject go, PointerEventData data)
		{
			// Flips the panel's current state; RefreshView sets it back to hidden.
			mGoHeroAttrUp.SetActive(!mGoHeroAttrUp.activeSelf);
		}

		private void OnBtnTryOutTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowHeroTryOut(Data.HeroCfgID);	
		}

		private void OnBtnPromoteTrigger(GameObject go, PointerEventData data)
		{
            CHeroCfg heroCfg = CHero.I(Data.HeroCfgID);
            if (heroCfg == null)
                return;
            
			long itemID = heroCfg.ObtainItemID;
			long itemCount = 0;
			int reason = 0;
			bool showButtonClear = false;
			Action onCompleted = CloseSelf;
			ItemObtainIgnoreData ignoreData = new ItemObtainIgnoreData();
			// Opens the obtain flow for the config's ObtainItemID with zero count and reason and
			// default ignore data. A successful buy closes this preview. A true result means the
			// flow was shown, so no tip follows.
			bool showUI = UIHelper.ShowItemObtain(itemID, itemCount, reason, showButtonClear, ignoreData, buySuccessAction: onCompleted);
			if (showUI)
				return;
			// Otherwise a tip pops up: the config's UnlockTips when set, else the default
			// locked-upgrade key.
			if (string.IsNullOrEmpty(heroCfg.UnlockTips))
			{
				UIHelper.PopTips("Text_Hero_Upgrade_Locked_Tip");
			}
			else
			{
				UIHelper.PopTips(heroCfg.UnlockTips);
			}
		}

		private void OnBtnOKTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
