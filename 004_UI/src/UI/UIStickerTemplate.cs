/*
 * Shows one hero sticker image, grayed while the player lacks it, and opens UILightHeroPopup at
 * this sticker's index when clicked. BindData sets the sticker, index, id list and mode, then
 * draws the image and its gray state. Hero gain, star-up and skin events redraw the gray state.
 * With mIsOther set, graying, the unlock red point, the event-driven refreshes and the click are
 * all turned off.
 */
using System;
using System.Collections.Generic;
using Red;
using UnityEngine;
using UnityEngine.EventSystems;
using Logic;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;

using static UI.UIHelper;
using static UI.WndMgr;
using static RedPointComponentHelper;

namespace UI {
	/// <summary>
	/// Parent GameObject(自动绑定)
	/// </summary>
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Role/UIStickerTemplate.prefab")]
	public class UIStickerTemplate : UIWidget {
		// 注意：本类由工具自动生成，且会在再次生成中覆盖变量声明，请不要修改本类
		private GARBEZOImage mGARBEZOImageSticker;
		private GameObject mBtnSticker;
		// 点击立绘打开立绘大背景
		
		private void OnAutoLoad() {
			mGARBEZOImageSticker = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Sticker");
			mBtnSticker = GameObjectExtensions.FindByFullPath(mGo, "Root/Sticker");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSticker, OnBtnStickerTrigger);
		}

		protected override void OnLoad() {
			OnAutoLoad();
		}
		
		protected override void RegisterEvent() {
			base.RegisterEvent();
			// 这三个事件会导致贴纸的状态（变灰）发生变化
			EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, OnGainHero, this); // 获取英雄
			EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroStarUp, OnHeroStarUp, this); // 英雄升星
			EventMgr.I.RegisterEvent<Dictionary<int, long>>(TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI, this); // 刷新皮肤相关UI（英雄列表皮肤信息）
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}
		
		private void OnRefreshHeroSkinUI(Dictionary<int, long> unlockSkins) {
			if (mIsOther) {
				return;
			}
			RefreshSticker();
		}

		private void OnHeroStarUp(long heroID, ErrorCode errorCode, int fromStar, int toStar) {
			if (mIsOther) {
				return;
			}
			// Refreshes only when the error code converts to true; OnGainHero uses the same check.
			if ((bool)errorCode) {
				RefreshSticker();
			}
		}

		private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroID) {
			if (mIsOther) {
				return;
			}
			if ((bool)errorCode) {
				RefreshSticker();
			}
		}
		
		public UIStickerTemplate() { }
		
		public UIStickerTemplate(GameObject go) {
			GameObject = go;
		}

		private int mStickerId;
		private int mIndex;
		private List<int> mHeroStickerCfgIds = new List<int>();
		/// <summary>
		/// When set, the sticker is never grayed, and the event handlers and the click return
		/// early.
		/// </summary>
		private bool mIsOther;

		/// <summary>
		/// 绑定数据
		/// </summary>
		public void BindData(int stickerId, int index, List<int> heroStickerCfgIds, bool isOther) {
			mStickerId = stickerId;
			mIndex = index;
			mIsOther = isOther;
			// The ids are copied into this template's own list, so later changes to the caller's
			// list don't reach the popup. A null list leaves it empty.
			mHeroStickerCfgIds.Clear();
			if (heroStickerCfgIds != null) {
				mHeroStickerCfgIds.AddRange(heroStickerCfgIds);
			}
			// 模板不对齐规则，需要单独增加红点
			if (!isOther) {
				// Only when isOther is false does the template get the unlock red point keyed by
				// stickerId; otherwise a None red point is set.
				RedPointComponentHelper.AddRedPoint(mGo, RedPointType.HeroStickerUnlock, stickerId);
			} else {
				RedPointComponentHelper.AddRedPoint(mGo, RedPointType.None);
			}
			// 用图鉴直接展示贴纸大图 HeroStickerCfg.DKSticker=CardGameCfg.DKIllustration
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageSticker, CHeroStickers.I(stickerId)?.DKSticker ?? "");
			RefreshSticker();
		}

		public void RefreshSticker() {
			if (mIsOther) {
				SetGray(mGARBEZOImageSticker, false);
				return;
			}
			// Gray means the sticker id is not among the player's HeroStickers.
			SetGray(mGARBEZOImageSticker, !G.Player.GetMeta<HeroStickerMeta>().HeroStickers.Contains(mStickerId));
		}
		
		private void OnBtnStickerTrigger(GameObject go, PointerEventData data) {
			if (mIsOther) {
				return;
			}
			// The popup gets this template's index and the whole id list, copied again into its
			// own data.
			var showData = new UILightHeroPopupData() {
				index = mIndex,
			};
			showData.heroStickerCfgIds.AddRange(mHeroStickerCfgIds);
			Show<UILightHeroPopup>(showData);
		}
	}
}
