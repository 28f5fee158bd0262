/*
 * Draws one mail box tab. The same label goes on its normal, selected and grey states, and a red
 * point is attached when the box type has one mapped.
 */
namespace UI
{
    using GameCommon.Mail;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMailTab : UIWidget
    {
        private GARBEZOText mTextNormal;
        private GARBEZOText mTextSelect;
        private GARBEZOText mTextGrey;

        private MailTabData mData;

        public UIMailTab() { }
        public UIMailTab(GameObject go) => this.GameObject = go;

        private void OnAutoLoad()
        {
            this.mTextNormal = this.mGo.GetComponent<GARBEZOText>("Normal/TextNormal");
            this.mTextSelect = this.mGo.GetComponent<GARBEZOText>("Select/TextSelect");
            this.mTextGrey = this.mGo.GetComponent<GARBEZOText>("Grey/TextGrey");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public void Show(MailTabData data)
        {
            this.mData = data;
            this.RefreshView();
            // Box types without a red-point entry get none.
            if (MailConst.MailBoxType2RedPointType.TryGetValue(this.mData.MailBoxType, out var redType))
            {
                this.mGo.AddRedPoint(redType);
            }
        }

        private void RefreshView()
        {
            // A mapped text key wins and is assigned as it is. Otherwise the data's own box text
            // is used; if that is empty too, the labels keep their previous text.
            if (ClientText.ClientTextConst.MailBoxType2Key.TryGetValue(this.mData.MailBoxType, out string textKey))
            {
                this.mTextNormal.text = textKey;
                this.mTextSelect.text = textKey;
                this.mTextGrey.text = textKey;
            }
            else if (!string.IsNullOrEmpty(this.mData.MailBoxText))
            {
                this.mTextNormal.text = this.mData.MailBoxText;
                this.mTextSelect.text = this.mData.MailBoxText;
                this.mTextGrey.text = this.mData.MailBoxText;
            }
        }
    }
}
