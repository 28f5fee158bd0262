/*
 * Hero roster window that lists the player's heroes in a looping vertical scroll, split into four
 * soldier-type sections each with its own title. It also holds buttons to other hero screens, each
 * with a red-point badge. OnLoad binds nodes and buttons and creates a scroll helper that calls
 * RefreshTitle for section headers and RefreshHeroContent for hero cells. RefreshHeroes rebuilds
 * the ID lists and passes the per-section counts to that helper. Hero events rebuild at once when
 * the window has focus; otherwise they set mRefresh, and OnGetFocus rebuilds a single time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using TFWUI = GARBEZO.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO.Collections;
using Const = GameCommon.Const;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIRolePanel.prefab", nameof(UILayer.Window), UILabel.L3)]
    [Identifier(0x714B4CC3)]
    public class UIRole : UIBase
    {
        /// <summary>
        /// Header widget for one section. OnLoad binds its Title text, and RefreshTitle only
        /// replaces that text.
        /// </summary>
        [UINodeDescribe(typeof(UIRole), "Root/Animation/HeroPageNew/Viewport/Title")]
        private class UIRoleTitleUnit: UIWidget
        {
            private TFWUI.GARBEZOText mGARBEZOTextTitle;

            public UIRoleTitleUnit(){}
            public UIRoleTitleUnit(GameObject go)
            {
                GameObject = go;
            }

            public TFWUI.GARBEZOText GARBEZOTextTitle => mGARBEZOTextTitle;

            private void OnAutoLoad()
            {
                mGARBEZOTextTitle = mGo.GetComponent<TFWUI.GARBEZOText>("Title");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            public void RefreshTitle(string name)
            {
                mGARBEZOTextTitle.text = name;
            }
        }
        
        protected GameObject mGoTitle;
        protected GameObject mGoHeroContent;
        protected GameObject mGoHeroPublicLevel;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectHeroPageNew;
        protected TFWUI.GARBEZOText mTextCommonLevel;
        protected TFWUI.GARBEZOText mGARBEZOTextStickerPoint;
        protected TFWUI.GARBEZOImage mGARBEZOImageIcon;
        protected GameObject mBtnClose;
        protected GameObject mBtnGacha;
        protected GameObject mBtnPhoto;
        protected GameObject mBtnDate;
        protected GameObject mBtnCommonLevel;
        protected GameObject mBtnBtnSticker;
        /// <summary>
        /// Flat list of shown hero config IDs in display order. RefreshHeroes rebuilds it, and
        /// RefreshHeroContent passes the whole list to every hero card.
        /// </summary>
        private readonly List<int> HeroIDs;
        /// <summary>
        /// Per-soldier-type buckets. The order in which they are iterated must match GetShowType's
        /// index order, because section counts, titles and cells are all matched up by position.
        /// </summary>
        private readonly GARBEZO.Collections.OrderedDictionary<int, List<int>> AllHeroIDs;
        private LoopScrollTitleContentHelper mHelper;

        private void OnAutoLoad()
        {
            mGoTitle = GameObject.FindByFullPath("Root/Animation/HeroPageNew/Viewport/Title");
            mGoHeroContent = GameObject.FindByFullPath("Root/Animation/HeroPageNew/Viewport/HeroContent");
            mGoHeroPublicLevel = GameObject.FindByFullPath("Root/Animation/HeroPublicLevel");
            mLoopVerticalScrollRectHeroPageNew = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/HeroPageNew");
            mTextCommonLevel = GameObject.GetComponent<TFWUI.GARBEZOText>("Root/Animation/HeroPublicLevel/Txt");
            mGARBEZOTextStickerPoint = GameObject.GetComponent<TFWUI.GARBEZOText>("Root/Animation/btnSticker/Txt (1)");
            mGARBEZOImageIcon = GameObject.GetComponent<TFWUI.GARBEZOImage>("Root/Animation/btnSticker/Icon");
            // Each AddListener also outputs the button object. OnLoad uses these for red points
            // and OnShown uses them for visibility.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Buttons/btnGacha", OnBtnGachaTrigger, out mBtnGacha);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Buttons/btnPhoto", OnBtnPhotoTrigger, out mBtnPhoto);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Buttons/btnDate", OnBtnDateTrigger, out mBtnDate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/HeroPublicLevel/Btn", OnBtnCommonLevelTrigger, out mBtnCommonLevel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/btnSticker", OnBtnBtnStickerTrigger, out mBtnBtnSticker);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Badges are attached once at load, one for each button except close.
            RedPointComponentHelper.AddRedPoint(mBtnGacha, Red.RedPointType.HeroGacha, Red.RedPointMode.Point, true);
            RedPointComponentHelper.AddRedPoint(mBtnPhoto, Red.RedPointType.Memory, Red.RedPointMode.Point, true);
            RedPointComponentHelper.AddRedPoint(mBtnDate, Red.RedPointType.Date, Red.RedPointMode.Point, true);
            RedPointComponentHelper.AddRedPoint(mBtnCommonLevel, Red.RedPointType.HeroCommonLevelUpgrade, Red.RedPointMode.Point, true);
            RedPointComponentHelper.AddRedPoint(mBtnBtnSticker, Red.RedPointType.HeroStickers, Red.RedPointMode.Point, true);
            // Titles are built from mGoTitle with RefreshTitle, and cells from mGoHeroContent with
            // RefreshHeroContent. The number of cells per section is supplied later by
            // RefreshHeroes through mHelper.Refresh.
            mHelper = LoopScrollFactory.Create<UIRoleTitleUnit, UIHeroCardUnitProxy>(mLoopVerticalScrollRectHeroPageNew, 
                mGoTitle, RefreshTitle,
                mGoHeroContent, RefreshHeroContent, (int)UIHeroCardUnitProxy.DisplayType.HERO_LIST
            );
        }

        /// <summary>
        /// index1 is the section and index2 the cell within it. The section is mapped to a soldier
        /// type, and the hero ID is taken from that type's bucket.
        /// </summary>
        private void RefreshHeroContent(UIHeroCardUnitProxy model, int index1, int index2)
        {
            var type = GetShowType(index1);
            if (!AllHeroIDs.TryGetValue(type, out var typeIds))
                return;
            model.Refresh(typeIds[index2],true, HeroIDs );
        }

        private void RefreshTitle(UIRoleTitleUnit model, int index)
        {
            var type = GetShowType(index);
            // The header text is the display name of the section's soldier type.
            model.RefreshTitle(GameCommon.Const.HeroConst.GetHeroSoldierTypeName(type));
        }

        /// <summary>
        /// Maps section position to soldier type: 0 infantry, 1 lancer, 2 marksman, 3 default. Any
        /// other index logs an error and returns 0. RefreshHeroContent then skips the cell if 0 is
        /// not a bucket key.
        /// </summary>
        private int GetShowType(int index)
        {
            switch (index)
            {
                case 0:
                    return (int)Soldier.SOLDIER_INFANTRY;
                case 1:
                    return (int)Soldier.SOLDIER_LANCER;
                case 2:
                    return (int)Soldier.SOLDIER_MARKSMAN;
                case 3:
                    return (int)Soldier.SOLDIER_DEFAULT;
                default:
                    GARBEZO.D.I?.ErrorFormat("hero type index error:{0}", index);
                    return 0;
            }    
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Buttons appear only for unlocked functions. The sticker point display is updated
            // only when stickers are unlocked.
            mBtnPhoto.SetActive(UIHelper.IsUnlock(Const.FunctionType.Memory, false));
            mBtnDate.SetActive(UIHelper.IsUnlock(Const.FunctionType.DateEvent, false));
            var stickerOpen = UIHelper.IsUnlock(Const.FunctionType.HeroStickers, false);
            mBtnBtnSticker.SetActive(stickerOpen);
            if (stickerOpen)
            {
                RefeshStickerPointInfo(G.Player.GetMeta<HeroStickerMeta>().HeroStickerPoints);
            }
            // Every call in this class passes infantry. That value only picks the source list from
            // CHero's type lookup; the bucketing step decides which section each hero lands in.
            RefreshHeroes((int)Soldier.SOLDIER_INFANTRY);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Cells are cleared on hide. OnShown rebuilds them through RefreshHeroes.
            mLoopVerticalScrollRectHeroPageNew.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All handlers are registered with this as owner, so UnregisterEvent(this) removes
            // them together. HeroLevelUp and HeroBreak share one handler.
            EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, OnGainHero, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroLevelUp, OnHeroLevelChanged, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroBreak, OnHeroLevelChanged, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroStarUp, OnHeroStarUp, this);
            EventMgr.I.RegisterEvent<int>(TEventType.HeroSoldierTypeChanged, OnHeroSoldierTypeChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.HeroStickerUnlock, OnHeroStickerUnlock, this);
        }

        private void RefeshStickerPointInfo(int points)
        {
            mGARBEZOTextStickerPoint.text = points.ToString();
            // The point total is mapped to a light-points config, whose background display key
            // becomes the sticker icon.
            var ptCfgId = Utils.HeroStickerUtils.GetStickerPointCfgId(points);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, CLightPointsLevel.I(ptCfgId).DKBG, false);
        }
        
        private void OnHeroStickerUnlock(int heroStickerCfgId, int points)
        {
            RefeshStickerPointInfo(points);
        }

        /// <summary>
        /// Set when a hero event arrives while the window lacks focus. OnGetFocus consumes it, so
        /// several such events cause only one rebuild.
        /// </summary>
        private bool mRefresh;

        private void OnHeroSoldierTypeChanged(int heroCfgID)
        {
            if (HasFocus)
                RefreshHeroes((int)Soldier.SOLDIER_INFANTRY);
            else
                mRefresh = true;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnGetFocus()
        {
            base.OnGetFocus();
            if (mRefresh)
            {
                // Cleared before rebuilding, so the deferred refresh runs once.
                mRefresh = false;
                RefreshHeroes((int)Soldier.SOLDIER_INFANTRY);
            }
        }

        private void RefreshHeroes(int heroType)
        {
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // The common level row is shown only when HeroMeta allows it, and its text is
            // formatted from CommonLevel.
            mGoHeroPublicLevel.SetActive(heroMeta.ShowCommonLevel);
            mTextCommonLevel.text = LocalizationMgr.Format("Text_Hero_Public_Level", heroMeta.CommonLevel);
            // Step one collects candidates. A hero whose HeroGroup is positive and differs from
            // its own ID is skipped, so a group appears only through the member whose ID equals
            // the group. Heroes with HeroGroup 0 or less pass, and CheckCanShowHero filters the
            // rest.
            HeroIDs.Clear();
            if (CHero.Instance.TypeHeroesLookup.TryGetValue(heroType, out var heroIDs))
            {
                foreach (var id in heroIDs.Vals)
                {
                    var cfg = CHero.I(id);
                    if (cfg == null)
                        continue;
                    if (cfg.HeroGroup > 0 && cfg.HeroGroup != cfg.ID)
                        continue;
                    if (UIHelper.CheckCanShowHero(id))
                        HeroIDs.Add(id);
                }
            }
            
            // 按类型分开
            foreach (var kv in AllHeroIDs)
            {
                // Buckets are emptied but kept, so their lists are reused.
                kv.Value.Clear();
            }

            foreach (var id in HeroIDs)
            {
                var cfg = CHero.I(id);
                if (cfg == null)
                    continue;
                // Owned heroes are bucketed by their current SoldierType, which
                // HeroSoldierTypeChanged can change. Unowned heroes that can be fused use the
                // config Soldier, and all others go to the default bucket.
                var hero = heroMeta.GetHeroWithCfgID(id);
                if (hero != null)
                {
                    AllHeroIDs[hero.SoldierType].Add(id);
                }
                else if (heroMeta.IsCanFusionHeroWithCfgID(id, false))
                {
                    AllHeroIDs[cfg.Soldier].Add(id);
                }
                else
                {
                    AllHeroIDs[(int)Soldier.SOLDIER_DEFAULT].Add(id);
                }
            }
            
            // HeroIDs is rebuilt as the sorted buckets joined in iteration order, and list records
            // each bucket's size. Example: 3 infantry, 0 lancer, 2 marksman and 5 default give
            // list [3,0,2,5] and ten IDs in HeroIDs, matching the positions the cells read by
            // section.
            HeroIDs.Clear();
            // The using declaration disposes the pooled handle when the method exits.
            using var pooledObject = GameCommon.Pool.ListPool<int>.Get(out var list);
            foreach (var kv in AllHeroIDs)
            {
                kv.Value.Sort(UIHelper.CompareHeroForHeroUI);
                list.Add(kv.Value.Count);
                HeroIDs.AddRange(kv.Value);
            }

            
            mHelper.Refresh(list);
        }

        private void OnGainHero(GameCommon.ErrorCode errorCode, int heroCfg, long heroID)
        {
            // Same rule as the other hero handlers: rebuild now if focused, otherwise defer
            // through mRefresh.
            if (HasFocus)
                RefreshHeroes((int)Soldier.SOLDIER_INFANTRY);
            else
                mRefresh = true;
        }

        private void OnHeroLevelChanged(long heroID, ErrorCode errorCode, int fromLevel, int toLevel)
        {
            if (HasFocus)
                RefreshHeroes((int)Soldier.SOLDIER_INFANTRY);
            else
                mRefresh = true;
        }

        private void OnHeroStarUp(long heroID, ErrorCode errorCode, int fromStarLevel, int toStarLevel)
        {
            if (HasFocus)
                RefreshHeroes((int)Soldier.SOLDIER_INFANTRY);
            else
                mRefresh = true;
        }

        private void OnBtnPhotoTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIMemoryList>();
        }

        private void OnBtnDateTrigger(GameObject go, PointerEventData data)
        {
            var activitys = G.Player.GetMeta<DateMemoryMeta>().GetDateMemoryActivities();
            // With no date activities a tip is shown and the date window is not opened.
            if (activitys.Any() == false)
            {
                UIHelper.PopTips("Text_RolePanel_NoDateOppenTips");
                return;
            }
            WndMgr.Show<UIDateEvent>();
        }

        private void OnBtnGachaTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData());
        }

        private void OnBtnBtnStickerTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroStickers>(new UIHeroStickersData());
        }
        
        private void OnBtnCommonLevelTrigger(GameObject go, PointerEventData data)
        {
            // While the common level is locked, the tip is formatted with two config thresholds as
            // arguments, and the popup is not opened.
            if (G.Player.GetMeta<HeroMeta>().IsUnlockCommonLevel == false)
            {
                UIHelper.PopTips(LocalizationMgr.Format("Text_Hero_Public_Level_Unlock_Tips", CConstCfg.Instance.HeroPublicLevelNeedHeroUnlock, CConstCfg.Instance.HeroPublicLevelNeedHeroLevelUnlock));
                return;
            }
            
            WndMgr.Show<UIHeroPublicLevelPop>();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        public UIRole()
        {
            // Capacities are starting sizes only, and the lists grow past them. The four bucket
            // keys are created here, and this class never adds or removes a key afterwards.
            HeroIDs = new(64);
            AllHeroIDs = new()
            {
                {(int)Soldier.SOLDIER_INFANTRY, new List<int>(16)},
                {(int)Soldier.SOLDIER_LANCER, new List<int>(16)},
                {(int)Soldier.SOLDIER_MARKSMAN, new List<int>(16)},
                {(int)Soldier.SOLDIER_DEFAULT, new List<int>(32)}
            };
        }
    }
}
