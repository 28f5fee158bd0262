/*
 * Drives the popup for one expedition map tile, opened with a Data object that carries the tile
 * ID, map position, scene handle and a reason string. OnShown closes the popup at once when the
 * player's union has no base. Otherwise it caches the tile's runtime and static info, then draws
 * the top bar and the body. The body follows one of two branches, picked by whether the union has
 * lifted the tile's mist: a mist view with an unlock button, or a full view with union, influence,
 * garrison, wonder or throne, reward, buff and daily-output sections. The reward, buff and output
 * lists are stored in fields, and the bind callbacks read them back by index. Registered game
 * events re-run parts of the refresh when they match this tile or unit. Most button callbacks
 * check a meta rule, then send a request or open another window, and often close this one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Profiling;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using UnityEngine.UI;
using GameCommon;
using GARBEZO.Localization;
using GameCommon.Endow;
using Cysharp.Threading.Tasks;
using Logic;
using Map;
using alteria;
using Game.Extensions;
using GameCommon.Cfg;
using GARBEZO;

namespace UI
{
	/// <summary>
	/// The prefab named in UIDescribe holds the node hierarchy that OnAutoLoad and the nested
	/// widget classes resolve by path, so any renamed or moved node in that prefab must also be
	/// changed in those path strings.
	/// </summary>
	[Identifier(-700807900)]
	[UIDescribe("Assets/Res/UI/Prefab/MapExpedition/UIExpedMapCell.prefab")]
    public class UIExpedMapCell : UIBase<UIExpedMapCellData>
    {
    #region UI尺寸控制
        #region MapCel设计尺寸
        #endregion 
        
        #region VipPoint设计尺寸
        #endregion 
        
        #region UI控件对象拖拽属性生成设计或修改尺寸
        #endregion 

        #region Root设计尺寸
        #endregion 
        
    #endregion
    #region UI数据引用属性
        /// <summary>
        /// Row widget for one capture buff, tied to the "Buff" template node under BuffList. The
        /// buff list child group controller creates its instances, and BindBuffItem fills them from
        /// mPreviewBuffs.
        /// </summary>
        [UINodeDescribe(typeof(UIExpedMapCell), "Touch/Root/Info/Content/BuffList/Buff")]
        private class UIExpedMapCellBuffItem : UIWidget
        {			
            private GARBEZOText mTextContent;
            private GARBEZOText mTextTitle;
            public UIExpedMapCellBuffItem()
            {            
            }
            
            /// <summary>
            /// Wraps a GameObject that already exists by setting it as this widget's root, so
            /// OnLoad can resolve children relative to it.
            /// </summary>
            public UIExpedMapCellBuffItem(GameObject go)
            {
                this.GameObject = go;
            }
            
            /// <summary>
            /// Child components are resolved when the widget loads, so RefreshUI relies on OnLoad
            /// having run first.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            public GARBEZOText TextContent => this.mTextContent; 
            public GARBEZOText TextTitle => this.mTextTitle; 
            
            /// <summary>
            /// These lookups use paths relative to the widget's own root node, not the popup's
            /// root.
            /// </summary>
            private void OnAutoLoad()
            {
                this.mTextContent = this.mGo.GetComponent<GARBEZOText>("Content");
                this.mTextTitle = this.mGo.GetComponent<GARBEZOText>("Title");
            }
            
            /// <summary>
            /// Writes both strings to the text components exactly as given. The caller has already
            /// localized or formatted them.
            /// </summary>
            public void RefreshUI(string title, string content)
            {
                this.mTextTitle.text = title;
                this.mTextContent.text = content;
            }
        }
        
        /// <summary>
        /// Row widget for one daily output item, tied to the "DailyOutputItem" template under
        /// Resource/ItemList and filled by BindDailyOutputItem from mDailyOutputItems.
        /// </summary>
        [UINodeDescribe(typeof(UIExpedMapCell), "Touch/Root/Info/Content/Resource/ItemList/DailyOutputItem")]
        private class UIExpedMapCellDailyOutputItem : UIWidget
        {			
            private GARBEZOImage mImageIcon;
            private GARBEZOText mTextContent;
            public UIExpedMapCellDailyOutputItem()
            {            
            }
            
            public UIExpedMapCellDailyOutputItem(GameObject go)
            {
                this.GameObject = go;
            }
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            public GARBEZOImage ImageIcon => this.mImageIcon; 
            public GARBEZOText TextContent => this.mTextContent; 
            
            private void OnAutoLoad()
            {
                this.mImageIcon = this.mGo.GetComponent<GARBEZOImage>("Icon");
                this.mTextContent = this.mGo.GetComponent<GARBEZOText>("Content");
            }
            
            /// <summary>
            /// Maps the endow item's itemID to an item config ID, reads that config for the icon
            /// display key, and writes the quantity into the resource description key through
            /// Format.
            /// </summary>
            public void RefreshUI(alteria.EndowItemData itemData)
            {
                // The item ID goes through ItemUtils.GetItemCfgID before the CItem lookup, because
                // the config table is keyed by config ID and not by item ID.
                var cfg = CItem.I(ItemUtils.GetItemCfgID(itemData.itemID));
                mImageIcon.SetImageWithDisplayKey(cfg.DKIcon, false);
                mTextContent.text = "Text_Grid_info_resource_desc".Format(itemData.num);
            }
        }
        
        /// <summary>
        /// Node and component references under "Touch/Root", all set once by OnAutoLoad. The mBtn
        /// fields hold the button GameObjects that UIHelper.AddListener hands back, and the refresh
        /// methods show or hide them.
        /// </summary>
        protected GameObject mGoHiddenBtns;
        protected GameObject mGoUIAllianceSymbolUnit;
        protected GameObject mGoGuildName;
        protected GameObject mGoMiddle;
        protected GameObject mGoInfo;
        protected GameObject mGoReward;
        protected GameObject mGoBtns;
        protected GameObject mGoBtnUnlockMist;
        protected GameObject mGoBtnsMist;
        protected GameObject mGoResource;
        protected GameObject mGoBuffList;
        protected GameObject mGoBuffItem;
        protected GameObject mGoDailyOutputItem;
        protected GameObject mGoRewardItemTemplate;
        protected GameObject mGoInfluenceRoot;
        protected GameObject mGoBigTileRoot;
        protected GameObject mGoTroopStateRoot;
        protected GameObject mGoMpReward;
        protected GARBEZOText mTextPosition;
        protected GARBEZOText mTextGuildName;
        protected Slider mSliderInfluence;
        protected GARBEZOText mInfluenceProgress;
        protected GARBEZOText mTextInfluenceUpdate;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GARBEZOText mTextLandName;
        protected GARBEZOText mTextTileValue;
        protected Image mImageSildierInfluence;
        protected ChildGroupController mChildGroupControllerBuffList;
        protected ChildGroupController mChildGroupControllerDailyOutput;
        protected GARBEZOText mTextTileState;
        protected GARBEZOImage mImageIconState;
        protected GARBEZOImage mImageIconStateEnemy;
        protected LoopHorizontalScrollRect mLoopScrollRewardList;
        protected Image mImageIconSuggestOn;
        protected Image mImageIconSuggestOff;
        protected GARBEZOText mTextState;
        protected GARBEZOText mTextRewardTitle;
        protected GARBEZOImage mImageBanner;
        protected GARBEZOText mTextRewardMpCount;
        protected GameObject mBtnLocate;
        protected GameObject mBtnGarrison;
        protected GameObject mBtnInfo;
        protected GameObject mBtnInvestInfluence;
        protected GameObject mBtnMoveBase;
        protected GameObject mBtnGiveup;
        protected GameObject mBtnShare;
        protected GameObject mBtnCollect;
        protected GameObject mBtnSuggest;
        protected GameObject mBtnVote;
        protected GameObject mBtnGoto;
        protected GameObject mBtnUnfold;
        protected GameObject mBtnDetail;
        protected GameObject mBtnRally;
        protected GameObject mBtnSwitch;
        protected GameObject mBtnMessage;

        /// <summary>
        /// Resolves every node and component by full path from the popup root, then attaches click
        /// handlers. OnLoad calls it before anything else, so every field here is set before
        /// OnShown or an event handler refreshes the view.
        /// </summary>
        private void OnAutoLoad()
        {
            this.mGoHiddenBtns = this.GameObject.FindByFullPath("Touch/Root/HiddenBtns");
            this.mGoUIAllianceSymbolUnit = this.GameObject.FindByFullPath("Touch/Root/Middle/GuildName/GuildSymbol/UIAllianceSymbolUnit");
            this.mGoGuildName = this.GameObject.FindByFullPath("Touch/Root/Middle/GuildName");
            this.mGoMiddle = this.GameObject.FindByFullPath("Touch/Root/Middle");
            this.mGoInfo = this.GameObject.FindByFullPath("Touch/Root/Info");
            this.mGoReward = this.GameObject.FindByFullPath("Touch/Root/Reward");
            this.mGoBtns = this.GameObject.FindByFullPath("Touch/Root/Btns");
            this.mGoBtnUnlockMist = this.GameObject.FindByFullPath("Touch/Root/BtnsMist/BtnUnlockMist");
            this.mGoBtnsMist = this.GameObject.FindByFullPath("Touch/Root/BtnsMist");
            this.mGoResource = this.GameObject.FindByFullPath("Touch/Root/Info/Content/Resource");
            this.mGoBuffList = this.GameObject.FindByFullPath("Touch/Root/Info/Content/BuffList");
            this.mGoBuffItem = this.GameObject.FindByFullPath("Touch/Root/Info/Content/BuffList/Buff");
            this.mGoDailyOutputItem = this.GameObject.FindByFullPath("Touch/Root/Info/Content/Resource/ItemList/DailyOutputItem");
            this.mGoRewardItemTemplate = this.GameObject.FindByFullPath("Touch/Root/Reward/RewardList/Viewport/Content/UIItemTemplate");
            this.mGoInfluenceRoot = this.GameObject.FindByFullPath("Touch/Root/Middle/InfluenceRoot");
            this.mGoBigTileRoot = this.GameObject.FindByFullPath("Touch/Root/Middle/BigTileRoot");
            this.mGoTroopStateRoot = this.GameObject.FindByFullPath("Touch/Root/Info/Content/TroopStateRoot");
            this.mGoMpReward = this.GameObject.FindByFullPath("Touch/Root/BtnsMist/MpReward");
            this.mTextPosition = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Top/TxtPosition");
            this.mTextGuildName = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Middle/GuildName/TxtGuildName");
            this.mSliderInfluence = this.GameObject.GetComponent<Slider>("Touch/Root/Middle/InfluenceRoot/Influence/Influence");
            this.mInfluenceProgress = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Middle/InfluenceRoot/Influence/Influence/progress/title");
            this.mTextInfluenceUpdate = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Middle/InfluenceRoot/TextInfluenceUpdate");
            // This bubble-tip component sits on the root node. RefreshUI uses it to move the whole
            // panel next to the tile's map position.
            this.mAutoFollowBubbleTipRoot = this.GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            this.mTextLandName = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/TxtLandName");
            this.mTextTileValue = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Top/Value/TileValue");
            this.mImageSildierInfluence = this.GameObject.GetComponent<Image>("Touch/Root/Middle/InfluenceRoot/Influence/Influence/Fill Area/Fill");
            this.mChildGroupControllerBuffList = this.GameObject.GetComponent<ChildGroupController>("Touch/Root/Info/Content/BuffList");
            this.mChildGroupControllerDailyOutput = this.GameObject.GetComponent<ChildGroupController>("Touch/Root/Info/Content/Resource/ItemList");
            this.mTextTileState = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Info/Content/TroopStateRoot/Mark/Content/TileState");
            this.mImageIconState = this.GameObject.GetComponent<GARBEZOImage>("Touch/Root/Info/Content/TroopStateRoot/Mark/Content/TileState/IconState");
            this.mImageIconStateEnemy = this.GameObject.GetComponent<GARBEZOImage>("Touch/Root/Info/Content/TroopStateRoot/Mark/Content/TileState/IconStateEnemy");
            this.mLoopScrollRewardList = this.GameObject.GetComponent<LoopHorizontalScrollRect>("Touch/Root/Reward/RewardList");
            this.mImageIconSuggestOn = this.GameObject.GetComponent<Image>("Touch/Root/Top/BtnList/BtnSuggest/icon_SuggestOn");
            this.mImageIconSuggestOff = this.GameObject.GetComponent<Image>("Touch/Root/Top/BtnList/BtnSuggest/icon_SuggestOff");
            this.mTextState = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Middle/BigTileRoot/TextState");
            this.mTextRewardTitle = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Reward/RewardTitle");
            this.mImageBanner = this.GameObject.GetComponent<GARBEZOImage>("Touch/Root/Top/Banner");
            this.mTextRewardMpCount = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/BtnsMist/MpReward/txt_Mpreward/txt_RewardCount");
            // Each AddListener call ties one click to its handler and returns the clicked node
            // through its out parameter. The refresh code then shows or hides that node to enable
            // or disable the action.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Info/Content/TroopStateRoot/Mark/Content/btn_Locate", OnBtnLocateTrigger, out mBtnLocate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Btns/btn_garrison", OnBtnGarrisonTrigger, out mBtnGarrison);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Middle/InfluenceRoot/Influence/btn_Invest", OnBtnInvestInfluenceTrigger, out mBtnInvestInfluence);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/HiddenBtns/btn_move", OnBtnMoveBaseTrigger, out mBtnMoveBase);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/HiddenBtns/btn_giveup", OnBtnGiveupTrigger, out mBtnGiveup);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Top/BtnList/BtnShare", OnBtnShareTrigger, out mBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Top/BtnList/BtnCollect", OnBtnCollectTrigger, out mBtnCollect);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Top/BtnList/BtnSuggest", OnBtnSuggestTrigger, out mBtnSuggest);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Btns/btn_Vote", OnBtnVoteTrigger, out mBtnVote);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Btns/btn_Goto", OnBtnGotoTrigger, out mBtnGoto);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/btn_unfold", OnBtnUnfoldTrigger, out mBtnUnfold);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Btns/btn_Detail", OnBtnDetailTrigger, out mBtnDetail);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Btns/btn_rally", OnBtnRallyTrigger, out mBtnRally);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Middle/BigTileRoot/BtnSwitch", OnBtnSwitchTrigger, out mBtnSwitch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/Btns/btn_Message", OnBtnMessageTrigger, out mBtnMessage);
        }
    #endregion

    #region 对象池

    #endregion

        /// <summary>
        /// Widgets created over child nodes in OnLoad: the alliance symbol next to the guild name,
        /// and the gem unlock button shown in the mist view.
        /// </summary>
        private UIAllianceSymbolUnit mAllianceSymbolUnit;
        /// <summary>
        /// Runtime info for the displayed tile. OnShown sets it, and OnSingleExpdTileInfoChanged
        /// replaces it when the server pushes an update for the same tile.
        /// </summary>
        private ExpdTileInfo mTileInfo;
        /// <summary>
        /// ID of the wonder or throne unit on a big tile, or 0 when there is none.
        /// RefreshBigTileInfo sets it. The vote and goto buttons read it, and it filters the
        /// monument and throne change events.
        /// </summary>
        private long mUnitID;
        /// <summary>
        /// Static configuration of the tile, copied from mTileInfo in OnShown. Replacing mTileInfo
        /// later does not update this field.
        /// </summary>
        private Extend.StaticExpdTile mStaticExpdTile;
        private UIBtnGemUnlock mBtnUnlockMist;
        
        /// <summary>
        /// Item lists built during refresh and read by the bind callbacks. Each list must be
        /// assigned before its controller or loop scroll receives a new count, because binding
        /// indexes into it.
        /// </summary>
        private IReadOnlyList<EndowItemData> mDailyOutputItems;
        private IReadOnlyList<EndowItemData> mRewardItems;
        /// <summary>
        /// Pairs of buff name key and value text built by UIHelper.GetPreviewBuffNameAndValList.
        /// The field is null when the tile has no capture effects, and BindBuffItem checks for
        /// that.
        /// </summary>
        private IReadOnlyList<(string, string)> mPreviewBuffs;
        /// <summary>
        /// Chooses between UTC and local time for wonder and throne dates. OnShown sets it to true
        /// each time the popup opens, and the switch button flips it.
        /// </summary>
        private bool mIsShowUtc;

        /// <summary>
        /// OnAutoLoad must run first, since every following line uses fields it resolves.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mAllianceSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            mBtnUnlockMist = WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoBtnUnlockMist);
            
            // Ties each child group controller to its row widget type. When a controller's count
            // changes, it calls the bind method with each row's index.
            mChildGroupControllerBuffList.AddRefreshBarEvent<UIExpedMapCellBuffItem>(BindBuffItem);
            mChildGroupControllerDailyOutput.AddRefreshBarEvent<UIExpedMapCellDailyOutputItem>(BindDailyOutputItem);
            
            // Sets up the horizontal reward list to clone the UIItemTemplate node and fill each
            // visible cell through BindRewardItemData.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRewardList, mGoRewardItemTemplate, BindRewardItemData);
            mSliderInfluence.enabled = false;//关闭影响力条交互
        }
        
        /// <summary>
        /// Subscribes to tile, unit, mist, recommendation, monument and throne changes with this
        /// popup as the owner. Each handler checks that the event concerns the displayed tile or
        /// unit before it refreshes anything.
        /// </summary>
        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<ExpdTileInfo>(GameEvent.TEventType.OnSingleExpdTileInfoChanged, OnSingleExpdTileInfoChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnTileUnitEnter, OnTileUnitEnter, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnTileUnitInfoChanged, OnTileUnitInfoChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<Unit, int>(GameEvent.TEventType.ExpdUnionMistUnlocked, OnExpdUnionMistUnlocked, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int, bool>(GameEvent.TEventType.OnExpdRecommendTileChanged, OnExpdRecommendTileChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnExpdMonumentInfoChanged, OnExpdMonumentInfoChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnExpdThroneInfoChanged, OnExpdThroneInfoChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<Unit>(GameEvent.TEventType.ExpdMonumentEntered, OnExpdMonumentEntered, this);
            base.RegisterEvent();
        }

        /// <summary>
        /// Unregistering by owner removes every subscription made in RegisterEvent in one call, so
        /// new events added there need no matching line here.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Refresh entry point each time the popup opens. The data carried in Data decides which
        /// tile is shown.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            var sys = Data.sceneHandle.GetSystem<ExpdSystem>();
            var tileSys = Data.sceneHandle.GetSystem<ExpdTileSystem>();

            // IsMistUnlocked, RefreshTop and several handlers call GetMyUnionBase().GetComponent
            // with no null check. This guard must stay ahead of them. It logs the tile ID,
            // position and reason, then closes and returns before mTileInfo is set, so no refresh
            // runs.
            if (sys.GetMyUnionBase() == null)
            {
                var dic = new Dictionary<string, string>
                {
                    { "tileID", Data.tileID.ToString() },
                    { "pos", Data.pos.ToString() },
                    { "resaon", Data.resaon },
                };
                SdkManager.Instance.TraceApplicationLog("ShowUIExpedMapCellNoUnionBase", dic);
                CloseSelf();
                return;
            }

            // Every opening starts in UTC display, whatever the switch state was last time.
            mIsShowUtc = true;
            mTileInfo = tileSys.GetTileInfo(Data.tileID);
            // The static tile data is cached here and reused by the top bar, mist cost, wonder
            // lookup, marking and sharing.
            mStaticExpdTile = mTileInfo.StaticExpdTile;
            
            // The extra action buttons start collapsed. RefreshNormal reads
            // mGoHiddenBtns.activeSelf to decide whether to show the unfold button, so this must
            // run before RefreshUI.
            mGoHiddenBtns.SetActive(false);
            
            RefreshTop();
            RefreshUI();
        }

        /// <summary>
        /// Stops both countdowns, the influence change timer and the wonder state timer, so neither
        /// keeps running on hidden text.
        /// </summary>
        protected override void OnHidden()
        {
            HideInfluenceUpdateInfo();
            UIHelper.StopTiming(mTextState);

            base.OnHidden();
        }

        #region 顶部
        /// <summary>
        /// Fills the header: the rule info button, the recommend toggle with its on and off icons,
        /// the position label and the territory value. OnShown and OnExpdRecommendTileChanged call
        /// it.
        /// </summary>
        private void RefreshTop()
        {
            // The info button appears only when the static tile has rule entries, which is what
            // OnBtnInfoTrigger shows.
            mBtnInfo.SetActive(mStaticExpdTile.Rule.Count > 0);
            
            // The management check result goes straight to SetActive, so the suggest button is
            // visible only when the player may manage expedition tiles.
            var errCode = G.Player.GetMeta<ExpdMeta>().CheckCanManageExpdTile();
            mBtnSuggest.SetActive(errCode);
            // The recommendation state comes from the union base component using the static tile
            // ID. The two icons are set as exact opposites.
            var recommended = Data.sceneHandle.GetSystem<ExpdSystem>().GetMyUnionBase().GetComponent<ExpdUnionBaseComp>().IsTileRecommended(mStaticExpdTile.ID);
            mImageIconSuggestOff.gameObject.SetActive(!recommended);
            mImageIconSuggestOn.gameObject.SetActive(recommended);
            
            mTextPosition.text = mStaticExpdTile.ShowPos;
            mTextTileValue.text = "Text_Expd_Popup_grid_value".Format(mStaticExpdTile.TerritoryValue.ThreeDigitsCommaSeparated());
        }
        #endregion

        /// <summary>
        /// Picks the mist or normal layout from the union's mist unlock state, then repositions the
        /// bubble at Data.pos. The position call runs asynchronously and is not awaited.
        /// OnExpdUnionMistUnlocked also calls this to switch layouts.
        /// </summary>
        private void RefreshUI()
        {
            if (this.IsMistUnlocked())
            {
                RefreshNormal();
            }
            else
            {
                RefreshUnderMist();
            }
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos).Forget();
        }

        #region 迷雾
        /// <summary>
        /// Layout for a tile still under the union's mist. It hides the middle, info and normal
        /// button sections and shows only the mist buttons. It also clears the gray state that an
        /// expired territory may have set on the name and banner.
        /// </summary>
        private void RefreshUnderMist()
        {
            mGoMiddle.SetActive(false);
            mGoInfo.SetActive(false);
            mGoBtns.SetActive(false);
            mGoBtnsMist.SetActive(true);
            mGoHiddenBtns.SetActive(false);
            mBtnUnfold.SetActive(false);
            mBtnMessage.SetActive(false);
            mTextLandName.gameObject.SetGray(false);
            mImageBanner.SetGray(false);

            // The season template, looked up by the player's expedition season config ID, supplies
            // the fog reward and the item spent to unlock mist.
            var cfg = CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            // The real tile name is hidden under mist and replaced by the unknown-location key.
            mTextLandName.text = "Text_Unknow_Location";

            this.RefreshReward(cfg.FogRewrd, "Text_KVK_Fog_unlock_reward_title");
            // The unlock button shows the season's invest item and the tile's mist cost, and calls
            // OnUnlockMist when clicked.
            this.mBtnUnlockMist.Show(cfg.InvestItem, mTileInfo.StaticExpdTile.MistCost, OnUnlockMist);
            
            // The union MP reward line appears only when the invest item has a donate entry. Its
            // value is MistCost times GuildDonateMP; for example, a cost of 4 with 25 MP per item
            // shows 100.
            if (CItem.Instance.DonateItemInfos.TryGetValue(cfg.InvestItem, out var info))
            {
                mGoMpReward.SetActive(true);
                var count = mTileInfo.StaticExpdTile.MistCost * info.GuildDonateMP;
                mTextRewardMpCount.text = "Text_Count".Format(count.ThreeDigitsCommaSeparated());
            }
            else
            {
                mGoMpReward.SetActive(false);
            }
        }
        
        /// <summary>
        /// Sends the unlock request for this tile and shows the error tip on failure. The view does
        /// not change here; it switches to the normal layout when the ExpdUnionMistUnlocked event
        /// for this tile reaches OnExpdUnionMistUnlocked.
        /// </summary>
        private void OnUnlockMist()
        {
            var ret = G.Player.GetMeta<ExpdMeta>().RequestUnlockTileMist(Data.tileID, mTileInfo.StaticExpdTile.DataCfgID);
            if (!ret)
            {
                
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            
            // The flying union silver amount is MistCost times the configured influence per item,
            // for example 4 times 50 gives 200. It starts from the unlock button's position.
            var influence = mTileInfo.StaticExpdTile.MistCost * CConstCfg.Instance.KVKInfluenceItemContribution;
            UIHelper.FlyUnionSliver(influence, mGoBtnUnlockMist.transform.position);
        }
        #endregion

        #region 按配表信息显示
        /// <summary>
        /// Layout for a tile whose mist is lifted. It shows the middle, info and normal button
        /// sections, then fills union, influence, garrison, wonder, reward, buff and output parts
        /// from the runtime and static tile data.
        /// </summary>
        private void RefreshNormal()
        {
            mGoMiddle.SetActive(true);
            mGoInfo.SetActive(true);
            mGoBtns.SetActive(true);
            mGoBtnsMist.SetActive(false);
            mBtnMessage.SetActive(false);
            
            // The plain tile name is set first, because RefreshUnionInfo may replace it with the
            // name plus the expired suffix.
            mTextLandName.text = mTileInfo.Name;

            var staticTileData = mTileInfo.StaticExpdTile;
            
            // These four sections are also re-run on their own by the tile event handlers.
            // RefreshBigTileInfo resets the wonder section each time before it decides to show it.
            RefreshUnionInfo();
            RefreshInfluenceInfo();
            RefreshGarrisonInfo();
            RefreshBigTileInfo();
            
            //内政只能显示自己联盟的
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The unfold button for the internal actions (move base, give up) appears only on a
            // non-big tile held by the player's own union, and only while the hidden buttons are
            // still collapsed.
            mBtnUnfold.SetActive(mTileInfo.unionID == unionMeta.UnionID && !mTileInfo.IsBigTile && !mGoHiddenBtns.activeSelf);

            //占领奖励
            var rewardID = staticTileData.CaptureReward;
            // Capture reward preview. RefreshReward hides the section when the reward ID is 0 or
            // below.
            this.RefreshReward(rewardID, "Text_Grid_Reward_title");
            
            //占领加成
            var buffs = staticTileData.CaptureEffect;
            // The buff list is stored before RefreshChildCount, because BindBuffItem reads
            // mPreviewBuffs by index for each row. With no capture effects, the field is cleared
            // and the section hidden.
            if (buffs != null && buffs.Count > 0)
            {
                mGoBuffList.SetActive(true);

                mPreviewBuffs = UIHelper.GetPreviewBuffNameAndValList(buffs, true);
                mChildGroupControllerBuffList.RefreshChildCount(mPreviewBuffs.Count);
            }
            else
            {
                mPreviewBuffs = null;
                mGoBuffList.SetActive(false);
            }
            
            //日常产出
            var dailyOutput = staticTileData.DailyOutput;
            // A daily output ID of 0 or less hides the resource section. mDailyOutputItems then
            // keeps whatever an earlier refresh stored.
            if (dailyOutput > 0)
            {
                mGoResource.SetActive(true);

                mDailyOutputItems = EndowHelper.GetPreviewEndowItems(dailyOutput);
                // A null preview list is treated as zero rows, so the controller shows no items
                // instead of indexing into null.
                mChildGroupControllerDailyOutput.RefreshChildCount(mDailyOutputItems?.Count ?? 0);
            }
            else
            {
                mGoResource.SetActive(false);
            }

            mBtnDetail.SetActive(true);
        }
        
        /// <summary>
        /// Shows a titled reward strip for an endow reward ID, or hides it when the ID is not
        /// positive. Both the capture reward and the fog reward use it.
        /// </summary>
        private void RefreshReward(int rewardID, string title)
        {
            if (rewardID <= 0)
            {
                mGoReward.SetActive(false);
                return;
            }
            
            mGoReward.SetActive(true);
            mTextRewardTitle.text = title;
            // mRewardItems must be set before totalCount and RefreshCells, since
            // BindRewardItemData reads it for each visible cell.
            mRewardItems = EndowHelper.GetPreviewEndowItems(rewardID);
            
            mLoopScrollRewardList.totalCount = mRewardItems.Count;
            mLoopScrollRewardList.RefreshCells();
        }


        /// <summary>
        /// Resets the wonder section first: clears mUnitID, hides the root, vote and goto buttons,
        /// and stops the state timer. A tile that is not big, or has no wonder ID, or has a unit of
        /// another type, ends with all of it hidden.
        /// </summary>
        private void RefreshBigTileInfo()
        {
            mUnitID = 0;
            mGoBigTileRoot.SetActive(false);
            mBtnVote.SetActive(false);
            mBtnGoto.SetActive(false);
            UIHelper.StopTiming(mTextState);
            if (!mTileInfo.IsBigTile)
                return;

            var staticTileData = mStaticExpdTile;
            if (staticTileData.WonderID > 0)
            {
                var staticUnitLocationSys = Data.sceneHandle.GetSystem<StaticUnitLocationSystem>();
                // The static unit is found by the tile's config ID. Its unit type decides whether
                // the monument or the throne view fills the section.
                var unitHdl = staticUnitLocationSys.GetStaticUnitByCfgID(staticTileData.ID);
                // With no static unit, mUnitID stays 0. The vote and goto buttons and the monument
                // and throne event filters then do nothing.
                mUnitID = (unitHdl?.ID).GetValueOrDefault();
                if (unitHdl?.UnitType == (int)alteria.UnitType.ExpdWonder)
                {
                    ShowExpdMonumentInfo();
                    return;
                }
                else if (unitHdl?.UnitType == (int)alteria.UnitType.ExpdActivityWonder)
                {
                    ShowExpdThroneInfo();
                    return;
                }
            }
        }
        #endregion

        #region 联盟信息
        

        /// <summary>
        /// Shows who holds the tile. An occupied but invalid territory turns the name and banner
        /// gray and gets the expired suffix. An unoccupied tile hides the alliance symbol and shows
        /// the not-occupied key.
        /// </summary>
        private void RefreshUnionInfo()
        {
            var toInvalid = mTileInfo.IsOccupied && !mTileInfo.IsValid();
            mTextLandName.gameObject.SetGray(toInvalid);
            mImageBanner.SetGray(toInvalid);
            
            if (mTileInfo.IsOccupied)
            {
                mAllianceSymbolUnit.Show();
                // Fills the guild name text and the alliance symbol from the union's cached basic
                // info for the occupying union ID.
                UIHelper.ShowUnionBasicCacheInfo(mTileInfo.unionID, mTextGuildName, mAllianceSymbolUnit, null, "", null, true);
                
                if (!mTileInfo.IsValid())
                {
                    // The name and suffix are both localized with Get and joined, unlike the other
                    // branches, which assign the key itself to the text.
                    mTextLandName.text = mTileInfo.Name.Get() + "Text_Expd_Guild_Territory_Expired".Get();
                }
            }
            else
            {
                mAllianceSymbolUnit.Hide();
                mTextGuildName.text = "Text_Grid_Not_Ocupied";
            }
        }
        #endregion

        #region 影响力相关

        /// <summary>
        /// Draws the influence bar, the invest button and any running influence change countdown.
        /// Big tiles have no influence, so the section is hidden and its timer stopped.
        /// </summary>
        private void RefreshInfluenceInfo()
        {
            if (mTileInfo.IsBigTile)
            {
                mGoInfluenceRoot.SetActive(false);
                HideInfluenceUpdateInfo();
                return;
            }
            
            mGoInfluenceRoot.SetActive(true);

            long unionID = G.Player.GetMeta<UnionMeta>().UnionID;
            // The slider runs from 0 to the tile's MaxInfluence, and its value is the tile's
            // current influence. The slider is set only in code, since OnLoad disabled it.
            mSliderInfluence.maxValue = mTileInfo.StaticExpdTile.MaxInfluence;
            mSliderInfluence.minValue = 0;
            mSliderInfluence.value = mTileInfo.influence;
            // Investing is offered when nobody holds the tile or another union holds it. It is
            // hidden on tiles the player's own union already owns.
            mBtnInvestInfluence.SetActive(!mTileInfo.IsOccupied || mTileInfo.unionID != unionID);
            // The first label is drawn with an empty union name. When influence is above 0,
            // RefreshInfluenceTextWithUnionInfo rewrites it with the owner's nickname once the
            // union cache loads.
            mInfluenceProgress.text = "Text_Expd_Grid_Popup_Influence".Format("", mTileInfo.influence.ThreeDigitsCommaSeparated(), mTileInfo.StaticExpdTile.MaxInfluence.ThreeDigitsCommaSeparated());
            if (mTileInfo.influence > 0)
            {
                var isUnionInfluence = mTileInfo.unionID == unionID;
                // The fill sprite differs for the player's own union and for another union, so
                // whose influence this is shows at a glance.
                mImageSildierInfluence.SetImageWithDisplayKey(isUnionInfluence ? "DK_img_idle_shouyi_shijian2" : "DK_img_challenge_jdt_2", false);
                this.RefreshInfluenceTextWithUnionInfo().Forget();
            }
            
            // The countdown needs the live tile unit. With no unit, or with zero update speed, or
            // an end time already past, the countdown text is hidden.
            var unitHdl = Data.sceneHandle.GetSystem<ExpdTileSystem>().GetTileUnit(Data.tileID);
            if (unitHdl == null)
            {
                HideInfluenceUpdateInfo();
                return;
            }

            var comp = unitHdl.GetComponent<ExpdTileComp>();
            if (comp.InfluenceUpdateSpeed == 0 || comp.InfluenceEndTime <= GameTime.Time)
            {
                HideInfluenceUpdateInfo();
                return;
            }
            
            mTextInfluenceUpdate.gameObject.SetActive(true);
            // The text reads as recovering when the tile's union is also the garrisoning union,
            // and as reducing otherwise.
            var textKey = mTileInfo.unionID == comp.GarrisonUnionID ? "Text_ExpedMap_InfluenceRecovering" : "Text_ExpedMap_InfluenceReducing";
            // Counts down to InfluenceEndTime. When it reaches zero, OnInfluenceUpdateTimeEnd
            // hides the text.
            mTextInfluenceUpdate.StartTiming(comp.InfluenceEndTime, textKey, null, true, OnInfluenceUpdateTimeEnd);
        }

        /// <summary>
        /// Loads the owning union's cache asynchronously and rewrites the influence label with its
        /// nickname. The tile ID is captured before the await. After it, the write is dropped if
        /// the popup became inactive, the player is gone, or a different tile is now shown.
        /// </summary>
        private async UniTask RefreshInfluenceTextWithUnionInfo()
        {
            var tileID = mTileInfo.tileID;
            var cache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(mTileInfo.unionID);

            if (!this.IsActive || G.Player == null || mTileInfo.tileID != tileID)
                return;
            
            mInfluenceProgress.text = "Text_Expd_Grid_Popup_Influence"
                .Format(UIHelper.GetUnionNickName(cache.nickName),
                    mTileInfo.influence.ThreeDigitsCommaSeparated(), 
                    mTileInfo.StaticExpdTile.MaxInfluence.ThreeDigitsCommaSeparated());
        }

        private void OnInfluenceUpdateTimeEnd()
        {
            this.HideInfluenceUpdateInfo();
        }

        /// <summary>
        /// Stops the countdown before hiding its text. OnHidden, the big tile and no-unit branches,
        /// and the timer's own end callback all use it.
        /// </summary>
        private void HideInfluenceUpdateInfo()
        {
            mTextInfluenceUpdate.StopTiming();
            mTextInfluenceUpdate.gameObject.SetActive(false);
        }
        #endregion
        
        /// <summary>
        /// Bind callback for buff rows. An index outside mPreviewBuffs, or a null list, leaves the
        /// row unchanged. The row title is a fixed key, and the content is the localized buff name
        /// followed by its value text.
        /// </summary>
        private void BindBuffItem(int index, UIExpedMapCellBuffItem item)
        {
            if(null == mPreviewBuffs || index < 0 || index >= mPreviewBuffs.Count)
                return;
            var info = mPreviewBuffs[index];
            string title = info.Item1;
            string valuePart = info.Item2;
            item.RefreshUI("Text_Grid_Info_title_1", title.Get() + valuePart);
        }

        /// <summary>
        /// Bind callback for output rows. The controller's count came from this same list's Count
        /// in RefreshNormal, which keeps the index within range.
        /// </summary>
        private void BindDailyOutputItem(int index, UIExpedMapCellDailyOutputItem item)
        {
            var itemData = mDailyOutputItems[index];
            item.RefreshUI(itemData);
        }
        
        /// <summary>
        /// Bind callback for reward cells. The loop scroll's totalCount was taken from
        /// mRewardItems.Count in RefreshReward.
        /// </summary>
        private void BindRewardItemData(UIItemTemplate item, int idx)
        {
            var itemData = mRewardItems[idx];
            item.Refresh(itemData);
        }

        #region 驻防信息
        /// <summary>
        /// Shows who garrisons the tile and which actions follow from it: the locate button when a
        /// union leads the garrison, and the garrison button when the tile is free.
        /// </summary>
        private void RefreshGarrisonInfo()
        {
            mGoTroopStateRoot.SetActive(true);
            
            var unitHdl = Data.sceneHandle.GetSystem<ExpdTileSystem>().GetTileUnit(Data.tileID);
            // With no live tile unit, there is nothing to locate. Garrisoning is allowed unless
            // the tile is big or has a monster crowd, the friendly state icon shows, and the text
            // is the monster crowd key or the unoccupied key.
            if (unitHdl == null)
            {
                mBtnLocate.SetActive(false);
                mBtnGarrison.SetActive(!mTileInfo.IsBigTile && !mTileInfo.hasMonsterCrowd);
                mImageIconState.gameObject.SetActive(true);
                mImageIconStateEnemy.gameObject.SetActive(false);
                mTextTileState.text = mTileInfo.hasMonsterCrowd ? "Text_Grid_info_state_1" : "Text_Grid_info_state_5";
                return;
            }
            
            var comp = unitHdl.GetComponent<ExpdTileComp>();
            var leaderUnionId = comp.GarrisonUnionID;
            
            mBtnLocate.SetActive(leaderUnionId != 0);
            // A tile counts as having monsters if it has a static monster crowd, or if any camping
            // monster AI units are managed by the tile.
            var hasMonsterTroop = this.mTileInfo.hasMonsterCrowd || comp.GetManagedUnitCount((int)UnitType.MonsterCampingAi) > 0;
            // Garrisoning is offered only on a non-big tile with no monsters and no garrison
            // leader union.
            mBtnGarrison.SetActive(!mTileInfo.IsBigTile && !hasMonsterTroop && (leaderUnionId == 0));
            
            var myUnionID = G.Player.GetMeta<UnionMeta>().UnionID;
            // No leader union counts as friendly here, so an empty tile shows the friendly icon
            // unless monsters are present.
            var isSelfUnion = leaderUnionId == 0 || leaderUnionId == myUnionID;
            mImageIconState.gameObject.SetActive(isSelfUnion && !hasMonsterTroop);
            mImageIconStateEnemy.gameObject.SetActive(!isSelfUnion || hasMonsterTroop);
            
            // Text priority: a monster crowd first, then camping monsters, then the leader (player
            // name if a leader player is set, else union name), and the unoccupied key last.
            if (this.mTileInfo.hasMonsterCrowd)
            {
                mTextTileState.text = "Text_Grid_info_state_1";
            }
            else if (comp.GetManagedUnitCount((int)UnitType.MonsterCampingAi) > 0)
            {
                mTextTileState.text = "Text_Grid_info_state_2";
            }
            else if (leaderUnionId > 0)
            {
                if (comp.LeaderPlayerID != 0)
                {
                    UIHelper.ShowPlayerBasicCacheInfo(comp.LeaderPlayerID, mTextTileState);
                }
                else
                {
                    UIHelper.ShowUnionBasicCacheInfo(leaderUnionId, mTextTileState, null, null, "", null, false);
                }
            }
            else
            {
                mTextTileState.text = "Text_Grid_info_state_5";
            }
        }

        #endregion
        
        /// <summary>
        /// Asks the player's union base on each call, so the result follows unlocks immediately. It
        /// relies on OnShown having confirmed that the base exists.
        /// </summary>
        private bool IsMistUnlocked()
        {
            return Data.sceneHandle.GetSystem<ExpdSystem>().GetMyUnionBase()
                .GetComponent<ExpdUnionBaseComp>().IsTileMistUnlocked(Data.tileID);
        }

        #region 按钮回调
        /// <summary>
        /// Moves the map camera to the garrison's leader troop and selects it when that unit exists
        /// in the scene. Otherwise it moves to the tile. A missing unit or component gives troop ID
        /// 0, which falls back to the tile.
        /// </summary>
        private void OnBtnLocateTrigger(GameObject go, PointerEventData data)
        {
            var cellID = G.Player.GetMeta<ExpdMeta>().ExpdSceneID;
            var unitHdl = Data.sceneHandle.GetSystem<ExpdTileSystem>().GetTileUnit(Data.tileID);
            var leaderTroopID = unitHdl?.GetComponent<ExpdTileComp>()?.LeaderTroopID ?? 0;
            if (Data.sceneHandle.GetSystem<UnitSystem>().HasUnit(leaderTroopID))
            {
                UIHelper.GoToExpdMapByUnitIDAndSelectUnit(cellID, leaderTroopID);
            }
            else
            {
                UIHelper.GoToExpdMapByTile(cellID, Data.tileID);
            }
            CloseSelf();
        }

        /// <summary>
        /// Garrison order: map access, a current scene, not crossing servers, the tile-level
        /// garrison rule for the player's union, then a free troop queue. Each failure shows its
        /// own tip or stops without a tip.
        /// </summary>
        private void OnBtnGarrisonTrigger(GameObject go, PointerEventData data)
        {
            var ret = G.Player.GetMeta<ExpdMeta>().CheckCanOpenExpdMap();
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            
            var scene = Data.sceneHandle.Scene;
            if (scene == null)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeExpdNotEnterScene);
                return;
            }

            if (G.Player.GetMeta<SceneMeta>().IsCrossing)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeAlreadyInCrossing);
                return;
            }

            ret = scene.GetSystem<ExpdTileSystem>().CheckCanGarrisonTroop(Data.tileID, G.Player.GetMeta<UnionMeta>().UnionID);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            
            if (!TroopUnitHelper.CheckTroopQueue())
            {
                return;
            }
            
            var serverId = scene.ServerID;
            var sceneId = scene.ID;
            // The target carries the scene's mailbox and the nearest expedition teleport unit, so
            // the troop window can route the march into this scene.
            var nearestTp = TroopUnitHelper.GetNearestExpdTpUnitID(sceneId);
            var mailbox = new EntityUnitMailBox{serverId = serverId, sceneId = sceneId};
            var targetInfo = new TargetInfoData
            {
                unitType = (int)UnitType.ExpdTile,
                unitID = Data.tileID,
                mailbox = mailbox,
                expdTpUnitID = nearestTp,
            };

            var uiData = new UIMapCreateTroopData();
            // IsAttacker is false, so the troop window opens in garrison mode for this tile, not
            // attack mode. The popup closes once the window is shown.
            uiData.createData = new UITroopCreateDataMapUnit(targetInfo)
            {
                SceneId = sceneId,
                IsAttacker = false,
            };
            WndMgr.Show<UIMapCreateTroop>(uiData);
            
            this.CloseSelf();
        }

        private void OnBtnRallyTrigger(GameObject go, PointerEventData data)
        {
        }

        /// <summary>
        /// Flips between UTC and local dates and redraws the monument or throne section for this
        /// tile's static unit. The other sections are not touched.
        /// </summary>
        private void OnBtnSwitchTrigger(GameObject go, PointerEventData data)
        {
            this.mIsShowUtc = !this.mIsShowUtc;
            
            var unitHdl = Data.sceneHandle.GetSystem<StaticUnitLocationSystem>().GetStaticUnitByCfgID(mStaticExpdTile.ID);
            if (unitHdl?.UnitType == (int)alteria.UnitType.ExpdWonder)
            {
                ShowExpdMonumentInfo();
                return;
            }
            else if (unitHdl?.UnitType == (int)alteria.UnitType.ExpdActivityWonder)
            {
                ShowExpdThroneInfo();
            }
        }
        
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Shows the tile's rule list. The info button is visible only when that list is not
            // empty.
            UIHelper.ShowRuleTips(mTileInfo.StaticExpdTile.Rule);
        }

        /// <summary>
        /// Posts the tile to chat with the scene's server ID and the tile's wonder ID. It does
        /// nothing when the scene handle has no scene.
        /// </summary>
        private void OnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            var scene = Data.sceneHandle.Scene;
            if (scene == null)
                return;

            var wonderID = mStaticExpdTile.WonderID;
            UIHelper.ShareExpdTileToChat(scene, Data.tileID, scene.ServerID, wonderID, null);
        }

        private void OnBtnCollectTrigger(GameObject go, PointerEventData data)
        {
            ShowMarkUI();
        }
        
        /// <summary>
        /// Opens the map marking popup for this tile. It builds a short unit summary typed as an
        /// expedition tile, placed at the static tile's center, with the current scene and server
        /// IDs.
        /// </summary>
        private void ShowMarkUI()
        {
            var scene = Data.sceneHandle.Scene;
            if (scene == null)
                return;

            var uiData = new UIMapMarkPopupData();
            uiData.unitSummary = new UnitShortSummary
            {
                unitID = this.Data.tileID,
                unitType = (int)UnitType.ExpdTile,
                typeID = 8001,
                position = new Coord { Pos3 = this.mTileInfo.StaticExpdTile.Center },
            };
            uiData.sceneID = scene.ID;
            uiData.serverID = scene.ServerID;

            WndMgr.Show<UIMapMarkPopup>(uiData);
        }

        /// <summary>
        /// Investment is refused with a tip while another union has influence on the tile. Then the
        /// donate rule is checked for a single unit of donation, and the donate window opens with
        /// this popup's own Data.
        /// </summary>
        private void OnBtnInvestInfluenceTrigger(GameObject go, PointerEventData data)
        {
            var myUnionId = G.Player.GetMeta<UnionMeta>().UnionID;
            if (mTileInfo.influence > 0 && mTileInfo.unionID != myUnionId)
            {
                UIHelper.PopTips("Text_Grid_influence_add_failed_tip");
                return;
            }
                
            var ret = Data.sceneHandle.GetSystem<ExpdTileSystem>().CheckCanDonateExpdTileInfluence(Data.tileID, myUnionId, 1);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            
            WndMgr.Show<UIExpedMapDonate>(Data);
        }
        
        /// <summary>
        /// Reads the base's last teleport time (0 with no base) for the teleport check, then asks
        /// for confirmation. The confirm callback runs later, so it checks G.Player again before
        /// requesting a move to Data.pos and closing.
        /// </summary>
        private void OnBtnMoveBaseTrigger(GameObject go, PointerEventData data)
        {
            var tp = Data.sceneHandle.GetSystem<ExpdSystem>().GetMyUnionBase()?.GetComponent<ExpdUnionBaseComp>().LastTeleportTime ?? 0;
            if (!G.Player.GetMeta<ExpdMeta>().CheckCanTeleportUnionBase(tp))
            {
                return;
            }

            var desc = "Text_Expd_Guild_basement_move_tip".Get();
            UIHelper.ShowMsgBoxOptions(null, desc, () =>
            {
                if (G.Player == null)
                    return;

                G.Player.GetMeta<ExpdMeta>().RequestTeleportUnionBase(Data.pos);
                CloseSelf();
            });
        }

        /// <summary>
        /// After the abandon check, the union's abandon count is compared with the configured
        /// limit. The prompt shows how many remain; for example, a limit of 5 with 2 used formats
        /// as 3 of 5. The request runs only after confirmation.
        /// </summary>
        private void OnBtnGiveupTrigger(GameObject go, PointerEventData data)
        {
            if (!G.Player.GetMeta<ExpdMeta>().CheckCanAbandonExpdTile(Data.tileID))
            {
                return;
            }
    
            var uiBase = Data.sceneHandle.GetSystem<ExpdSystem>().GetMyUnionBase().GetComponent<ExpdUnionBaseComp>();
            var maxExpdTileAbandonCount = CConstCfg.Instance.ExpedMapAbandonLimit;
            var abandonCount = uiBase.AbandonTileCount;
            if (abandonCount >= maxExpdTileAbandonCount)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeExpdTileAbandonCountLimit);
                return;
            }

            
            var desc = "Text_Expd_Guild_territory_abandon_tip".Format(maxExpdTileAbandonCount - abandonCount, maxExpdTileAbandonCount);
            UIHelper.ShowMsgBoxOptions(null, desc, () =>
            {
                if (G.Player == null)
                    return;

                UIHelper.CheckErrorCode(G.Player.GetMeta<ExpdMeta>().RequestAbandonExpdTile(Data.tileID));
                CloseSelf();
            });
        }

        /// <summary>
        /// Sends the opposite of the current recommendation state. The icons update when
        /// OnExpdRecommendTileChanged arrives for the player's union.
        /// </summary>
        private void OnBtnSuggestTrigger(GameObject go, PointerEventData data)
        {
            var isRecommended = Data.sceneHandle.GetSystem<ExpdSystem>().GetMyUnionBase()
                .GetComponent<ExpdUnionBaseComp>().IsTileRecommended(Data.tileID);
            
            UIHelper.CheckErrorCode(G.Player.GetMeta<ExpdMeta>().RequestRecommendExpdTile(Data.tileID, !isRecommended));
        }

        /// <summary>
        /// Opens the vote window for the wonder unit found in RefreshBigTileInfo. The popup closes
        /// only if ShowUIVote reports that it showed.
        /// </summary>
        private void OnBtnVoteTrigger(GameObject go, PointerEventData data)
        {
            if (mUnitID == 0)
                return;
                
            var unitHdl = Data.sceneHandle.GetUnit(mUnitID);
            if (unitHdl == null)
                return;

            if (UIHelper.ShowUIVote(unitHdl))
            {
                CloseSelf();
            }
        }

        /// <summary>
        /// Starts the battle for the current wonder unit. A monument must be in the Opening state
        /// and have a scene mailbox. A throne must be in its battle window. Errors show a tip, and
        /// this popup stays open either way.
        /// </summary>
        private void OnBtnGotoTrigger(GameObject go, PointerEventData data)
        {
            if (mUnitID == 0)
                return;
                
            var monumentHdl = Data.sceneHandle.GetUnit(mUnitID);
            if (monumentHdl != null && monumentHdl.UnitType == (int)alteria.UnitType.ExpdWonder)
            {
                var comp = monumentHdl.GetComponent<ExpdMonumentComp>();
                if (comp.MonumentState != MonumentVoteState.Opening)
                    return;

                var mailbox = comp.SceneMailBox;
                if (mailbox == null)
                    return;
                
                var battleEndTime = comp.BattleEndTime;
                var ret = G.Player.GetMeta<ExpdMeta>().ReqStartExpdWonderBattle(mUnitID, comp.WonderCfgID, mailbox, battleEndTime);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(ret);
                    return;
                }
            }
            else if (monumentHdl != null && monumentHdl.UnitType == (int)alteria.UnitType.ExpdActivityWonder)
            {
                var comp = monumentHdl.GetComponent<ExpdThroneComp>();
                if (!comp.IsInThroneBattle())
                    return;
                
                var ret = G.Player.GetMeta<ActivityMeta>().ReqStartKvkCrossActivity(comp.KvkActivityID);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(ret);
                    return;
                }
            }
        }

        /// <summary>
        /// Reveals the hidden actions and hides the unfold button. RefreshNormal keeps it hidden
        /// while mGoHiddenBtns is active.
        /// </summary>
        private void OnBtnUnfoldTrigger(GameObject go, PointerEventData data)
        {
            mBtnUnfold.SetActive(false);
            mGoHiddenBtns.SetActive(true);
        }

        /// <summary>
        /// Moves the expedition map camera to this tile, then closes.
        /// </summary>
        private void OnBtnDetailTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.GoToExpdMapByTile(G.Player.GetMeta<ExpdMeta>().ExpdSceneID, mTileInfo.tileID);
            CloseSelf();
        }
        
        /// <summary>
        /// Opens the message window for the tile's static wonder unit. It does nothing on tiles
        /// with no wonder ID or when no unit is found.
        /// </summary>
        private void OnBtnMessageTrigger(GameObject go, PointerEventData data)
        {
            if (mStaticExpdTile.WonderID <= 0)
                return;
            
            var unitHdl = Data.sceneHandle.GetSystem<StaticUnitLocationSystem>().GetStaticUnitByCfgID(mStaticExpdTile.ID);
            if (unitHdl != null)
            {
                WndMgr.Show<UIMessage>(new UIMessageData
                {
                    unitHandle = unitHdl
                });
            }
        }
        #endregion
        
        #region event handlers

        /// <summary>
        /// Takes in new runtime info for the displayed tile while its mist is lifted. Only the
        /// union, influence and garrison sections are redrawn. Reward, buffs, output and the wonder
        /// section keep their earlier state.
        /// </summary>
        private void OnSingleExpdTileInfoChanged(ExpdTileInfo tileInfo)
        {
            if (tileInfo.tileID != Data.tileID || !IsMistUnlocked())
                return;

            this.mTileInfo = tileInfo;
            
            RefreshUnionInfo();
            RefreshInfluenceInfo();
            RefreshGarrisonInfo();
        }
        
        /// <summary>
        /// A unit entering this tile can change both the influence timer and the garrison owner, so
        /// both are redrawn.
        /// </summary>
        private void OnTileUnitEnter(int tileID)
        {
            if (tileID != Data.tileID || !IsMistUnlocked())
                return;
            
            RefreshInfluenceInfo();
            RefreshGarrisonInfo();
        }

        /// <summary>
        /// Same redraw as on enter, for changes to the tile unit's own info.
        /// </summary>
        private void OnTileUnitInfoChanged(int tileID)
        {
            if (tileID != Data.tileID || !IsMistUnlocked())
                return;
            
            RefreshInfluenceInfo();
            RefreshGarrisonInfo();
        }
        
        /// <summary>
        /// When the union lifts the mist on this tile, the whole body is redrawn, which switches
        /// from the mist layout to the normal one.
        /// </summary>
        private void OnExpdUnionMistUnlocked(Unit unit, int tileID)
        {
            if (tileID != Data.tileID)
                return;
            
            RefreshUI();
        }

        /// <summary>
        /// Only recommendation changes from the player's own union affect the suggest icons, so
        /// other unions' changes are ignored.
        /// </summary>
        private void OnExpdRecommendTileChanged(long unionID, int tileID, bool recommend)
        {
            if (tileID != Data.tileID)
                return;

            var myUnionId = G.Player.GetMeta<UnionMeta>().UnionID;
            if (myUnionId != unionID)
                return;
            
            RefreshTop();
        }
        
        /// <summary>
        /// Redraws the monument section only when the changed unit is the one RefreshBigTileInfo
        /// stored for this tile.
        /// </summary>
        private void OnExpdMonumentInfoChanged(long unitID)
        {
            if (mUnitID != unitID || !IsMistUnlocked())
                return;
            
            ShowExpdMonumentInfo();
        }
        
        private void OnExpdThroneInfoChanged(long unitID)
        {
            if (mUnitID != unitID || !IsMistUnlocked())
                return;
            
            ShowExpdThroneInfo();
        }

        /// <summary>
        /// The entered unit is matched against this tile's static wonder unit. If that lookup
        /// returns null, the nullable ID never equals unit.ID, and the handler returns.
        /// </summary>
        private void OnExpdMonumentEntered(Unit unit)
        {
            if (!IsMistUnlocked())
                return;
            
            var unitID = Data.sceneHandle.GetSystem<StaticUnitLocationSystem>().GetStaticUnitByCfgID(mStaticExpdTile.ID)?.ID;
            if (unitID != unit.ID)
                return;
            
            RefreshBigTileInfo();
        }
        #endregion

        /// <summary>
        /// Fills the wonder section for a monument unit: the goto, vote, switch and message
        /// buttons, and a state line that is either a date or a countdown, depending on
        /// MonumentState.
        /// </summary>
        private void ShowExpdMonumentInfo()
        {
            if (mUnitID == 0 || !IsMistUnlocked())
                return;

            var unitHdl = Data.sceneHandle.GetUnit(mUnitID);
            if (unitHdl == null || unitHdl.UnitType != (int)alteria.UnitType.ExpdWonder)
                return;

            var comp = unitHdl.GetComponent<ExpdMonumentComp>();
            // Without a wonder config for the component's WonderCfgID, the section stays as
            // RefreshBigTileInfo left it, hidden.
            var cfg = CKVKWonder.I(comp.WonderCfgID);
            if (cfg == null)
                return;

            mGoBigTileRoot.SetActive(true);

            mBtnGoto.SetActive(comp.MonumentState == MonumentVoteState.Opening);
            
            //战事摘旗期间只能由能直接进入战场的人触发投票
            var canVote = comp.MonumentState == MonumentVoteState.Voting;
            if (canVote && comp.UnionID > 0)
            {
                canVote = comp.UnionID == G.Player.GetMeta<UnionMeta>().UnionID;
            }
            mBtnVote.SetActive(canVote);

            // The UTC and local switch is hidden during Opening, since that state shows a
            // countdown instead of a date.
            mBtnSwitch.SetActive(!(comp.MonumentState == MonumentVoteState.Opening));
            mBtnMessage.SetActive(true);
            
            var startTime = G.Player.GetMeta<ExpdMeta>().ExpdStartTime;
            var startDateTime = GameTime.GetUtcDateTime(startTime);
            switch (comp.MonumentState)
            {
                // Before the battle opens, the start time is shown to the minute, in UTC or
                // converted to local time, depending on mIsShowUtc.
                case MonumentVoteState.WaitOpen:
                    var openDateTime = GameTime.GetUtcDateTime(comp.BattleStartTime);
                    if (mIsShowUtc)
                    {
                        mTextState.text = "Text_Grid_wonder_State_Time_1".Format(openDateTime.ToString("yyyy-MM-dd HH:mm"));
                    }
                    else
                    {
                        var localTime = openDateTime.ToLocalTime();
                        mTextState.text = "Text_Grid_wonder_State_Time_2".Format(localTime.ToString("yyyy-MM-dd HH:mm"));
                    }
                    break;
                case MonumentVoteState.Opening:
                    // The countdown runs to the battle start plus the configured battle stage
                    // length.
                    var endTime = comp.BattleStartTime + CConstCfg.Instance.ActvExpdWonderBattleStageTime;
                    mTextState.StartTiming(endTime, "Text_Grid_wonder_State_Time_3");
                    break;
                default:
                    // Other states show the next confirm date. With no holding union, it is the
                    // season start plus OpenDay minus 1 days; for example, OpenDay 3 gives start
                    // plus 2 days.
                    long confirmTime = 0;
                    DateTime confirmDateTime;
                    if (comp.UnionID == 0)
                    {
                        confirmTime = startTime + (comp.OpenDay - 1) * GameTime.ONE_DAY;
                    }
                    else
                    {
                        var passDay = (GameTime.GetUtcDateTime(comp.BattleStartTime) - startDateTime).Days;
                        var openDay = comp.OpenDay;
                        // If the last battle began exactly on day OpenDay minus 1, that day has
                        // passed, so the next entry in OpenDayList is used. For example, with list
                        // [3,7], OpenDay 3 and a battle 2 days after the start, the date moves to
                        // start plus 6 days. The last entry is kept.
                        if (passDay == openDay - 1)
                        {
                            var index = cfg.OpenDayList.IndexOf(openDay);
                            if (index >= 0 && index < cfg.OpenDayList.Count - 1)
                                openDay = cfg.OpenDayList[index + 1];
                        }
                        confirmTime = startTime + (openDay - 1) * GameTime.ONE_DAY;
                    }
                    confirmDateTime = GameTime.GetUtcDateTime(confirmTime);
                    if (mIsShowUtc)
                    {
                        mTextState.text = "Text_Grid_wonder_State_Time_1".Format(confirmDateTime.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        var localTime = confirmDateTime.ToLocalTime();
                        mTextState.text = "Text_Grid_wonder_State_Time_2".Format(localTime.ToString("yyyy-MM-dd"));
                    }
                    break;
            }

            // The state line is cleared when no open day is set, or when the last open day in the
            // config has passed and its battle has ended.
            if (comp.OpenDay == 0 || (comp.OpenDay == cfg.OpenDayList.LastOrDefault() && GameTime.Time > comp.BattleEndTime))
            {
                mTextState.text = string.Empty;
            }
        }

        /// <summary>
        /// Fills the wonder section for a throne unit. Vote and switch are always hidden. The state
        /// line is the battle start time before the battle, a countdown during it, and empty after
        /// it.
        /// </summary>
        private void ShowExpdThroneInfo()
        {
            if (mUnitID == 0 || !IsMistUnlocked())
                return;

            var unitHdl = Data.sceneHandle.GetUnit(mUnitID);
            if (unitHdl == null || unitHdl.UnitType != (int)alteria.UnitType.ExpdActivityWonder)
                return;

            var comp = unitHdl.GetComponent<ExpdThroneComp>();
            mGoBigTileRoot.SetActive(true);
            mBtnGoto.SetActive(comp.IsInThroneBattle());
            
            //王座不能直接投票
            mBtnVote.SetActive(false);
            mBtnSwitch.SetActive(false);
            mBtnMessage.SetActive(true);
            
            var curTime = GameTime.Time;
            // Before the battle, the start time is shown to the minute, in UTC or local time,
            // depending on mIsShowUtc.
            if (curTime < comp.BattleStartTime)
            {
                var openDateTime = GameTime.GetUtcDateTime(comp.BattleStartTime);
                if (mIsShowUtc)
                {
                    mTextState.text = "Text_Grid_wonder_State_Time_1".Format(openDateTime.ToString("yyyy-MM-dd HH:mm"));
                }
                else
                {
                    var localTime = openDateTime.ToLocalTime();
                    mTextState.text = "Text_Grid_wonder_State_Time_2".Format(localTime.ToString("yyyy-MM-dd HH:mm"));
                }
            }
            else if (curTime < comp.BattleEndTime)
            {
                mBtnSwitch.SetActive(false);
                // When the countdown ends, this method runs again. The current time is then past
                // BattleEndTime, so the state line clears and the goto button follows
                // IsInThroneBattle again.
                mTextState.StartTiming(comp.BattleEndTime, "Text_Grid_wonder_State_Time_3", null, true, ShowExpdThroneInfo);
            }
            else
            {
                mTextState.text = string.Empty;
            }
        }
    }
}
