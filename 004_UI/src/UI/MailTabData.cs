/*
 * Pairs a mailbox type number with the text shown on its tab.
 */
using Global;
using Logic;
using TGS;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class MailTabData
    {
        public int MailBoxType;
        public string MailBoxText;
    }
}
