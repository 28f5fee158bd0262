/*
 * Shows a chain of item bubble tips and sends special items to their own preview windows. Static
 * entry points such as ShowItemTips and ShowTips first pass the item through CheckSpecialItem,
 * which opens an equipment, hero, blueprint or skin view and stops; otherwise they build a
 * BubbleTipData and open this window. OnShown draws that data in unit 1. Clicking an item inside
 * unit N draws that item's tip in unit N+1, and clicking unit N's background hides every unit
 * above N. Units are cloned from a hidden template on demand and cached by index in mUnits. A
 * press on Touch, the goto button, or ten idle seconds closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Hero;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;
using alteria;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1631886237), UIDescribeAttribute("Assets/Res/UI/Prefab/Common/UIBubbleTip.prefab", "Window", UILabel.Text_5oC3oLi55Ob5a2X)]
    public class UIBubbleTip : UIBase<BubbleTipData>, IUpdate
    {
        private long mTimer;

        /// <summary>
        /// Idle seconds after which Update closes the window. Idle counting restarts on show, when
        /// a nested tip opens and on a background click.
        /// </summary>
        private const float CLOSE_PANEL_TIME = 10;

        /// <summary>
        /// Idle seconds summed by Update. After closing it is set to float.MinValue, so adding
        /// frame times cannot reach the limit again before OnShown resets it to 0.
        /// </summary>
        private float mTime;

        /// <summary>
        /// Hidden template under Touch that every tip unit is cloned from.
        /// </summary>
        protected UnityEngine.GameObject mGoUIBubbleTipUnit;

        protected GARBEZOImage mGARBEZOImageTouch;

        /// <summary>
        /// The Touch node. Cloned units are parented here, and a press or release on it closes the
        /// window.
        /// </summary>
        protected UnityEngine.GameObject mBtnTouch;

        [UINodeDescribeAttribute(typeof(UIBubbleTip), "Touch/UIBubbleTipUnit")]
        private class UIBubbleTipUnit : UIWidget
        {
            /// <summary>
            /// Set once by the window when the unit is created. The goto button fires it with this
            /// unit.
            /// </summary>
            public System.Action<UIBubbleTipUnit> jumpEvent;

            /// <summary>
            /// Reassigned on every outer Refresh. It receives this unit's ShowIndex plus one and
            /// the clicked item view.
            /// </summary>
            public System.Action<int, ItemUnitView> nextTipEvent;

            /// <summary>
            /// Reassigned on every outer Refresh. A pointer press on the unit's root fires it.
            /// </summary>
            public System.Action<UIBubbleTipUnit> clickBackGroundEvent;

            private UnityEngine.GameObject mGoRoot;

            private UnityEngine.GameObject mGoItemList;

            private UnityEngine.GameObject mGoBtnGoto;

            private UnityEngine.GameObject mGoRewardList;

            private AutoFollowBubbleTip mAutoFollowBubbleTipRoot;

            private GARBEZOText mGARBEZOTextTitle;

            private GARBEZOText mGARBEZOTextTF;

            private GARBEZOText mGARBEZOTextGoto;

            private GARBEZOText mGARBEZOTextTxtCondition;

            private UnityEngine.GameObject mBtnRoot;

            private UnityEngine.GameObject mBtnBtnGoto;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public BubbleTipData Data { get; private set; }
            /// <summary>
            /// Depth of this unit in the tip chain, starting at 1. It equals the key under which
            /// the window caches the unit.
            /// </summary>
            public int ShowIndex { get; set; }

            public UIBubbleTipUnit()
            {
            }

            public UIBubbleTipUnit(UnityEngine.GameObject go)
            {
                base.GameObject = go;
            }

            public UnityEngine.GameObject GoRoot => mGoRoot;

            public UnityEngine.GameObject GoItemList => mGoItemList;

            public UnityEngine.GameObject GoBtnGoto => mGoBtnGoto;

            public UnityEngine.GameObject GoRewardList => mGoRewardList;

            public AutoFollowBubbleTip AutoFollowBubbleTipRoot => mAutoFollowBubbleTipRoot;

            public GARBEZOText GARBEZOTextTitle => mGARBEZOTextTitle;

            public GARBEZOText GARBEZOTextTF => mGARBEZOTextTF;

            public GARBEZOText GARBEZOTextGoto => mGARBEZOTextGoto;

            public GARBEZOText GARBEZOTextTxtCondition => mGARBEZOTextTxtCondition;

            public UnityEngine.GameObject BtnRoot => mBtnRoot;

            public UnityEngine.GameObject BtnBtnGoto => mBtnBtnGoto;

            /// <summary>
            /// Fills the unit from data, hiding each text node whose source string is empty and
            /// showing the goto button only when data has a jumpEvent. The root is hidden first and
            /// stays hidden when data is null, so a null tip leaves the unit invisible while Data
            /// is still set to null.
            /// </summary>
            public void Refresh(BubbleTipData data)
            {
                mGoRoot.SetActive(false);
                this.Data = data;
                if (data == null)
                {
                    return;
                }
                if (mGARBEZOTextTitle != null)
                {
                    if (string.IsNullOrEmpty(data.title))
                    {
                        mGARBEZOTextTitle.gameObject.SetActive(false);
                    }
                    else
                    {
                        mGARBEZOTextTitle.gameObject.SetActive(true);
                        mGARBEZOTextTitle.text = data.title;
                    }
                }

                if (mGARBEZOTextTF != null)
                {
                    if (string.IsNullOrEmpty(data.desc))
                    {
                        mGARBEZOTextTF.gameObject.SetActive(false);
                    }
                    else
                    {
                        mGARBEZOTextTF.gameObject.SetActive(true);
                        mGARBEZOTextTF.text = data.desc;
                    }
                }

                if (mGoBtnGoto != null)
                {
                    bool showJumpBtn = data.jumpEvent != null;
                    mGoBtnGoto.SetActive(showJumpBtn);
                    if (showJumpBtn)
                    {
                        // Falls back to the fixed string Text_Mail_Go_To_Btn when no jump title is
                        // given.
                        mGARBEZOTextGoto.text = string.IsNullOrEmpty(data.jumpTitle) ? "Text_Mail_Go_To_Btn" : data.jumpTitle;
                    }
                }

                if (mGARBEZOTextTxtCondition != null)
                {
                    if (string.IsNullOrEmpty(data.condition))
                    {
                        mGARBEZOTextTxtCondition.gameObject.SetActive(false);
                    }
                    else
                    {
                        mGARBEZOTextTxtCondition.gameObject.SetActive(true);
                        mGARBEZOTextTxtCondition.text = data.condition;
                    }
                }

                // UpdateItems ends with a forced layout rebuild, so the reward list already has
                // its final size when the follow-position call below runs.
                UpdateItems(data);

                // 为防止物品Tip原地出现，需先隐藏，计算出最终尺寸后设置位置，再显示。
                mAutoFollowBubbleTipRoot.DelayFollowPosition(data.pos, data.rectTransform, data.arrowDir).Forget();
            }


            /// <summary>
            /// A positive rewardID wins over itemsData: with both set, only the rewardID list is
            /// built. Either list is scrolled to the top (normalized position 1). With neither, the
            /// reward list is hidden.
            /// </summary>
            private void UpdateItems(BubbleTipData data)
            {
                if (data.rewardID > 0)
                {
                    mGoRewardList.SetActive(true);
                    ItemUnitHelper.RefreshReward(ChildGroupController.Get(mGoItemList), data.rewardID, OnClickItemUnit);
                    GoRewardList.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                }
                else if(data.itemsData != null)
                {
                    mGoRewardList.SetActive(true);
                    ItemUnitHelper.RefreshReward(mGoItemList, data.itemsData, false, clickEvent: OnClickItemUnit);
                    GoRewardList.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                }
                else
                {
                    mGoRewardList.SetActive(false);
                }

                // Rebuilds the item list layout now rather than later in the frame, so sizes are
                // current for positioning.
                LayoutRebuilder.ForceRebuildLayoutImmediate(mGoItemList.transform as RectTransform);
            }

            private void OnBtnBtnGotoTrigger(UnityEngine.GameObject go, PointerEventData data)
            {
                jumpEvent?.Invoke(this);
            }



            /// <summary>
            /// Asks the window to open the clicked item's tip one level deeper than this unit.
            /// </summary>
            private void OnClickItemUnit(ItemUnitView unitView)
            {
                nextTipEvent?.Invoke(ShowIndex + 1, unitView);
            }

            private void OnBtnRootTrigger(UnityEngine.GameObject arg0, PointerEventData arg1)
            {
                clickBackGroundEvent?.Invoke(this);
            }

            private void OnAutoLoad()
            {
                // Root also serves as the background button (mBtnRoot), so a press on the tip body
                // raises clickBackGroundEvent.
                mGoRoot = mGo.FindByFullPath("Root");
                mGoItemList = mGo.FindByFullPath("Root/RewardList/viewport/ItemList");
                mGoBtnGoto = mGo.FindByFullPath("Root/BtnGoto");
                mGoRewardList = mGo.FindByFullPath("Root/RewardList");
                mAutoFollowBubbleTipRoot = mGo.GetComponent<AutoFollowBubbleTip>("Root");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Root/Title");
                mGARBEZOTextTF = mGo.GetComponent<GARBEZOText>("Root/TF");
                mGARBEZOTextGoto = mGo.GetComponent<GARBEZOText>("Root/BtnGoto/BtnGoto/txt3");
                mGARBEZOTextTxtCondition = mGo.GetComponent<GARBEZOText>("Root/Txt_Condition");
                mBtnRoot = mGo.FindByFullPath("Root");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnRoot, OnBtnRootTrigger);
                mBtnBtnGoto = mGo.FindByFullPath("Root/BtnGoto/BtnGoto");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnBtnGoto, OnBtnBtnGotoTrigger);
            }
        }

        /// <summary>
        /// The Touch image must catch raycasts so presses on the Touch area reach the close
        /// handlers. The template is hidden so only its clones appear.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mGARBEZOImageTouch.raycastTarget = true;
            mGoUIBubbleTipUnit.SetActive(false);
            // Together with the PointerDown listener added in OnAutoLoad, both a press and a
            // release on Touch call OnBtnTouchTrigger.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mBtnTouch, OnBtnTouchTrigger);
        }

        private void OnAutoLoad()
        {
            mGoUIBubbleTipUnit = base.GameObject.FindByFullPath("Touch/UIBubbleTipUnit");
            mGARBEZOImageTouch = base.GameObject.GetComponent<GARBEZOImage>("Touch");
            // Also returns the Touch node through mBtnTouch, which later parents the cloned units.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, base.GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mTime = 0;
            // The first tip always uses index 1, and nested tips use 2, 3 and so on.
            Refresh(1, Data);
        }

        protected override void OnHidden()
        {
            // Units are only hidden, not destroyed, so the next show reuses them from mUnits.
            CloseAll();
            base.OnHidden();
        }

        private void CloseAll()
        {
            foreach (var kv in mUnits)
            {
                kv.Value.Hide();
            }
        }

        /// <summary>
        /// Gets or creates the unit for index, shows it, fills it, and sets its index and
        /// callbacks. The callbacks are plain assignments, so reusing a unit never stacks handlers.
        /// </summary>
        private void Refresh(int index, BubbleTipData data)
        {
            UIBubbleTipUnit unit = GetUIBubbleTipUnit(index);
            unit.Show();
            unit.Refresh(data);
            unit.ShowIndex = index;
            unit.nextTipEvent = RefreshNextTips;
            unit.clickBackGroundEvent = ClickBackGround;
        }

        /// <summary>
        /// Called from the unit at index-1 when one of its items is clicked. A special item opens
        /// its own view and no unit changes. Otherwise a tip with rewardID 0 and a Y-axis arrow is
        /// drawn in unit index, replacing what it showed, while units above index are left as they
        /// were.
        /// </summary>
        private void RefreshNextTips(int index, ItemUnitView unitView)
        {
            mTime = 0;
            RectTransform rect = unitView.iconImage.rectTransform;
            var itemsData = unitView.tempIDValView;
            if(CheckSpecialItem(itemsData, ArrowDir.YAxis, rect))
            {
                return;
            }

            var tipData = GenerateBubbleTipData(itemsData.ID, 0, ArrowDir.YAxis, rect);
            Refresh(index, tipData);
        }

        /// <summary>
        /// Called each frame with elapsed seconds. At 60 frames per second, about 600 calls add up
        /// to the 10 seconds that close the window.
        /// </summary>
        public void Update(float deltaTime)
        {
            mTime += deltaTime;
            if (mTime >= CLOSE_PANEL_TIME)
            {
                mTime = float.MinValue;
                CloseSelf();
            }
        }
        private void OnBtnTouchTrigger(UnityEngine.GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        /// <summary>
        /// Requests the close before running the tip's jump action.
        /// </summary>
        private void OnBtnBtnGotoTrigger(UIBubbleTipUnit unit)
        {
            CloseSelf();
            unit.Data?.jumpEvent?.Invoke();
        }

        /// <summary>
        /// Collapses the chain down to the clicked unit: with units 1, 2 and 3 open, a background
        /// click on unit 1 hides 2 and 3 and keeps 1. It also restarts the idle timer.
        /// </summary>
        private void ClickBackGround(UIBubbleTipUnit unit)
        {
            mTime = 0;
            var clickIndex = unit.ShowIndex;
            var units = mUnits.Where(kv => kv.Key > clickIndex);
            foreach (var valuePair in units)
            {
                valuePair.Value.Hide();
            }
        }

        /// <summary>
        /// Returns the cached unit for index, or clones the template under Touch at the origin,
        /// activates the clone and caches it. jumpEvent is wired only here because it is the same
        /// for every refresh.
        /// </summary>
        private UIBubbleTipUnit GetUIBubbleTipUnit(int index)
        {
            if (mUnits.TryGetValue(index, out UIBubbleTipUnit unit))
            {
                return unit;
            }
            var go = GameObject.Instantiate(mGoUIBubbleTipUnit, Vector3.zero, Quaternion.identity, mBtnTouch.transform);
            go.SetActive(true);
            unit = new UIBubbleTipUnit(go);
            unit.jumpEvent = OnBtnBtnGotoTrigger;
            mUnits[index] = unit;
            return unit;
        }

        /// <summary>
        /// Tip units keyed by chain index. Entries are never removed, so the dictionary keeps one
        /// unit for each depth ever reached.
        /// </summary>
        private Dictionary<int, UIBubbleTipUnit> mUnits = new Dictionary<int, UIBubbleTipUnit>();

        /// <summary>
        /// Use effects whose items open the skin preview instead of a bubble tip.
        /// </summary>
        private static List<int> ShowSkinList = new List<int>()
        {
            CItemCfg.TbUseEffect.LandSkin,
            CItemCfg.TbUseEffect.AvatarFrame,
            CItemCfg.TbUseEffect.ShipSkin,
            CItemCfg.TbUseEffect.TitlePack,
            CItemCfg.TbUseEffect.PortalAppearancePackage,
            CItemCfg.TbUseEffect.ShipModel,
            CItemCfg.TbUseEffect.CarouselTicket,
            CItemCfg.TbUseEffect.CarouselMusic,
        };

        /// <summary>
        /// Entry point for an item id. Unknown ids do nothing, special items open their own views,
        /// and all other items open this window with data from GenerateBubbleTipData.
        /// </summary>
        public static void ShowItemTips(long id, int rewardID, ArrowDir m_ArrowDir, RectTransform rect)
        {
            if (UIHelper.GetItemCfgByID(id) == null)
            {
                return;
            }
            if (CheckSpecialItem(new IDValView(id, 1), m_ArrowDir, rect))
            {
                return;
            }
            WndMgr.Show<UIBubbleTip>(GenerateBubbleTipData(id, rewardID, m_ArrowDir, rect));
        }

        /// <summary>
        /// Returns true when it has opened a dedicated view, false when a bubble tip should be used
        /// instead. It checks in this order and the first match wins: award type (ship equipment,
        /// hero equipment, blueprint), config type (skin, component, hero equipment), hero
        /// fragment, then ShowSkinList. The config-type branches read UseParameter[0] as the target
        /// id.
        /// </summary>
        private static bool CheckSpecialItem(IIDVal idVal, ArrowDir arrowDir, RectTransform rect)
        {
            if (idVal.Typ == EAwardTyp.EAT_SHIP_EQUIP)
            {
                ShowEquipTips(idVal, arrowDir, rect);
                return true;
            }
            else if (idVal.Typ == EAwardTyp.EAT_HERO_EQUIP)
            {
                ShowHeroEquipTips(idVal, arrowDir, rect);
                return true;
            }
            else if(idVal.Typ == EAwardTyp.EAT_HERO_FORMULA)
            {
                UIHelper.ShowBlueprintsDetailInfoByItemID(idVal.ID);
                return true;
            }
            // A missing config means no special handling, so the caller goes on to its normal tip
            // path.
            CItemCfg cfg = UIHelper.GetItemCfgByID(idVal.CfgID);
            if (cfg == null)
            {
                return false;
            }
            if (cfg.Type == CItemCfg.TbType.Skin)
            {
                UIHelper.ShowHeroSkinPreview(cfg.UseParameter[0]);
                return true;
            }
            if (cfg.Type == CItemCfg.TbType.Component)
            {
                ShowEquipTips(cfg.UseParameter[0], arrowDir, rect);
                return true;
            }
            if (cfg.Type == CItemCfg.TbType.HeroEquip)
            {
                ShowHeroEquipTips(new IDValView(cfg.Type, cfg.UseParameter[0], 1), arrowDir, rect);
                return true;
            }
            // 武将碎片
            if (cfg.HeroCfgID > 0)
            {
                // Stays 0 unless the player owns a hero for this fragment and
                // HeroUtils.IsContainsHero(owned cfgID, fragment HeroCfgID) is false. In that case
                // the owned hero's cfgID is passed to the preview.
                int heroCfgIdShow = 0;
                HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(cfg.HeroCfgID);
                //多形态武将碎片，拥有非当前形态武将
                if (heroData != null && !HeroUtils.IsContainsHero(heroData.cfgID, cfg.HeroCfgID))
                {
                    heroCfgIdShow = heroData.cfgID;
                }
                UIHelper.ShowHeroPreview(cfg.HeroCfgID, heroCfgIdShow, false);
                return true;
            }
            if (ShowSkinList.Contains(cfg.UseEffect))
            {
                ShowSkinPreview(cfg.ID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats a raw equipment cfg id as a ship-equipment award of count 1.
        /// </summary>
        public static void ShowEquipTips(int cfgId, ArrowDir arrowDir, RectTransform rect)
        {
            ShowEquipTips(new IDValView(EAwardTyp.EAT_SHIP_EQUIP, cfgId, 1), arrowDir, rect);
        }

        /// <summary>
        /// Opens the fixed-term equipment preview only when the ship-equipment config exists. The
        /// award and anchor rect are handed over in the window data.
        /// </summary>
        public static void ShowEquipTips(IIDVal idVal, ArrowDir arrowDir, RectTransform rect)
        {
            var shipEquipCfg = CShipEquip.I((int)idVal.CfgID);
            UIFixedTermEquipPreviewData uiData = new UIFixedTermEquipPreviewData();
            uiData.idVal = idVal;
            uiData.rect = rect;
            if (shipEquipCfg == null)
            {
                return;
            }
            WndMgr.Show<UIFixedTermEquipPreview>(uiData);
        }
        /// <summary>
        /// Checks the hero-equipment config and opens the hero equipment preview, in the same way
        /// as ShowEquipTips.
        /// </summary>
        public static void ShowHeroEquipTips(IIDVal idVal, ArrowDir arrowDir, RectTransform rect)
        {
            var heroEquipCfg = CHeroEquip.I((int)idVal.CfgID);
            UIHeroEquipPreviewData uiData = new UIHeroEquipPreviewData();
            uiData.idVal = idVal;
            uiData.rect = rect;
            if (heroEquipCfg == null)
            {
                return;
            }
            WndMgr.Show<UIHeroEquipPreview>(uiData);
        }

        /// <summary>
        /// Opens a reward-list tip only when the item exists and EndowHelper reports preview
        /// content for rewardID. Otherwise nothing happens.
        /// </summary>
        public static void ShowRewardItemTips(int cfgID, int rewardID, ArrowDir arrowDir, RectTransform rect)
        {
            var _cfg = CItem.I(cfgID);
            if (_cfg == null)
            {
                return;
            }
            if(!EndowHelper.HavePreviewItem(rewardID))
            {
                return;
            }
            WndMgr.Show<UIBubbleTip>(GetByRewardID(cfgID, rewardID, arrowDir, rect));
        }

        /// <summary>
        /// Does nothing for an unknown cfgID.
        /// </summary>
        public static void ShowSkinPreview(int cfgID)
        {
            var _cfg = CItem.I(cfgID);
            if (_cfg == null)
            {
                return;
            }
            WndMgr.Show<UISkinPreview>(new UISkinPreviewData() { cfgId = cfgID });
        }

        /// <summary>
        /// Builds tip data or returns null. A positive rewardID with preview content takes priority
        /// and gives a title plus a reward list; rewardID 0 always skips that branch. Otherwise
        /// components and hero fragments get null, since the callers here route them through
        /// CheckSpecialItem first, and every other item gets its full description from
        /// GenerateByItemID.
        /// </summary>
        public static BubbleTipData GenerateBubbleTipData(long id, int rewardID, ArrowDir m_ArrowDir, RectTransform rect)
        {
            var _cfg = UIHelper.GetItemCfgByID(id);
            if (_cfg == null)
            {
                return null;
            }
            // 获取类Item 直接展示预览界面
            if (rewardID > 0 && EndowHelper.HavePreviewItem(rewardID))
            {
                return GetByRewardID(id, rewardID, m_ArrowDir, rect);
            }
            if (_cfg.Type == CItemCfg.TbType.Component)
            {
                return null;
            }
            if (_cfg.HeroCfgID > 0)
            {
                // 武将碎片
                return null;
            }
            return GenerateByItemID(id, m_ArrowDir, rect);
        }

        /// <summary>
        /// The title is the localized item name. The description is built in order: an expiry line,
        /// the item description, one extra chosen by an else-if chain, then any affix list.
        /// </summary>
        private static BubbleTipData GenerateByItemID(long itemId, ArrowDir arrowDir, RectTransform rect)
        {
            var cfg = UIHelper.GetItemCfgByID(itemId);
            if (cfg == null)
            {
                return null;
            }
            var data = new BubbleTipData()
            {
                title = LocalizationMgr.Get(cfg.Name),
                arrowDir = arrowDir,
                rectTransform = rect,
            };
            using (StringBuilderCache.Acquire(out StringBuilder sb, 256))
            {
                // Absolute expiry shows a formatted timestamp. Otherwise the relative lifetime
                // ItemLife is shown as a duration.
                if (cfg.IsExpireItem)
                {
                    if (cfg.AbsoluteExpireTime > 0) // 绝对过期
                    {
                        sb.Append(LocalizationMgr.Format("Text_Item_Lifetime_desc2", UIHelper.FormatTimestamp(cfg.AbsoluteExpireTime)));
                    }
                    else
                    {
                        sb.Append(LocalizationMgr.Format("Text_Item_Lifetime_desc1", UIHelper.GetFormatTime(cfg.ItemLife)));
                    }
                }

                // Adds a line break only when an expiry line was written, so items that do not
                // expire start directly with their description.
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(LocalizationMgr.Get(cfg.Desc));

                // 特殊物品在这里处理下
                if(cfg.ID == CItemCfg.TbID.ChargeBack)
                {  
                    sb.Append(UIHelper.GetNumericChangeSourceStr(GameCommon.Numeric.NumericType.RechargeBackDiamond));     
                }
                // 保险箱额外描述
                else if (cfg.ID == CItemCfg.TbID.SafeDeposit)
                {
                    sb.Append("\n\n");
                    sb.Append(UIHelper.GetProtectedGoldTips());
                }
                else if (cfg.UseEffect == CItemCfg.TbUseEffect.OpenPackage && cfg.UseParameter.Count > 0)
                {
                    // Package items keep their reward id in the first use parameter. Setting it
                    // makes the unit show the package contents as a reward list.
                    data.rewardID = cfg.UseParameter[0];
                }
                else if (cfg.UseEffect == CItemCfg.TbUseEffect.ExchangePackage && cfg.UseParameter.Count > 0)
                {
                    data.rewardID = cfg.UseParameter[0];
                }

                // 主城皮肤 头像框 欢迎词 显示属性
                IReadOnlyDictionary<int, int> affixs = null;
                // Only land skins, avatar frames and ship skins can supply affixes. An empty affix
                // table leaves affixs null, so nothing is appended.
                if (cfg.UseEffect == CItemCfg.TbUseEffect.LandSkin)
                {
                    // Land skin ids come from the long parameter list and are narrowed to int for
                    // the config lookup.
                    var skinCfg = CSkin.I((int)cfg.UseParameterLong[0]);
                    if (skinCfg != null && skinCfg.AffixInfos.Count > 0)
                    {
                        affixs = skinCfg.AffixInfos;
                    }
                }
                else if(cfg.UseEffect == CItemCfg.TbUseEffect.AvatarFrame)
                {
                    var afCfg = CPersonalizeAvatarFrameCfg.I(cfg.UseParameter[0]);
                    if (afCfg != null && afCfg.AffixInfos.Count > 0)
                    {
                        affixs = afCfg.AffixInfos;
                    }
                }
                else if(cfg.UseEffect == CItemCfg.TbUseEffect.ShipSkin)
                {
                    var shipSkin = CShipSkin.I(cfg.UseParameter[0]);
                    if (shipSkin != null && shipSkin.AffixInfos.Count > 0)
                    {
                        affixs = shipSkin.AffixInfos;
                    }
                }
                // After a blank line, each affix adds one line "name value" ending in a newline.
                // For example, two affixes add two lines.
                if (affixs != null && affixs.Count > 0)
                {
                    sb.Append("\n\n");
                    foreach (var affix in affixs)
                    {
                        var name = LocalizationMgr.Get(UIHelper.GetAffixName(affix.Key));
                        var val = UIHelper.GetAffixShowVal(affix.Key, affix.Value);
                        sb.Append($"{name} {val}\n");
                    }
                }

                data.desc = sb.ToString();

                return data;
            }
        }

        /// <summary>
        /// Builds a minimal tip with only the localized title and rewardID and no description, so
        /// the unit shows only the reward list. Returns null for an unknown item id.
        /// </summary>
        public static BubbleTipData GetByRewardID(long id, int rewardID, ArrowDir arrowDir, RectTransform rect)
        {
            var _cfg = UIHelper.GetItemCfgByID(id);
            if(_cfg == null)
            {
                return null;
            }
            var data = new BubbleTipData()
            {
                title = LocalizationMgr.Get(_cfg.Name),
                arrowDir = arrowDir,
                rectTransform = rect,
                rewardID = rewardID
            };
            return data;
        }

        /// <summary>
        /// Dispatches an award by type. Badges, brands and gems have their CfgID mapped to an item
        /// cfg id and are shown as item tips. Blueprints open the blueprint view, ship and hero
        /// equipment open their previews, and any other type or a null award does nothing.
        /// </summary>
        public static void ShowTips(IIDVal tempIDValView, int mRewardID, ArrowDir arrowDir, RectTransform rect)
        {
            if(tempIDValView == null)
            {
                return;
            }
            switch (tempIDValView.Typ)
            {
                case EAwardTyp.EAT_HERO_BADGE:
                case EAwardTyp.EAT_HERO_BRAND:
                case EAwardTyp.EAT_GEM:
                    {
                        UIBubbleTip.ShowItemTips(ItemUtils.GetItemCfgID(tempIDValView.CfgID), mRewardID, arrowDir, rect);
                        break;
                    }
                case EAwardTyp.EAT_HERO_FORMULA:
                    {
                        UIHelper.ShowBlueprintsDetailInfoByItemID(tempIDValView.ID);
                        break;
                    }
                case EAwardTyp.EAT_SHIP_EQUIP:
                    {
                        var shipEquipCfg = CShipEquip.I((int)tempIDValView.CfgID);
                        if (shipEquipCfg == null)
                        {
                            return;
                        }
                        UIBubbleTip.ShowEquipTips(tempIDValView, arrowDir, rect);
                        break;
                    }
                case EAwardTyp.EAT_HERO_EQUIP:
                    {
                        ShowHeroEquipTips(tempIDValView, arrowDir, rect);
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
