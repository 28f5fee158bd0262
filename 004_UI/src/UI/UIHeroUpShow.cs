/*
 * Shows the display panel for one draw-card pool. OnShown records a per-role flag for the pool,
 * then fills the description, background and role effect from the pool's show config. The Go
 * button opens UIHeroLottery with the same pool selected and closes this panel; the close button
 * only closes it.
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

using Utils;

namespace UI
{
	public class UIHeroUpShowData : UIData
	{
		public int drawCardID;
	}

	[GameCommon.Identifier(818418195)]
	[UIDescribe("Assets/Res/UI/Prefab/Gacha/UIHeroUpShow.prefab", "Window", UILabel.None)]
	public class UIHeroUpShow : UIBase<UIHeroUpShowData>
	{
		#region Control
		protected GARBEZOImage       mImageBG;
		protected GARBEZOText        mTextDesc;
        protected EffectDisplay  mEffectDisplayRole;
        protected GameObject     mBtnGo;
		protected GameObject     mBtnClose;
		#endregion

		private void OnAutoLoad()
		{
			mImageBG = GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Animation/BG");
			mTextDesc = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Animation/Desc");
			mEffectDisplayRole = GameObjectExtensions.GetComponent<EffectDisplay>(this.GameObject, "Animation/Role");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Animation/UIBtnCommon", OnBtnGoTrigger, out mBtnGo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
		}

		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();

			// The key is "UP_DRAWCARD_" plus the ID; for example, ID 3 gives "UP_DRAWCARD_3". It
			// is written on every show before the config checks, so it is set even when the
			// configs are missing.
			GamePlayerPrefs.SetByRole(string.Format("{0}_{1}", "UP_DRAWCARD", this.Data.drawCardID), true);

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
        #endregion

        #region private field

		private void RefreshView()
        {
			// There are two lookups in a row: the pool config gives ShowID, which selects the show
			// config. If either is missing, the panel keeps its previous content.
			var drawCardsCfg = CDrawCards.I(this.Data.drawCardID);
			if (drawCardsCfg == null)
			{
				return;
			}

			var drawCardsShowCfg = CDrawCardsShow.I(drawCardsCfg.ShowID);
			if (drawCardsShowCfg == null)
			{
				return;
			}

			mTextDesc.text = drawCardsShowCfg.Desc;
			UIHelper.SetImageWithDisplayKey(mImageBG, drawCardsShowCfg.Bg);
			// The role effect takes its key from the show config's Pfb.
			mEffectDisplayRole.DisplayKey = drawCardsShowCfg.Pfb;
		}
		#endregion

		void OnBtnGoTrigger(GameObject go, PointerEventData data)
		{
			// The lottery window receives the pool ID, so it opens with this pool selected.
			WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData { selectedDrawCardID = this.Data.drawCardID});
			CloseSelf();
		}

		void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
