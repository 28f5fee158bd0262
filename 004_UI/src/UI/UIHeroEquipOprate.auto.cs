/*
 * Binds the equipment detail window's prefab nodes to fields by fixed hierarchy paths and
 * registers click handlers for return, upgrade, take-off, share and enchantment. OnAutoLoad fills
 * every field, so it must run before anything reads them, and the other partial half calls it at
 * the start of OnLoad before building its wrappers. Paths are relative to this window's GameObject
 * and must match the prefab's node names exactly.
 */
namespace UI
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using DG.Tweening;
    using GARBEZO;
    using GameEvent;
    using alteria;
    using GameCommon;
    using GARBEZO.UI;
    using GARBEZO.Localization;
    using Button = UnityEngine.UI.Button;
    using Canvas = UnityEngine.Canvas;
    using Image = UnityEngine.UI.Image;
    using Logic;
    using Slider = UnityEngine.UI.Slider;
    using Toggle = UnityEngine.UI.Toggle;
    using Animancer;
    using GameCommon.Cfg;
    using GameCommon.Hero;
    using HedgehogTeam.EasyTouch;
    using Red;
    using LoopScrollDataSource = UnityEngine.UI.LoopScrollDataSource;
    using LoopScrollPrefabSource = UnityEngine.UI.LoopScrollPrefabSource;
    using Object = UnityEngine.Object;

    [GameCommon.Identifier(83363279), UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipOprate.prefab", "Window", UILabel.Window)]
    public partial class UIHeroEquipOprate : UIBase<UIHeroEquipOprateData>
    {
        /// <summary>
        /// A MaxLevelPreviewBtn wrapper is built on this node, and its preview state feeds the base
        /// info and attribute refresh.
        /// </summary>
        protected UnityEngine.GameObject mGoMaxLevelPreviewBtn;
        protected UnityEngine.GameObject mGoUIHeroEquipAttribute;
        protected UnityEngine.GameObject mGoHeroEquipTemplate;
        /// <summary>
        /// Root of the content, whose RectTransform is marked for layout rebuild after each
        /// refresh.
        /// </summary>
        protected UnityEngine.GameObject mGoArea;
        /// <summary>
        /// Hidden in share mode together with the share button and the install state.
        /// </summary>
        protected UnityEngine.GameObject mGoButtons;
        /// <summary>
        /// The "InstallState " path segment ends with a space, and the hero icon and installed
        /// description lookups below reuse it.
        /// </summary>
        protected UnityEngine.GameObject mGoInstallState;
        protected UnityEngine.GameObject mGoEnchantment;
        /// <summary>
        /// Passed to the enchantment info helper together with the season reputation text inside
        /// it.
        /// </summary>
        protected UnityEngine.GameObject mGoSeasonReupRoot;
        protected GARBEZOText mGARBEZOTextNameTxt;
        protected GARBEZOText mGARBEZOTextInstalledDesc;
        /// <summary>
        /// The hero icon and installed description belong to the install-state row, which is shown
        /// only outside share mode.
        /// </summary>
        protected GARBEZOImage mGARBEZOImageHeroIcon;
        protected GARBEZOText mGARBEZOTextLevelTxt;
        protected GARBEZOText mGARBEZOTextReputation;
        protected GARBEZOImage mGARBEZOImageTroopType;
        protected GARBEZOText mGARBEZOTextTroopTypeDesc;
        /// <summary>
        /// Upgrade button label, set to one of two keys depending on whether a normal upgrade is
        /// possible.
        /// </summary>
        protected GARBEZOText mUpgradeBtnTitle;
        protected GARBEZOImage mGARBEZOImageEnchantmentIcon;
        protected GARBEZOText mGARBEZOTextEnchantmentLevel;
        protected GARBEZOText mGARBEZOTextEnchantmentDesc;
        protected GARBEZOText mGARBEZOTextSeasonReputation;
        protected UnityEngine.GameObject mBtnReturn;
        protected UnityEngine.GameObject mBtnUpgradeBtn;
        protected UnityEngine.GameObject mBtnTakeOffBtn;
        protected UnityEngine.GameObject mBtnBtnShare;
        /// <summary>
        /// Hidden unless a season is active and the equip config allows enchantment.
        /// </summary>
        protected UnityEngine.GameObject mBtnEnchantment;
        
        /// <summary>
        /// Each GameObject field comes from FindByFullPath, each text or image from GetComponent by
        /// path, and each button field from AddListener's out parameter.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoMaxLevelPreviewBtn = 
                this.GameObject.FindByFullPath("Root/Area/BaseInfo/MaxLevelPreviewBtn");
            mGoUIHeroEquipAttribute = 
                this.GameObject.FindByFullPath("Root/Area/UIHeroEquipAttribute");
            mGoHeroEquipTemplate = 
                this.GameObject.FindByFullPath("Root/Area/BaseInfo/HeroEquipTemplate");
            mGoArea = 
                this.GameObject.FindByFullPath("Root/Area");
            mGoButtons = 
                this.GameObject.FindByFullPath("Root/Area/Buttons");
            mGoInstallState = 
                this.GameObject.FindByFullPath("Root/Area/BaseInfo/InstallState ");
            mGoEnchantment = 
                this.GameObject.FindByFullPath("Root/Area/BaseInfo/Enchantment");
            mGoSeasonReupRoot = 
                this.GameObject.FindByFullPath("Root/Area/BaseInfo/Reputation/SeasonReupRoot");
            mGARBEZOTextNameTxt = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/Name/NameTxt");
            mGARBEZOTextInstalledDesc = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/InstallState /State/InstalledDesc");
            mGARBEZOImageHeroIcon = 
                this.GameObject.GetComponent<GARBEZOImage>("Root/Area/BaseInfo/InstallState /State/HeroIcon");
            mGARBEZOTextLevelTxt = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/Level/LevelTxt");
            mGARBEZOTextReputation = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/Reputation/Reputation");
            mGARBEZOImageTroopType = 
                this.GameObject.GetComponent<GARBEZOImage>("Root/Area/BaseInfo/TroopType/TroopType");
            mGARBEZOTextTroopTypeDesc = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/TroopType/TroopTypeDesc");
            // The title path lies under the upgrade button node, so moving the button means
            // updating both paths.
            mUpgradeBtnTitle = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/Buttons/EquipOperationArea/UpgradeBtn/title");
            mGARBEZOImageEnchantmentIcon = 
                this.GameObject.GetComponent<GARBEZOImage>("Root/Area/BaseInfo/Enchantment/State/EnchantmentIcon");
            mGARBEZOTextEnchantmentLevel = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/Enchantment/State/EnchantmentLevel");
            mGARBEZOTextEnchantmentDesc = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/Enchantment/State/EnchantmentDesc");
            mGARBEZOTextSeasonReputation = 
                this.GameObject.GetComponent<GARBEZOText>("Root/Area/BaseInfo/Reputation/SeasonReupRoot/SeasonReputation");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Area/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Area/Buttons/EquipOperationArea/UpgradeBtn", OnBtnUpgradeBtnTrigger, out mBtnUpgradeBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Area/Buttons/EquipOperationArea/TakeOffBtn", OnBtnTakeOffBtnTrigger, out mBtnTakeOffBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Area/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
            // The enchantment handler checks for an active season before opening the enchantment
            // popup.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Area/Buttons/EquipOperationArea/Enchantment", OnBtnEnchantmentTrigger, out mBtnEnchantment);
        }
    }
}
