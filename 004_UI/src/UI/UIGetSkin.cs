/*
 * Shows a popup for a newly obtained cosmetic (avatar frame, city skin, ship or move skin,
 * furniture, furniture skin or title) and lets the player apply it. The static Open overloads push
 * the window with an item id, a skin id and a skin type. On show, Refresh clears every display
 * slot, takes the skin id from the item's config when an item is given, and dispatches to one
 * per-type renderer. The use button either consumes the item or calls UseSkin directly. Unlock
 * events registered in RegisterEvent call UseSkin when their id set holds the shown skin id;
 * UseSkin sends the equip request and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using UnityEngine;
using UnityEngine.UI;
using Animancer;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UI;
using UnityEngine.EventSystems;

namespace UI
{
    [Identifier(452761019)]
    [UIDescribe("Assets/Res/UI/Prefab/Player/UIGetSkin.prefab", "Window", UILabel.Popup)]
    public class UIGetSkin : UIBase<UIGetSkinData>
    {
        /// <summary>
        /// Wraps the attribute panel under Sp_Effect; every renderer except the furniture model
        /// skin also toggles that parent through mGoSpEffect.
        /// </summary>
        UIShipAttribute mUIShipAttribute;
        PlayerTitleItem mPlayerTitleItem;

        /// <summary>
        /// Model rotation captured once at load, so each Refresh can undo the 180-degree turn that
        /// some furniture applies.
        /// </summary>
        Vector3 mDefaultModelRot;

        protected GameObject mGoModel;
        protected GameObject mGoFrameIcon;
        protected GameObject mGoSpEffect;
        protected GameObject mGoTextEffect;
        protected GameObject mGoUIShipAttribute;
        protected GameObject mGoCityModel;
        protected GameObject mGoPlayerTitleItem;
        protected ModelDisplayConfig mModelDisplayConfigModel;
        protected GARBEZOImage mGARBEZOImageFrameIcon;
        protected GARBEZOText mGARBEZOTextTxtName;
        protected ModelDisplayConfig mModelDisplayConfigCityModel;
        protected ModelDisplayConfig mModelDisplayConfigShipModel;
        protected GARBEZOImage mGARBEZOImageFurnitureSkinIcon;
        protected GameObject mBtnSureBtn;
        protected GameObject mBtnUseBtn;
        
        protected override void OnLoad ()
        {
            // Must run first: the wrappers below are built from objects it looks up, and the
            // model's lookAtAngle is read from the component it finds.
            OnAutoLoad ();
            mUIShipAttribute = new UIShipAttribute(mGoUIShipAttribute);
            mPlayerTitleItem = new PlayerTitleItem(mGoPlayerTitleItem);

            mDefaultModelRot = mModelDisplayConfigModel.lookAtAngle;
        }
        
		protected override void OnShown ()
        {
            base.OnShown ();

            Refresh ();
        }

        /// <summary>
        /// Puts every slot into a neutral state so that a renderer only has to enable what its type
        /// needs; without this, a previous type's model, frame or title could stay visible.
        /// </summary>
        void ResetModelDisplay()
        {
            // An empty key hides the matching model object, because each setter activates its
            // object only for a non-empty key.
            SetCityModelDisplayKey(string.Empty);
            SetModelDisplayKey(string.Empty);
            SetShipModelDisplayKey(string.Empty);

            mModelDisplayConfigModel.CancelAllEffect();

            mPlayerTitleItem.Hide();
            mGoFrameIcon.SetActive(false);
            mGARBEZOImageFurnitureSkinIcon.gameObject.SetActive(false);
            // Re-enabled here because the furniture-skin renderer hides the use button.
            mBtnUseBtn.SetActive(true);
            mModelDisplayConfigModel.lookAtAngle = mDefaultModelRot;
        }

        void Refresh()
        {
            ResetModelDisplay();

            string name = string.Empty;
            // When an item is given, its first UseParameter replaces getSkinID and its name
            // replaces the config name. For example, Open(itemID) passes getSkinID 0, and the id
            // is filled in only here.
            if (Data.itemID > 0)
            {
                CItemCfg itemCfg = CItem.I(Data.itemID);
                if (itemCfg != null)
                {
                    Data.getSkinID = itemCfg.UseParameter[0];
                    name = itemCfg.Name;
                }
            }
            
            switch (Data.skinType)
            {
                case UIGetSkinData.SkinType.AvatarFrame:
                    RefreshWithAvatarFrame(name);
                    break;
                case UIGetSkinData.SkinType.CitySkin:
                    RefreshWithCitySkin(name);
                    break;
                case UIGetSkinData.SkinType.ShipMoveSkin:
                    RefreshWithShipMoveSkin(name);
                    break;
                case UIGetSkinData.SkinType.ShipSkin:
                    RefreshWithShipSkin(name);
                    break;
                case UIGetSkinData.SkinType.Furniture:
                    RefreshWithShipFurniture(name);
                    break;
                case UIGetSkinData.SkinType.FurnitureModelSkin:
                    RefreshWithFurnitureModelSkin(name);
                    break;
                case UIGetSkinData.SkinType.Title:
                    RefreshWithTitle(name);
                    break;
                case UIGetSkinData.SkinType.FurnitureSkin:
                    RefreshWithFurnitureSkin(name);
                    break;
            }
        }

        /// <summary>
        /// Activates the model object only for a non-empty key, then hands the key to the display
        /// component; the two other setters below follow the same rule.
        /// </summary>
        void SetModelDisplayKey(string displayKey)
        {
            mGoModel.SetActive(!string.IsNullOrEmpty(displayKey));
            mModelDisplayConfigModel.DisplayKey = displayKey;
        }

        void SetCityModelDisplayKey(string displayKey)
        {
            mGoCityModel.SetActive(!string.IsNullOrEmpty(displayKey));
            mModelDisplayConfigCityModel.DisplayKey = displayKey;
        }
        
        void SetShipModelDisplayKey(string displayKey)
        {
            mModelDisplayConfigShipModel.gameObject.SetActive(!string.IsNullOrEmpty(displayKey));
            mModelDisplayConfigShipModel.DisplayKey = displayKey;            
        }

        /// <summary>
        /// Each renderer shows the item name if Refresh found one, otherwise the config name, and
        /// shows the attribute panel only when the config has affixes.
        /// </summary>
        void RefreshWithAvatarFrame(string name)
        {
            mGoFrameIcon.SetActive(true);
            
            var avatarFrameCfg = CPersonalizeAvatarFrameCfg.I((int)Data.getSkinID);
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? avatarFrameCfg.Name : name;
            
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageFrameIcon, avatarFrameCfg.ImgRes);
            mGoSpEffect.SetActive(avatarFrameCfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(avatarFrameCfg.AffixInfos, true);
        }
        
        void RefreshWithCitySkin(string name)
        {
            var citySkinCfg = CSkin.I((int)Data.getSkinID);
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? citySkinCfg.Name : name;
            SetCityModelDisplayKey(citySkinCfg.DKPrefab);

            mGoSpEffect.SetActive(citySkinCfg.AffixInfos.Count > 0);
            
            mUIShipAttribute.Refresh(citySkinCfg.AffixInfos, true);             
        }
        
        /// <summary>
        /// Looks up the player's ship with id 1. When it exists, that ship's troop prefab is shown
        /// and the move skin's prefab is attached as an effect under MoveEffectRoot. When it is
        /// missing, the move skin's prefab itself is shown as the ship model.
        /// </summary>
        void RefreshWithShipMoveSkin(string name)
        {
            var shipSkinCfg = CSkin.I((int)Data.getSkinID);
            var shipData = G.Player.GetMeta<ShipMeta>().GetShipData(1);
            if (shipData != null)
            {
                var shipTroopCfg = CUnitConfigTroop.I(CShipSkin.I(shipData.skinId).UnitTroopID);
                mModelDisplayConfigShipModel.DisplayKey = shipTroopCfg.DKPrefab;
                SetShipModelDisplayKey(shipTroopCfg.DKPrefab);
                mModelDisplayConfigShipModel.CreateEffect(shipSkinCfg.DKPrefab, "MoveEffectRoot");
            }
            else
            {
                SetShipModelDisplayKey(shipSkinCfg.DKPrefab);
            }
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? shipSkinCfg.Name : name;
            mGoSpEffect.SetActive(shipSkinCfg.AffixInfos.Count > 0);
            
            mUIShipAttribute.Refresh(shipSkinCfg.AffixInfos, true);            
        }
        
        /// <summary>
        /// The ship skin's troop prefab becomes the model, with the prefab of the first auto-unlock
        /// skin of SkinType 2 attached as a move effect.
        /// </summary>
        void RefreshWithShipSkin(string name)
        {
            var shipSkinCfg = CShipSkin.I((int)Data.getSkinID);
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? shipSkinCfg.Name : name;
            
            var troopCfg = CUnitConfigTroop.I(shipSkinCfg.UnitTroopID);
            SetShipModelDisplayKey(troopCfg.DKPrefab);
            
            // FirstOrDefault with ?. gives null when no auto-unlock skin has SkinType 2, and then
            // no effect is created.
            var dkPrefab = CSkin.Instance.AutoUnlockSkinIds.Select(cfgId => CSkin.I(cfgId)).FirstOrDefault(moveSkinCfg => moveSkinCfg.SkinType == 2)?.DKPrefab;
            if (!string.IsNullOrEmpty(dkPrefab))
            {
                mModelDisplayConfigShipModel.CreateEffect(dkPrefab, "MoveEffectRoot");
            }
            
            mGoSpEffect.SetActive(shipSkinCfg.AffixInfos.Count > 0);
            
            mUIShipAttribute.Refresh(shipSkinCfg.AffixInfos, true);
        }

        void RefreshWithShipFurniture(string name)
        {
            // Here getSkinID is looked up as an owned furniture instance, not a config id; if the
            // player has no such furniture, the window closes instead of rendering.
            var furniture = G.Player.GetMeta<FurnitureMeta>().GetFurniture(Data.getSkinID);
            if (furniture == null)
            {
                CloseSelf();
                return;
            }
            var cfg = CFurnitureDecorate.I(furniture.cfgID);
            // Type 6 furniture is shown turned 180 degrees around Y from the default, e.g. (10,
            // 30, 0) becomes (10, 210, 0).
            if (cfg.Type == 6)
            {
                mModelDisplayConfigModel.lookAtAngle = mDefaultModelRot + new Vector3(0f, 180f, 0f);
            }
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? cfg.Name : name;
            SetModelDisplayKey(cfg.DKPrefabs);
            mGoSpEffect.SetActive(cfg.AffixInfos.Count > 0);
            mUIShipAttribute.Refresh(cfg.AffixInfos, true);
        }

        void RefreshWithFurnitureModelSkin(string name)
        {
            var modelSkinCfg = CFurnitureDecorateSkin.I((int)Data.getSkinID);
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? modelSkinCfg.Name : name;
            SetModelDisplayKey(modelSkinCfg.SkinPfb);

            // This config has a single property and no affix table, so a one-entry dictionary is
            // built to feed the same attribute panel.
            var affixInfos = new Dictionary<int, int>();
            affixInfos.Add(modelSkinCfg.PropType, modelSkinCfg.PropNum);
            mUIShipAttribute.Refresh(affixInfos, true);
        }
        
        void RefreshWithTitle(string name)
        {
            var titleCfg = CPlayerTitle.I((int)Data.getSkinID);
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? titleCfg.Name : name;
            mPlayerTitleItem.Show();
            mPlayerTitleItem.Refresh((int)Data.getSkinID);
            
            mGoSpEffect.SetActive(titleCfg.AffixInfos.Count > 0);
            
            mUIShipAttribute.Refresh(titleCfg.AffixInfos, true);    
        }
        
        /// <summary>
        /// Shown as a flat icon, and the use button stays hidden, because UseSkin has no case for
        /// this type.
        /// </summary>
        void RefreshWithFurnitureSkin(string name)
        {
            var furnitureSkin = CFurnitureSkin.I((int)Data.getSkinID);
            mBtnUseBtn.SetActive(false);
            mGARBEZOTextTxtName.text = string.IsNullOrEmpty(name) ? furnitureSkin.Name : name;
            mGARBEZOImageFurnitureSkinIcon.gameObject.SetActive(true);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageFurnitureSkinIcon, furnitureSkin.Icon);
            if (furnitureSkin.AffixInfos.Count > 0)
            {
                mGoSpEffect.SetActive(true);
                mUIShipAttribute.Refresh(furnitureSkin.AffixInfos, true);
            }
            else
            {
                mGoSpEffect.SetActive(false);
                // Refreshed with null so that no attributes are listed when the skin has none.
                mUIShipAttribute.Refresh(null, true);
            }
        }

        /// <summary>
        /// Handles RefreshSkinUI: applies and closes only when the shown skin id is among the
        /// unlocked keys.
        /// </summary>
        void OnSkinInfoRefresh (Dictionary<int, long> unlockSkins)
        {            
            // Nothing is applied while G.CityID is zero or negative.
            if (G.CityID <= 0)
            {
                return;
            }
            
            if (unlockSkins.Keys.Contains((int) Data.getSkinID))
            {
                UseSkin();
                CloseSelf();
            }
        }
        
        /// <summary>
        /// Sends the equip request that matches the skin type. A success tip appears only when
        /// CheckErrorCode accepts the result. Types with no case, such as FurnitureSkin, only close
        /// the window.
        /// </summary>
        void UseSkin()
        {            
            switch (Data.skinType)
            {
                case UIGetSkinData.SkinType.AvatarFrame:
                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<BasicMeta>().ReqUsePlayerHeadFrame((int)Data.getSkinID)))
                    {
                        UIHelper.PopTips("Text_Skin_Use_Success");
                    }
                    break;
                case UIGetSkinData.SkinType.CitySkin:
                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<SkinMeta>().ReqUseSkin((int)Data.getSkinID)))
                        UIHelper.PopTips("Text_Skin_Use_Success");
                    break;
                case UIGetSkinData.SkinType.ShipSkin:
                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().OnShipChangeSkin(1, (int)Data.getSkinID)))
                        UIHelper.PopTips("Text_Skin_Use_Success");
                    break;
                case UIGetSkinData.SkinType.Furniture:
                    if (GameCommon.Const.FurnitureUtils.CheckFurnitureAdd(G.Player.GetMeta<FurnitureMeta>().GetFurniture(Data.getSkinID)))
                        UIHelper.PopTips("Text_Skin_Use_Success");
                    break;
                case UIGetSkinData.SkinType.FurnitureModelSkin:
                    // Maps the skin id to its furniture config id; GetValueOrDefault gives 0 when
                    // the skin has no mapping.
                    var cfgId = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault((int) Data.getSkinID);
                    var furnitureError = G.Player.GetMeta<FurnitureMeta>()
                        .ReqChangeFurnitureDecorateSkin(cfgId, (int) Data.getSkinID);
                    // This error gets its own tip naming the furniture the skin belongs to; the
                    // name falls back to empty when the config is not found.
                    if (furnitureError == ErrCode.ErrCodeSkinFurnitureIsNotExisted)
                    {
                        var furnitureName = CFurnitureDecorate
                            .I(CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds
                                .GetValueOrDefault((int)Data.getSkinID))?.Name ?? string.Empty;
                        UIHelper.PopTips(LocalizationMgr.Format("Text_Furniture_Skin_Use_Fail", LocalizationMgr.Get(furnitureName)));
                    }
                    else 
                    {
                        if (UIHelper.CheckErrorCode(furnitureError))
                            UIHelper.PopTips("Text_Skin_Use_Success");
                    }

                    break;
                case UIGetSkinData.SkinType.Title:
                    // The title is already worn, so the window closes without sending a request.
                    if (G.Player.GetMeta<TitleMeta>().CurTitleID == Data.getSkinID)
                    {
                        CloseSelf();
                        return;
                    }

                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<TitleMeta>().TakeOnTitleReq((int)Data.getSkinID)))
                    {
                        CloseSelf();
                        UIHelper.PopTips("Text_Skin_Use_Success");
                    }
                    break;
                case UIGetSkinData.SkinType.ShipMoveSkin:
                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().OnShipChangeMoveSkin(1, (int)Data.getSkinID)))
                        UIHelper.PopTips("Text_Skin_Use_Success");
                    break;
            }
            // Reached by every case except the early return above, so the window closes whether or
            // not the request succeeded.
            CloseSelf();
        }

        /// <summary>
        /// The ship skin unlock, head frame unlock and title update handlers below apply the skin
        /// once their id set contains the shown skin id; unlike OnSkinInfoRefresh, they do not
        /// check G.CityID.
        /// </summary>
        void OnShipSkinInfoRefresh (Dictionary<int, long> unlockSkins)
        {
            if (unlockSkins.Keys.Contains((int) Data.getSkinID))
            {
                UseSkin();
            }
        }

        /// <summary>
        /// Closes the popup once the item it was opened for has been used.
        /// </summary>
        void OnUseItem(UseItemTargetType arg1, long arg2, long itemId, int num)
        {
            if (itemId == Data.itemID)
            {
                CloseSelf();
            }
        }

        
        void OnPersonalizeHeadFrameUnlock (Dictionary<int, long> unlockSkins)
        {
            if (unlockSkins.Keys.Contains((int) Data.getSkinID))
            {
                UseSkin();
            }
        }

        void OnUpdatePlayerTitle (List<int> ids)
        {
            if (ids.Contains((int) Data.getSkinID))
            {
                UseSkin();
            }
        }

        /// <summary>
        /// These subscriptions link item use to equipping: the use button consumes the item, and
        /// the unlock event that follows triggers UseSkin.
        /// </summary>
        protected override void RegisterEvent ()
        {
            base.RegisterEvent ();
            EventMgr.I.RegisterEvent<Dictionary<int, long>> (TEventType.RefreshSkinUI, OnSkinInfoRefresh, this);
            EventMgr.I.RegisterEvent<Dictionary<int, long>> (TEventType.OnShipSkinUnlock, OnShipSkinInfoRefresh, this);
            EventMgr.I.RegisterEvent<UseItemTargetType, long, long, int>(TEventType.OnUseItem, OnUseItem, this);
            EventMgr.I.RegisterEvent<Dictionary<int, long>> (TEventType.OnPersonalizeHeadFrameUnlock, OnPersonalizeHeadFrameUnlock, this);
            EventMgr.I.RegisterEvent<List<int>> (TEventType.UpdatePlayerTitle, OnUpdatePlayerTitle, this);
        }
        
        protected override void UnregisterEvent ()
        {
            base.UnregisterEvent ();
            // Passes this, the same owner given at each registration in RegisterEvent.
            EventMgr.I.UnregisterEvent (this);
        }

        void OnBtnSureBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnUseBtnTrigger(GameObject go, PointerEventData data)
        {
            // Furniture is applied directly from the owned instance, with no item to consume.
            if (Data.skinType == UIGetSkinData.SkinType.Furniture)
            {
                UseSkin();
                return;
            }

            // With an item, the item is consumed instead of equipping straight away, and equipping
            // is left to the unlock events.
            if (Data.itemID > 0)
            {
                if (CItem.I(Data.itemID) == null)
                {
                    CloseSelf();
                }
                // After a successful use, the expiry of the resulting skin is read. A value of -1
                // shows the already-owned tip and stops there; ShipMoveSkin, Furniture and
                // FurnitureSkin leave expireTime at 0.
                if (UIHelper.CheckErrorCode(G.Player.GetMeta<StorageMeta>().ReqUseItem(UseItemTargetType.All, 0, Data.itemID, 1)))
                {
                    long expireTime = 0;
                    switch (Data.skinType)
                    {
                        case UIGetSkinData.SkinType.AvatarFrame:
                            expireTime = G.Player.GetMeta<BasicMeta>().GetPlayerFrameExpireTime((int)Data.getSkinID);
                            break;
                        case UIGetSkinData.SkinType.CitySkin:
                            expireTime = G.Player.GetMeta<SkinMeta>().GetSkinExpireTime((int)Data.getSkinID);
                            Singleton<RedPointManager>.Instance.Read(RedPointType.Skin, (int) Data.getSkinID);
                            break;
                        case UIGetSkinData.SkinType.ShipSkin:
                            expireTime = G.Player.GetMeta<ShipMeta>().SkinExpiredTime((int)Data.getSkinID);
                            break;
                        case UIGetSkinData.SkinType.Title:
                            expireTime = G.Player.GetMeta<TitleMeta>().GetTitleExpireTime((int)Data.getSkinID);
                            Singleton<RedPointManager>.Instance.Read(RedPointType.PlayerTitle, (int) Data.getSkinID);
                            break;
                    }
                    if (expireTime == -1)
                    {
                        UIHelper.PopTips("Text_Skin_Already_Have_Tip");
                        return;
                    }
                }
            }
            else if (Data.getSkinID > 0)
            {
                // Without an item, a known skin id is applied directly.
                UseSkin();
            }
        }

        /// <summary>
        /// Lets Open skip pushing a second window for the same skin.
        /// </summary>
        bool IsCurrent(long skinID)
        {
            return Data.getSkinID == skinID;
        }

        /// <summary>
        /// Picks the skin type from the item's UseEffect and passes getSkinID 0, so Refresh later
        /// reads the skin id from the item config; items with other UseEffect values open nothing.
        /// </summary>
        public static void Open(long itemID)
        {
            CItemCfg itemCfg = UIHelper.GetItemCfgByID(itemID);
            if (itemCfg == null)
            {
                return;
            }
            switch (itemCfg.UseEffect)
            {
                case 14: //皮肤(基地+战舰)
                    var skinCfg = CSkin.I(itemCfg.UseParameter[0]);
                    if (skinCfg != null)
                    {
                        // SkinType == 1为基地皮肤; 2为战舰皮肤
                        Open(itemID, 0, skinCfg.SkinType == 2 ? UIGetSkinData.SkinType.ShipMoveSkin : UIGetSkinData.SkinType.CitySkin);
                    }
                    break;
                case 9: //战舰皮肤
                    Open(itemID, 0, UIGetSkinData.SkinType.ShipSkin);
                    break;
                case 4: //玩家头像框
                    Open(itemID, 0, UIGetSkinData.SkinType.AvatarFrame);
                    break;
                case 18: //头衔
                    Open(itemID, 0, UIGetSkinData.SkinType.Title);
                    break;
            }
        }

        /// <summary>
        /// SkinType 1 opens as a city skin and 2 as a move skin; any other value opens nothing.
        /// </summary>
        public static void OpenWithSkin(long skinId)
        {
            switch (CSkin.I((int)skinId).SkinType)
            {
                case 1:
                    Open(0, skinId, UIGetSkinData.SkinType.CitySkin);
                    break;
                case 2:
                    Open(0, skinId, UIGetSkinData.SkinType.ShipMoveSkin);
                    break;
            }
        }

        public static void Open(long itemID, long getSkinID, UIGetSkinData.SkinType skinType)
        {
            // Duplicate guard: applies only for a positive skin id and returns when an active
            // window already shows that id.
            if (getSkinID > 0)
            {
                var uigetSkin = WndMgr.Get<UIGetSkin>();
                if (uigetSkin != null && uigetSkin.IsActive && uigetSkin.IsCurrent(getSkinID))
                {
                    return;
                }
            }
            // itemID is narrowed to int here, as UIGetSkinData stores it.
            WndMgr.Push<UIGetSkin>(new UIGetSkinData
                {
                    itemID = (int) itemID,
                    getSkinID = getSkinID,
                    skinType = skinType
                });
        }

        /// <summary>
        /// The paths must match the prefab hierarchy named in UIDescribe; the button objects are
        /// returned through out parameters so that renderers can toggle them.
        /// </summary>
        void OnAutoLoad()
        {
            mGoModel = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Model");
            mGoFrameIcon = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Frame_Icon");
            mGoSpEffect = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Sp_Effect");
            mGoTextEffect = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Text_Effect_16");
            mGoUIShipAttribute = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Sp_Effect/UIShipAttribute");
            mGoCityModel = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/CityModel");
            mGoPlayerTitleItem = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/PlayerTitleItem");
            mModelDisplayConfigModel = GameObjectExtensions.GetComponent<ModelDisplayConfig>(GameObject, "Root/Animation/Model");
            mGARBEZOImageFrameIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/Frame_Icon");
            mGARBEZOTextTxtName = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Txt_name");
            mModelDisplayConfigCityModel = GameObjectExtensions.GetComponent<ModelDisplayConfig>(GameObject, "Root/Animation/CityModel");
            mModelDisplayConfigShipModel = GameObjectExtensions.GetComponent<ModelDisplayConfig>(GameObject, "Root/Animation/ShipModel");
            mGARBEZOImageFurnitureSkinIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/FurnitureSkinIcon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/SureBtn", OnBtnSureBtnTrigger, out mBtnSureBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/UseBtn", OnBtnUseBtnTrigger, out mBtnUseBtn);
        }
    }
}
