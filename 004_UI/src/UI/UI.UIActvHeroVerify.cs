/*
 * Binds this window's prefab children to fields by their paths under "Root" and wires three click
 * handlers. OnAutoLoad fills every field, and OnLoad in the other part of the class calls it
 * before it touches any of them. The scroll lists, text fields and model display are bound as
 * components. The widget roots stay plain GameObjects for the widget container to wrap. The
 * buttons are hooked through UIHelper.AddListener, which hands back each button's object.
 */
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;

// This file is AutoGen, Don't Edit.
namespace UI
{
	public partial class UIActvHeroVerify
	{
		/// <summary>
		/// Raw roots that OnLoad wraps as widgets or as scroll cell templates, plus containers that
		/// RefreshView turns on and off.
		/// </summary>
		protected GameObject mGoTime;
		protected GameObject mGoUIBtnGift;
		protected GameObject mGoDailyGift;
		protected GameObject mGoUIItemTemplate;
		protected GameObject mGoCallTips;
		protected GameObject mGoUIBtnCall;
		protected GameObject mGoHeroMainSkillTemplate;
		/// <summary>
		/// This is the same template name as the one above, found under RewardList1 instead, so the
		/// rally list gets its own cell prototype.
		/// </summary>
		protected GameObject mGoUIItemTemplate1;
		protected GameObject mGoMonsterSkill;
		/// <summary>
		/// It sits under Root/MonsterSkill, so hiding mGoMonsterSkill also hides this skill widget.
		/// </summary>
		protected GameObject mGoHeroMainSkillTemplateMonster;

		/// <summary>
		/// Components that RefreshView writes to directly, each fetched from a child path under
		/// Root.
		/// </summary>
		protected Utils.EffectDisplay mEffectDisplayRole;
		protected GARBEZO.UI.GARBEZOImage mImageBG;
		protected GARBEZO.UI.GARBEZOText mTextTitle;
		protected GARBEZO.UI.GARBEZOText mTextTime;
		protected ModelDisplayConfig mModelDisplayConfig;
		protected UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollKillRewardList;
		protected GARBEZO.UI.GARBEZOText mTextMonsterTime;
		protected GARBEZO.UI.GARBEZOText mTextSkillName;
		protected GARBEZO.UI.GARBEZOText mTextSkillDesc;
		protected GARBEZO.UI.GARBEZOText mTextDesc;
		protected UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollRallyRewardList;
		
		/// <summary>
		/// These are filled through the out parameter of AddListener, and RefreshView toggles them.
		/// </summary>
		protected GameObject mBtnGoto;
		protected GameObject mBtnObtain;
		protected GameObject mBtnInfo;

		/// <summary>
		/// The path strings must match the prefab hierarchy.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoTime = GameObject.FindByFullPath("Root/Top/Time");
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
			mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
			mGoUIItemTemplate = GameObject.FindByFullPath("Root/Bubble/RewardList/Viewport/UIItemTemplate");
			mGoCallTips = GameObject.FindByFullPath("Root/Tips");
			mGoUIBtnCall = GameObject.FindByFullPath("Root/Btn/UIBtnCall");
			mGoHeroMainSkillTemplate = GameObject.FindByFullPath("Root/Skill/HeroMainSkillTemplate");
			mGoUIItemTemplate1 = GameObject.FindByFullPath("Root/Bubble/RewardList1/Viewport/UIItemTemplate");
			mGoMonsterSkill = GameObject.FindByFullPath("Root/MonsterSkill");
			mGoHeroMainSkillTemplateMonster = GameObject.FindByFullPath("Root/MonsterSkill/HeroMainSkillTemplate");

			mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay> ("Root/Role");
			mImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage> ("Root/BG");
			mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText> ("Root/Top/txt_title");
			mTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText> ("Root/Top/Time/txt");
			mModelDisplayConfig = GameObject.GetComponent<ModelDisplayConfig> ("Root/MonsterModel");
			mLoopScrollKillRewardList = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect> ("Root/Bubble/RewardList");
			mTextMonsterTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText> ("Root/Time");
			mTextSkillName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText> ("Root/Skill/SkillName");
			mTextSkillDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText> ("Root/Skill/SkillDesc");
			mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText> ("Root/Top/txt_desc");
			mLoopScrollRallyRewardList = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect> ("Root/Bubble/RewardList1");

			// Each listener fires on pointer click and routes to a handler in the other part of
			// this class.
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, 
				GameObject, "Root/Btn/UIBtnGoto", 
				OnBtnGotoTrigger, 
				out mBtnGoto);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, 
				GameObject, "Root/Skill/UIBtnCommon", 
				OnBtnObtainTrigger, 
				out mBtnObtain);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, 
				GameObject, "Root/Top/btn_info", 
				OnBtnInfoTrigger, 
				out mBtnInfo);
		}
	}
}
