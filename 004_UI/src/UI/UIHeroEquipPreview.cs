/*
 * Shows a preview tip for one hero equipment item next to the rect passed in the view data. On
 * load it binds child nodes by path and wraps three of them in helper views. Each show refreshes
 * the max-level preview button with false and then calls Refresh. Refresh reads the levels from
 * whichever data type the item carries and fills the name, level, enchantment and attribute
 * widgets. Toggling the preview button calls Refresh again without moving the tip, so only the
 * shown levels change. Hiding clears the attribute view.
 */
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using GARBEZO.Localization;
using GARBEZO;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipPreview.prefab","Window")]
    public class UIHeroEquipPreview : UIBase<UIHeroEquipPreviewData>
    {
        protected GameObject mGoHeroEquipTemplate = default;// public HeroEquipTemplate HeroEquipTemplate
        protected GameObject mGoUIHeroEquipAttribute = default;// public UIHeroEquipAttribute UIHeroEquipAttribute
        protected GameObject mGoMaxLevelPreviewBtn = default;// public MaxLevelPreviewBtn MaxLevelPreviewBtn
        protected GameObject mGoInstallState = default;// public InstallState InstallState
        protected GameObject mGoEnchantment = default;// public Enchantment Enchantment
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot = default;// public AutoFollowBubbleTip AutoFollowBubbleTipRoot
        protected GARBEZOText mGARBEZOTextInstalledDesc = default;// public GARBEZOText GARBEZOTextInstalledDesc
        protected GARBEZOImage mGARBEZOImageHeroIcon = default;// public GARBEZOImage GARBEZOImageHeroIcon
        protected GARBEZOText mGARBEZOTextLevel = default;// public GARBEZOText GARBEZOTextLevel
        protected GARBEZOText mGARBEZOTextReputation = default;// public GARBEZOText GARBEZOTextReputation
        protected GARBEZOText mGARBEZOTextNameText = default;// public GARBEZOText GARBEZOTextNameText
        protected GARBEZOImage mGARBEZOImageEnchantmentIcon = default;// public GARBEZOImage GARBEZOImageEnchantmentIcon
        protected GARBEZOText mGARBEZOTextEnchantmentDesc = default;// public GARBEZOText GARBEZOTextEnchantmentDesc
        protected GARBEZOText mGARBEZOTextEnchantmentLv = default;// public GARBEZOText GARBEZOTextEnchantmentLv
        //对应变量
        #region field

        UIHeroEquipAttribute mUIHeroEquipAttribute;
        MaxLevelPreviewBtn mMaxLevelPreviewBtn;
        HeroEquipTemplate mEquipTemplate;

        #endregion

        #region Lifecycle methods
        //自动化绑定OnLoad
        private void OnAutoLoad()
        {
            // Each path must match the prefab hierarchy exactly. These fields are set only here,
            // so OnLoad has to run this before it builds any helper view from them.
            mGoHeroEquipTemplate = base.GameObject.FindByFullPath("Touch/Root/Information/HeroEquipTemplate");//宣告脚本的路径
            mGoUIHeroEquipAttribute = base.GameObject.FindByFullPath("Touch/Root/UIHeroEquipAttribute");//宣告脚本的路径
            mGoMaxLevelPreviewBtn = base.GameObject.FindByFullPath("Touch/Root/Information/MaxLevelPreviewBtn");//宣告脚本的路径
            mGoInstallState = base.GameObject.FindByFullPath("Touch/Root/Information/InstallState");//宣告脚本的路径
            mGoEnchantment = base.GameObject.FindByFullPath("Touch/Root/Information/Enchantment");//宣告脚本的路径
            mAutoFollowBubbleTipRoot = base.GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");//宣告脚本的路径
            mGARBEZOTextInstalledDesc = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Information/InstallState/State/InstalledDesc");//宣告脚本的路径
            mGARBEZOImageHeroIcon = base.GameObject.GetComponent<GARBEZOImage>("Touch/Root/Information/InstallState/State/HeroIcon");//宣告脚本的路径
            mGARBEZOTextLevel = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Information/Level/Level");//宣告脚本的路径
            mGARBEZOTextReputation = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Information/Reputation/Reputation");//宣告脚本的路径
            mGARBEZOTextNameText = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Information/Name/NameText");//宣告脚本的路径
            mGARBEZOImageEnchantmentIcon = base.GameObject.GetComponent<GARBEZOImage>("Touch/Root/Information/Enchantment/State/EnchantmentIcon");//宣告脚本的路径
            mGARBEZOTextEnchantmentDesc = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Information/Enchantment/State/EnchantmentDesc");//宣告脚本的路径
            mGARBEZOTextEnchantmentLv = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Information/Enchantment/State/EnchantmentLv");//宣告脚本的路径
        }
        //View 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The helper views are built from the GameObjects that OnAutoLoad just bound, so they
            // must be created after it.
            mEquipTemplate = new HeroEquipTemplate(mGoHeroEquipTemplate);
            mUIHeroEquipAttribute = new UIHeroEquipAttribute(mGoUIHeroEquipAttribute);
            mMaxLevelPreviewBtn = new MaxLevelPreviewBtn(mGoMaxLevelPreviewBtn);
            // With this callback in place, every toggle of the preview button calls
            // OnSwitchPreview, which refreshes the view without repositioning it.
            mMaxLevelPreviewBtn.onSwitchPreview = OnSwitchPreview;
        }

        //View 生命周期
        protected override void OnShown()
        {
            base.OnShown();
            // This runs before Refresh, so the IsPreviewOn value that Refresh reads already
            // reflects the state set here.
            mMaxLevelPreviewBtn.Refresh(false);
            Refresh();
        }

        //View 生命周期
        protected override void OnHidden()
        {
            base.OnHidden();
            // Clearing on hide keeps attribute entries from a previous item out of the next show.
            mUIHeroEquipAttribute.Clear();
        }


        #endregion

        #region View Exposed Property




        #endregion

        #region Event handler

        #endregion

        #region Event callback

        #endregion

        #region PRIVATE METHOD
        /// <summary>
        /// resetPos is true only for the call from OnShown. The preview toggle passes false so the
        /// tip stays where it was placed.
        /// </summary>
        void Refresh(bool resetPos = true)
        {
            // These defaults apply when idVal is neither an owned nor a host item: level 1 and no
            // enchantment. typrId is the same config id, cast to int.
            long cfgId = Data.idVal.CfgID;
            int normalLv = 1;
            int enchantLv = 0;
            int typrId = (int)Data.idVal.CfgID;
            // When the item is shared, the max-level preview button is hidden, so IsPreviewOn
            // stays as OnShown set it.
            mMaxLevelPreviewBtn.GameObject.SetActive(!Data.isShare);
            // For an owned item, the levels come from the item itself, and both the attribute view
            // and the template are filled from that data.
            if (Data.idVal is HeroEquipData selfEquip)
            {
                normalLv = selfEquip.normalLevel;
                enchantLv = selfEquip.enchantLevel;
                mUIHeroEquipAttribute.RefreshSelfEquip(selfEquip, mMaxLevelPreviewBtn.IsPreviewOn, false);
                mEquipTemplate.Refresh(selfEquip, false, false);
            }
            else if (Data.idVal is alteria.HeroMapEquipData hostEquip)
            {
                // Host map equipment carries its own levels and uses the attribute view's plain
                // Refresh instead of RefreshSelfEquip.
                normalLv = hostEquip.normalLevel;
                enchantLv = hostEquip.enchantLevel;
                mUIHeroEquipAttribute.Refresh(hostEquip, mMaxLevelPreviewBtn.IsPreviewOn, false);
                mEquipTemplate.Refresh(hostEquip, false, false);
            }
            else
            {
                // Only a config id is known here, so the template is built from an IDValView of
                // item type HeroEquip. The attribute view gets no per-type refresh, only the
                // config-level one below.
                enchantLv = 0;
                mEquipTemplate.Refresh(new IDValView((int)ItemType.HeroEquip, cfgId), false, false);
            }
            if (mMaxLevelPreviewBtn.IsPreviewOn)
            {
                // With preview on, the configured max level replaces the current one. Example:
                // current 3 and max 10 shows 10; a max of 0 or less keeps 3. The enchant level is
                // never raised.
                int newNormalLv = HeroUtils.GetEquipNormalMaxLevel((int)Data.idVal.CfgID);
                normalLv = newNormalLv > 0 ? newNormalLv : normalLv;
            }
            // The base info uses normalLv after the possible max-level override, so the level text
            // follows the preview toggle.
            UIHelper.RefreshHeroEquipBaseInfo((int)Data.idVal.CfgID, normalLv, 0, mGARBEZOTextNameText, mGARBEZOTextLevel, mGARBEZOTextReputation, mGARBEZOTextInstalledDesc, mGARBEZOImageHeroIcon, null, null);
            UIHelper.RefreshHeroEquipEnchantmentInfo(typrId, enchantLv, mGoEnchantment, mGARBEZOTextEnchantmentLv, mGARBEZOImageEnchantmentIcon, mGARBEZOTextEnchantmentDesc);
            // This runs after the per-type refresh, with the final levels, so the attribute values
            // match the shown level.
            mUIHeroEquipAttribute.RefreshByCfgLevel((int)cfgId, normalLv, enchantLv, true, false);
            if (resetPos)
            {
                // Forget starts the delayed follow without awaiting it, so Refresh returns before
                // the tip is placed.
                mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rect, ArrowDir.Auto).Forget();
            }
        }

        /// <summary>
        /// The toggle value is ignored, because Refresh reads IsPreviewOn from the button directly.
        /// </summary>
        void OnSwitchPreview(bool obj)
        {
            Refresh(false);
        }
        #endregion
    }
}
