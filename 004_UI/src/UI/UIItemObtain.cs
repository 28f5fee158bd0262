/*
 * Shows the ways to obtain one item: a header with the item, its name and, when a needed count is
 * set, a current/needed count and progress slider, followed by a pack widget, an obtain-entry list
 * and an optional piggy bank part. OnLoad resolves the prefab nodes, then builds the part and
 * widgets on them. OnShown passes Data.sourceData and Data.ignoreData to both widgets and gives
 * the pack widget OnBuySuccess as its purchase callback. While the window's events are registered,
 * every resource or storage change rechecks the held count. The window closes once the needed
 * amount is reached; otherwise only the header is redrawn.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EventType = GameEvent.TEventType;
using Quality = alteria.ItemQualityType;

namespace UI
{
	[GameCommon.Identifier(691269840)]
    [UIDescribe("Assets/Res/UI/Prefab/ItemObtain/UIItemObtain.prefab", "Window")]
    public partial class UIItemObtain : UIBase<UIItemObtainData>
    {
        /// <summary>
        /// Widgets built in OnLoad on the pack and entry-list nodes; OnShown hands both the same
        /// source and ignore data.
        /// </summary>
        private UIIOPackContent mIOPackContent;
        private UIIOEntryListContent mIOEntryListContent;

        //自动生成代码块开始，请不要修改！[@AutoGenerateBegin]
        protected GameObject mGoUIPiggyBankContent;

        protected GameObject mGoUIIOPackContent;
        protected GameObject mGoUIIOEntryListContent;
        protected ItemUnitView mItemTemplate;
        protected GARBEZOText mTextItemName;
        protected Slider mSliderNeedNum;
        protected GARBEZOText mTextNeedNum;
        protected GARBEZOText mTextItemNameTop;
        protected GameObject mBtnClose;

        /// <summary>
        /// OnAutoLoad must run first, because the part and widgets below are built on the
        /// GameObjects it finds. The piggy bank is added as a part that ShowBankContent toggles
        /// with ShowPart/HidePart, while the other two are single widgets kept in fields.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            AddPartImmediately<UIPiggyBankContent>(mGoUIPiggyBankContent);

            mIOPackContent = (UIIOPackContent)WidgetContainer.AddSingle<UIIOPackContent>(mGoUIIOPackContent);

            mIOEntryListContent = (UIIOEntryListContent)WidgetContainer.AddSingle<UIIOEntryListContent>(mGoUIIOEntryListContent);
        }

        private void OnAutoLoad()
        {
            mGoUIPiggyBankContent = GameObject.FindByFullPath("CentreOther/Root/Content/Obtain/LoopScroll/Viewport/Content/UIPiggyBankContent");
            mGoUIIOPackContent = GameObject.FindByFullPath("CentreOther/Root/Content/Obtain/LoopScroll/Viewport/Content/UIIOPackContent");
            mGoUIIOEntryListContent = GameObject.FindByFullPath("CentreOther/Root/Content/Obtain/LoopScroll/Viewport/Content/UIIOEntryListContent");
            mItemTemplate = GameObject.GetComponent<ItemUnitView>("CentreOther/Root/Target/UIItemTemplate");
            mTextItemName = GameObject.GetComponent<GARBEZOText>("CentreOther/Root/Target/Name");
            mSliderNeedNum = GameObject.GetComponent<Slider>("CentreOther/Root/Target/Slider");
            mTextNeedNum = GameObject.GetComponent<GARBEZOText>("CentreOther/Root/Target/Num");
            mTextItemNameTop = GameObject.GetComponent<GARBEZOText>("CentreOther/Root/Target/NameTop");
            // Besides wiring the click to OnBtnCloseTrigger, this returns the close button's
            // GameObject through the out parameter.
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "CentreOther/Root/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
        //自动生成代码块结束！[@AutoGenerateEnd]

        protected override void OnShown()
        {
            base.OnShown();

            ref var sourceData = ref Data.sourceData;
            ref var ignoreData = ref Data.ignoreData;

            // The header is drawn first, then the two content widgets. OnBuySuccess goes to the
            // pack content so that a purchase there can run the caller's action and, if requested,
            // close the window.
            ShowHead(ref sourceData);
            mIOPackContent.ShowContent(sourceData, ignoreData, OnBuySuccess);
            mIOEntryListContent.ShowContent(sourceData, ignoreData);
            ShowBankContent();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            // Both handlers are registered with this window as owner, so the single
            // UnregisterEvent(this) call removes both.
            EventMgr.I.RegisterEvent<int, long, string>(EventType.ResChanged, OnResChanged, this);

            EventMgr.I.RegisterEvent<HashSet<int>>(EventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        #region 刷新

        /// <summary>
        /// Lays out the header in one of two modes. With needCount above 0, the name goes in the
        /// lower label and the text reads current/needed, with the current part in red while short.
        /// For example, 3 held of 10 gives a red 3 over 10 and a slider value of 0.3. With
        /// needCount 0 or below, the name moves to the top label and the count text and slider are
        /// cleared and hidden.
        /// </summary>
        private void ShowHead(ref ItemObtainSourceData sourceData)
        {
            // The template is drawn with a count of 0; the held amount appears only in the Num
            // text.
            mItemTemplate.Refresh(sourceData.itemID, 0);
            // The storage count below is looked up by the config ID and quality type derived from
            // itemID, not by itemID itself.
            var itemCfg = ItemUtils.GetItemCfgID(sourceData.itemID);
            var qua = ItemUtils.GetItemQualityType(sourceData.itemID);
            var itemConfig = CItem.I(itemCfg);
            if (sourceData.needCount > 0)
            {
                mTextItemName.text = itemConfig.Name;
                mTextItemNameTop.text = string.Empty;
                var curCount = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfg, qua);
                mTextNeedNum.text = curCount < sourceData.needCount ?
                    $"{UIHelper.WrapHtmlColor(UIHelper.ExchangeValue(curCount, 2),"#E71A1A")}/{UIHelper.ExchangeValue(sourceData.needCount, 2)}" : $"{UIHelper.ExchangeValue(curCount, 2)}/{UIHelper.ExchangeValue(sourceData.needCount, 2)}";
                mSliderNeedNum.gameObject.SetActive(true);

				// The cast makes this a floating-point division, so 3 of 10 gives 0.3 instead of
				// 0.
				mSliderNeedNum.value = (float)curCount / sourceData.needCount;
			}
            else
            {
                mTextItemName.text = string.Empty;
                mTextItemNameTop.text = itemConfig.Name;
                mTextNeedNum.text = string.Empty;
                mSliderNeedNum.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the part first so that it stays hidden unless a piggy bank group exists for the
        /// item's config ID and at least one config in it has a PackID that
        /// GiftMeta.CheckCanShowGift accepts. Any stops at the first such config.
        /// </summary>
        private void ShowBankContent()
        {
            HidePart<UIPiggyBankContent>();
            var itemCfg = ItemUtils.GetItemCfgID(Data.sourceData.itemID);
            if (CPiggyBank.Instance.GroupInfo.TryGetValue(itemCfg, out var piggyBankCfgs))
            {
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                var isExist = piggyBankCfgs.Vals.Any((int cfgID) =>
                {
                    var cfg = CPiggyBank.I(cfgID);
                    return giftMeta.CheckCanShowGift(cfg.PackID);
                });
                if (isExist) ShowPart<UIPiggyBankContent>(new UIPiggyBankContentData
                {
                    itemID = Data.sourceData.itemID,
                    needCount = Data.sourceData.needCount
                });
            }
        }

        /// <summary>
        /// The caller's action, which may be null, runs before the optional close, so it still
        /// executes while the window is open.
        /// </summary>
        private void OnBuySuccess()
        {
            Data.buySuccessAction?.Invoke();
            if (Data.buySuccessClose)
            {
                CloseSelf();
            }
        }

        #endregion

        #region 回调

        /// <summary>
        /// The resource ID, new count and reason are ignored; every change triggers the same full
        /// check.
        /// </summary>
        private void OnResChanged(int resID, long newCount, string reason)
        {
            CheckAndRefresh();
        }

        private void OnStorageChanged(HashSet<int> items)
        {
            CheckAndRefresh();
        }

        /// <summary>
        /// Shared by both event handlers. When needCount is above 0 and the held count reaches it
        /// (for example, need 10 and storage going from 9 to 10), the window closes and the header
        /// redraw is skipped. With needCount 0 or below, the window never closes here and the
        /// header is simply redrawn.
        /// </summary>
        private void CheckAndRefresh()
        {
            ref var sourceData = ref Data.sourceData;
            if (sourceData.needCount > 0)
            {
                var itemCfgID = ItemUtils.GetItemCfgID(sourceData.itemID);
                var qua = ItemUtils.GetItemQualityType(sourceData.itemID);
                var curCount = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfgID, qua);
                if (curCount >= sourceData.needCount)
                {
                    CloseSelf();
                    return;
                }
            }

            ShowHead(ref sourceData);
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
