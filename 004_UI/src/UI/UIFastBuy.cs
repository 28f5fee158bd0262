/*
 * Runs a window that walks through a list of wanted items (Data.ItemInfos, one shown at a time at
 * Data.CurIndex) and, for the current one, shows its owned/needed count, icon, quality and a
 * source list, plus the acquisition buttons that fit its config Type. RefreshView rebuilds all of
 * this and is re-run on show, on paging, and on the ResChanged, OnFastSelectAndBuy and
 * OnFastBuyItem events. For Type 3 items it works out how many gem purchases cover the shortfall
 * and starts a 300 ms timer that keeps the count and growth slider current. OnClickGem buys, and a
 * later OnFastBuyItem event drops the bought item, closing the window once the list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using GARBEZO.Localization;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GameCommon.Hero;
using GARBEZO;
using GameEvent;
//UI代码自动生成工具导出，请勿轻易直接修改
namespace UI
{
    [GameCommon.Identifier(2083162984)]
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UIFastBuy.prefab", "Window", UILabel.Window)]
    public class UIFastBuy : UIBase<UIFastBuyData>
    {
        #region Auto Generate Code
        #region 自动生成定义：不要直接修改以下部分，否则会被自动生成工具覆盖
        #region Node
        /// <summary>
        /// Wrapped by mBtnGem in OnLoad; its pointer events are switched on and off apart from its
        /// visibility, so a pending purchase cannot be clicked twice.
        /// </summary>
        protected GameObject mGoUIBtnGemUnlock = null;
        protected GameObject mGoGetTips = null;
        protected GameObject mGoUIIOPackContent = null;
        #endregion

        #region Text
        protected GARBEZOText mTextTitle = null;
        #endregion

        #region Image
        protected GARBEZOImage mImageItemIcon = null;
        #endregion

        #region 
        protected GARBEZO.UI.GARBEZOText mTextItemCount = null;
        #endregion

        #region 
        protected Slider mResSlider = null;
        #endregion

        #region 
        protected GARBEZO.UI.GARBEZOText mTextTips = null;
        #endregion

        #region 
        protected GameObject mBtnReturn = null;
        protected GameObject mBtnNext = null;
        protected GameObject mBtnPrevious = null;
        protected GameObject mBtnSecretShop = null;
        protected GameObject mBtnQuest = null;
        protected GameObject mBtnCraft = null;

        #endregion


        /// <summary>
        /// Binds every field to a fixed child path of the prefab; UIHelper.AddListener also hands
        /// each clicked button back through its out parameter, which RefreshView later shows or
        /// hides.
        /// </summary>
        private void OnAutoLoad()
        {
            #region Node
            mGoUIBtnGemUnlock = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content/blow_btn/UIBtnGemUnlock");
            mGoGetTips = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content/GetTips");
            mGoUIIOPackContent = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content/UIIOPackContent");
            #endregion

            #region GARBEZOText
            mTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Content/Title/Title"); 
            #endregion

            #region GARBEZOImage
            mImageItemIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(this.GameObject, "Root/Content/Content/type_icon"); 
            #endregion

            #region 
            mTextItemCount = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Content/Content/TxtCount"); 
            #endregion

            #region 
            mResSlider = GARBEZO.GameObjectExtensions.GetComponent<Slider>(this.GameObject, "Root/Content/Content/SliderProgress"); 
            #endregion

            #region 
            mTextTips = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Content/Tips"); 
            #endregion

            #region BtnTrigger
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/Title/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/Content/BtnNext", OnBtnNextTrigger, out mBtnNext);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/Content/BtnPrevious", OnBtnPreviousTrigger, out mBtnPrevious);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/blow_btn/SecretShop", OnBtnSecretShopTrigger, out mBtnSecretShop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/blow_btn/Quest", OnBtnQuestTrigger, out mBtnQuest);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/blow_btn/Craft", OnBtnCraftTrigger, out mBtnCraft);
            #endregion

        }
        #endregion LOAD和UI通用接口函数
        /// <summary>
        /// OnAutoLoad must run first, since mBtnGem and mIOPackContent are built from the nodes it
        /// finds.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mBtnGem = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
            mIOPackContent = (UIIOPackContent)WidgetContainer.AddSingle<UIIOPackContent>(mGoUIIOPackContent);
        }
        #endregion


        private UIIOPackContent mIOPackContent;
        private UIBtnGemUnlock mBtnGem;

        /// <summary>
        /// Cached by RefreshView for the current item so the timer callback and the secret shop
        /// button can use them without re-reading Data.
        /// </summary>
        private int mResID = 0;
        private int mNeedResCount = 0;
        /// <summary>
        /// Starts at -1 so the first OnRefresh tick always writes the count text, as a real count
        /// will differ from it.
        /// </summary>
        private long mCurCount = -1;           // 上次进度条的数字进度
        /// <summary>
        /// Timer handle; 0 means no timer is running and is the value StartRefresh and StopRefresh
        /// test.
        /// </summary>
        private long mRefreshTimer = 0;
        /// <summary>
        /// Purchase count passed to StorageMeta.FastBuyItem; RefreshView resets it to 1 and only
        /// the Type 3 branch recomputes it.
        /// </summary>
        private int mNeedFastBuyNum = 1;        // 需要的快速购买的次数
        private const int ITEM_OBTAIN_SECRET_SHOP_ID = 406; // 快速购买跳转秘密商店的获取途径

        /// <summary>
        /// Events are re-enabled and the gem button shown before RefreshView, which may hide it
        /// again when no gems are needed.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            UIHelper.SetEventEnabled(mGoUIBtnGemUnlock, true);

            mBtnGem.Show();

            this.RefreshView();
        }

        /// <summary>
        /// The repeating timer is stopped so it does not keep writing to hidden widgets.
        /// </summary>
        protected override void OnHidden()
        {
            this.StopRefresh();
            mBtnGem.Hide();
            base.OnHidden();
        }

        /// <summary>
        /// All three handlers are registered with this window as owner, which lets UnregisterEvent
        /// drop them with a single call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OnFastSelectAndBuy, OnFastSelectAndBuy, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnFastBuyItem, OnFastBuyItem, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }
            
        /// <summary>
        /// Stops the timer again in case the window is destroyed without going through OnHidden.
        /// </summary>
        protected override void OnDestroyed()
        {
            StopRefresh();
        }

        /// <summary>
        /// Refreshes only when the changed resource matches the first tuple element of any listed
        /// entry, not just the one on screen, since the counts of every entry can matter.
        /// </summary>
        private void OnResChanged(int resID, long resCount, string reason)
        {
            bool needRefresh = false;
            foreach (var itemInfo in Data.ItemInfos)
            {
                if (itemInfo.Item1 == resID)
                {
                    needRefresh = true;
                    break;
                }
            }

            if (needRefresh)
            {
                RefreshView();
            }
        }

        private void OnFastSelectAndBuy()   // 批量快速购买
        {
            RefreshView();
        }

        /// <summary>
        /// Removes the bought item; an empty list closes the window, otherwise the gem button,
        /// disabled by OnClickGem, is made clickable again for the next item.
        /// </summary>
        private void OnFastBuyItem(int cfgID)
        {
            Data.RemoveItem(cfgID);

            if (Data.ItemInfos.Count == 0)
            {
                CloseSelf();
                return;
            }

            UIHelper.SetEventEnabled(mGoUIBtnGemUnlock, true);
            RefreshView();
        }

        /// <summary>
        /// Returns at once on a null or empty list, so every later read of Data.CurItemInfo has an
        /// entry to work with.
        /// </summary>
        private void RefreshView()
        {
            if (Data.ItemInfos == null || Data.ItemInfos.Count == 0) return;

            mNeedFastBuyNum = 1;

            // Paging buttons only make sense with two or more entries.
            bool isEnable = Data.ItemInfos.Count > 1;
            mBtnNext.SetActive(isEnable);
            mBtnPrevious.SetActive(isEnable);

            // CurIndex is zero-based, so index 0 of three entries shows as 1 of 3.
            mTextTitle.text = LocalizationMgr.Format("Text_Fast_Buy_Title", Data.CurIndex + 1, Data.ItemInfos.Count);

            var (resID, needCount, resQuality) = Data.CurItemInfo;
            var itemCfg = CItem.I(resID);
            // A missing item config returns here with the title already updated and the rest of
            // the view unchanged.
            if (itemCfg == null) return;

            mTextTips.text = string.Empty;
            if (itemCfg != null && itemCfg.ResourceBuilding > 0)
            {
                string buildingName = LocalizationMgr.Get(CBuilding.I(itemCfg.ResourceBuilding)?.Name ?? $"{itemCfg.ResourceBuilding}");
                mTextTips.text = LocalizationMgr.Format("Text_FastBuy_Tips", buildingName);
            }
   
            mResID = itemCfg.ID;
            mNeedResCount = needCount;
            // Count used for the first display; for Type 3 items the timer soon overwrites it with
            // ResMeta.GetRes.
            var playerResCount = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfg.ID, (alteria.ItemQualityType)resQuality, true);
            mTextItemCount.text = string.Format("{0}/{1}", playerResCount, needCount);
            UIHelper.SetImageWithDisplayKey(mImageItemIcon, itemCfg.DKIcon, false);
            UIHelper.SetItemQuality(mImageItemIcon, (alteria.ItemQualityType)resQuality);

            // Every acquisition button, the slider and the tips node are hidden first, so the
            // switch below only has to turn on what the current Type needs; Types with no case
            // show only the source list.
            mGoUIBtnGemUnlock.SetActive(false);
            mBtnSecretShop.SetActive(false);
            mBtnQuest.SetActive(false);
            mBtnCraft.SetActive(false);

            mResSlider.gameObject.SetActive(false);
            mGoGetTips.SetActive(false);

            //读表分类
            switch (itemCfg.Type)
            {
                case 3:
                    //宝石
                    mGoUIBtnGemUnlock.SetActive(true);
                    // Shortfall, which is zero or negative once the player already holds enough.
                    long needFastBuyCount = needCount - playerResCount;
                    var fastBuyCfg = CFastBuy.I(resID);
                    if (fastBuyCfg != null)
                    {
                        int targetLv = G.Player.GetMeta<BasicMeta>().Level;
                        // Units gained per purchase grow with player level. Example: shortfall 7
                        // and num 4 give CeilToInt(7/4) = 2 purchases, a cost of 2 × DiaNum and a
                        // label showing 8 units.
                        int num = ItemUtils.IndentValue(fastBuyCfg.OriginalNum + fastBuyCfg.LevelUpNum * targetLv);
                        mNeedFastBuyNum = Mathf.CeilToInt((float)needFastBuyCount / (float)num);
                        int gemCost = fastBuyCfg.DiaNum * mNeedFastBuyNum;
                        // With no shortfall mNeedFastBuyNum is 0 or less, so the cost is not
                        // positive and the gem button is hidden.
                        if (gemCost > 0)
                        {
                            string fastBuyCountTips = LocalizationMgr.Format("Text_Fast_Buy_GemBtn_Title", num * mNeedFastBuyNum);
                            mBtnGem.Show(1002, gemCost, OnClickGem, null, false, fastBuyCountTips);
                        }
                        else
                        {
                            mBtnGem.Hide();
                        }
                    }

                    // The timer only runs for this Type; the other branches stop it in case the
                    // previous item had started it.
                    this.StartRefresh();
                    break;
                //资源的获取途径
                case 4:
                    mGoGetTips.SetActive(itemCfg.ObtainID.Count == 0);  // 没有获取途径的时候才显示获取提示
                    foreach (var obtainID in itemCfg.ObtainID)
                    {
                        var obtainCfg = CItemObtain.I(obtainID);
                        if (obtainCfg == null) continue;

                        switch (obtainCfg.JumpType)
                        {
                            case 10:
                                {
                                    //访问秘密商店跳转
                                    mBtnSecretShop.SetActive(true);
                                    // The secret shop button stays visible even while its function
                                    // is locked; only its click events follow the unlock state.
                                    bool isSpecialUnlock = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(obtainCfg.FunctionUnlockID, false);
                                    UIHelper.SetEventEnabled(mBtnSecretShop, isSpecialUnlock);
                                }
                                break;
                            case 16:
                                {
                                    //前往冒险
                                    mBtnQuest.SetActive(true);
                                    bool isOpen = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Adventure, false);
                                    UIHelper.SetEventEnabled(mBtnQuest, isOpen);
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    this.StopRefresh();
                    break;
                case 10: // 图纸合成的资源使用蓝图合成跳转
                    mBtnCraft.SetActive(true);
                    this.StopRefresh();
                    break;
            }


            //材料List
            var newSource = new ItemObtainSourceData
            {
                itemID = itemCfg.ID,
                needCount = needCount,
            };
            // Source list for the current item and needed count, rebuilt on every refresh.
            mIOPackContent.ShowContent(newSource, default);
        }

        #region 进度刷新
        /// <summary>
        /// Ticks once at once so the count and slider are correct before the first 300 ms interval;
        /// the zero check keeps repeated RefreshView calls from stacking timers.
        /// </summary>
        private void StartRefresh()
        {
            this.OnRefresh(0.0f);
            if (mRefreshTimer == 0)
            {
                mRefreshTimer = G.Timer.AddRepeatForeverTimer(300L, 300L, OnRefresh);
            }
        }

        /// <summary>
        /// Resets the handle to 0 so a later StartRefresh can add a new timer.
        /// </summary>
        private void StopRefresh()
        {
            if (mRefreshTimer != 0)
            {
                G.Timer.DelTimer(mRefreshTimer);
                mRefreshTimer = 0;
            }
        }

        /// <summary>
        /// Text is rewritten only when the count changes; the slider shows growth progress only
        /// while the resource is below its maximum and is hidden once full.
        /// </summary>
        private void OnRefresh(float delta)
        {
            var resMeta = G.Player.GetMeta<ResMeta>();

            long maxCount = resMeta.GetResMaxCount(mResID);
            long currentCount = resMeta.GetRes(mResID);
            if (currentCount != mCurCount)
            {
                mTextItemCount.text = string.Format("{0}/{1}", currentCount, mNeedResCount);
                mCurCount = currentCount;
            }

            if (currentCount < maxCount)
            {
                mResSlider.gameObject.SetActive(true);
                mResSlider.value = resMeta.GetResGrowthProgress(mResID);
            }
            else
            {
                mResSlider.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 响应
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Data.ChangeNext moves the index and RefreshView redraws everything for the new entry.
        /// </summary>
        private void OnBtnNextTrigger(GameObject go, PointerEventData data)
        {
            if (Data.ItemInfos == null || Data.ItemInfos.Count == 0) return;

            Data.ChangeNext();
            RefreshView();
        }

        private void OnBtnPreviousTrigger(GameObject go, PointerEventData data)
        {
            if (Data.ItemInfos == null || Data.ItemInfos.Count == 0) return;

            Data.ChangePrevious();
            RefreshView();
        }

        /// <summary>
        /// Jumps through the first obtain entry with JumpType 10, the same JumpType that made the
        /// button visible, and closes the window; with no such entry the click does nothing.
        /// </summary>
        private void OnBtnSecretShopTrigger(GameObject go, PointerEventData data)
        {
            var itemCfg = CItem.I(mResID);
            if (itemCfg == null)
            {
                return;
            }
            foreach (var obtainID in itemCfg.ObtainID)
            {
                var obtainCfg = CItemObtain.I(obtainID);
                if (obtainCfg == null || obtainCfg.JumpType != 10) continue;

                ItemObtainSourceData itemObtainSourceData = new ItemObtainSourceData()
                {
                    itemID = mResID,
                    needCount = mNeedResCount,
                };
                UIHelper.ItemObtainJump(ref itemObtainSourceData, obtainID);
                CloseSelf();
                return;
            }
        }

        /// <summary>
        /// Passes true to IsUnlock here, unlike the false used in RefreshView; a locked Adventure
        /// function makes the click do nothing.
        /// </summary>
        private void OnBtnQuestTrigger(GameObject go, PointerEventData data)
        {
            var isUnlock = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Adventure, true);
            if (isUnlock == false)
            {
                return;
            }

            // With no quest level found for the item the window stays open and the error is
            // reported through LogMonitor.
            if (ExploreMeta.GetLevelIDByItemCfgID(Data.CurItemInfo.Item1, out int questID))
            {
                CloseSelf();
                UIHelper.GoToGather(10, questID);
            }
            else
            {
                LogMonitor.MonitorErrorToDesigner($"UIFastBuy: {Data.CurItemInfo.Item1} not found questID");
            }
        }

        /// <summary>
        /// Opens blueprint crafting for the current item's Blueprint and closes this window.
        /// </summary>
        private void OnBtnCraftTrigger(GameObject go, PointerEventData data)
        {
            var itemCfg = CItem.I(Data.CurItemInfo.Item1);
            if (itemCfg == null) return;

            UIHelper.JumpBlueprintCrafting(itemCfg.Blueprint);
            CloseSelf();
        }

        private void OnBtnGemTrigger(GameObject go, PointerEventData data)
        {
            OnClickGem();
        }

        /// <summary>
        /// The button is disabled before the request so it cannot be sent twice; it is enabled
        /// again here only on failure, while success relies on the OnFastBuyItem event to re-enable
        /// it.
        /// </summary>
        private void OnClickGem()
        {
            UIHelper.SetEventEnabled(mGoUIBtnGemUnlock, false);
            var code = G.Player.GetMeta<StorageMeta>().FastBuyItem(Data.CurItemInfo.Item1, mNeedFastBuyNum);
            if (!code)
            {
                UIHelper.SetEventEnabled(mGoUIBtnGemUnlock, true);
                UIHelper.PopErrCodeTips(code);
            }
        }

        #endregion
    }
}
