/*
 * Fills one hero card in a draw result. Refresh resolves a card-pool reward to a hero config, then
 * sets the body art, the translate info, an optional feedback reward and four quality-dependent
 * images. SetTranslate switches between the ReGainItem and New objects, and the owner calls it
 * alongside Refresh. The controls are bound in OnLoad, so that must run before either method.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using Cinemachine;

using alteria;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using GameCommon.Hero;


namespace UI
{
	public class UIHeroLotteryCard : UIWidget
	{
		#region Control
		private GameObject mGoNew;
		private GameObject mGoReGainItem;
		private GameObject mGoFeedbackItem;
		private GARBEZOImage mImageBody;
		private GARBEZOImage mImageIconTrans;
		private GARBEZOText mTextNumTrans;
		private GARBEZOImage mImageHeroQualityBg;
		private GARBEZOImage mImageIconFeedback;
		private GARBEZOText mTextNumFeedback;
		private GARBEZOImage mImageSpBiankaung;
		private GARBEZOImage mImageSpJianbian;
		private GARBEZOImage mImageSpEffect;
		#endregion

		public UIHeroLotteryCard()
		{
		}

		public UIHeroLotteryCard(GameObject go)
		{
			this.GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoNew = GameObjectExtensions.FindByFullPath(mGo, "New");
			mGoReGainItem = GameObjectExtensions.FindByFullPath(mGo, "Bottom/ReGainItem");
			mGoFeedbackItem = GameObjectExtensions.FindByFullPath(mGo, "Bottom/FeedbackItem");
			mImageBody = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bg/mask/Body");
			mImageIconTrans = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bottom/ReGainItem/Icon");
			mTextNumTrans = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Bottom/ReGainItem/Num");
			mImageHeroQualityBg = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bg/QualityBg");
			mImageIconFeedback = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bottom/FeedbackItem/Icon");
			mTextNumFeedback = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Bottom/FeedbackItem/Num");
			mImageSpBiankaung = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bg/sp_biankaung");
			mImageSpJianbian = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bg/sp_jianbian");
			mImageSpEffect = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Bg/sp_effect");
		}

		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		#endregion

		#region base method
		public void Refresh(int rewardID, string name)
		{
			// The card is shown and renamed before the config check, so an unknown reward ID
			// leaves a visible card that keeps whatever images it held before.
			Show();
			mGo.name = name;
			CHeroCfg heroCfg = UIHelper.GetHeroCfgByCardPoolID(rewardID);
			if (heroCfg == null)
			{
				return;
			}

			int feedback = HeroUtils.GetDrawCardFeedbackByHeroCfgID(heroCfg.ID);
			// The feedback item appears only for a positive amount; zero or a negative amount
			// hides it. For example, 1500 is written as "x1,500", using the current culture's
			// group separator.
			bool isFeedback = feedback > 0;
			mGoFeedbackItem.SetActive(isFeedback);
			if (isFeedback)
			{
				mTextNumFeedback.text = string.Format("x{0:N0}", feedback);
				// The icon comes from item config 1017. If that entry is missing, the count is
				// still shown with the old icon.
				CItemCfg itemCfg = CItem.I(1017);
				if (itemCfg != null)
				{
					UIHelper.SetImageWithDisplayKey(mImageIconFeedback, itemCfg.DKIcon);
				}
			}
			UIHelper.SetHeroBasicInfo(heroCfg.ID, null, false, null, mImageBody);
			UIHelper.SetHeroTranslateInfo(heroCfg.ID, mImageIconTrans, mTextNumTrans);

			string bg;
			string biankaung;
			string jianbian;
			string effect;
			// Each quality table is looked up on its own. A quality absent from a table leaves
			// that image's previous sprite unchanged.
			if (HeroConst.HeroQualityTypeDrawCardEndBg.TryGetValue((ItemQualityType)heroCfg.Quality, out bg))
			{
				UIHelper.SetImageWithDisplayKey(mImageHeroQualityBg, bg);
			}

			if (HeroConst.HeroQualityTypeBgFrameBg.TryGetValue((ItemQualityType)heroCfg.Quality, out biankaung))
			{
				UIHelper.SetImageWithDisplayKey(mImageSpBiankaung, biankaung);
			}

			if (HeroConst.HeroQualityTypeGradientBg.TryGetValue((ItemQualityType)heroCfg.Quality, out jianbian))
			{
				UIHelper.SetImageWithDisplayKey(mImageSpJianbian, jianbian);
			}

			// The effect image is the only one hidden when its quality has no entry, so a quality
			// without an effect shows none instead of a leftover sprite.
			if (HeroConst.HeroQualityTypeDrawCardEffectBg.TryGetValue((ItemQualityType)heroCfg.Quality, out effect))
			{
                mImageSpEffect.gameObject.SetActive(true);
				UIHelper.SetImageWithDisplayKey(mImageSpEffect, effect);
            }
			else
			{
                mImageSpEffect.gameObject.SetActive(false);
            }
		}

		public void SetTranslate(bool isTranslate)
        { 
			// ReGainItem and New are always set opposite to each other.
			mGoReGainItem.SetActive(isTranslate);
			mGoNew.SetActive(!isTranslate);
		}

		#endregion
	}
}
