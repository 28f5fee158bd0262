/*
 * Presents drawn heroes one at a time in a full-screen window, with a row of progress bars for
 * multi-hero draws. OnShown resets state and shows the reward at mIndex, and each background click
 * advances to the next reward. After the last reward, or on Jump, a draw with more than one reward
 * opens UIHero10LotteryEnd with the same data, and then the window closes. Each hero start
 * releases the previous spine, builds the new one, fills texts and images, and plays ShowHero
 * under a fresh cancellation token whose completion marks the bars. Hiding cancels that token and
 * releases the spine.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Animancer;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using Cinemachine;
using MoreMountains.Feedbacks;

using alteria;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using GameCommon.Hero;

using Services.Effect;

namespace UI
{
	public class UIHeroLotteryShowData : UIData
	{
		public int GachaID { get; set; }
		public List<int>  RewardIDs { get; set; }
		/// <summary>
		/// This list is read at the same index as RewardIDs, so it needs at least as many entries.
		/// </summary>
		public List<bool> RewardNews { get; set; }
	}

	[GameCommon.Identifier(-1674194709)]
	[UIDescribe("Assets/Res/UI/Prefab/Gacha/UIHeroLotteryShow.prefab", "Window", UILabel.FullScreen)]
	public class UIHeroLotteryShow : UIBase<UIHeroLotteryShowData>
	{
		#region Control
		protected GameObject mGoBackGround;
		protected GameObject mGoHero;
		protected GameObject mGoNew;
		protected GameObject mGoDrawBar;
		protected GameObject mGoContent;
		protected GameObject mGoPreShow;
		protected GameObject mGoProgress;
		protected GameObject mGoBar;
		protected GameObject mGoReGainItem;
		protected GameObject mGoFeedbackItem;
		protected GameObject mGoHeroSpine;
		protected UIAnimation mUIAnimation;
		protected GARBEZOText mTextName;
		protected GARBEZOText mTextQuality;
		protected GARBEZOImage mImageHeroCut;
		protected GARBEZOImage mImageHerorPortrait;
		protected GARBEZOImage mImageBgName;
		protected GARBEZOImage mImageIconReGain;
		protected GARBEZOText mTextNumReGain;
		protected GARBEZOImage mImageIconAvatar;
		protected GARBEZOImage mImageFlareAvatar;
		protected GARBEZOText mTextHeroWord;
		protected GARBEZOImage mImageHeroQualityBg;
		protected GARBEZOImage mImageIconFeedback;
		protected GARBEZOText mTextNumFeedback;
		protected GameObject mBtnBackGround;
		protected GameObject mBtnJump;
		#endregion

		private void OnAutoLoad()
		{
			mGoBackGround = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/BackGround");
			mGoHero = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero");
			mGoNew = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/Top/Icon/new");
			mGoDrawBar = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/Bottom/Bar/Progress/Content/DrawBar");
			mGoContent = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/Bottom/Bar/Progress/Content");
			mGoPreShow = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/PreShow");
			mGoProgress = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/Bottom/Bar/Progress");
			mGoBar = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/Bottom/Bar");
			mGoReGainItem = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/ReGain/ReGainAnim/ReGainItem");
			mGoFeedbackItem = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/ReGain/ReGainAnim/FeedbackItem");
			mGoHeroSpine = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Hero/HeroSpine");
			mUIAnimation = GameObjectExtensions.GetComponent<UIAnimation>(this.GameObject, "Root");
			mTextName = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Hero/Top/Personal/Name/txt_name");
			mTextQuality = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Hero/Top/Personal/txt_Quality");
			mImageHeroCut = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/Hero/HeroCut");
			mImageHerorPortrait = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/Hero/HerorPortrait");
			mImageBgName = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/Hero/Top/Personal/Name/bg_name");
			mImageIconReGain = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/Hero/ReGain/ReGainAnim/ReGainItem/Icon");
			mTextNumReGain = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Hero/ReGain/ReGainAnim/ReGainItem/Num");
			mImageIconAvatar = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/PreShow/Avatar/Icon");
			mImageFlareAvatar = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/PreShow/Avatar/Flare");
			mTextHeroWord = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Hero/Info/BG/desc");
			mImageHeroQualityBg = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/BackGround/Bg");
			mImageIconFeedback = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/Hero/ReGain/ReGainAnim/FeedbackItem/Icon");
			mTextNumFeedback = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Hero/ReGain/ReGainAnim/FeedbackItem/Num");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BackGround", OnBtnBackGroundTrigger, out mBtnBackGround);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Hero/Jump/UIBtnCommon", OnBtnJumpTrigger, out mBtnJump);
		}

		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();
		
			InitDrawBars();
		}

		protected override void OnShown()
		{
			base.OnShown();

			Reset();
			// Jump is offered only when there is more than one reward. A single-hero draw closes
			// on the first background click.
			mBtnJump.SetActive(this.Data.RewardIDs.Count > 1);
			ShowNext();
		}

		protected override void OnHidden()
		{
			// Cancelling first stops a pending ShowHero completion from updating the bars after
			// the window is hidden.
			CancelAnimToken();
			mSpineHandler.Release(true);

			base.OnHidden();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			EventMgr.I.UnregisterEvent(this);
		}

		protected override void OnDestroyed()
		{
			mDrawBars.Clear();

			base.OnDestroyed();
		}

		#endregion

		#region private field

		/// <summary>
		/// The prefab's DrawBar becomes key 0 and nine clones become keys 1 to 9, giving ten bars.
		/// Rewards at index 10 or higher have no bar, and TryGetValue skips them.
		/// </summary>
		private void InitDrawBars()
		{
			mDrawBars.Clear();
						
			UIHeroLotteryDrawBar ucItem10 = new UIHeroLotteryDrawBar(mGoDrawBar);

			mDrawBars.Add(0, ucItem10);

			for (int i = 1; i < 10; i++)
			{
				GameObject clonedObject = GameObjectExtensions.Clone(mGoDrawBar);
				UIHeroLotteryDrawBar ucItem = new UIHeroLotteryDrawBar(clonedObject);

				mDrawBars.Add(i, ucItem);
			}
		}

		/// <summary>
		/// Runs before ShowNext on each show. It cancels any running animation, rewinds mIndex to
		/// the first reward and sets every bar to Unstart.
		/// </summary>
		private void Reset()
		{
			CancelAnimToken();

			mIndex = 0;

			foreach (UIHeroLotteryDrawBar drawBar in mDrawBars.Values)
			{
				drawBar.Show(UIHeroLotteryDrawBarState.Unstart);
			}

			// With one reward the progress row is hidden, so the bar states set later are not
			// visible.
			mGoBar.SetActive(this.Data.RewardIDs.Count > 1);
		}

		/// <summary>
		/// Cancels, disposes and clears the token so each animation run has its own source. It does
		/// nothing when no token exists.
		/// </summary>
		private void CancelAnimToken()
		{
			if (mAnimToken != null)
			{
				mAnimToken.Cancel();
				mAnimToken.Dispose();
				mAnimToken = null;
			}
		}

		private void ShowNext()
		{
			// Releasing first keeps at most one hero spine alive. The release runs even when the
			// reward has no hero config.
			mSpineHandler.Release(true);

			CHeroCfg heroCfg = UIHelper.GetHeroCfgByCardPoolID(this.Data.RewardIDs[mIndex]);
			// If the reward resolves to no hero, the texts and images stay as they were and no
			// animation starts until the next click.
			if (heroCfg != null)
			{
				mSpineHandler = UIHelper.CreateHeroSpine(heroCfg.ID, mGoHeroSpine, mImageHerorPortrait);

				UIHelper.SetImageWithDisplayKey(mImageHeroCut, heroCfg.DKFullbody);
				UIHelper.SetHeroBasicInfo(heroCfg.ID, mTextName, true, null, null, mTextQuality, true, mImageBgName);
				UIHelper.SetHeroTranslateInfo(heroCfg.ID, mImageIconReGain, mTextNumReGain);
				UIHelper.SetHeroLotteryQuality(heroCfg.Quality, mImageHeroQualityBg, mImageFlareAvatar, mImageIconAvatar);

				mTextHeroWord.text = heroCfg.Words;

				bool isNew = this.Data.RewardNews[mIndex];
				mGoNew.SetActive(isNew);
				// A new hero shows the new badge; any other hero shows the ReGain item instead.
				mGoReGainItem.SetActive(!isNew);

				int feedback = HeroUtils.GetDrawCardFeedbackByHeroCfgID(heroCfg.ID);
				bool isFeedback = feedback > 0;
				mGoFeedbackItem.SetActive(isFeedback);
				if (isFeedback)
				{
					mTextNumFeedback.text = string.Format("x{0:N0}", feedback);
					// Item config 1017 supplies the feedback icon. A missing entry leaves the
					// count shown with the old icon.
					CItemCfg itemCfg = CItem.I(1017);
					if (itemCfg != null)
					{
						UIHelper.SetImageWithDisplayKey(mImageIconFeedback, itemCfg.DKIcon);
					}
				}

				// The order matters. This call marks bars 0 through mIndex as End, the next step
				// switches the current bar to Playing, and the animation's completion marks it End
				// again. For example, with mIndex 2, bars 0 and 1 are End, bar 2 is Playing until
				// ShowHero finishes, and bars 3 onward stay Unstart.
				OnPreShowComplete();

				UIHeroLotteryDrawBar drawBar;
				if (mDrawBars.TryGetValue(mIndex, out drawBar))
				{
					drawBar.Show(UIHeroLotteryDrawBarState.Playing, heroCfg.ID);
				}

				// A click during the animation reaches this point first, which cancels the
				// previous run before the next one starts.
				CancelAnimToken();
				mAnimToken = new CancellationTokenSource();
				mUIAnimation.PlayAnimAsync(mStrShowHero, mAnimToken.Token, OnPreShowComplete).Forget();
			}
		}

		private void OnPreShowComplete()
		{
			if (mIndex >= this.Data.RewardIDs.Count)
			{
				return;
			}

			// Bars up to and including mIndex become End and later ones become Unstart. Every
			// reward's hero config is resolved to do this.
			for (int i = 0; i < this.Data.RewardIDs.Count; i++)
			{
				CHeroCfg heroCfg = UIHelper.GetHeroCfgByCardPoolID(this.Data.RewardIDs[i]);
				
				UIHeroLotteryDrawBar drawBar;
				if (mDrawBars.TryGetValue(i, out drawBar))
				{
					UIHeroLotteryDrawBarState state = i <= mIndex ? UIHeroLotteryDrawBarState.End : UIHeroLotteryDrawBarState.Unstart;
					drawBar.Show(state, heroCfg.ID);
				}
			}
		}

		private void Next()
		{
			// mIndex is incremented before the check. With 10 rewards, the click at index 9 makes
			// mIndex 10, which opens UIHero10LotteryEnd and closes this window.
			mIndex++;
			if (mIndex >= this.Data.RewardIDs.Count)
			{
				if (this.Data.RewardIDs.Count > 1)
				{
					WndMgr.Show<UIHero10LotteryEnd>(this.Data);
				}

				CloseSelf();

				return;
			}

			ShowNext();
		}

		void OnBtnBackGroundTrigger(GameObject go, PointerEventData data)
		{
			Next();
		}

		void OnBtnJumpTrigger(GameObject go, PointerEventData data)
		{
			// This is the same exit as finishing the last reward, but it skips showing the
			// remaining heroes.
			if (this.Data.RewardIDs.Count > 1)
			{
				WndMgr.Show<UIHero10LotteryEnd>(this.Data);
			}

			CloseSelf();
		}
		#endregion

		#region private field
		private Dictionary<int, UIHeroLotteryDrawBar> mDrawBars = new Dictionary<int, UIHeroLotteryDrawBar>();
		
		private int mIndex;
		private CancellationTokenSource mAnimToken;

		/// <summary>
		/// The animation name passed to mUIAnimation for each hero.
		/// </summary>
		private string mStrShowHero = "ShowHero";
		private EffectManager.EffectHandler mSpineHandler;
		#endregion
	}
}
