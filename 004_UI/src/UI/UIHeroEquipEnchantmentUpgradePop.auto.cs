/*
 * Binds the enchantment-upgrade popup's prefab nodes to fields by fixed hierarchy paths and wires
 * its upgrade and close click handlers. Every field starts unset until OnAutoLoad fills it, so
 * OnAutoLoad must run before any other code reads these fields, and the other half of the partial
 * class calls it first in OnLoad. Each path is relative to this window's GameObject, so renaming
 * or moving a node in the prefab breaks the lookup that names it.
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

    [GameCommon.Identifier(1673845214), UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipEnchantmentUpgradePop.prefab", "Window", UILabel.Window)]
    public partial class UIHeroEquipEnchantmentUpgradePop : UIBase<UIHeroEquipEnchantmentUpgradePopData>
    {
        /// <summary>
        /// The other partial half builds a HeroEquipTemplate wrapper over this node and refreshes
        /// it with the equip data.
        /// </summary>
        protected UnityEngine.GameObject mGoHeroEquipTemplate;
        /// <summary>
        /// Visible with the current and next level texts below max level and hidden at max, the
        /// reverse of mGoLevelMax.
        /// </summary>
        protected UnityEngine.GameObject mGoLevelChange;
        protected UnityEngine.GameObject mGoUpgradeMeterial;
        protected UnityEngine.GameObject mGoUIHeroEquipAttribute;
        protected UnityEngine.GameObject mGoLevelMax;
        protected UnityEngine.GameObject mGoSeasonRepu;
        /// <summary>
        /// Sits between the current and next season reputation values and is hidden at max level
        /// together with the next-value text.
        /// </summary>
        protected UnityEngine.GameObject mGoSeasonRepuArrow;
        /// <summary>
        /// Both upgrade effect objects are switched off on show and reactivated only after an
        /// enchant level-up event for this equip.
        /// </summary>
        protected UnityEngine.GameObject mGoUpgradeEffect1;
        protected UnityEngine.GameObject mGoUpgradeEffect2;
        protected GARBEZOText mGARBEZOTextLevelMax;
        /// <summary>
        /// Holds one UIItemFastBuy child per cost entry, and its child count is reset to the cost
        /// list size on every refresh.
        /// </summary>
        protected ChildGroupController mChildGroupControllerUpgradeMeterial;
        protected GARBEZOText mGARBEZOTextLevelCur;
        protected GARBEZOText mGARBEZOTextLevelNext;
        protected GARBEZOText mGARBEZOTextTxtCur;
        protected GARBEZOText mGARBEZOTextSeasonRepuCur;
        protected GARBEZOText mGARBEZOTextSeasonRepuNext;
        /// <summary>
        /// Filled through AddListener's out parameter rather than by a lookup, and hidden whenever
        /// no upgrade is possible.
        /// </summary>
        protected UnityEngine.GameObject mBtnBtnUpgrade;
        protected UnityEngine.GameObject mBtnBtnClose;
        
        /// <summary>
        /// GameObject fields come from FindByFullPath and text fields from GetComponent by path,
        /// and then PointerClick handlers are registered for the two buttons.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoHeroEquipTemplate = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/HeroEquipTemplate");
            // The "LevelChange " segment ends with a space, so it matches only a node named with
            // that space, and the three text lookups below reuse the same segment.
            mGoLevelChange = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange ");
            mGoUpgradeMeterial = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradeMeterial");
            mGoUIHeroEquipAttribute = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/UIHeroEquipAttribute");
            mGoLevelMax = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelMax");
            mGoSeasonRepu = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/SeasonRepu");
            mGoSeasonRepuArrow = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/SeasonRepu/SeasonRepuArrow");
            mGoUpgradeEffect1 = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/SeasonRepu/UpgradeEffect1");
            mGoUpgradeEffect2 = 
                this.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/UpgradeEffect2");
            mGARBEZOTextLevelMax = 
                this.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelMax");
            mChildGroupControllerUpgradeMeterial = 
                this.GameObject.GetComponent<ChildGroupController>("Root/InstalledSlot/UpgradeModel/UpgradeMeterial/UpgradeMeterial");
            mGARBEZOTextLevelCur = 
                this.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange /LevelCur");
            mGARBEZOTextLevelNext = 
                this.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange /LevelNext");
            mGARBEZOTextTxtCur = 
                this.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange /TxtCur");
            mGARBEZOTextSeasonRepuCur = 
                this.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/SeasonRepu/SeasonRepuCur");
            mGARBEZOTextSeasonRepuNext = 
                this.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/SeasonRepu/SeasonRepuNext");
            // The upgrade click goes to OnBtnBtnUpgradeTrigger, which sends the enchant request.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/InstalledSlot/UpgradeModel/BtnUpgrade", OnBtnBtnUpgradeTrigger, out mBtnBtnUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/InstalledSlot/UpgradeModel/UITitle/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
