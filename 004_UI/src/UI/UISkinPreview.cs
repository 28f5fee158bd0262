/*
 * Shows a preview popup for one cosmetic: an avatar frame, memorial card, city or ship-move skin,
 * ship skin, player title, furniture decoration, furniture decorate skin or furniture skin. The
 * window data gives a use type and a config id. OnLoad finds the prefab nodes by path and wraps
 * the sub-widgets. Each show calls Refresh, which first resets everything to a hidden baseline
 * through ResetShow. It then maps a use type of -1 through the item config to that item's effect
 * type and parameter, sets the titles from the two lookup tables, and dispatches to one
 * RefreshEffectType method that turns on its own display, affix list and name. The close,
 * hero-show and buy buttons work out their ids again from Data when clicked, and hiding the window
 * clears the model keys and effects.
 */
using System.Collections.Generic;
using Framework;
using Map;
using UnityEngine;
using GARBEZO;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;


namespace UI
{
    [Identifier(-1022063159)]
    [UIDescribe("Assets/Res/UI/Prefab/Player/UISkinPreview.prefab")]
    public class UISkinPreview : UIBase<UISkinPreviewData>
    {
        protected GameObject mGoUIShipAttribute;
        protected GameObject mGoSpEffect;
        protected GameObject mGoUIMemorialCardTemplate;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoBg;
        protected GameObject mGoFurnitureSkinbg;
        protected GameObject mGoPlayerTitleItem;
        protected GameObject mGoBuy;
        protected GameObject mGoTips;

        protected GARBEZO.UI.GARBEZOText mGARBEZOTextEffectTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
        protected ModelDisplayConfig mModelDisplayConfigModel;
        protected ModelDisplayConfig mModelDisplayConfigShipModel;
        protected ModelDisplayConfig mModelDisplayConfigCityModel;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageFurnitureSkinIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTips;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTips1;

        protected GameObject mBtnClose;
        protected GameObject mBtnUIBtnHeroShow;
        protected GameObject mBtnUIBtnCommon;

        private UIPlayerAvatar mUIPlayerAvatar;
        private UIMemorialCardTemplate mUIMemorialCardTemplate;
        private UIShipAttribute mUIShipAttribute;
        private PlayerTitleItem mPlayerTitleItem;
        /// <summary>
        /// Set once in OnLoad from the prefab's model angle. ResetModelDisplay restores it because
        /// RefreshEffectTypeFurniture may turn the model half a turn.
        /// </summary>
        private Vector3 mDefaultModelRot;

        /// <summary>
        /// Resolves every node by its path under the prefab root, so renaming or moving a prefab
        /// node breaks the matching lookup. OnLoad must run this before anything else reads these
        /// fields.
        /// </summary>
        private void OnAutoLoad()
        {
            // The affix list sits under Sp_Effect, so toggling mGoSpEffect shows or hides the list
            // and its title together.
            mGoUIShipAttribute = GameObject.FindByFullPath("Root/Content/Sp_Effect/UIShipAttribute");
            mGoSpEffect = GameObject.FindByFullPath("Root/Content/Sp_Effect");
            mGoUIMemorialCardTemplate = GameObject.FindByFullPath("Root/Content/UIMemorialCardTemplate");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Content/UIPlayerAvatar");
            mGoBg = GameObject.FindByFullPath("Root/BG/bg");
            mGoFurnitureSkinbg = GameObject.FindByFullPath("Root/BG/FurnitureSkinbg");
            mGoPlayerTitleItem = GameObject.FindByFullPath("Root/Content/PlayerTitleItem");
            mGoBuy = GameObject.FindByFullPath("Root/Buy");
            mGoTips = GameObject.FindByFullPath("Root/Tips");

            mGARBEZOTextEffectTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Sp_Effect/txt_title");
            mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Name/txt_title");
            mModelDisplayConfigModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Content/Model");
            mModelDisplayConfigShipModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Content/ShipModel");
            mModelDisplayConfigCityModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Content/CityModel");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/BG/TxtTitle");
            mGARBEZOImageFurnitureSkinIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Content/FurnitureSkinIcon");
            mGARBEZOTextTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Buy/Tips");
            mGARBEZOTextTips1 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Tips/Tips");

