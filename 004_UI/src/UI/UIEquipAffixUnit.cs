/*
 * Shows one affix row for ship equipment. The row has a description, a no-effect tip button, a
 * quality badge or skill background, a fading background and an upgrade effect. The owner fills
 * the row with one of the two Refresh methods and uses SetBgVisible to reset the fade.
 * PlayBackgroundEffect starts the fade and returns its length so the caller can time the next
 * step. PlaySkillEffect replays the upgrade effect.
 */
using GameCommon;
using Utils;

namespace UI
{
	using Framework;
	using GARBEZO;
	using GARBEZO.UI;
	using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using Logic;

    /* Auto Generate By Script
     * WindowType : 
     * Name : UIEquipAffixUnit
     * Path : Assets/Res/UI/Prefab/Ship/UIEquipAffixUnit.prefab
    */
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Ship/UIEquipAffixUnit.prefab")]
	public class UIEquipAffixUnit : UIWidget
	{
		private GameObject mGoTips;
		private GameObject mGoSkillBg;
		private GameObject mGoQualityType;
		private GameObject mGoFXShipEquipUpgrade;
		private Tween.TweenAlpha mTweenAlphaBgBg;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextDesc;
		private GARBEZO.UI.GARBEZOImage mGARBEZOImageQualityType;
		private GameObject mBtnNoEffectTips;

		public UIEquipAffixUnit() {}

		public UIEquipAffixUnit(GameObject go)
		{
		    GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoTips = mGo.FindByFullPath("Tips");
			mGoSkillBg = mGo.FindByFullPath("SkillBg");
			mGoQualityType = mGo.FindByFullPath("QualityType");
			mGoFXShipEquipUpgrade = mGo.FindByFullPath("FX_ShipEquip_Upgrade");
			mTweenAlphaBgBg = mGo.GetComponent<Tween.TweenAlpha>("BgBg");
			mGARBEZOTextDesc = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Desc");
			mGARBEZOImageQualityType = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("QualityType");
			mBtnNoEffectTips = mGo.FindByFullPath("Tips/NoEffectTips");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnNoEffectTips, OnBtnNoEffectTipsTrigger);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The upgrade effect starts hidden, so it appears only after PlaySkillEffect.
			mGoFXShipEquipUpgrade.SetActive(false);
		}

		/**  Auto Generate End **/
		
		public void Refresh(string desc, bool invalid, int termId)
		{
			// The tip is shown when invalid is false, and the background only for an empty
			// description. A termId of 0 or below leaves the badge and skill background as they
			// were.
			mGARBEZOTextDesc.text = desc;
			mGoTips.SetActive(!invalid);
			mTweenAlphaBgBg.gameObject.SetActive(string.IsNullOrEmpty(desc));

			if (termId > 0)
			{
				int quality;
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageQualityType, UIHelper.GetShipEquipTermQualityDK(termId, out quality));
				// A quality equal to 9 shows the skill background in place of the badge; any other
				// quality shows the badge.
				mGoSkillBg.SetActive(quality == 9);
				mGoQualityType.SetActive(quality != 9);
			}
		}

		/// <summary>
		/// The plain text variant hides the tip, the skill background and the quality badge.
		/// </summary>
		public void Refresh(string desc)
		{
			mGARBEZOTextDesc.text = desc;
			mGoTips.SetActive(false);
			mGoSkillBg.SetActive(false);
			mGoQualityType.SetActive(false);
		}
		
		public void SetBgVisible(bool visible)
		{
			mTweenAlphaBgBg.gameObject.SetActive(visible);
			// Resets the tween to its start and disables it, so the background stays at its first
			// frame until PlayBackgroundEffect runs.
			mTweenAlphaBgBg.ResetToBegin();
			mTweenAlphaBgBg.enabled = false;
		}

		public float PlayBackgroundEffect()
		{
			mTweenAlphaBgBg.PlayForward();
			// Returns the tween's duration so the caller can wait for the fade to finish.
			return mTweenAlphaBgBg.duration;
		}

		public void PlaySkillEffect()
		{
			mGoFXShipEquipUpgrade.Reactivate();
		}

		private void OnBtnNoEffectTipsTrigger(GameObject go, PointerEventData data)
		{
			// Clicking the no-effect tip shows a localized explanation as a popup.
			UIHelper.PopTips("Text_ShipEquipMain_TermLoseEffect_Tips");
		}
	}
}
