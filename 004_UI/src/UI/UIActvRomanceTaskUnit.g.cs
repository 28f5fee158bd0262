using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using Logic;

namespace UI
{
	public partial class UIActvRomanceTaskUnit : UIWidget
	{
		private UnityEngine.GameObject mGoReceived;
		private UnityEngine.GameObject mGoTaskUIItem;
		private GARBEZO.UI.GARBEZOText mTextTitle;
		private UnityEngine.UI.Slider mSliderCount;
		private GARBEZO.UI.GARBEZOText mTextSlierCount;
		private GARBEZO.UI.GARBEZOText mTextScoreCount;
		private UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollUnitReward;
		private GARBEZO.UI.GARBEZOImage mImageUnitScoreIcon;
		private UnityEngine.GameObject mBtnLocked;
		private UnityEngine.GameObject mBtnClaim;
		public UIActvRomanceTaskUnit()
		{
		}
		public UIActvRomanceTaskUnit(UnityEngine.GameObject go)
		{
			GameObject = go;
		}
		void OnAutoLoad()
		{
			mGoReceived = mGo.FindByFullPath("Img_Received");
			mGoTaskUIItem = mGo.FindByFullPath("RewardList/View/UIItemTemplate");
			mTextTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_title");
			mSliderCount = mGo.GetComponent<UnityEngine.UI.Slider>("Slider_Count");
			mTextSlierCount = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Slider_Count/text_count");
			mTextScoreCount = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Score/txt_count");
			mLoopScrollUnitReward = mGo.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("RewardList");
			mImageUnitScoreIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Score/Img_icon");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "btn_locked", OnBtnLockedTrigger, out mBtnLocked);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "btn_Claim", OnBtnClaimTrigger, out mBtnClaim);
		}
	} // end UIActvRomanceTaskUnit
} // end namespace UI
