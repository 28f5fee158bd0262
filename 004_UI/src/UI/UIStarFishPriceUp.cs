/*
 * Shows a popup after a buy raised the unit price. It sets the NPC portrait and speech for NPC
 * type 2 at the new price, shows the old price and the increase, then tweens the increase down to
 * 0 while the old price counts up. When the tween ends, the increase is hidden and the new price
 * is shown. OnHidden kills the tween so it does not run on a hidden panel.
 */
using DG.Tweening;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Const = GameCommon.Const;

namespace UI
{
	[Identifier(-445434271)]
	[UIDescribe("Assets/Res/UI/Prefab/StarFish/UIStarFishPriceUp.prefab", nameof(UILayer.Window), UILabel.Btn)]
	public class UIStarFishPriceUp : UIBase<UIStarfishPriceUpData>
	{
		protected GARBEZOImage mImgItemIcon;
		protected GARBEZOText mTextOldPrice;
		protected GARBEZOText mTextAddPrice;
		protected GARBEZOImage mImgRole;
		protected GARBEZOText mTextSpeech;

		/// <summary>
		/// 动画延迟
		/// </summary>
		private float mAnimDelay = 0f;
		/// <summary>
		/// 动画间隔
		/// </summary>
		private float mAnimDuration = 0.4f;


		/// <summary>
		/// Held so OnHidden can kill the tween started in OnShown.
		/// </summary>
		private Tweener mTweener;
		
		protected override void OnLoad()
		{
			OnAutoLoad();

			//------动画参数配置
			if (GameObject.TryGetComponent<CommonProperty>(out var property))
			{
				// The field defaults are used only when the root has no CommonProperty component.
				mAnimDelay = property.GetValue("animDelay", 0.0f);
				mAnimDuration = property.GetValue("animDuration", 0.0f);
			}
		}
		
		protected override void OnShown()
		{
			base.OnShown();

			// 刷新下角色说话
			var (npcDisplayKey, npcSpeech) = Const.StarfishUtil.GetNpcShowInfo(2, Data.CurrentPrice);
			UIHelper.SetImageWithDisplayKey(mImgRole, npcDisplayKey, false);
			mTextSpeech.text = npcSpeech;
			
			//---价格更新
			mTextOldPrice.text = Data.LastPrice.ToString();
			// The increase label is shown again here because the previous tween's completion hid
			// it.
			var addPrice = Data.CurrentPrice - Data.LastPrice;
			mTextAddPrice.gameObject.SetActive(true);
			mTextAddPrice.text = addPrice.ToString();

			
			//---播放UI动画
			mTweener = DOTween.To(() =>
				{
					// The start value is read back from the label just set, so the tween runs from
					// the increase down to 0.
					int.TryParse(mTextAddPrice.text, out var curPrice);
					return curPrice;
				},
				value =>
				{
					mTextAddPrice.text = value.ToString();
					// The old-price label shows CurrentPrice minus the remaining increase. With
					// 100 to 120, the increase goes 20 to 0 while the old price goes 100 to 120.
					var addNum = Data.CurrentPrice - value;
					mTextOldPrice.text = addNum.ToString();

				}, 0, mAnimDuration).SetDelay(mAnimDelay);

			// Writes the exact final price once the tween ends.
			mTweener.onComplete += () =>
			{
				mTextAddPrice.gameObject.SetActive(false);
				
				mTextOldPrice.text = Data.CurrentPrice.ToString();
			};
		}

		protected override void OnHidden()
		{
			base.OnHidden();

			// Kill(false) stops the tween without completing it, so onComplete does not run; the
			// next OnShown resets both labels.
			mTweener?.Kill(false);
			mTweener = null;
		}

		void OnAutoLoad()
		{
			mImgItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Content/ItemIcon");
			mTextOldPrice = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Price/Num/Txt");
			mTextAddPrice = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Price/Num/Txt1");
			mImgRole = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Role/Img");
			mTextSpeech = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Role/Speech/Txt");
		}
	}

	public class UIStarfishPriceUpData : UIData
	{
		public long LastPrice { get; set; }

		public long CurrentPrice { get; set; }
	}
}
