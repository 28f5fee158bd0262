/*
 * Fills one item cell from an id/value entry: icon, frame, name colour, quality, amount, tier and
 * several optional marker nodes, and opens a tip when clicked. Each Refresh overload copies its
 * input into the shared tempIDValView and keeps originalIDVal for the tip. It then calls
 * InternalRefresh, which switches on Typ to choose the config table that fills the view. The Set
 * methods do nothing when their scene reference is unassigned, and most hide their node when given
 * empty text. Awake registers the click listener; a click raises onClick, then ShowTips, which
 * uses whatever the last Refresh stored.
 */
using System;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace UI
{
    public class ItemUnitView : MonoBehaviour
    {
        [Tooltip("是否显示弹窗提示")]
        public bool showTips = true;
        [Tooltip("是否显示数量")]
        public bool showAmount = true;
        [Tooltip("名字是否根据品质变色")]
        public bool showNameColor = true;
        [Tooltip("品质是否根据品质变色")]
        public bool showQualityColor = true;
        [Tooltip("图标")]
        public GARBEZOImage iconImage;
        [Tooltip("底框")]
        public GARBEZOImage frameImage;
        [Tooltip("品质描述文本")]
        public GARBEZOText quiltyText;
        [Tooltip("数量文本")]
        public GARBEZOText amountText;
        [Tooltip("道具归类图标")]
        public GARBEZOImage itemTypeIcon;
        [Tooltip("道具名字")]
        public GARBEZOText itemNameLabel;
        [Tooltip("描述文本节点")]
        public GameObject descRoot;
        [Tooltip("副标题节点")]
        public GameObject subTitleRoot;
        [Tooltip("品阶根节点")]
        public GameObject tierRoot;
        [Tooltip("品阶特效根节点")]
        public GameObject quiltyEffectRoot;
        [Tooltip("选中框")]
        public GameObject selectedFrame;
        [Tooltip("领取框")]
        public GameObject receivedGameObject;
        [Tooltip("限时节点")]
        public GameObject extraGameObject;
        [Tooltip("职业类型")]
        public GARBEZOImage troopType;
        [Tooltip("额外展节点")]
        public GameObject heroShowRoot;
        [Tooltip("限时节点")]
        public GameObject limitedTimeRoot;
        /// <summary>
        /// Passed to UIBubbleTip on each click; Down until SetArrowDir changes it.
        /// </summary>
        ArrowDir mArrowDir = ArrowDir.Down;
        [Tooltip("数量显示类型")]
        public AmountShowType amountShowType = AmountShowType.Original;
        [Tooltip("是否显示小图标")]
        public bool showSmallIcon = false;
        [Tooltip("是否显示品质")]
        public bool showQualityEffect;
        [Tooltip("是否显示缩写")]
        public bool showAbbr;
        [Tooltip("是否显示限时信息")]
        public bool showExtra;
        /// <summary>
        /// Set only by the EndowItemData refresh; the other Refresh overloads leave the earlier
        /// value, which ShowTips still passes on.
        /// </summary>
        private int mRewardID;
        [FormerlySerializedAs("OnClick")]
        public Action<ItemUnitView> onClick;
        /// <summary>
        /// Clears the visible content of a reused cell; the frame sprite, limited-time node and
        /// quality effect are left as they are.
        /// </summary>
        public void Reset()
        {
            SetIcon(string.Empty);
            SetAmountLabelText(string.Empty);
            SetItemNameText(string.Empty, Color.clear);
            SetDescLabel(string.Empty);
            SetTier(0);
            SetSubTitle(string.Empty);
            SetItemTypeIcon(string.Empty);
            SetSelected(false);
            SetReceived(false);
            SetShowExtra(false);
            SetTroopType(String.Empty);
            SetHeroShowRootActive(false);
        }

        public void SetIcon(string spriteName)
        {
            if (iconImage != null)
                UIHelper.SetImageWithDisplayKey(iconImage, spriteName);
        }

        /// <summary>
        /// Restores the sprite captured by the first SetFrameSprite call; before that call it does
        /// nothing.
        /// </summary>
        private void ResetFrameSprite()
        {
            if (mDefaultFrameSprite == null)
            {
                return;
            }
            if (mDefaultFrameSprite != null)
            {
                frameImage.sprite = mDefaultFrameSprite;
            }
        }
        public void SetFrameSprite(string spriteName)
        {
            if (frameImage == null)
            {
                return;
            }
            // The frame's sprite is captured on the first call only, so a later empty name can
            // bring back the prefab's own frame.
            if (mDefaultFrameSprite == null)
            {
                mDefaultFrameSprite = frameImage.sprite;
            }
            if (string.IsNullOrEmpty(spriteName))
            {
                ResetFrameSprite();
                return;
            }
            UIHelper.SetImageWithDisplayKey(frameImage, spriteName);
        }

        public void SetReceived(bool received)
        {
            if (receivedGameObject != null)
                receivedGameObject.SetActive(received);
        }

        public void SetShowExtra(bool showExtra)
        {
            if (extraGameObject != null)
                extraGameObject.SetActive(showExtra);
        }

        public void SetArrowDir(ArrowDir _arrowDir)
        {
            mArrowDir = _arrowDir;
        }

        /// <summary>
        /// An empty or null text also hides the amount label's object.
        /// </summary>
        public void SetAmountLabelText(string text)
        {
            if (amountText != null)
            {
                amountText.text = text;
                amountText.gameObject.SetActive(!string.IsNullOrEmpty(text));
            }
        }

        public void ShowLimitedTimeRoot(bool show)
        {
            if (limitedTimeRoot == null)
            {
                return;
            }
            limitedTimeRoot.SetActive(show);
        }

        /// <summary>
        /// The colour is applied only when showNameColor is on; otherwise the label keeps its
        /// current colour.
        /// </summary>
        public void SetItemNameText(string text, Color color = default(Color))
        {
            if (itemNameLabel != null)
            {
                itemNameLabel.text = text;

                if (showNameColor)
                {
                    itemNameLabel.color = color;
                }
            }
        }

        /// <summary>
        /// The node is shown only for non-empty text, and the text goes to the first GARBEZOText
        /// under it.
        /// </summary>
        public void SetDescLabel(string text)
        {
            if (descRoot == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(text))
            {
                descRoot.SetActive(false);
                return;
            }
            else
            {
                descRoot.SetActive(true);
            }
            var descLabel = descRoot.GetComponentInChildren<GARBEZOText>();
            if (descLabel != null)
            {
                descLabel.text = text;
            }
        }

        public void SetSubTitle(string text)
        {
            if (subTitleRoot == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(text))
            {
                subTitleRoot.SetActive(false);
                return;
            }
            else
            {
                subTitleRoot.SetActive(true);
            }
            var subTitleLabel = subTitleRoot.GetComponentInChildren<GARBEZOText>();
            if (subTitleLabel != null)
            {
                subTitleLabel.text = text;
            }
        }

        /// <summary>
        /// A positive id is handed to UIHelper.SetTierLevel; zero or negative hides the root. This
        /// method never reactivates the root itself.
        /// </summary>
        public void SetTier(long id)
        {
            if (tierRoot != null)
            {
                if (id > 0)
                {
                    UIHelper.SetTierLevel(id, tierRoot, tierRoot.GetComponentInChildren<GARBEZOText>());
                }
                else
                {
                    tierRoot.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Null or empty hides the type icon; ShowEquipBaseInfo and ShowHeroEquipBaseInfo rely on
        /// this by passing null.
        /// </summary>
        public void SetItemTypeIcon(string displayKey)
        {
            if (itemTypeIcon == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(displayKey))
            {
                itemTypeIcon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(itemTypeIcon, displayKey);
            }
            else
            {
                itemTypeIcon.gameObject.SetActive(false);
            }
        }

        public void SetSelected(bool selected)
        {
            if (selectedFrame != null)
                selectedFrame.SetActive(selected);
        }

        /// <summary>
        /// Empty hides the troop icon, which is how item cells clear a marker left by a hero-equip
        /// entry.
        /// </summary>
        public void SetTroopType(string dk)
        {
            if (troopType == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(dk))
            {
                troopType.gameObject.SetActive(false);
                return;
            }

            troopType.gameObject.SetActive(true);
            UIHelper.SetImageWithDisplayKey(troopType, dk);
        }

        public void SetHeroShowRootActive(bool active)
        {
            if (heroShowRoot != null)
            {
                heroShowRoot.SetActive(active);
            }
        }
        /// <summary>
        /// Only the first preview item of the reward is shown; a null or empty result leaves the
        /// view unchanged.
        /// </summary>
        public void Refresh(int rewardID)
        {
            var itemCfgs = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(rewardID, false);
            if (itemCfgs == null || itemCfgs.Count == 0)
            {
                return;
            }
            Refresh(itemCfgs[0]);
        }
        /// <summary>
        /// SetShowExtra runs after Refresh, so the caller's value replaces the one InternalRefresh
        /// applied from the showExtra field.
        /// </summary>
        public void Refresh(EndowItemData data, bool showExtra)
        {
            Refresh(data);
            SetShowExtra(showExtra);
        }
        /// <summary>
        /// The amount text set here overwrites the one InternalRefresh produced. Order: a positive
        /// showNum wins, else previewNumStr, else num. For example, showNum 1500 gives "x1,500"
        /// under an English culture, because N0 adds group separators.
        /// </summary>
        public void Refresh(EndowItemData data)
        {
            tempIDValView.Fill(data);
            originalIDVal = tempIDValView;
            mRewardID = data.previewRewardID;
            InternalRefresh(tempIDValView);
            if (showAmount)
            {
                var numText = data.previewNumStr;
                if (data.showNum > 0)
                {
                    numText = string.Format("x{0:N0}", data.showNum);
                }
                if (string.IsNullOrEmpty(numText))
                {
                    numText = string.Format("x{0:N0}", data.num);
                }
                SetAmountLabelText(numText);
            }
            else
            {
                SetAmountLabelText(string.Empty);
            }
        }

        /// <summary>
        /// An EndowItemData is sent to Refresh(data), which fills tempIDValView again, sets
        /// originalIDVal to tempIDValView and ignores hideAmount. Any other type keeps idVal as
        /// originalIDVal.
        /// </summary>
        public void Refresh<T>(T idVal, long hideAmount = 0) where T:IIDVal
        {
            originalIDVal = idVal;
            tempIDValView.Fill(idVal);
            var data = idVal as EndowItemData;
            if (data != null)
            {
                Refresh(data);
            }
            else
            {
                InternalRefresh(tempIDValView, hideAmount);
            }
        }
        public void Refresh(long id, long amount, long hideAmount = 0)
        {
            // With originalIDVal null, ShowTips falls back to tempIDValView.
            originalIDVal = null;
            //数据完全由代码配置需要着重检查配置合法性
            tempIDValView.Fill(1, id, amount);
            InternalRefresh(tempIDValView, hideAmount);
        }

        /// <summary>
        /// 根据typ类型的装备显示对应的装备信息
        /// </summary>
        public void RefreshByTypIDVal(int typ, long id, long amount, long hideAmount = 0)
        {
            originalIDVal = null;
            //数据完全由代码配置需要着重检查配置合法性
            tempIDValView.Fill(typ, id, amount);
            InternalRefresh(tempIDValView, hideAmount);
        }
        /// <summary>
        /// Every caller passes tempIDValView, so idValView and tempIDValView are the same object
        /// here. A case that returns early on a missing config leaves the previous cell content on
        /// screen.
        /// </summary>
        private void InternalRefresh(IDValView idValView, long hideAmount = 0)
        {
            // The field value is applied on every refresh, so the extra node follows showExtra
            // unless a caller sets it again afterwards.
            SetShowExtra(showExtra);
            switch (idValView.Typ)
            {
                case 1:
                case 9:
                    ShowItemBaseInfo(idValView.ID);
                    SetAmountLabelText(showAmount ? ItemUnitHelper.FormatAmountText(idValView.Val, amountShowType, (int)idValView.CfgID, hideAmount, showAbbr) : string.Empty);
                    break;

                case 2:
                    {
                        var blueprintCfg = CBlueprints.I((int)idValView.ID);
                        if (blueprintCfg == null)
                        {
                            return;
                        }
                        // CfgID is replaced with the blueprint's linked item, so the amount
                        // formatting below and the CfgID check in ShowTips use the linked item's
                        // config id.
                        tempIDValView.CfgID = blueprintCfg.ItemLink;
                        ShowItemBaseInfo(blueprintCfg.ItemLink);
                        SetFrameSprite(blueprintCfg.DKBackground);
                        SetAmountLabelText(showAmount ? ItemUnitHelper.FormatAmountText(idValView.Val, amountShowType, (int)idValView.CfgID, hideAmount, showAbbr) : string.Empty);
                    }
                    break;

                // Equipment types take the config id from CfgID, not ID, and never show an amount.
                case 17:
                    var cfg = CShipEquip.I((int)tempIDValView.CfgID);
                    if (cfg == null)
                    {
                        return;
                    }
                    ShowEquipBaseInfo(tempIDValView.CfgID);
                    SetAmountLabelText(string.Empty);
                    break;

                case 19:
                    {
                        var heroCfg = CHeroEquip.I((int)tempIDValView.CfgID);
                        if (heroCfg == null)
                        {
                            return;
                        }
                        ShowHeroEquipBaseInfo(tempIDValView.CfgID);
                        SetAmountLabelText(string.Empty);
                    }
                    break;

                default:
                    ShowItemBaseInfo(tempIDValView.ID);
                    SetAmountLabelText(showAmount ? ItemUnitHelper.FormatAmountText(tempIDValView.Val, amountShowType, (int)tempIDValView.CfgID, hideAmount, showAbbr) : string.Empty);
                    break;
            }

        }


        /// <summary>
        /// The runtime id is turned into a config id and a quality by ItemUtils, while
        /// SetBlueprintsTypeIcon and SetTier receive the raw id. Troop type and hero-show are
        /// cleared first and set again only when the config asks, so reused cells drop stale
        /// markers.
        /// </summary>
        void ShowItemBaseInfo(long id)
        {
            var cfgId = ItemUtils.GetItemCfgID(id);
            var qualityType = ItemUtils.GetItemQualityType(id);
            var cfg = CItem.I(cfgId);
            if (cfg == null)
            {
                return;
            }
            SetItemNameText(cfg.Name, UIHelper.GetTipColorByQuality((int)qualityType));
            ShowLimitedTimeRoot(cfg.IsExpireItem);
            UIHelper.SetBlueprintsTypeIcon(itemTypeIcon, id);
            SetDescLabel(cfg.Desc);
            SetSubTitle(cfg.Subtitle);
            SetIcon(showSmallIcon ? cfg.DKMiniIcon : cfg.DKIcon);

            UIHelper.SetItemQuality(iconImage, qualityType, quiltyText, showQualityColor);
            SetTier(id);
            SetFrameSprite(cfg.DKBackground);
            SetTroopType(string.Empty);
            SetHeroShowRootActive(false);
            // Items with UseEffect 12 read their first UseParameter as a CFurnitureDecorate id;
            // the hero-show node appears when that entry's HeroShow is non-empty.
            if (cfg.UseEffect == 12)
            {
                var furnitureCfg = CFurnitureDecorate.I(cfg.UseParameter[0]);
                SetHeroShowRootActive(!string.IsNullOrEmpty(furnitureCfg.HeroShow));
            }

            // Items of Type 19 read their first UseParameter as a CHeroEquip id to pick the troop
            // icon; a missing entry keeps the icon hidden.
            if (cfg.Type == 19)
            {
                var equipCfg = CHeroEquip.I(cfg.UseParameter[0]);
                if (equipCfg != null)
                {
                    SetTroopType(UIHelper.GetEquipSoliderTypeIcon(equipCfg.Soldier));
                }
            }
            // The effect root is created under the icon on first need and kept in the field, so
            // later refreshes reuse it.
            if (showQualityEffect)
            {
                if (quiltyEffectRoot == null)
                {
                    quiltyEffectRoot = EffectCacheViewHelper.AddEffectRoot(iconImage.transform);
                }
                UIHelper.SetQualityEffect(quiltyEffectRoot, qualityType);
            }
        }

        /// <summary>
        /// Ship equipment always uses a white name with no type icon, description, subtitle or
        /// tier; the frame comes from the equipment's quality config.
        /// </summary>
        void ShowEquipBaseInfo(long id)
        {
            var cfg = CShipEquip.I((int)id);
            if (cfg == null)
            {
                return;
            }
            SetItemNameText(cfg.Name, Color.white);
            SetItemTypeIcon(null);
            SetDescLabel(string.Empty);
            SetSubTitle(null);
            SetIcon(cfg.DKIcon);
            SetTier(0);
            var qCfg = CShipEquipQuality.I(cfg.EquipQuality);
            SetFrameSprite(qCfg.DKBackground);
            SetTroopType(string.Empty);
            SetHeroShowRootActive(false);
        }

        /// <summary>
        /// Like ShowEquipBaseInfo, but the frame comes from the equipment itself and the troop icon
        /// from its Soldier value.
        /// </summary>
        private void ShowHeroEquipBaseInfo(long id)
        {
            var cfg = CHeroEquip.I((int)id);
            if (cfg == null)
            {
                return;
            }
            SetItemNameText(cfg.Name, Color.white);
            SetItemTypeIcon(null);
            SetDescLabel(string.Empty);
            SetSubTitle(null);
            SetIcon(cfg.DKIcon);
            SetTier(0);
            SetFrameSprite(cfg.DKBackground);
            SetTroopType(UIHelper.GetEquipSoliderTypeIcon(cfg.Soldier));
            SetHeroShowRootActive(false);
        }
        /// <summary>
        /// Registered once per instance, so the click handler does not stack up across refreshes.
        /// </summary>
        void Awake()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, gameObject, OnClickIcon);
        }

        /// <summary>
        /// The onClick callback runs before the tip and runs even when tips are turned off.
        /// </summary>
        void OnClickIcon(GameObject arg0, PointerEventData arg1)
        {
            if (onClick != null)
                onClick(this);
            ShowTips();
        }
        public void ShowTips()
        {
            if (!showTips)
            {
                return;
            }
            // A zero or negative CfgID means nothing valid was shown, so no tip opens.
            if (tempIDValView.CfgID <= 0)
            {
                return;
            }
            // The tip points at the frame when one is assigned, else at the icon, else gets a null
            // target.
            RectTransform arrowTarget = null;
            if (frameImage != null)
            {
                arrowTarget = (RectTransform)frameImage.transform;
            }
            else if (iconImage != null)
            {
                arrowTarget = (RectTransform)iconImage.transform;
            }
            UIBubbleTip.ShowTips(originalIDVal ?? tempIDValView, mRewardID, this.mArrowDir, arrowTarget);
        }

        /// <summary>
        /// Shared working buffer, overwritten by every Refresh; ShowTips and InternalRefresh read
        /// its latest contents.
        /// </summary>
        public IDValView tempIDValView = new IDValView();
        /// <summary>
        /// Holds the caller's entry for the tip when there is one; it is null after the id/amount
        /// overloads.
        /// </summary>
        public IIDVal originalIDVal;
        private Sprite mDefaultFrameSprite;
    }
}
