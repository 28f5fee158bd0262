/*
 * Window that exchanges a source item into a target item, for three kinds of exchange chosen by
 * Data.exchangeType: hero pieces, ship skill pieces and star items. RefreshView resets the chosen
 * count to 0, sets both icons, and takes the upper limit from the held source count, or for star
 * items from today's exchange allowance. RefreshNums then writes the "chosen/limit" text and the
 * target count after the exchange. The slider, the input field and the minus and plus buttons all
 * keep mNum clamped to [mMinNum, mMaxNum] and in step with each other. Redeem sends the exchange
 * through ShopMeta and closes on success. Storage and resource events for the items involved
 * rebuild the view. With nothing to exchange, plus and redeem open the obtain path instead.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Network;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-472247378)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroPieceExchange.prefab", "Window", UILabel.UIHeroPieceExchange)]
    public class UIHeroPieceExchange : UIBase<UIHeroPieceExchangeData>
    {
        #region Auto Bind

        protected GameObject            mGoExchangeTimes;
        protected GARBEZOImage              mImageUniversalIcon;
        protected GARBEZOText               mTextUniversalNum;
        protected GARBEZOImage              mImageTargetIcon;
        protected GARBEZOText               mTextTargetNum;
        protected Slider                mSliderExchange;
        protected Text                  mTextMaxNum;
        protected GARBEZOInputField         mInputFieldNum;
        protected GARBEZOText               mGARBEZOTextTexExchangeTimes;
        protected GameObject            mBtnClose;
        protected GameObject            mBtnReduce;
        protected GameObject            mBtnAdd;
        protected GameObject            mBtnRedeem;
        protected GameObject            mBtnBtnRuleTips;

        private void OnAutoLoad()
        {
            mGoExchangeTimes         = mGo.FindByFullPath("Root/Animation/Detail/ExchangeTimes");
            mImageUniversalIcon      = mGo.GetComponent<GARBEZOImage>("Root/Animation/Detail/Content/General/Icon");
            mTextUniversalNum        = mGo.GetComponent<GARBEZOText>("Root/Animation/Detail/Content/General/text");
            mImageTargetIcon         = mGo.GetComponent<GARBEZOImage>("Root/Animation/Detail/Content/After/Icon");
            mTextTargetNum           = mGo.GetComponent<GARBEZOText>("Root/Animation/Detail/Content/After/text");
            mSliderExchange          = mGo.GetComponent<Slider>("Root/Animation/Detail/UICommonUseCount/Slider");
            mTextMaxNum              = mGo.GetComponent<Text>("Root/Animation/Detail/UICommonUseCount/InputNum/OwnedNum");
            mInputFieldNum           = mGo.GetComponent<GARBEZOInputField>("Root/Animation/Detail/UICommonUseCount/InputNum");
            mGARBEZOTextTexExchangeTimes = mGo.GetComponent<GARBEZOText>("Root/Animation/Detail/ExchangeTimes/TexExchangeTimes");

            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/Detail/UICommonUseCount/BtnReduce", OnBtnReduceTrigger, out mBtnReduce);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/Detail/UICommonUseCount/BtnAdd", OnBtnAddTrigger, out mBtnAdd);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/Detail/BottomBar/Btn_Redeem", OnBtnRedeemTrigger, out mBtnRedeem);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/Detail/ExchangeTimes/BtnRuleTips", OnBtnBtnRuleTipsTrigger, out mBtnBtnRuleTips);
        }

        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Added once per load. Setting the slider's value in code can trigger
            // OnSliderExchangeValueChanged, so several handlers refresh through that callback.
            mInputFieldNum.onEndEdit.AddListener(OnInputFieldNumEndEdit);
            mSliderExchange.onValueChanged.AddListener(OnSliderExchangeValueChanged);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            // Only a change to the resource whose ID equals Data.cfgID causes a refresh.
            if (resID != Data.cfgID)
            {
                return;
            }
            
            RefreshView();
        }
        
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // Refreshes when the item with ID Data.cfgID itself changed, or when a piece item used
            // by this exchange type changed.
            if (!updateItemCfgIDs.Contains(Data.cfgID) && !IsPieceItemChanged(updateItemCfgIDs))
            {
                return;
            }
            
            RefreshView();
        }

        /// <summary>
        /// For hero pieces it checks the hero's own piece item and the universal piece for the
        /// hero's quality. For ship skills it checks the shared common piece and the skill's
        /// UpItem. StarItem has no case and returns false.
        /// </summary>
        private bool IsPieceItemChanged(HashSet<int> updateItemCfgIDs)
        {
            switch (Data.exchangeType)
            {
                case ExchangeType.HeroPiece:
                {
                    var heroCfg = CHero.I(Data.cfgID);
                    if (heroCfg == null)
                    {
                        return false;
                    }
                    if (updateItemCfgIDs.Contains(heroCfg.PiecesID))
                    {
                        return true;
                    }
                    // The hero quality is cast to ItemQualityType to key the universal piece map;
                    // a quality with no entry gives false.
                    return HeroConst.UniversalPieceIDs.TryGetValue((ItemQualityType)heroCfg.Quality,
                        out var pieceCfgId) && updateItemCfgIDs.Contains(pieceCfgId);
                }
                case ExchangeType.ShipSkillPiece:
                {
                    if (updateItemCfgIDs.Contains(CConstCfg.Instance.ShipSkillCommonPieces))
                    {
                        return true;
                    }
                    var skillCfg = CShipSkill.I(Data.cfgID);
                    return skillCfg != null && updateItemCfgIDs.Contains(skillCfg.UpItem);
                }
            }
            return false;
        }

        /// <summary>
        /// mMinNum is set to 0 in RefreshView and nowhere else changed, so the range always starts
        /// at 0. mNum is the count the player has chosen.
        /// </summary>
        private int mMinNum;
        private int mMaxNum;
        private int mNum;

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            // Reset on every refresh, so any storage or resource event discards the player's
            // choice and returns it to 0.
            mMinNum = 0;
            mMaxNum = 0;
            mNum = 0;
            // Only the StarItem case turns the exchange-times row back on.
            mGoExchangeTimes.SetActive(false);
            switch ((Data.exchangeType))
            {
                case ExchangeType.HeroPiece:
                {
                    var heroCfg = CHero.I(Data.cfgID);
                    if (heroCfg != null)
                    {
                        if (HeroConst.UniversalPieceIDs.TryGetValue((ItemQualityType)heroCfg.Quality,
                            out var pieceCfgId))
                        {
                            var pieceNum =
                                G.Player.GetMeta<StorageMeta>().GetItemNum(pieceCfgId, ItemQualityType.White, true);
                            // The limit is the number of universal pieces held for the hero's
                            // quality. If the quality has no universal piece, the limit stays 0
                            // and the universal icon is left unchanged.
                            mMaxNum = (int)pieceNum;
                            var pieceCfg = CItem.I(pieceCfgId);
                            if (pieceCfg != null)
                            {
                                UIHelper.SetImageWithDisplayKey(mImageUniversalIcon, pieceCfg.DKIcon);
                            }
                        }
                        
                        // Target icon is the hero's own piece item, set even when no universal
                        // piece exists.
                        var cfg = CItem.I(heroCfg.PiecesID);
                        if (cfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageTargetIcon, cfg.DKIcon);
                        }
                    }
                    break;
                }
                
                case ExchangeType.ShipSkillPiece:
                {
                    var skillCfg = CShipSkill.I(Data.cfgID);
                    if (skillCfg != null)
                    {
                        var costCfg = CItem.I(skillCfg.UpItem);
                        if (costCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageTargetIcon, costCfg.DKIcon);
                        }
                    }

                    var cfg = CItem.I(CConstCfg.Instance.ShipSkillCommonPieces);
                    if (cfg != null)
                    {
                        UIHelper.SetImageWithDisplayKey(mImageUniversalIcon, cfg.DKIcon);
                    }

                    // The limit is the number of ship skill common pieces held.
                    var pieceNum = G.Player.GetMeta<StorageMeta>()
                        .GetItemNum(CConstCfg.Instance.ShipSkillCommonPieces, ItemQualityType.White, true);
                    mMaxNum = (int)pieceNum;
                    break;
                }
                case ExchangeType.StarItem:
                {
                    mGoExchangeTimes.SetActive(true);
                    var cfg = CItem.I(Data.cfgID);
                    if (cfg != null)
                    {
                        UIHelper.SetImageWithDisplayKey(mImageUniversalIcon, cfg.DKIcon);
                    }
                    
                    var costCfg = CItem.I(CConstCfg.Instance.SoldierEquipExchangeItem);
                    if (costCfg != null)
                    {
                        UIHelper.SetImageWithDisplayKey(mImageTargetIcon, costCfg.DKIcon);
                    }
                    
                    // Unlike the other types, the limit comes from today's maximum exchange count
                    // for this item, not from storage.
                    mMaxNum = G.Player.GetMeta<MichelinMeta>().GetTodayMaxExchangeCount(Data.cfgID);

                    // The tips text is filled with today's exchange count and JinhaiCoinExchange
                    // from MichelinMeta.
                    mGARBEZOTextTexExchangeTimes.text = LocalizationMgr.Format("Text_SoldierEquip_ExchangeTimesTips1",
                        G.Player.GetMeta<MichelinMeta>().GetTodayExchangeCount(),
                        G.Player.GetMeta<MichelinMeta>().JinhaiCoinExchange);
                    
                    break;
                }
            }

            // Setting the bounds before the value lets the slider clamp the value. Any
            // onValueChanged fired here goes through the clamping handler, and RefreshNums at the
            // end runs in every case.
            mSliderExchange.minValue = mMinNum;
            mSliderExchange.maxValue = mMaxNum;
            mSliderExchange.value = mNum;
            // Shown after the input field as "/limit", e.g. "/12".
            mTextMaxNum.text = $"/{mMaxNum}";
            mInputFieldNum.text = mNum.ToString();
            RefreshNums();
        }

        private void RefreshNums()
        {
            // Default "chosen/limit" text. StarItem replaces it below with "chosen/held".
            mTextUniversalNum.text = $"{mNum}/{mMaxNum}";

            switch ((Data.exchangeType))
            {
                case ExchangeType.HeroPiece:
                {
                    var heroCfg = CHero.I(Data.cfgID);
                    if (heroCfg != null)
                    {
                        var curNum = G.Player.GetMeta<StorageMeta>()
                            .GetItemNum(heroCfg.PiecesID, ItemQualityType.White, true);
                        // Target count is the held target pieces plus the chosen count, one for
                        // one. Example: 3 hero pieces held with 5 chosen and a limit of 12 gives
                        // "5/12" and "8".
                        mTextTargetNum.text = $"{curNum + mNum}";
                    }
                    break;
                }

                case ExchangeType.ShipSkillPiece:
                {
                    var skillCfg = CShipSkill.I(Data.cfgID);
                    if (skillCfg != null)
                    {
                        var curNum = G.Player.GetMeta<StorageMeta>()
                            .GetItemNum(skillCfg.UpItem, ItemQualityType.White, true);
                        mTextTargetNum.text = $"{curNum + mNum}";
                    }

                    break;
                }
                case ExchangeType.StarItem:
                {
                    var num = G.Player.GetMeta<StorageMeta>()
                        .GetItemNum(Data.cfgID, ItemQualityType.White, true);
                    mTextUniversalNum.text = $"{mNum}/{num}";
                    var curNum = G.Player.GetMeta<StorageMeta>()
                        .GetItemNum(CConstCfg.Instance.SoldierEquipExchangeItem, ItemQualityType.White, true);
                    // Each chosen star item adds SoldierEquipExchangeRatio target items. Example:
                    // with 30 held, 2 chosen and a ratio of 10, the text is "50".
                    mTextTargetNum.text = $"{curNum + mNum*CConstCfg.Instance.SoldierEquipExchangeRatio}";
                    break;
                }
            }
        }

        /// <summary>
        /// Text that does not parse as an int is ignored and mNum keeps its value. A parsed value
        /// is clamped: with a limit of 12, typing 40 gives 12. Setting the slider value then
        /// refreshes the counts through its callback when the value changed.
        /// </summary>
        private void OnInputFieldNumEndEdit(string inputText)
        {
            if (int.TryParse(inputText, out var num))
            {
                mNum = Mathf.Clamp(num, mMinNum, mMaxNum);
                mInputFieldNum.text = mNum.ToString();
                mSliderExchange.value = mNum;
            }
        }

        private void OnSliderExchangeValueChanged(float value)
        {
            // The float value is truncated to int before clamping.
            mNum = Mathf.Clamp((int)value, mMinNum, mMaxNum);
            mInputFieldNum.text = mNum.ToString();
            RefreshNums();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnReduceTrigger(GameObject go, PointerEventData data)
        {
            // At 0 the count stays 0, because of the clamp.
            mNum = Mathf.Clamp(mNum - 1, mMinNum, mMaxNum);
            mSliderExchange.value = mNum;
            mInputFieldNum.text = mNum.ToString();
            RefreshNums();
        }

        private void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            // With a limit of 0 there is nothing to add, so the plus button opens the obtain path
            // for the source item instead.
            if (mMaxNum == 0)
            {
                ShowObtain();
                return;
            }
            mNum = Mathf.Clamp(mNum + 1, mMinNum, mMaxNum);
            mSliderExchange.value = mNum;
            mInputFieldNum.text = mNum.ToString();
            RefreshNums();
        }

        private void OnBtnBtnRuleTipsTrigger(GameObject go, PointerEventData data)
        {
            // Only star items have a rule tip. The description is passed as a localization key
            // with an empty title.
            if ((Data.exchangeType == ExchangeType.StarItem))
            {
                WndMgr.Show<UIBubbleTip>(new BubbleTipData
                {
                    title = "",   
                    arrowDir = ArrowDir.Auto,
                    rectTransform = go.transform as RectTransform,
                    desc = "Text_SoldierEquip_ExchangeTimesTips2"
                });
            }
        }

        private void OnBtnRedeemTrigger(GameObject go, PointerEventData data)
        {
            // Star items are blocked with a tip when today's exchange count is 0 or less. This
            // check runs before the zero-count check.
            if ((Data.exchangeType == ExchangeType.StarItem) && G.Player.GetMeta<MichelinMeta>().GetTodayExchangeCount() <= 0)
            {
                UIHelper.PopTips("Text_SoldierEquip_ExchangeTimesTips3");
                return;
            }
            // Redeeming nothing opens the obtain path instead of sending an exchange.
            if (mNum == 0)
            {
                ShowObtain();
                return;
            }

            // On a false result the error tip is shown and the window stays open; on success it
            // closes.
            var ret = G.Player.GetMeta<ShopMeta>().PieceExchange(Data.exchangeType, Data.cfgID, mNum);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            
            CloseSelf();
        }

        /// <summary>
        /// Opens the obtain view for the source item of each type. For hero pieces this is the
        /// universal piece for the hero's quality, and nothing opens if that quality has none. Star
        /// items use BuildingStarItem, not Data.cfgID.
        /// </summary>
        private void ShowObtain()
        {
            switch ((Data.exchangeType))
            {
                case ExchangeType.HeroPiece:
                {
                    var heroCfg = CHero.I(Data.cfgID);
                    if (heroCfg != null)
                    {
                        if (HeroConst.UniversalPieceIDs.TryGetValue((ItemQualityType)heroCfg.Quality,
                            out var pieceCfgId))
                        {
                            UIHelper.ShowItemObtain(pieceCfgId, 1);
                        }
                    }

                    break;
                }
                    

                case ExchangeType.ShipSkillPiece:
                {
                    UIHelper.ShowItemObtain(CConstCfg.Instance.ShipSkillCommonPieces, 1);
                    break;
                }
                case ExchangeType.StarItem:
                {
                    UIHelper.ShowItemObtain(CConstCfg.Instance.BuildingStarItem, 1);
                    break;
                } 
            }
        }
    }
}
