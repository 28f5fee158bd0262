/*
 * Shows the result of lighting a sticker. On show it reads the sticker id from the window data and
 * fills the name, reward points, optional buff line and sticker art from the sticker config. The
 * point icon comes from the player's total sticker points. Clicking the mask closes the window,
 * and when the sticker config has a light reward it pushes an item-receive window previewing that
 * reward.
 */
namespace UI
{
	using GameCommon.Cfg;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using Identifier = GameCommon.IdentifierAttribute;
	using UIDescribe = UIDescribeAttribute;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine;
	using GameCommon;
	using GameCommon.Endow;
	using EventTriggerType = GARBEZO.EventTriggerType;

	#region template data


	#endregion
	#region define



	#endregion
	/// <summary>
	/// 点亮成功
	/// </summary>
	[GameCommon.IdentifierAttribute(-2105280996)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Role/UISuccessLight.prefab", "Window", UILabel.Text_Succeed)]
	public class UISuccessLight : UIBase<UISuccessLightData>
	{
		#region members

		protected GARBEZOText mGARBEZOTextTxtName;
		protected GARBEZOText mGARBEZOTextTxtPoints;
		protected GARBEZOText mGARBEZOTextTxtBuff;
		protected GARBEZOImage mGARBEZOImageSticker;
		protected GARBEZOImage mGARBEZOImagePointIcon;
		
		protected GameObject mBtnMask;
		
		/// <summary>
		/// Copied from Data in OnShown so RefreshView and the mask click both look up the same
		/// sticker config.
		/// </summary>
		private int mStickerId;
		
		#endregion

		#region ui event

		private void OnAutoLoad()
		{
			mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("Root/Pages/txt_name");
			mGARBEZOTextTxtPoints = GameObject.GetComponent<GARBEZOText>("Root/Pages/txt_points");
			mGARBEZOTextTxtBuff = GameObject.GetComponent<GARBEZOText>("Root/Pages/txt_buff");
			mGARBEZOImageSticker = GameObject.GetComponent<GARBEZOImage>("Root/Pages/UIStickerTemplate/Root/Sticker");
			mGARBEZOImagePointIcon = GameObject.GetComponent<GARBEZOImage>("Root/Pages/PointIcon");
			// Clicks on the mask object go to OnBtnMaskTrigger, which is the only place this
			// window closes itself.
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "mask", OnBtnMaskTrigger, out mBtnMask);
		}

		#endregion

		protected override void OnLoad()
		{
			OnAutoLoad();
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

		protected override void OnShown()
		{
			base.OnShown();
			mStickerId = Data.stickerId;
			RefreshView();
		}

		private void RefreshView()
		{
			var stickerCfg = CHeroStickers.I(mStickerId);
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageSticker, CHeroStickers.I(mStickerId)?.DKSticker ?? "");
			mGARBEZOTextTxtName.text = stickerCfg.Name;
			mGARBEZOTextTxtPoints.text = LocalizationMgr.Format("Text_HeroStickers_GetPoints", stickerCfg.LightRewardPoints);
			// The buff line is hidden when LightRewardBuff is zero or less, and its text is only
			// written when a buff id is set, so a hidden line can keep text from an earlier
			// sticker.
			mGARBEZOTextTxtBuff.gameObject.SetActive(stickerCfg.LightRewardBuff>0);
			if (stickerCfg.LightRewardBuff > 0)
			{
				var buffCfg = CStickerBuff.I(stickerCfg.LightRewardBuff);
				mGARBEZOTextTxtBuff.text = UIHelper.GetAffixInfo(buffCfg.PropType, buffCfg.PropNum);
			}

			// The icon reflects the player's accumulated sticker points, not this sticker: the
			// total is mapped to a CLightPointsLevel id, whose background key is displayed.
			var pointCfgId = Utils.HeroStickerUtils.GetStickerPointCfgId(Logic.G.Player.GetMeta<Logic.HeroStickerMeta>().HeroStickerPoints);
			UIHelper.SetImageWithDisplayKey(mGARBEZOImagePointIcon, CLightPointsLevel.I(pointCfgId).DKBG);
		}

		private void OnBtnMaskTrigger(GameObject go, PointerEventData data)
		{
			// mStickerId is still set after CloseSelf, so the reward lookup below works. The
			// receive window opens only for a positive LightReward.
			CloseSelf();
			var stickerCfg = CHeroStickers.I(mStickerId);
			if (stickerCfg.LightReward > 0)
			{
				WndMgr.Push<UIItemReceive>(new UIItemReceiveData
				{
					source = UIItemReceiveData.Source.Endow,
					items = EndowHelper.GetPreviewEndowItems(stickerCfg.LightReward)
				});
			}
		}
	}
}
