/*
 * A confirmation popup driven by UIConfirmPopupData. OnLoad resolves child objects by path and
 * wraps the cancel, confirm, gem-unlock and purchase buttons as widgets. Each OnShown shows only
 * the buttons whose data is non-null, fills title and content, and restores the stored "second
 * confirm" toggle. A click marks its data triggered, closes the popup, then runs the callback;
 * confirm and gem first save the toggle state for OpenSecondEnum. The return button runs the
 * optional close callback before closing.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIConfirmPopupData : UIData
    {
        public string title;
        public string content;
        /// <summary>
        /// None hides the toggle; any other value shows it and keys the saved choice in
        /// PanelTabRecord.
        /// </summary>
        public OpenSecondEnum openSecondEnum = OpenSecondEnum.None;
        /// <summary>
        /// Data for the cancel-side button at Root/Btns/UIBtnCancel; null hides it.
        /// </summary>
        public MsgBoxColorBtnParam btn1data;
        /// <summary>
        /// Data for the confirm-side button at Root/Btns/UIBtnConfirm; null hides it.
        /// </summary>
        public MsgBoxColorBtnParam btn2data;
        public MsgBoxGemBtnParam btnGemData;
        public MsgBoxPurchaseBtnParam btnPurchaseData;
        /// <summary>
        /// A non-null value shows the return button, whose click runs this callback before closing.
        /// </summary>
        public MsgBoxBtnParam closeBtnData;

        /// <summary>
        /// A value above zero makes the content timed text, with content used as the format string
        /// for the formatted time.
        /// </summary>
        public long endTime;
    }

    [GameCommon.IdentifierAttribute(-429304344)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Map/UIConfirmPopup.prefab", "Window", UILabel.NOLabel)]
    public class UIConfirmPopup : UIBase<UIConfirmPopupData>
    {
        private UICommonButtonUnit mBtn1;
        private UICommonButtonUnit mBtn2;

        private UIBtnGemUnlock mBtnGem;
        private UIBtnPurchase mBtnPurchase;

        protected GameObject mGoUIBtnCancel;

        protected GameObject mGoUIBtnConfirm;

        protected GameObject mGoBtns;

        protected GameObject mGoTitle;

        protected GameObject mGoReturn;

        protected GameObject mGoToggle;

        protected GameObject mGoScrollView;

        protected GameObject mGoUIBtnGemUnlock;

        protected GameObject mGoUIBtnPurchase;

        protected GARBEZOText mGARBEZOTextTitle;

        protected GARBEZOText mGARBEZOTextDesc;

        protected GARBEZOText mToggleText;

        protected GARBEZOToggle mGARBEZOToggleCheckBox;

        protected GameObject mBtnReturn;

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            mBtn1 = WidgetContainer.AddSingle<UICommonButtonUnit>(this.mGoUIBtnCancel);
            mBtn1.onClick = OnClickBtn1;
            mBtn2 = WidgetContainer.AddSingle<UICommonButtonUnit>(this.mGoUIBtnConfirm);
            mBtn2.onClick = OnClickBtn2;
            mBtnGem = WidgetContainer.AddSingle<UIBtnGemUnlock>(this.mGoUIBtnGemUnlock);
            mBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(this.mGoUIBtnPurchase);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshButton(mBtn1, Data.btn1data);
            RefreshButton(mBtn2, Data.btn2data);
            RefreshGemButton(mBtnGem, Data.btnGemData);
            RefreshPurchaseButton(mBtnPurchase, Data.btnPurchaseData);
            mGoReturn.gameObject.SetActive(Data.closeBtnData != null);
            bool isSecondValid = (int)Data.openSecondEnum != (int)OpenSecondEnum.None;
            mGoToggle.gameObject.SetActive(isSecondValid);
            if (isSecondValid)
            {
                // An enum value with no entry in sToggleTexts falls back to the default text key.
                mToggleText.text = sToggleTexts.GetValueOrDefault((int)Data.openSecondEnum, "Text_not_mention");
            }

            mGARBEZOTextTitle.text = string.IsNullOrEmpty(Data.title) ? "Text_System_Promot_title" : Data.title;
            RefreshContent();
            var isCheck = false;
            if (Data.openSecondEnum != OpenSecondEnum.None)
            {
                // Restores the choice saved by a previous confirm; without a second-confirm type
                // the box starts unchecked.
                isCheck = PanelTabRecord.GetSecondConfirm((int)Data.openSecondEnum);
            }
            
            
            mGARBEZOToggleCheckBox.isOn = isCheck;
            // Rebuilds the description layout at once so its size reflects the new text.
            LayoutRebuilder.ForceRebuildLayoutImmediate(mGARBEZOTextDesc.rectTransform);
        }
        

        private void RefreshContent()
        {
            // Any timing left from a previous show is stopped first, so only one timer drives the
            // description.
            UIHelper.StopTiming(mGARBEZOTextDesc);
            if (Data.endTime > 0)
            {
                UIHelper.StartTiming(mGARBEZOTextDesc, Data.endTime, null, null, true, null,
                time => GARBEZO.Localization.LocalizationMgr.Format(Data.content, UIHelper.GetFormatTime(time, true, true, true)));
            }
            else
            {
                mGARBEZOTextDesc.text = Data.content;
            }
        }

        private void RefreshButton(UICommonButtonUnit unit, MsgBoxColorBtnParam colorBtnData)
        {
            unit.SetVisible(colorBtnData != null);
            if(colorBtnData == null)
                return;
            // triggered is reset on every show, so a data object reused for a later popup starts
            // untriggered.
            colorBtnData.triggered = false;
            unit.SetButtonIcon(colorBtnData.colorEnum);
            unit.RefreshButtonTitle(colorBtnData.str);
        }
        
        private void RefreshGemButton(UIBtnGemUnlock unit, MsgBoxGemBtnParam btnData)
        {
            mGoUIBtnGemUnlock.SetActive(btnData != null);
            if(btnData == null)
                return;
            btnData.triggered = false;
            unit.ShowGem(btnData.gemNum, OnClickBtnGem, null, true, btnData.str);
        }
        
        private void RefreshPurchaseButton(UIBtnPurchase btn, MsgBoxPurchaseBtnParam btnData)
        {
            mGoUIBtnPurchase.SetActive(btnData != null);
            if(btnData == null)
                return;
                
            btnData.triggered = false;
            btn.ShowDonatePack(btnData.giftID, btnData.beGiftPlayerID);
            // A successful purchase only closes the popup; the purchase param's own callback is
            // not invoked here.
            btn.OnBuySuccessEvent = CloseSelf;
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            mBtnGem.Hide();
            UIHelper.StopTiming(mGARBEZOTextDesc);
        }

        /// <summary>
        /// Only UnionInviteTransfer has its own toggle text.
        /// </summary>
        private static Dictionary<int, string> sToggleTexts = new()
        {
            {(int)OpenSecondEnum.UnionInviteTransfer, "Text_Guild_Invite_Transfer_Toggle_desc"}
        };

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Data.closeBtnData?.Invoke();
            base.CloseSelf();
        }

        /// <summary>
        /// Order is mark triggered, close, then invoke; unlike confirm and gem, the toggle choice
        /// is not saved here.
        /// </summary>
        private void OnClickBtn1(UICommonButtonUnit unit)
        {
            MsgBoxColorBtnParam col = Data.btn1data;
            if(col == null)
                return;
            col.triggered = true;
            base.CloseSelf();
            col.Invoke();
        }

        /// <summary>
        /// Saving the toggle before closing lets the next OnShown with the same OpenSecondEnum
        /// restore it.
        /// </summary>
        private void OnClickBtn2(UICommonButtonUnit unit)
        {
            MsgBoxColorBtnParam col = Data.btn2data;
            if(col == null)
                return;
            if (Data.openSecondEnum != OpenSecondEnum.None)
            {
                PanelTabRecord.SetSecondConfirm((int)Data.openSecondEnum, mGARBEZOToggleCheckBox.isOn);
            }
            col.triggered = true;
            base.CloseSelf();
            col.Invoke();
        }
        
        /// <summary>
        /// Follows the same order as the confirm button, but is wired through ShowGem in
        /// RefreshGemButton rather than a widget onClick.
        /// </summary>
        private void OnClickBtnGem()
        {
            MsgBoxGemBtnParam col = Data.btnGemData;
            if (col == null)
                return;
            if (Data.openSecondEnum != OpenSecondEnum.None)
            {
                PanelTabRecord.SetSecondConfirm((int)Data.openSecondEnum, mGARBEZOToggleCheckBox.isOn);
            }
            col.triggered = true;
            base.CloseSelf();
            col.Invoke();
        }

        /// <summary>
        /// The paths must match the prefab hierarchy; the return node's click goes to
        /// OnBtnReturnTrigger and the node is stored in mBtnReturn.
        /// </summary>
        private void OnAutoLoad()
        {
            this.mGoUIBtnCancel = this.GameObject.FindByFullPath("Root/Btns/UIBtnCancel");
            this.mGoUIBtnConfirm = this.GameObject.FindByFullPath("Root/Btns/UIBtnConfirm");
            this.mGoBtns = this.GameObject.FindByFullPath("Root/Btns");
            this.mGoTitle = this.GameObject.FindByFullPath("Root/Title");
            this.mGoReturn = this.GameObject.FindByFullPath("Root/Return");
            this.mGoToggle = this.GameObject.FindByFullPath("Root/Toggle");
            this.mGoScrollView = this.GameObject.FindByFullPath("Root/Scroll View");
            this.mGoUIBtnGemUnlock = this.GameObject.FindByFullPath("Root/Btns/UIBtnGemUnlock");
            this.mGoUIBtnPurchase = this.GameObject.FindByFullPath("Root/Btns/UIBtnPurchase");
            this.mGARBEZOTextTitle = this.GameObject.GetComponent<GARBEZOText>("Root/Title");

            this.mGARBEZOTextDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Scroll View/Viewport/Content/Desc");

            this.mToggleText = this.GameObject.GetComponent<GARBEZOText>("Root/Toggle/ToggleText");
            this.mGARBEZOToggleCheckBox = this.GameObject.GetComponent<GARBEZOToggle>("Root/Toggle/ToggleText/CheckBox");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Return", this.OnBtnReturnTrigger, out this.mBtnReturn);
        }
    }
}
