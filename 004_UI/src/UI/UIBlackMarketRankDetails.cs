/*
 * Shows another player's black market collection from a rank entry: five type slots, the total
 * valuation, up to two addition texts, and a Spine figure dressed in the items. OnShown uses
 * extraData if it was supplied; otherwise it asks RankMeta for it and waits for
 * OnGetRankSlotItemExtraData. RefreshView turns the raw rank items into BmItemInfo keyed by type,
 * fills every slot, with empty placeholders for missing types, mixes the Spine skin asynchronously
 * until the window hides, and lists additions computed by BlackMarketMeta.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GameCommon;
using Const = GameCommon.Const;
using GameEvent;
using Logic;
using Spine.Unity;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Spine;

namespace UI
{
    /// <summary>
    /// UI数据类（该类派生自UIData）记录打开界面时所需要的相关成员变量数据
    /// </summary>
    public class UIBlackMarketRankDetailsData : UIData
    {
        /// <summary>
        /// When this is null, OnShown requests the data and the view is filled later from the
        /// event.
        /// </summary>
        public alteria.RankSlotItemExtraData extraData;
        public int rankType;
        public long playerID;
    }

    /// <summary>
    /// UI窗口（该类派生自UIBase）具体指定关联的UI数据结构类型（即为UIBaseData）及对应的UI预设界面
    /// </summary>
    [Identifier(-1802367325)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketRankDetails.prefab", "Window", UILabel.Num)]
    public class UIBlackMarketRankDetails : UIBase<UIBlackMarketRankDetailsData>
    {
        #region UI Variable Declare

        protected GameObject mGoAddition;
        
        protected GameObject mGoUIAdditionText1;
        
        protected GameObject mGoUIAdditionText2;
        
        protected GameObject mGoUIBlackMarketItem1;
        
        protected GameObject mGoUIBlackMarketItem2;
        
        protected GameObject mGoUIBlackMarketItem3;
        
        protected GameObject mGoUIBlackMarketItem4;
        
        protected GameObject mGoUIBlackMarketItem5;
        
        protected GARBEZOText mTextPrice;

        protected EffectDisplay mSpineEffectDisplay;

        
        protected GameObject mBtnBack;

        #endregion

        private UIAdditionText mAdditionText1;

        private UIAdditionText mAdditionText2;
        
        /// <summary>
        /// One widget per displayed type; any BmItemType missing from this map is not shown.
        /// </summary>
        private Dictionary<Const.BmItemType, UIBlackMarketItem> mItemDict = new Dictionary<Const.BmItemType, UIBlackMarketItem>();

        /// <summary>
        /// 加载完成后执行初始化处理
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Slots are bound by item type, so the order of items in the received data does not
            // matter.
            mItemDict[Const.BmItemType.Headwear] = new UIBlackMarketItem(mGoUIBlackMarketItem1);
            mItemDict[Const.BmItemType.Earring] = new UIBlackMarketItem(mGoUIBlackMarketItem2);
            mItemDict[Const.BmItemType.Necklace] = new UIBlackMarketItem(mGoUIBlackMarketItem3);
            mItemDict[Const.BmItemType.Face] = new UIBlackMarketItem(mGoUIBlackMarketItem4);
            mItemDict[Const.BmItemType.Ring] = new UIBlackMarketItem(mGoUIBlackMarketItem5);

            mAdditionText1 = new UIAdditionText(mGoUIAdditionText1);
            mAdditionText2 = new UIAdditionText(mGoUIAdditionText2);
        }

        /// <summary>
        /// 当界面打开完成并显示后执行的处理，此处只是简单的打开UI就立即显示
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            // Clearing first means a window waiting for a response shows empty slots and a zero
            // valuation, not data left from the last showing.
            ResetView();
            if (Data.extraData == null)
            {
                G.Player.GetMeta<RankMeta>().ReqGetRankSlotExtraData(Data.rankType, Data.playerID);
            }
            else
            {
                RefreshView();
            }
        }


        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, long, alteria.RankSlotItemExtraData>(TEventType.OnGetRankSlotItemExtraData, OnGetRankSlotItemExtraData, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }



        /// <summary>
        /// Only responses whose rank config has RankType 4 are applied; others are ignored.
        /// </summary>
        private void OnGetRankSlotItemExtraData(int rankType, long id, alteria.RankSlotItemExtraData extraData)
        {
            var cfgRank = GameCommon.Cfg.CRankCfg.I(rankType);
            if (cfgRank != null && cfgRank.RankType == 4)
            {
                Data.extraData = extraData;
                RefreshView(); 
            }
        }

        private void ResetView()
        {
            mGoAddition.SetActive(false);
            mTextPrice.text = LocalizationMgr.Format("Text_BlackMarket_Valuation", 0);
            mAdditionText1.Hide();
            mAdditionText2.Hide();
            foreach (var item in mItemDict.Values)
            {
                item.Hide();
            }
        }

        /// <summary>
        /// Rebuilds everything from Data.extraData. It starts from ResetView, so slots and addition
        /// texts not set below stay hidden.
        /// </summary>
        private void RefreshView()
        {
            ResetView();
            var meta = G.Player.GetMeta<BlackMarketMeta>();

            var bmItemInfos = new Dictionary<int, alteria.BmItemInfo>();
            if (Data.extraData != null)
            {
                // The total comes from the rank data as it is, not recomputed, and is shown with
                // thousands separators.
                mTextPrice.text = LocalizationMgr.Format("Text_BlackMarket_Valuation", UIHelper.ThreeDigitsCommaSeparated(Data.extraData.blackMarketTotalPrice));
                foreach (var rawData in Data.extraData.rankBmItemDatas)
                {
                    // The type comes from the item config. An unknown id gets type 0, and a later
                    // item of the same type overwrites an earlier one.
                    var data = new alteria.BmItemInfo
                    {
                        id = rawData.id,
                        price = rawData.price,
                        bmItemType = GameCommon.Cfg.CBlackMarketItem.I(rawData.id)?.Type ?? 0
                    };
                    bmItemInfos[data.bmItemType] = data;
                }
            }

            // Type to item id, with 0 for an empty slot; it is the input for the skin scheme.
            var itemDict = new Dictionary<Const.BmItemType, int>();

            foreach (var type in Enum.GetValues(typeof(Const.BmItemType)).Cast<Const.BmItemType>())
            {
                if (mItemDict.TryGetValue(type, out var uiItem))
                {
                    if (!bmItemInfos.TryGetValue((int)type, out var data))
                        data = new alteria.BmItemInfo { bmItemType = (int)type };
                    uiItem.Show(data);
                    itemDict[type] = data.id;
                }
            }

            // 刷新收藏套装
            MixSpineSkinAsync(itemDict, GetCancellationTokenOnHide()).Forget();

            var additions = meta.GetTotalAdditionByInfos(bmItemInfos);
            mGoAddition.SetActive(additions.Count > 0);
            // Only the first two additions are shown; any others are not displayed.
            for(int i = 0; i < additions.Count; i++)
            {
                switch(i)
                {
                    case 0:
                    {
                        mAdditionText1.Show();
                        mAdditionText1.Refresh(additions[i]);
                        break;
                    }
                    case 1:
                    {
                        mAdditionText2.Show();
                        mAdditionText2.Refresh(additions[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Waits until the effect object provides a SpineSkinMixer, and stops if there is none. It
        /// then builds a scheme from the type-to-id map and applies it to the figure.
        /// </summary>
        async UniTaskVoid MixSpineSkinAsync(Dictionary<Const.BmItemType, int> itemDict, System.Threading.CancellationToken cancellationToken)
        {
            SpineSkinMixer spineMixSkin = await mSpineEffectDisplay.GetComponentFromEffectObjectAsync<SpineSkinMixer>(cancellationToken);
            if (spineMixSkin == null)
                return;

            
            var scheme = Const.BlackMarketConst.GenScheme(itemDict);
            spineMixSkin.Mix(scheme);
        }
        
        #region ButtonTrigger

        private void OnBtnBackTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        #region Auto Functions


        private void OnAutoLoad()
        {
            mGoAddition = GameObject.FindByFullPath("Root/Content/Content/Addition");
            mGoUIAdditionText1 = GameObject.FindByFullPath("Root/Content/Content/Addition/UIAdditionText1");
            mGoUIAdditionText2 = GameObject.FindByFullPath("Root/Content/Content/Addition/UIAdditionText2");
            mGoUIBlackMarketItem1 = GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem1");
            mGoUIBlackMarketItem2 = GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem2");
            mGoUIBlackMarketItem3 = GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem3");
            mGoUIBlackMarketItem4 = GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem4");
            mGoUIBlackMarketItem5 = GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem5");
            mTextPrice = GameObject.GetComponent<GARBEZOText>("Root/Content/Content/Price");
            mSpineEffectDisplay = GameObject.GetComponent<EffectDisplay>("Root/Content/Spine");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/bottom/btn_back", OnBtnBackTrigger, out mBtnBack);
        }

        #endregion
    }
}
