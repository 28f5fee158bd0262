/*
 * Shows a single damage total taken from a mail. Show stores the mail and calls RefreshView.
 * RefreshView chooses which detail field to read from the UI type of the mail's config, then
 * writes the value into the Damage text. mTextDamage is bound in OnLoad, so RefreshView relies on
 * that having run first.
 */
namespace UI
{
    using UnityEngine;
    using GameCommon;
    using GameCommon.Cfg;
    using GameEvent;
    using UnityEngine.UI;
    using alteria;
    using GARBEZO;
    using GARBEZO.UI;
    using Firebase.Analytics;
    using TGS;

    public class UILedgerDamage : UIWidget
    {
        GARBEZOText mTextDamage;

        MailDataEx mMailData;


        public UILedgerDamage() { }
        public UILedgerDamage(GameObject go) => GameObject = go;


        #region UI Base

        void OnAutoLoad()
        {
            mTextDamage = mGo.GetComponent<GARBEZOText>("Damage");
        }


        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        #endregion

        #region Open Window

        public void Show(MailDataEx mailDataEx)
        {
            base.Show();

            mMailData = mailDataEx;
            RefreshView();
        }
        #endregion
        void RefreshView()
        {
            // When cfg is null the method returns at once, and the text keeps whatever value it
            // had before.
            var cfg = CMailType.I(mMailData.MailType);
            if (cfg == null)
            {
                return;
            }

            long damage = 0;
            // Tower mails read kvkTowerInfo.damage, and every other UI type reads
            // bossExtraInfo.hurt. A null anywhere in either chain gives 0, so a mail without
            // battle details shows 0.
            switch (cfg.UIType)
            {
                case (int)MailUIType.TowerUnion:
                case (int)MailUIType.TowerCrossServer:
                    damage = mMailData.MailTypeDetailInfo?.battleExtraInfo?.kvkTowerInfo?.damage ?? 0;
                    break;
                default:
                    damage = mMailData.MailTypeDetailInfo?.battleExtraInfo?.bossExtraInfo?.hurt ?? 0;
                    break;
            }

            // The ?? "" means the text is never set to null, even if the formatter returns null.
            mTextDamage.text = UIHelper.ThreeDigitsCommaSeparated(damage) ?? "";
        }

    }

}
