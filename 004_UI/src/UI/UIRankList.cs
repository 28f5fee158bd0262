/*
 * Lists every glory board of the player's current season, one row per board, each showing that
 * board's top entry. RefreshView clears the cached leaders, reads the season's board list, asks
 * RankMeta for the top entries and draws the rows at once. OnGetRankTop1 then fills a dictionary
 * keyed by board type and redraws. Each row is bound through ProviderData, and clicking a row
 * opens UIRank for that board. The board list and the dictionary are the state shared by the
 * refresh, the reply and the row binding.
 */
using UnityEngine.EventSystems;
using GameCommon;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using System.Collections.Generic;
using System;
using alteria;
using Logic;
using GameEvent;
using UI;
using System.Linq;
using Game.Extensions;
using UnityEngine.EventSystems;
using Const = GameCommon.Const;
using Cfg = GameCommon.Cfg;

namespace UI
{
	//UIDescribe begin
	[GameCommon.IdentifierAttribute(-572833983), UIDescribe("Assets/Res/UI/Prefab/Rank/UIRankList.prefab", "Window", UILabel.ID)]
	public partial class UIRankList : UIBase
	{
		protected GameObject mGoRankTemplate;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectTroopListScroll;
		protected GameObject mBtnReturnBtn;

		private void OnAutoLoad()
        {
			mGoRankTemplate = GameObject.FindByFullPath("Root/Animation/Page/TroopListScroll/ViewPort/RankTemplate");
			mLoopVerticalScrollRectTroopListScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/TroopListScroll");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger , out mBtnReturnBtn);
		}

        /// <summary>
        /// Creates the recycled list from the RankTemplate row, so each visible row is bound
        /// through ProviderData with its index.
        /// </summary>
        protected override void OnLoad()
		{
 			OnAutoLoad();
            LoopScrollFactory.Create<UIRankListTemplateSlot>(
                this.mLoopVerticalScrollRectTroopListScroll,
                this.mGoRankTemplate,
                ProviderData);
		}
		
		protected override void OnShown()
        {
			base.OnShown();
			// Each show clears the cache and sends a new request, so leaders from an earlier show
			// are not kept.
			RefreshView();
		}

        protected override void OnHidden()
        {
			base.OnHidden();
		}

        #region 事件监听
        /// <summary>
        /// Both events are registered with this window as owner, which lets UnregisterEvent remove
        /// them all with one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<GetRankTop1Ack>(TEventType.OnGetRankTop1, OnGetRankTop1, this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnClearKvkSeasonData, OnClearKvkSeasonData, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
		#endregion
		
		/// <summary>
		/// The cache is cleared before the request, so rows drawn before the reply arrives show
		/// their board with no leader.
		/// </summary>
		private void RefreshView()
        {
			mRankItemDatas.Clear();
			var seasonCfgId = Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID;
			mGloryRankList = GameCommon.Const.RankType.GetGloryRankList(seasonCfgId);
			Logic.G.Player.GetMeta<RankMeta>().ReqGetGloryRankTop1(seasonCfgId);
			ShowRankInfo();
        }

        /// <summary>
        /// Both arguments are unused. The season id is read again from the player's meta when the
        /// view is reloaded.
        /// </summary>
        private void OnClearKvkSeasonData(long activityID, int seasonCfgID)
        {
			RefreshView();
        }
		
        private void ShowRankInfo()
        {
			// The row count comes from the board list, not from the leader map. Boards without a
			// leader show as empty rows, and boards in the reply but not in the list are skipped.
			mLoopVerticalScrollRectTroopListScroll.totalCount = mGloryRankList.Count;
			mLoopVerticalScrollRectTroopListScroll.RefreshCells(true);
		}

        /// <summary>
        /// A failed reply returns early and leaves the previous rows as they were. On success the
        /// cache is rebuilt from the reply, and because the dictionary indexer overwrites, the last
        /// value for a repeated board wins.
        /// </summary>
        private void OnGetRankTop1(GetRankTop1Ack ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            mRankItemDatas.Clear();
			foreach(var data in ack.top1Ranklist)
            {
				mRankItemDatas[data.Key] = data.Value;
            }

            ShowRankInfo();
        }
		
        /// <summary>
        /// A board missing from the cache is bound with a new RankSlotItemData. BindData shows the
        /// no-entry text for it when its id is not above 0.
        /// </summary>
        private void ProviderData(UIRankListTemplateSlot item, int index)
        {
            // Index comes from the board list count. Rows outside it stay unbound.
            if (index >= mGloryRankList.Count || index < 0)
            {
                return;
            }

            var rankType = mGloryRankList[index];
            var rankData = mRankItemDatas.GetValueOrDefault(rankType, new RankSlotItemData());
            item.BindData(rankType, rankData);
        }

        void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		// 排行榜数据缓存
		private Dictionary<int, RankSlotItemData> mRankItemDatas = new Dictionary<int, RankSlotItemData>();
		/// <summary>
		/// Season board list: its order sets the row order and its count sets the row count.
		/// </summary>
		private IReadOnlyList<int> mGloryRankList;
    }