            // Each listener also returns its button object through out, so ResetShow and the
            // furniture branch can toggle the hero-show button.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG/Close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/UIBtnHeroShow", OnBtnUIBtnHeroShowTrigger, out mBtnUIBtnHeroShow);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Buy/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }

        /// <summary>
        /// The sub-widget wrappers are built from objects that OnAutoLoad found, so it has to run
        /// first. The default angle is read here, before any refresh can change it.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Only the avatar is registered through WidgetContainer. The card, affix list and
            // title item are plain wrappers built on their objects.
            mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);

            mUIMemorialCardTemplate = new UIMemorialCardTemplate(mGoUIMemorialCardTemplate);

            mUIShipAttribute = new UIShipAttribute(mGoUIShipAttribute);

            mPlayerTitleItem = new PlayerTitleItem(mGoPlayerTitleItem);

            mDefaultModelRot = mModelDisplayConfigModel.lookAtAngle;
        }

        protected override void OnShown()
        {
            base.OnShown();

            Refresh();
        }

        /// <summary>
        /// Clears the model keys and effects on hide, so the next show does not briefly show the
        /// previous model.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            ResetModelDisplay();
        }

        /// <summary>
        /// Sets the baseline before each refresh: default background, no title item, hero-show
        /// button or buy root, and every model display cleared. mGoSpEffect is not touched here,
        /// because each RefreshEffectType method sets it from its own affix count.
        /// </summary>
        private void ResetShow()
        {
            mGoBg.SetActive(true);
            mGoFurnitureSkinbg.SetActive(false);
            mPlayerTitleItem.Hide();
            ResetModelDisplay();
            mBtnUIBtnHeroShow.SetActive(false);
            mGoBuy.SetActive(false);
        }

        /// <summary>
        /// Works out the effective use type and config id, then shows one preview. Example:
        /// Data.useType -1 with an item whose UseEffect is ShipSkin and UseParameter[0] is 50
        /// previews ship skin 50 with the buy root off, and then shows the item's name.
        /// </summary>
        private void Refresh()
        {
            ResetShow();

            var useType = Data.useType;
            var cfgId = Data.cfgId;

            var showBuyRoot = true;
            // -1 means cfgId is an item id. The item's use effect and its first parameter pick the
            // real preview.
            if (Data.useType == -1)
            {
                var itemCfg = CItem.I(Data.cfgId);
                if (itemCfg == null)
                {
                    // If the item config is missing, the window stays in the blank state ResetShow
                    // left.
                    return;
                }

                useType = itemCfg.UseEffect;
                cfgId = itemCfg.UseParameter[0];
                // Item previews never offer the buy root, even for furniture types.
                showBuyRoot = false;
            }

            // Use types missing from the tables leave the title text as it was before. Ship-move
            // and levelled decorate skins later override this title.
            if (ShowTitleDic.TryGetValue(useType, out var title))
            {
                mGARBEZOTextTxtTitle.text = title;
            }

            if (ShowAffixTitleDic.TryGetValue(useType, out var affixTitle))
            {
                mGARBEZOTextEffectTitle.text = affixTitle;
            }

            switch (useType)
            {
                case (int)EItemUseEffectEnum.Avatar:
                {
                    RefreshEffectTypeFrame(cfgId);
                    break;
                }

                case (int)EItemUseEffectEnum.MemorialCard:
                {
                    RefreshEffectTypeMemorialCard(cfgId);
                    break;
                }

                // City skins and ship-move skins share one use effect, and the skin's SkinType
                // separates them. A missing skin config falls through to the city path.
                case (int)EItemUseEffectEnum.CitySkin:
                {
                    var skinCfg = CSkin.I(cfgId);
                    if (skinCfg != null && skinCfg.SkinType == (int)ESkinTypeEnum.ShipMove)
                    {
                        RefreshEffectTypeShipMoveSkin(cfgId);
                    }
                    else
                    {
                        RefreshEffectTypeCitySkin(cfgId);
                    }

                    break;
                }

                case (int)EItemUseEffectEnum.ShipSkin:
                {
                    RefreshEffectTypeShipSkin(cfgId);
                    break;
                }

                case (int)EItemUseEffectEnum.FurnitureSkin:
                {
                    RefreshEffectTypeFurniture(cfgId, showBuyRoot);
                    break;
                }

                // Both furniture skin variants swap the default background for the furniture one.
                case (int)EItemUseEffectEnum.FurnitureDecorateSkin:
                {
                    mGoBg.SetActive(false);
                    mGoFurnitureSkinbg.SetActive(true);

                    RefreshEffectTypeFurnitureDecorateSkin(cfgId);
                    break;
                }

                case (int)EItemUseEffectEnum.PlayerTitle:
                {
                    RefreshEffectTypeTitle(cfgId);
                    break;
                }

                case (int)EItemUseEffectEnum.FurnitureSkinItem:
                {
                    mGoBg.SetActive(false);
                    mGoFurnitureSkinbg.SetActive(true);

                    RefreshEffectTypeFurnitureSkin(cfgId, showBuyRoot);
                    break;
                }

                // These types get only the reset baseline and no preview content. Use types not
                // listed here are handled the same way.
                case (int)EItemUseEffectEnum.MiniGameScore:
                case (int)EItemUseEffectEnum.BizhiShop:
                case (int)EItemUseEffectEnum.SpeBizhiShop:
                case (int)EItemUseEffectEnum.TemporaryAffair:
                case (int)EItemUseEffectEnum.TaskCard:
                    break;
            }

            // In item mode the item's own name replaces the name the branch set. The config is
            // known to exist because the method returned earlier if it did not.
            if (Data.useType == -1)
            {
                var cfgItem = CItem.I(Data.cfgId);
                mGARBEZOTextTxtName.text = cfgItem.Name;
            }
        }

        /// <summary>
        /// Empties the key on all three model displays, deactivates them and cancels their effects.
        /// It also hides the avatar, card, furniture icon and tips, and puts the model angle back.
        /// </summary>
        private void ResetModelDisplay()
        {
            mModelDisplayConfigModel.DisplayKey = string.Empty;
            mModelDisplayConfigModel.gameObject.SetActive(false);
            mModelDisplayConfigModel.CancelAllEffect();

            mModelDisplayConfigCityModel.DisplayKey = string.Empty;
            mModelDisplayConfigCityModel.gameObject.SetActive(false);
            mModelDisplayConfigCityModel.CancelAllEffect();

            mModelDisplayConfigShipModel.DisplayKey = string.Empty;
            mModelDisplayConfigShipModel.gameObject.SetActive(false);
            mModelDisplayConfigShipModel.CancelAllEffect();

            mGoUIPlayerAvatar.SetActive(false);
            mUIPlayerAvatar.Hide();

            mGoUIMemorialCardTemplate.SetActive(false);
            mUIMemorialCardTemplate.Hide();

            mGARBEZOImageFurnitureSkinIcon.gameObject.SetActive(false);

            mModelDisplayConfigModel.lookAtAngle = mDefaultModelRot;

            // Tips are turned on again only by ship skins that carry a move effect (FxID > 0).
            mGoTips.SetActive(false);
        }

        /// <summary>
        /// 头像框
        /// </summary>
        private void RefreshEffectTypeFrame(int cfgId)
        {
            // The avatar shows the current player's id, head and custom head URL, with the
            // previewed cfgId as the frame.
            mGoUIPlayerAvatar.SetActive(true);
            var basicMeta = G.Player.GetMeta<BasicMeta>();
            mUIPlayerAvatar.Show(G.PlayerID, cfgId, basicMeta.PlayerHeadCfgId, basicMeta.CustomHeadUrl);

            var frameCfg = CPersonalizeAvatarFrameCfg.I(cfgId);

            // The affix block is hidden when the frame has no affixes, but the list is still
            // refreshed with the empty set.
            mGoSpEffect.SetActive(frameCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(frameCfg.AffixInfos, true);

            mGARBEZOTextTxtName.text = frameCfg.Name;
        }

        private void RefreshEffectTypeMemorialCard(int cfgId)
        {
            mGoUIMemorialCardTemplate.SetActive(true);
            mUIMemorialCardTemplate.Show();
            mUIMemorialCardTemplate.BindDataByCfg(cfgId);

            // The affixes come from UIHelper.GetDateMemoryImprovedAffixes for this card with
            // argument 1, not from a config affix list.
            var improvedAttrs = UIHelper.GetDateMemoryImprovedAffixes(cfgId, 1);

            mGoSpEffect.SetActive(improvedAttrs.Count > 0);
            mUIShipAttribute.Refresh(improvedAttrs, true);

            // A missing card config gives an empty name instead of failing.
            mGARBEZOTextTxtName.text = CMemorialCard.I(cfgId)?.Name ?? string.Empty;
        }

        /// <summary>
        /// 城建皮肤
        /// </summary>
        private void RefreshEffectTypeCitySkin(int cfgId)
        {
            // City skins use the city model display keyed by the skin's prefab.
            mModelDisplayConfigCityModel.gameObject.SetActive(true);
            var skinCfg = CSkin.I(cfgId);
            mModelDisplayConfigCityModel.DisplayKey = skinCfg.DKPrefab;

            mGoSpEffect.SetActive(skinCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(skinCfg.AffixInfos, true);
            mGARBEZOTextTxtName.text = skinCfg.Name;
        }

        /// <summary>
        /// 移动皮肤
        /// </summary>
        private void RefreshEffectTypeShipMoveSkin(int cfgId)
        {
            // Previews a move skin on the player's own big ship when there is one. Otherwise the
            // skin's prefab is shown as the model itself.
            mModelDisplayConfigShipModel.gameObject.SetActive(true);
            var skinCfg = CSkin.I(cfgId);
            mGoSpEffect.SetActive(skinCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(skinCfg.AffixInfos, true);
            mGARBEZOTextTxtName.text = skinCfg.Name;
            // Overrides the CitySkin title Refresh set from the table, because ship-move skins
            // share that use type.
            mGARBEZOTextTxtTitle.text = "Text_Skin_Title_2";

            var hqMeta = G.Player.GetMeta<ShipMeta>();
            var shipData = hqMeta.GetShipData(((int)ELittleShipTypeEnum.ShipBig));

            if (shipData != null)
            {
                // The player's big ship is shown in its current ship skin's troop model, and the
                // move skin is attached as an effect at the MoveEffectRoot node.
                var shipUnitCfg = CUnitConfigTroop.I(CShipSkin.I(shipData.skinId).UnitTroopID);
                mModelDisplayConfigShipModel.DisplayKey = shipUnitCfg.DKPrefab;
                mModelDisplayConfigShipModel.CreateEffect(skinCfg.DKPrefab, "MoveEffectRoot");
            }
            else
            {
                mModelDisplayConfigShipModel.DisplayKey = skinCfg.DKPrefab;
            }
        }

        /// <summary>
        /// 船只皮肤
        /// </summary>
        private void RefreshEffectTypeShipSkin(int cfgId)
        {
            // The ship model comes from the skin's unit troop config, and the move animation is
            // played so the move effect has context.
            mModelDisplayConfigShipModel.gameObject.SetActive(true);

            var shipSkinCfg = CShipSkin.I(cfgId);
            var shipUnitCfg = CUnitConfigTroop.I(shipSkinCfg.UnitTroopID);
            mModelDisplayConfigShipModel.DisplayKey = shipUnitCfg.DKPrefab;

            mGoSpEffect.SetActive(shipSkinCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(shipSkinCfg.AffixInfos, true);

            mModelDisplayConfigShipModel.PlayAnimation(UnitAnimationState.Move);

            // A positive FxID names a skin config whose prefab is the ship's move effect, and the
            // tips are shown. Otherwise a common move effect is attached.
            if (shipSkinCfg.FxID > 0)
            {
                var skinCfg = CSkin.I(shipSkinCfg.FxID);
                mModelDisplayConfigShipModel.CreateEffect(skinCfg.DKPrefab, "MoveEffectRoot");
                mGoTips.SetActive(true);
            }
            else
            {
                mModelDisplayConfigShipModel.CreateEffect("DK_Fx_Common_Ship_Move", "MoveEffectRoot");
            }

            mGARBEZOTextTxtName.text = shipSkinCfg.Name;
        }

        /// <summary>
        /// 头衔皮肤
        /// </summary>
        private void RefreshEffectTypeTitle(int cfgId)
        {
            var titleCfg = CPlayerTitle.I(cfgId);

            mGoSpEffect.SetActive(titleCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(titleCfg.AffixInfos, true);

            // The title item is shown before it is refreshed with the title id.
            mPlayerTitleItem.Show();
            mPlayerTitleItem.Refresh(cfgId);

            mGARBEZOTextTxtName.text = titleCfg.Name;
        }

        /// <summary>
        /// 家具装饰
        /// </summary>
        private void RefreshEffectTypeFurniture(int furnitureCfgId, bool showBuyRoot)
        {
            mModelDisplayConfigModel.gameObject.SetActive(true);
            var cfgFurnitureDecorate = CFurnitureDecorate.I(furnitureCfgId);
            mModelDisplayConfigModel.DisplayKey = cfgFurnitureDecorate.DKPrefabs;

            // Type 6 decorations are turned 180 degrees around Y. For example, a default angle of
            // (10, 30, 0) becomes (10, 210, 0), and ResetModelDisplay puts it back.
            if (cfgFurnitureDecorate.Type == 6)
            {
                mModelDisplayConfigModel.lookAtAngle = mDefaultModelRot + new Vector3(0, 180, 0);
            }

            // The hero-show button appears only when the decoration has a HeroShow value. The
            // click handler checks the same condition again.
            mBtnUIBtnHeroShow.SetActive(!string.IsNullOrEmpty(cfgFurnitureDecorate.HeroShow));

            mGoSpEffect.SetActive(cfgFurnitureDecorate.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(cfgFurnitureDecorate.AffixInfos, true);

            mGARBEZOTextTxtName.text = cfgFurnitureDecorate.Name;

            // Items that can obtain this decoration are looked up by furniture id, and a missing
            // entry gives 0. The buy root needs showBuyRoot, a positive id and
            // UIHelper.CanShowItemObtain to agree.
            var showBuyItemId = CItem.Instance.ObtainFurnitureIDToItemIDMap.GetValueOrDefault(furnitureCfgId);
            var canShowBuyItem = showBuyItemId > 0 && UIHelper.CanShowItemObtain(showBuyItemId);
            mGoBuy.SetActive(showBuyRoot && canShowBuyItem);
            // The source text is set even when the buy root stays hidden.
            mGARBEZOTextTips.text = cfgFurnitureDecorate.SourceDesc;
        }

        /// <summary>
        /// 浮屋装饰皮肤
        /// </summary>
        private void RefreshEffectTypeFurnitureDecorateSkin(int cfgId)
        {
            mModelDisplayConfigModel.gameObject.SetActive(true);
            var cfgSkin = CFurnitureDecorateSkin.I(cfgId);
            mModelDisplayConfigModel.DisplayKey = cfgSkin.SkinPfb;

            // Builds a one-entry map from the skin's single property, so the count is always 1 and
            // the affix block is always shown.
            var attr = new Dictionary<int, int>();
            attr[cfgSkin.PropType] = cfgSkin.PropNum;
            mGoSpEffect.SetActive(attr.Count > 0);
            mUIShipAttribute.Refresh(attr, true);

            mGARBEZOTextTxtName.text = cfgSkin.Name;

            // Levelled skins replace the table title with the level-up title.
            if (cfgSkin.Lv > 0)
            {
                mGARBEZOTextTxtTitle.text = "Text_Furniture_Lv_Up_Show_Title";
            }
        }

        /// <summary>
        /// 浮屋皮肤
        /// </summary>
        private void RefreshEffectTypeFurnitureSkin(int cfgId, bool showBuyRoot)
        {
            // Furniture skins show a flat icon instead of a 3D model.
            mGARBEZOImageFurnitureSkinIcon.gameObject.SetActive(true);
            var cfgFurnitureSkinCfg = CFurnitureSkin.I(cfgId);

            mGoSpEffect.SetActive(cfgFurnitureSkinCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(cfgFurnitureSkinCfg.AffixInfos, true);

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageFurnitureSkinIcon, cfgFurnitureSkinCfg.Icon, false);
            mGARBEZOTextTxtName.text = cfgFurnitureSkinCfg.Name;

            // Same buy rule as for decorations, but looked up in the furniture-skin-to-item map.
            var showBuyItemId = CItem.Instance.ObtainFurnitureSkinToItemIDMap.GetValueOrDefault(cfgId);
            var canShowBuyItem = showBuyItemId > 0 && UIHelper.CanShowItemObtain(showBuyItemId);
            mGoBuy.SetActive(showBuyRoot && canShowBuyItem);
            mGARBEZOTextTips.text = cfgFurnitureSkinCfg.SourceDesc;
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Works out the decoration id again the same way Refresh does. Item mode goes on only for
        /// FurnitureSkin items, and an empty HeroShow does nothing. It opens the hero show window,
        /// then closes this one.
        /// </summary>
        private void OnBtnUIBtnHeroShowTrigger(GameObject arg0, PointerEventData arg1)
        {
            var cfgId = Data.cfgId;
            if (Data.useType == -1)
            {
                var itemCfg = CItem.I(Data.cfgId);
                if (itemCfg == null || itemCfg.UseEffect != (int)EItemUseEffectEnum.FurnitureSkin)
                {
                    return;
                }

                cfgId = itemCfg.UseParameter[0];
            }

            var cfgFurnitureDecorate = CFurnitureDecorate.I(cfgId);
            if (string.IsNullOrEmpty(cfgFurnitureDecorate.HeroShow))
            {
                return;
            }

            WndMgr.Show<FurnitureHeroShow>(new FurnitureHeroShowData() { furnitureCfgId = cfgId });
            CloseSelf();
        }

        /// <summary>
        /// The buy root is hidden in item mode, so this returns. For the two furniture types it
        /// looks up the same map Refresh used, opens the obtain view and closes itself. Other types
        /// do nothing.
        /// </summary>
        private void OnBtnUIBtnCommonTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (Data.useType == -1)
            {
                return;
            }

            if (Data.useType == (int)EItemUseEffectEnum.FurnitureSkinItem)
            {
                var showItemId = CItem.Instance.ObtainFurnitureSkinToItemIDMap.GetValueOrDefault(Data.cfgId);
                if (showItemId <= 0)
                {
                    return;
                }

                UIHelper.ShowItemObtain(showItemId);
                CloseSelf();
            }
            else if (Data.useType == (int)EItemUseEffectEnum.FurnitureSkin)
            {
                var showItemId = CItem.Instance.ObtainFurnitureIDToItemIDMap.GetValueOrDefault(Data.cfgId);
                if (showItemId <= 0)
                {
                    return;
                }

                UIHelper.ShowItemObtain(showItemId);
                CloseSelf();
            }
        }

        /// <summary>
        /// Maps a use type to the localization key for the window title, which Refresh reads.
        /// </summary>
        readonly Dictionary<int, string> ShowTitleDic = new Dictionary<int, string>
        {
            { (int)EItemUseEffectEnum.ShipSkin, "Text_Skin_Preview_Title_Ship" },
            { (int)EItemUseEffectEnum.CitySkin, "Text_Skin_Preview_Title_Hq" },
            { (int)EItemUseEffectEnum.MemorialCard, "Text_Skin_Preview_Title_MemorialCard" },
            { (int)EItemUseEffectEnum.Avatar, "Text_Skin_Preview_Title_HeadFrame" },
            { (int)EItemUseEffectEnum.FurnitureSkin, "Text_Skin_Preview_Title_Furniture" },
            { (int)EItemUseEffectEnum.FurnitureDecorateSkin, "Text_Furniture_Skin_Pop_Title" },
            { (int)EItemUseEffectEnum.PlayerTitle, "Text_Player_Title_Pop_Title" },
            { (int)EItemUseEffectEnum.FurnitureSkinItem, "Text_Furniture_Skin_Pop_Title" },
        };

        /// <summary>
        /// Maps a use type to the localization key for the affix block title.
        /// </summary>
        readonly Dictionary<int, string> ShowAffixTitleDic = new Dictionary<int, string>
        {
            { (int)EItemUseEffectEnum.ShipSkin, "Text_Ship_Attribute_Tips" },
            { (int)EItemUseEffectEnum.CitySkin, "Text_Dressup_Buff_title" },
            { (int)EItemUseEffectEnum.MemorialCard, "Text_Dressup_Buff_title" },
            { (int)EItemUseEffectEnum.Avatar, "Text_Dressup_Buff_title" },
            { (int)EItemUseEffectEnum.FurnitureSkin, "Text_Ship_Attribute_Tips" },
            { (int)EItemUseEffectEnum.FurnitureDecorateSkin, "Text_Dressup_Buff_title" },
            { (int)EItemUseEffectEnum.PlayerTitle, "Text_Dressup_Buff_title" },
            { (int)EItemUseEffectEnum.FurnitureSkinItem, "Text_Dressup_Buff_title" },
        };
    }
}
