/*
 * Shows a weekly gift window with up to four pack slots, driven by the week config ID and pack IDs
 * held in the player's GiftMeta. ShowCheck lets the window open only when that ID is positive and
 * has a non-null CPackWeek entry. On each show, OnShown rebuilds the slot list and clears the week
 * red point. RefreshView then starts the countdown, copies the pack IDs, and has ShowPackInfo fill
 * the slots in order. A discount animation plays until a per-role flag is set, purchase events
 * redraw the slots for listed packs, and OnHidden hides slots, stops the timer and cancels the
 * animation.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// 周数据礼包
    /// </summary>
    [GameCommon.Identifier(1701014180)]
    [UIDescribe("Assets/Res/UI/Prefab/Package/UIWeekPreferencePack.prefab", nameof(UILayer.Window), UILabel.REFRESH)]
    public class UIWeekPreferencePack : UIBase<UIRechargeTabData>
    {
        /// <summary>
        /// Nodes and components bound by fixed path in OnAutoLoad; the four pack nodes become the
        /// roots of the four PackUnit instances created in OnLoad.
        /// </summary>
        protected GameObject mGoPack1;
        protected GameObject mGoTime;
        protected GameObject mGoPack2;
        protected GameObject mGoPack3;
        protected GameObject mGoPack4;
        protected GameObject mGoTopHalfTip;
        protected GARBEZOImage mImageRole;
        protected Utils.EffectDisplay mEffectDisplayHeroSpine;
        protected GARBEZOText mTextTime;
        protected GameObject mBtnReturn;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTitle;
        
        #region 类成员
        /// <summary>
        /// 当前显示的Pack Unit
        /// </summary>
        private readonly List<PackUnit> mPackUnits = new List<PackUnit>();
        /// <summary>
        /// Pack IDs copied from GiftMeta in RefreshView; entry i goes to slot i, and
        /// OnBuyGiftSuccess checks purchased config IDs against this list.
        /// </summary>
        private readonly List<int> mPackIds = new List<int>();
        /// <summary>
        /// The four slot widgets are created once in OnLoad and re-added to mPackUnits on every
        /// show.
        /// </summary>
        private PackUnit mPackUnit1;
        private PackUnit mPackUnit2;
        private PackUnit mPackUnit3;
        private PackUnit mPackUnit4;
        
        /// <summary>
        /// Week config ID cached by RefreshView and passed to each slot's ShowUnit.
        /// </summary>
        private int mWeekCfgID;
        
        private UIAnimation mUIAnimation;
        private const string FIRST_ANIM = "First";
        /// <summary>
        /// Cancels the discount animation; it is null when no animation was started, and
        /// CancelAnimToken cancels, disposes and clears it.
        /// </summary>
        private System.Threading.CancellationTokenSource mAnimToken;
        
        #endregion 类成员
        
        /// <summary>
        /// Paths are relative to the window root and must match the prefab layout; the return
        /// button's click is wired here to OnBtnReturnTrigger, which closes the window.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoPack1 = GameObject.FindByFullPath("Root/Middle/Pack1");
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mGoPack2 = GameObject.FindByFullPath("Root/Middle/Pack2");
            mGoPack3 = GameObject.FindByFullPath("Root/Middle/Pack3");
            mGoPack4 = GameObject.FindByFullPath("Root/Middle/Pack4");
            mGoTopHalfTip = GameObject.FindByFullPath("Root/AnimationComponent/Slogan1");
            mImageRole = GameObject.GetComponent<GARBEZOImage>("Root/Mask/RoleImg");
            mEffectDisplayHeroSpine = GameObject.GetComponent<Utils.EffectDisplay>("Root/Mask/HeroSpine");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/text_time");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/Desc");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/Title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
        /// <summary>
        /// 加载
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The root may have no UIAnimation; OnShown checks for null before playing.
            mUIAnimation = GameObject.GetComponent<UIAnimation>();
            
            // Each slot wraps one prefab node that has the same child layout as Pack1.
            mPackUnit1 = new PackUnit(mGoPack1);
            mPackUnit2 = new PackUnit(mGoPack2);
            mPackUnit3 = new PackUnit(mGoPack3);
            mPackUnit4 = new PackUnit(mGoPack4);
        }
        /// <summary>
        /// 显示前检查
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected override bool ShowCheck(UIRechargeTabData data)
        {
            // The window stays closed for an ID of zero or less, an ID missing from CPackWeek, or
            // an entry that is null.
            int weekCfgID = G.Player.GetMeta<GiftMeta>().WeekGiftCfgID;
            if (weekCfgID <= 0 || !CPackWeek.ContainsKey(weekCfgID))
            {
                return false;
            }
            return CPackWeek.I(weekCfgID) != null;
        }
        
        #region 生命周期
        /// <summary>
        /// 界面打开
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            
            // 每次显示都要先建立PackUnit列表，因为后续通过列表卸载资源
            mPackUnits.Clear();
            mPackUnits.Add(mPackUnit1);
            mPackUnits.Add(mPackUnit2);
            mPackUnits.Add(mPackUnit3);
            mPackUnits.Add(mPackUnit4);
            
            // 上次打开界面时开启但是不满足关闭条件的红点到这次打开界面时关闭
            G.Player.GetMeta<GiftMeta>().ReadWeekGiftRedPoint();
            
            // 刷新界面
            RefreshView();

            // 折扣动画
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            // The flag is stored per role and is written only in the callback passed to
            // PlayAnimAsync, so each role sees this animation until that callback has run.
            string playKeyStr = "WeekPreferencePack_First_Anim";
            bool hasPlay = GamePlayerPrefs.GetBoolByRole(playKeyStr, false);
            if (giftMeta.HasWeekGiftDiscount() && !hasPlay && mUIAnimation != null)
            {
                // An earlier run's token is cancelled and disposed before a new one replaces it,
                // so no old token is left running or undisposed.
                CancelAnimToken();
                mAnimToken = new System.Threading.CancellationTokenSource();
                // RefreshView has just hidden the slogan node; it is turned back on only when this
                // animation plays.
                mGoTopHalfTip.SetActive(true);
                mUIAnimation.PlayAnimAsync(FIRST_ANIM, mAnimToken.Token, () =>
                {
                    GamePlayerPrefs.SetByRole(playKeyStr, true);
                }, null).Forget();
            }
        }
        
        /// <summary>
        /// 界面关闭
        /// </summary>
        protected override void OnHidden()
        {
            // Every slot is hidden here, including slots ShowPackInfo had already hidden because
            // there were fewer pack IDs.
            foreach (var packUnit in mPackUnits)
            {
                packUnit.Hide();
            }
            // The countdown is stopped so it does not keep updating the text while the window is
            // hidden.
            UIHelper.StopTiming(mTextTime);

            CancelAnimToken();

            base.OnHidden();
        }
        
        /// <summary>
        /// 注册事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // SDK purchases and in-game purchases use the same handler; the int argument is the
            // pack config ID that is matched against mPackIds.
            EventMgr.I.RegisterEvent<long, int>(TEventType.SdkBuySucess, OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }
        
        /// <summary>
        /// 取消注册事件
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            // Removes every handler registered with this window as owner, including both purchase
            // handlers.
            EventMgr.I.UnregisterEvent(this);
        }
        
        #endregion

        /// <summary>
        /// Can be called repeatedly; once the token is null it does nothing.
        /// </summary>
        private void CancelAnimToken()
        {
            if (mAnimToken != null)
            {
                mAnimToken.Cancel();
                mAnimToken.Dispose();
                mAnimToken = null;
            }
        }
        
        #region EventHandler
        
        /// <summary>
        /// 购买礼包成功
        /// </summary>
        /// <param name="packID">礼包ID</param>
        /// <param name="cfgId">礼包配置ID</param>
        private void OnBuyGiftSuccess(long packID, int cfgId)
        {
            // Purchases of packs not in this week's list are ignored; a match redraws only the
            // slots, not the timer or base info.
            if (mPackIds.Contains(cfgId))
            {
                ShowPackInfo();
            }
        }
        #endregion
        
        #region 界面刷新
        /// <summary>
        /// 刷新界面
        /// </summary>
        private void RefreshView()
        {
            // The timer and the optional nodes are reset first, so each refresh starts with them
            // hidden.
            UIHelper.StopTiming(mTextTime);
            mGoTime.SetActive(false);
            mGoTopHalfTip.SetActive(false);
            
            // 基础信息
            UIHelper.ShowPackTypeBaseInfo(Data.PackTypeID, mTextTitle, mTextDesc, mImageRole, mEffectDisplayHeroSpine);
            
            // 时间
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            var weekCfgID = giftMeta.WeekGiftCfgID; // 取出周配置
            // With no positive week ID, the window closes and the rest of the refresh is skipped.
            if (weekCfgID <= 0)
            {
                CloseSelf();
                return;
            }

            mWeekCfgID = weekCfgID;
            CPackWeekCfg weekCfg = CPackWeek.I(weekCfgID);
            // The end time comes from the time cycle named in the week config and decides whether
            // the countdown starts.
            long endTime = G.Player.GetMeta<TimeCycleMeta>().GetEndTime(weekCfg.Time);
            
            // 准备Pack数据
            mPackIds.Clear();
            // The order of WeekGiftPackIds decides which slot shows which pack.
            mPackIds.AddRange(giftMeta.WeekGiftPackIds); // 取出ID

            //刷新倒计时礼包
            if (endTime > GameTime.Time)
            {
                mGoTime.SetActive(true);
                // When the countdown reaches zero, it calls OnTimeEnd.
                UIHelper.StartTiming(mTextTime, endTime, null, null, true, OnTimeEnd);
            }
            else
            {
                // An end time already past closes the window, but ShowPackInfo below still runs.
                CloseSelf();
            }

            // 展示Pack信息
            ShowPackInfo();
        }
        
        /// <summary>
        /// 展示Pack
        /// </summary>
        private void ShowPackInfo()
        {
            // With 2 pack IDs, slots 0 and 1 show packs and slots 2 and 3 are hidden; IDs past the
            // fourth have no slot and are not shown.
            var packCount = mPackIds.Count;
            for (int i = 0; i < mPackUnits.Count; i++)
            {
                var packUnit = mPackUnits[i];
                if (i < packCount)
                {
                    var packId = mPackIds[i];
                    packUnit.ShowUnit(mWeekCfgID, packId);
                }
                else
                {
                    packUnit.Hide();
                }
            }
        }
        
        /// <summary>
        /// 计时器计时结束-刷新界面
        /// </summary>
        private void OnTimeEnd()
        {
            // The window is not redrawn here; RefreshRechargeTab is fired for its listeners to
            // handle.
            EventMgr.I.FireEvent(TEventType.RefreshRechargeTab);
        }
        
        #endregion
        
        #region 按钮功能
        /// <summary>
        /// 点击返回的回调
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        #endregion
        
        #region Pack单位，在Prefab中预制了四个实例，通过刷新数据显示不同的礼包
        /// <summary>
        /// One pack slot: ShowUnit makes it visible and fills the name, discount, original price,
        /// purchase button, main item and scrolling list of extra items for one pack ID.
        /// </summary>
        [UINodeDescribe(typeof(UIWeekPreferencePack), "Root/Middle/Pack1")]
        private class PackUnit : UIWidget
        {
            private GameObject mGoDiscount;
            private GameObject mGoUIItemTemplate;
            private GameObject mGoUIBtnPurchase;
            private ItemUnitView mItemUnitViewMainItem;
            private GARBEZOText mTextDiscount;
            private LoopHorizontalScrollRect mLoopScrollContent;
            private GARBEZOText mTextPackName;
            private GARBEZOText mTextOriginalPrice;

            /// <summary>
            /// Binds the widget to an existing prefab node; the child paths in OnAutoLoad must
            /// exist under it.
            /// </summary>
            public PackUnit(GameObject go)
            {
                GameObject = go;
            }
            
            public PackUnit(){}
            
            #region 成员字段
            /// <summary>
            /// Set by ShowUnit and read by every step of RefreshView.
            /// </summary>
            private int mPackID;
            private UIBtnPurchase mUIBtnPurchase;

            /// <summary>
            /// 最后UIItemTemplate显示的数据
            /// </summary>
            private readonly List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();
            #endregion
            
            #region 属性
            public GameObject GoDiscount => mGoDiscount;
            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GameObject GoUIBtnPurchase => mGoUIBtnPurchase;
            public ItemUnitView ItemUnitViewMainItem => mItemUnitViewMainItem;
            public GARBEZOText TextDiscount => mTextDiscount;
            public LoopHorizontalScrollRect LoopScrollContent => mLoopScrollContent;
            public GARBEZOText TextPackName => mTextPackName;
            public GARBEZOText TextOriginalPrice => mTextOriginalPrice;
            #endregion
            
            /// <summary>
            /// Paths are relative to this slot's root node.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoDiscount = GameObject.FindByFullPath("Discount");
                mGoUIItemTemplate = GameObject.FindByFullPath("Content/Loop Horizontal Scroll Rect/Viewport/Content/UIItemTemplate");
                mGoUIBtnPurchase = GameObject.FindByFullPath("Btn/UIBtnPurchase");
                mItemUnitViewMainItem = GameObject.GetComponent<ItemUnitView>("Content/MainItem/UIItemTemplate");
                mTextDiscount = GameObject.GetComponent<GARBEZOText>("Discount/Txt");
                mLoopScrollContent = GameObject.GetComponent<LoopHorizontalScrollRect>("Content/Loop Horizontal Scroll Rect");
                mTextPackName = GameObject.GetComponent<GARBEZOText>("Content/Limit/Txt");
                mTextOriginalPrice = GameObject.GetComponent<GARBEZOText>("Btn/OriginalPrice");
            }
            
            #region 界面生命周期
            protected override void OnLoad()
            {
                OnAutoLoad();
                // The purchase button is added as a child widget of this slot; RefreshView shows
                // it with the pack ID, and OnHide hides it.
                mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                
                // 初始化 LoopScrollRect
                LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollContent, mGoUIItemTemplate, ProvideData, WidgetContainer);
            }
            
            protected override void OnHide()
            {
                // The purchase button is hidden explicitly before the slot itself.
                mUIBtnPurchase.Hide();
                base.OnHide();
            }
            #endregion
            
            #region LoopScrollRect
            /// <summary>
            /// 补充属性
            /// </summary>
            /// <param name="model"></param>
            /// <param name="index"></param>
            private void ProvideData(UIItemTemplate model, int index)
            {
                // 再传递数据
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }
            #endregion
            
            #region 数据展示
            /// <summary>
            /// 展示PackUnit
            /// </summary>
            /// <param name="weekCfgID">周数据礼包配置ID</param>
            /// <param name="packID">礼包ID</param>
            public void ShowUnit(int weekCfgID, int packID)
            {
                mPackID = packID;
                // Show is called only when the slot is inactive, so repeated calls just refresh
                // the data.
                if (!IsActive)
                {
                    Show();
                }

                RefreshView();
            }
            
            /// <summary>
            /// 刷新视图
            /// </summary>
            private void RefreshView()
            {
                // 基础信息
                UIHelper.SetPackBasicInfo(mPackID, mTextPackName, null, mGoDiscount);
                
                // 道具
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                // The original price text is visible only while the week gift has a discount.
                var hasDiscount = giftMeta.HasWeekGiftDiscount();
                mTextOriginalPrice.gameObject.SetActive(hasDiscount);
                if (hasDiscount)
                {
                    // The original price comes from the pack config's Price, formatted by
                    // UIHelper.
                    CPackCfg cPackCfg = CPack.I(mPackID);
                    if (cPackCfg != null)
                    {
                        mTextOriginalPrice.text = UIHelper.GetProductFormattedPrice(cPackCfg.Price);
                    }

                    // The discount label uses the week config's entry for this pack, written as
                    // Tag followed by a percent sign; for example, a Tag of 30 gives "30%".
                    var weekCfg = CPackWeek.I(giftMeta.WeekGiftCfgID);
                    if (weekCfg != null && weekCfg.PackInfos.TryGetValue(mPackID, out var cWeekPackInfo))
                    {
                        // 折扣-填入数据也会因为购买不同类型的Pack而变化
                        mTextDiscount.text = $"{cWeekPackInfo.Tag}%";
                    }
                }

                // 购买按钮表现与购买按钮信息
                mUIBtnPurchase.Show(mPackID);

                // The pack's first item goes to the main item view, and the remaining items go
                // into the scrolling list.
                UIHelper.GetPackFirstAndEndowItems(mPackID, out var firstItemData, out var endowItemDatas, false);
                
                // Copied into this slot's own list, because ProvideData looks up entries by cell
                // index.
                mEndowItemDatas.Clear();
                mEndowItemDatas.AddRange(endowItemDatas);

                mItemUnitViewMainItem.Refresh(firstItemData);
                
                // The count is set before RefreshCells so the cells ask ProvideData again for
                // indexes 0 to count minus 1.
                mLoopScrollContent.totalCount = mEndowItemDatas.Count;
                mLoopScrollContent.RefreshCells();
            }
            #endregion
        }
        #endregion
    }
}
