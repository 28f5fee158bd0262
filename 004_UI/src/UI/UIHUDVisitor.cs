/*
 * Shows the head-up bubble above a shop or stall visitor and routes taps back to that unit's scene
 * components. Refresh stores the unit handle and picks what to show. Stall customers get a
 * furniture icon through RefreshWithStall. Other units are laid out by the ShopVisitorComp
 * customer type as an item bubble (buyer or seller), a dialogue button or a talent-trail button.
 * The click handlers share that stored handle and look up StallCustomerComp, AIComp,
 * PirateInvisionComp or HeroTalentTrailComp on it at tap time; OnHide resets it to default.
 */
using System;

// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO.UI;
using TMPro;
using GARBEZO;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDBubble.prefab")]
    public class UIHUDVisitor : HUDUIElement
    {
        /// <summary>商家购买气泡背景</summary>
        GameObject mGoSellBg;

        /// <summary>商家出售气泡背景</summary>
        GameObject mGoBuyBG;

        /// <summary>访客气泡背景</summary>
        GameObject mGoVisitBG;
        /// <summary>
        /// Two looks of the dialogue button: Special for units with PirateInvisionComp, Normal for
        /// other dialogue units and for sellers with a valid dialogue.
        /// </summary>
        GameObject mGoSpecial;
        GameObject mGoNormal;
        /// <summary>
        /// Item bubble under Root/Bubble; shows the traded item or the stall icon and sends taps to
        /// OnItemClick.
        /// </summary>
        ItemUnitView mItemUnitViewBubble;

        /// <summary>对话图标按钮</summary>
        GameObject mBtnDialogue;
        /// <summary>异能领主按钮</summary>
        GameObject mBtnTalentTrail;

        /// <summary>
        /// Unit from the last Refresh, shared by all tap handlers; OnItemClick ignores taps once it
        /// is invalid.
        /// </summary>
        private global::Render.Scene.LocalUnitHandle mUnitHandle;
        public UIHUDVisitor(){}

        public UIHUDVisitor(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoSellBg = mGo.FindByFullPath("Root/Bubble/Bg");
            mGoBuyBG = mGo.FindByFullPath("Root/Bubble/BgBuy");
            mGoVisitBG = mGo.FindByFullPath("Root/Bubble/BgVisit");
            mGoSpecial = mGo.FindByFullPath("Root/Dialogue/Special");
            mGoNormal = mGo.FindByFullPath("Root/Dialogue/Normal");
            mItemUnitViewBubble = mGo.GetComponent<ItemUnitView>("Root/Bubble");
            mBtnDialogue = mGo.FindByFullPath("Root/Dialogue");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnDialogue, OnBtnDialogueTrigger);
            mBtnTalentTrail = mGo.FindByFullPath("Root/TalentTrail");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTalentTrail, OnBtnTalentTrailTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Taps on the item bubble select the stall customer or the AI unit, see OnItemClick.
            mItemUnitViewBubble.onClick = OnItemClick;
        }

        protected override void OnHide()
        {
            // Cleared so the hidden bubble keeps no reference to its last unit.
            mUnitHandle = default;
        }

        public void Refresh(global::Render.Scene.LocalUnitHandle unitHandle)
        {
            mUnitHandle = unitHandle;
            // Stall customers are checked first and skip the ShopVisitorComp layout entirely.
            if (null != unitHandle.GetComponent<global::Render.Scene.StallCustomerComp>())
            {
                RefreshWithStall();
                return;
            }
            // Non-stall units are expected to carry ShopVisitorComp; its CustomerData.type picks
            // the layout below.
            var customerData = unitHandle.GetComponent<global::Render.Scene.ShopVisitorComp>().CustomerData;
            switch (customerData.type)
            {
                case alteria.CustomerType.Buyer:
                    mBtnTalentTrail.SetActive(false);
                    mBtnDialogue.SetActive(false);
                    mItemUnitViewBubble.gameObject.SetActive(true);
                    // 假装有事情, 商店那边肯定显示提示图标(期望值处理！！!)
                    if (unitHandle.GetComponent<global::Render.Scene.AIComp>().IsFaker)
                    {
                        // Faker buyers show the visit background and the bubble stops taking
                        // raycasts, so a tap on it does nothing; real buyers show the sell
                        // background and stay tappable.
                        mGoSellBg.SetActive(false);
                        mGoBuyBG.SetActive(false);
                        mGoVisitBG.SetActive(true);
                        if (mItemUnitViewBubble.TryGetComponent<Graphic>(out var graphic))
                        {
                            graphic.raycastTarget = false;
                        }
                    }
                    else
                    {
                        mGoSellBg.SetActive(true);
                        mGoBuyBG.SetActive(false);
                        mGoVisitBG.SetActive(false);
                        if (mItemUnitViewBubble.TryGetComponent<Graphic>(out var graphic))
                        {
                            graphic.raycastTarget = true;
                        }
                    }

                    var buyData = customerData.buyData;
                    // Buyer data already holds an item ID, so it is shown as is with its count.
                    mItemUnitViewBubble.Refresh(buyData.itemID, buyData.itemNum);
                    break;
                case alteria.CustomerType.Seller:
                    mBtnTalentTrail.SetActive(false);
                    // A seller whose dialogue ID exists in CDialogue shows the Normal dialogue
                    // button instead of an item; without one it falls through to the sell-item
                    // bubble.
                    var dialogueData = customerData.dialogueData;
                    if (dialogueData != null && GameCommon.Cfg.CDialogue.ContainsKey(dialogueData.dialogueCfgID))
                    {
                        mBtnDialogue.SetActive(true);
                        mGoNormal.SetActive(true);
                        mGoSpecial.SetActive(false);
                        mItemUnitViewBubble.gameObject.SetActive(false);
                        break;
                    }

                    mBtnDialogue.SetActive(false);
                    mItemUnitViewBubble.gameObject.SetActive(true);
                    mGoVisitBG.SetActive(false);
                    mGoSellBg.SetActive(false);
                    // Seller item layout uses the buy background, with the bubble kept tappable.
                    mGoBuyBG.SetActive(true);
                    if (mItemUnitViewBubble.TryGetComponent<Graphic>(out var graphic2))
                    {
                        graphic2.raycastTarget = true;
                    }
                    var sellData = customerData.sellData;
                    // Seller data holds a config ID and a quality, so a display item ID is built
                    // from both before the refresh.
                    var newItemId = GameCommon.ItemUtils.NewItemID(sellData.itemCfgID, (int) sellData.itemQuality);
                    mItemUnitViewBubble.Refresh(newItemId, sellData.itemNum);
                    break;
                case alteria.CustomerType.Dialogue:
                    // 异能领主相关
                    if (null != unitHandle.GetComponent<global::Render.Scene.HeroTalentTrailComp>())
                    {
                        // Units with HeroTalentTrailComp show only the talent-trail button; other
                        // dialogue units show the dialogue button.
                        mBtnDialogue.SetActive(false);
                        mItemUnitViewBubble.gameObject.SetActive(false);
                        mBtnTalentTrail.SetActive(true);
                    }
                    else
                    {
                        mBtnDialogue.SetActive(true);
                        mItemUnitViewBubble.gameObject.SetActive(false);
                        mBtnTalentTrail.SetActive(false);
                        
                        // OnBtnDialogueTrigger uses the same component test to decide which
                        // component a tap selects.
                        var isPirateInvision = unitHandle.GetComponent<global::Render.Scene.PirateInvisionComp>() != null;
                        mGoNormal.SetActive(!isPirateInvision);
                        mGoSpecial.SetActive(isPirateInvision);
                    }
                    break;
                // Browsers change nothing, so the bubble keeps whatever state earlier refreshes
                // left.
                case alteria.CustomerType.Browser:
                    // 不需要处理
                    break;
            }
        }

        private void RefreshWithStall()
        {
            // Stall layout hides the dialogue button and shows the item bubble, leaving the
            // talent-trail button and backgrounds as they were.
            mBtnDialogue.SetActive(false);
            mItemUnitViewBubble.gameObject.SetActive(true);
            var cfg = GameCommon.Cfg.CFurnitureDecorate.I(FurnitureCfgID);
            // If FurnitureCfgID has no decorate config or the icon is empty, the bubble keeps its
            // previous icon.
            if (cfg != null && !string.IsNullOrEmpty(cfg.Icon))
            {
                mItemUnitViewBubble.SetIcon(cfg.Icon);
            }
        }

        /// <summary>
        /// Reads the stall's furniture item ID from GiftMeta, then returns that item config's first
        /// UseParameter. It returns 0 when the item ID is not positive, the config is missing or it
        /// has no parameters; e.g. item 500 with UseParameter [2001, 3] gives 2001.
        /// </summary>
        public int FurnitureCfgID
        {
            get
            {
                var giftMeta = global::Logic.G.Player.GetMeta<global::Logic.GiftMeta>();
                var cfgId = giftMeta.GetFurnitureId(giftMeta.StallId);
                if (cfgId <= 0)
                {
                    return 0;
                }

                var itemCfg = GameCommon.Cfg.CItem.I(cfgId);
                if (null == itemCfg || itemCfg.UseParameter.Count < 1)
                {
                    return 0;
                }

                return itemCfg.UseParameter[0];
            }
        }

        private void OnItemClick(ItemUnitView itemUnitView)
        {
            // Taps made after the handle has become invalid are ignored.
            if (mUnitHandle.IsInvalid)
            {
                return;
            }
            var stallCustomerComp = mUnitHandle.GetComponent<global::Render.Scene.StallCustomerComp>();
            // Stall customers are selected through their own component; other units through AIComp
            // if it is present.
            if (null != stallCustomerComp)
            {
                stallCustomerComp.Select();
            }
            else
            {
                var aiComp = mUnitHandle.GetComponent<global::Render.Scene.AIComp>();
                aiComp?.Select();
            }
        }

        private void OnBtnDialogueTrigger(GameObject go, PointerEventData pointerEventData)
        {
            var pirateInvisionComp = mUnitHandle.GetComponent<global::Render.Scene.PirateInvisionComp>();
            // Pirate-invision units take the tap themselves, and AIComp is not selected.
            if (pirateInvisionComp != null)
            {
                pirateInvisionComp.Select();
                return;
            }
            
            var aiComp = mUnitHandle.GetComponent<global::Render.Scene.AIComp>();
            aiComp?.Select();
        }
        
        private void OnBtnTalentTrailTrigger(GameObject go, PointerEventData data)
        {
            // Units without HeroTalentTrailComp ignore the tap.
            var talentTrailComp = mUnitHandle.GetComponent<global::Render.Scene.HeroTalentTrailComp>();
            talentTrailComp?.Select();
        }
    }
}