	public partial class UIRankList : UIBase
	{
		private partial class UIRankListTemplateSlot: UIWidget
		{
			private GameObject mGoUIPlayerAvatar;
			public GameObject GoUIPlayerAvatar
			{
				get { return mGoUIPlayerAvatar; }
			}
			private GameObject mGoIconAllianceSymbol;
			public GameObject GoIconAllianceSymbol
			{
				get { return mGoIconAllianceSymbol; }
			}
			private GameObject mGoTxtScore;
			public GameObject GoTxtScore
			{
				get { return mGoTxtScore; }
			}
			private GameObject mGoTxtNone;
			public GameObject GoTxtNone
			{
				get { return mGoTxtNone; }
			}
			private GameObject mGoInfo;
			public GameObject GoInfo
			{
				get { return mGoInfo; }
			}
			private GameObject mGoImgRank;
			public GameObject GoImgRank
			{
				get { return mGoImgRank; }
			}
			private GameObject mGoRed;
			public GameObject GoRed
			{
				get { return mGoRed; }
			}
			private GARBEZOText mGARBEZOTextTxtTitle;
			public GARBEZOText GARBEZOTextTxtTitle
			{
				get { return mGARBEZOTextTxtTitle; }
			}
			private GARBEZOText mGARBEZOTextName;
			public GARBEZOText GARBEZOTextName
			{
				get { return mGARBEZOTextName; }
			}
			private GARBEZOText mGARBEZOTxtScore;
			public GARBEZOText GARBEZOTxtScore
			{
				get { return mGARBEZOTxtScore; }
			}
			private GARBEZOImage mGARBEZOImageImgScore;
			public GARBEZOImage GARBEZOImageImgScore
			{
				get { return mGARBEZOImageImgScore; }
			}

			public UIRankListTemplateSlot()
			{
			}

			public UIRankListTemplateSlot(GameObject go)
			{
				GameObject = go;
			}

			/// <summary>
			/// The listener is attached to the whole row object, so a click anywhere on the row
			/// opens that board.
			/// </summary>
			private void OnAutoLoad()
            {
				mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
				mGoIconAllianceSymbol = mGo.FindByFullPath("IconAllianceSymbol");
				mGoTxtScore = mGo.FindByFullPath("TxtScore");
				mGoTxtNone = mGo.FindByFullPath("TxtNone");
				mGoInfo = mGo.FindByFullPath("Info");
				mGoImgRank = mGo.FindByFullPath("ImgRank");
				mGoRed = mGo.FindByFullPath("Red");
				mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("TxtTitle");
				mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Info/TxtName");
				mGARBEZOTxtScore = mGo.GetComponent<GARBEZOText>("TxtScore");
				mGARBEZOImageImgScore = mGo.GetComponent<GARBEZOImage>("TxtScore/ImgScore");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnRankTrigger, false);
			}

			protected override void OnLoad()
			{
	 			OnAutoLoad();
                mAvatar=WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
                mSymbolUnit=WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoIconAllianceSymbol);
            }


			/// <summary>
			/// Rows are reused across indices, so every optional part is hidden first and only the
			/// parts for this entry are turned back on. Title, score icon and score text are set
			/// for every row, but the score stays hidden when id is 0 or less. Player boards show
			/// an avatar with the player name, and any other board type shows an alliance symbol
			/// with the union name. ShowServerName decides whether a server name is included.
			/// </summary>
			public void BindData(int rankType, RankSlotItemData data)
            {
				mRankType = rankType;
				mData = data;

				var rankTypeCfg = Cfg.CRankCfg.I(rankType);
                mGARBEZOTextTxtTitle.text = rankTypeCfg.RankName;
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgScore, rankTypeCfg.RankScoreIcon);
				mGARBEZOTxtScore.text = UIHelper.ThreeDigitsCommaSeparated(data.score);
				// The thumbs-up red point is added on every bind, keyed by this row's board type.
				RedPointComponentHelper.AddRedPoint(mGoRed, Red.RedPointType.GloryRankThumbsUp, mRankType);

				// 隐藏所有内容
				mGoIconAllianceSymbol.SetActive(false);
				mGoUIPlayerAvatar.SetActive(false);
				mGoInfo.SetActive(false);
				mGoTxtScore.SetActive(false);
				mGoImgRank.SetActive(false);

				var showServerName = Const.RankType.ShowServerName(rankType);
				var id = data.id;
				if(id > 0)
                {
					mGoTxtNone.SetActive(false);
					mGoInfo.SetActive(true);
					mGoTxtScore.SetActive(true);
					mGoImgRank.SetActive(true);

					if (Const.RankType.PlayerRankTypes.Contains(rankType))
                    {
						mGoUIPlayerAvatar.SetActive(true);
						UIHelper.ShowPlayerBasicCacheInfo(id, mGARBEZOTextName, mAvatar,null, showServerName: showServerName);
					}
                    else 
                    {
						mGoIconAllianceSymbol.SetActive(true);
						UIHelper.ShowUnionBasicCacheInfo(id, mGARBEZOTextName, mSymbolUnit, null, showServerName: showServerName);
					}
                }
				else
                {
					mGoTxtNone.SetActive(true);
				}
			}

			/// <summary>
			/// Opens UIRank with only RankType set. That type comes from the same season glory list
			/// that UIRank checks, so UIRank opens in glory mode with every glory board as a tab
			/// and this board selected.
			/// </summary>
			private void OnBtnRankTrigger(GameObject go, PointerEventData data)
            {
				WndMgr.Show<UIRank>(new UIRankDataEx()
				{
					RankType = mRankType,
				});
            }

            /// <summary>
            /// Board type from the last bind, which the click handler reads.
            /// </summary>
            private int mRankType;
			private RankSlotItemData mData;
			private UIPlayerAvatar mAvatar;
			private UIAllianceSymbolUnit mSymbolUnit;
		}
	}
}
