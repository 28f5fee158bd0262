/*
 * Shows a window listing the ways to get more shards of one hero, with a header that shows the
 * shard item and a progress slider. OnLoad binds the looping scroll rect to a template row and to
 * ProvideData. Each OnShown rebuilds mHeroPieceObtainMoreDatas, so the rows match the current
 * data. The list holds a Gacha entry followed by an Exchange entry. Each row gets its entry
 * through SetData, and its button acts on that entry's obtainType.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Pool;
using Logic;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1545321371)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroPieceObtainMore.prefab", "Window", UILabel.Any)]
    public class UIHeroPieceObtainMore : UIBase<UIHeroPieceObtainMoreData>
    {
        /// <summary>
        /// Row widget for one obtain method. Its child references are resolved in OnLoad, so
        /// SetData can only be used after the widget has loaded, because RefreshView writes to
        /// those children.
        /// </summary>
        private class UIHeroPieceObtainItem : UIWidget
        {
            private GARBEZOImage mImageObtainIcon;
            private GARBEZOText mTextObtainTitle;
            private GARBEZOText mTextObtainDesc;
            private GameObject mBtnGo;

            /// <summary>
            /// Stays null until SetData runs. Both RefreshView and the click handler dereference
            /// it.
            /// </summary>
            private HeroPieceObtainMoreData mData;

            public UIHeroPieceObtainItem()
            {
            }

            /// <summary>
            /// Wraps a GameObject that already exists instead of building one.
            /// </summary>
            public UIHeroPieceObtainItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOImage ImageObtainIcon => mImageObtainIcon;

            public GARBEZOText TextObtainTitle => mTextObtainTitle;

            public GARBEZOText TextObtainDesc => mTextObtainDesc;

            public GameObject BtnGo => mBtnGo;

            private void OnAutoLoad()
            {
                mImageObtainIcon = mGo.GetComponent<GARBEZOImage>("icon");
                mTextObtainTitle = mGo.GetComponent<GARBEZOText>("text_title");
                mTextObtainDesc = mGo.GetComponent<GARBEZOText>("text_desc");
                mBtnGo = mGo.FindByFullPath("Btn_Go");
                // The listener is registered once, at load. The handler reads mData when the click
                // happens, so a recycled row acts on the entry it was given most recently.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(HeroPieceObtainMoreData heroPieceObtainMoreData)
            {
                mData = heroPieceObtainMoreData;
                RefreshView();
            }

            public void RefreshView()
            {
                mTextObtainTitle.text = mData.obtainTitle;
                mTextObtainDesc.text = mData.obtainDesc;
                UIHelper.SetImageWithDisplayKey(mImageObtainIcon, mData.obtainIcon);
            }

            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                // Obtain types other than Gacha and Exchange match no case, so the click does
                // nothing for them.
                switch (mData.obtainType)
                {
                    case HeroPieceObtainType.Gacha:
                    {
                        // Opens the lottery window and then invokes onClose. For the Gacha entry,
                        // onClose is this window's CloseSelf, so the shard window closes behind
                        // the lottery.
                        WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData());
                        mData.onClose?.Invoke();
                        break;
                    }

                    case HeroPieceObtainType.Exchange:
                    {
                        // Exchange opens the piece exchange for this hero and leaves the window
                        // open. The Exchange entry never sets onClose.
                        UIHelper.ShowPieceExchange(alteria.ExchangeType.HeroPiece, mData.heroCfgID);
                        break;
                    }
                }
            }
        }

        protected GameObject mGoHeroPieceObtainItem;

        protected GARBEZOText mTextTargetName;

        protected Slider mSliderTarget;

        protected LoopVerticalScrollRect mLoopScrollObtain;

        protected GARBEZOImage mImageTargetIcon;

        protected GARBEZOText mTextSliderCount;

        protected GameObject mBtnReturn;

        /// <summary>
        /// Backing list for the scroll rows. ProvideData reads it by cell index. It is rebuilt on
        /// each show and owned by this window.
        /// </summary>
        private List<HeroPieceObtainMoreData> mHeroPieceObtainMoreDatas = new List<HeroPieceObtainMoreData>();

        private void OnAutoLoad()
        {
            mGoHeroPieceObtainItem = GameObject.FindByFullPath("Root/ItemGroup/Viewpoint/Content/HeroPieceObtainItem");
            mTextTargetName = GameObject.GetComponent<GARBEZOText>("Root/Owned/text_title");
            mSliderTarget = GameObject.GetComponent<Slider>("Root/Owned/Slider_Count");
            mLoopScrollObtain = GameObject.GetComponent<LoopVerticalScrollRect>("Root/ItemGroup");
            mImageTargetIcon = GameObject.GetComponent<GARBEZOImage>("Root/Owned/Icon");
            mTextSliderCount = GameObject.GetComponent<GARBEZOText>("Root/Owned/Slider_Count/text_count");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Title/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Each cell the scroll rect needs is created from the template row, and ProvideData
            // fills it with the entry at that cell's index.
            LoopScrollFactory.Create(mLoopScrollObtain, mGoHeroPieceObtainItem,
                (UIHeroPieceObtainItem model, int index) => { ProvideData(model, index); }, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Runs on every show, so the owned counts and the slider reflect the current storage.
            RefreshView();
        }

        private void RefreshView()
        {
            // Clearing first stops entries from piling up when the window is shown more than once.
            mHeroPieceObtainMoreDatas.Clear();
            mHeroPieceObtainMoreDatas.Add(new HeroPieceObtainMoreData
            {
                heroCfgID = Data.heroCfgID,
                obtainType = HeroPieceObtainType.Gacha,
                obtainTitle = "Text_Title_Shard_Recruit",
                obtainDesc = "Text_Desc_Shard_Recruit",
                obtainIcon = "DK_icon_item_drawcard",
                onClose = CloseSelf,
            });
            // The Exchange entry is built here but appended only after the hero config lookup,
            // which may set its icon. This keeps Gacha at index 0 and Exchange at index 1.
            var exchangeModel = new HeroPieceObtainMoreData
            {
                heroCfgID = Data.heroCfgID,
                obtainType = HeroPieceObtainType.Exchange,
                obtainTitle = "Text_Title_Shard_Redeem",
                obtainDesc = "Text_Desc_Shard_Redeem",
            };
            // Null when the player does not own this hero. In that case the reset just below
            // leaves the slider empty.
            HeroData heroInfo = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.heroCfgID);
            // If the player does not own this hero, the slider and count text stay cleared.
            mSliderTarget.value = 0f;
            mTextSliderCount.text = string.Empty;
            if (null != heroInfo)
            {
                using (DictionaryPool<int, int>.Get(out var materials))
                {
                    // Fills the pooled dictionary with star-up materials for the hero's current
                    // star level and step. The count is only shown when this returns true.
                    if (HeroUtils.GetHeroStarUpMaterials(heroInfo.cfgID, heroInfo.starLevel, heroInfo.starStep,
                            materials))
                    {
                        // Only the first entry is used. On an empty dictionary FirstOrDefault
                        // yields a pair whose Key is 0, and the check below skips it.
                        var firstOrDefault = materials.FirstOrDefault();
                        if (firstOrDefault.Key != 0)
                        {
                            long ownCount = G.Player.GetMeta<StorageMeta>()
                                .GetItemNum(firstOrDefault.Key, ItemQualityType.White);
                            int needCount = firstOrDefault.Value;
                            // The label is built from the needed amount and the item id in
                            // ColorAndBag mode, not from ownCount directly.
                            mTextSliderCount.text =
                                ItemUnitHelper.FormatAmountText(needCount, AmountShowType.ColorAndBag,
                                    firstOrDefault.Key);
                            // Gives the fill ratio. For example, owning 30 of 60 needed shards
                            // gives 0.5. Unity's Slider clamps the value to its range, so owning
                            // more than is needed shows a full bar.
                            mSliderTarget.value = (float)ownCount / needCount;
                        }
                    }
                }
            }

            CHeroCfg heroCfg = CHero.I(Data.heroCfgID);
            if (null != heroCfg)
            {
                // Picks the Exchange icon by the hero's quality cast to ItemQualityType. If that
                // quality has no key, obtainIcon stays unset.
                if (ClientText.ClientTextConst.HeroUniversalPieceDKs.TryGetValue((ItemQualityType)heroCfg.Quality,
                        out string iconDK))
                {
                    exchangeModel.obtainIcon = iconDK;
                }

                // The header icon and name come from the hero's piece item config. If either
                // config is missing, these fields keep whatever an earlier show put there.
                CItemCfg pieceItemCfg = CItem.I(heroCfg.PiecesID);
                if (null != pieceItemCfg)
                {
                    UIHelper.SetImageWithDisplayKey(mImageTargetIcon, pieceItemCfg.DKIcon);
                    mTextTargetName.text = pieceItemCfg.Name;
                }
            }

            mHeroPieceObtainMoreDatas.Add(exchangeModel);

            // The count is set only after the list is complete, and RefreshCells then calls
            // ProvideData again for the visible cells.
            mLoopScrollObtain.totalCount = mHeroPieceObtainMoreDatas.Count;
            mLoopScrollObtain.RefreshCells();
        }

        private void ProvideData(UIHeroPieceObtainItem model, int index)
        {
            // The index stays within range because totalCount equals the list's Count.
            model.SetData(mHeroPieceObtainMoreDatas[index]);
        }


        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
