/*
 * Carries the one mail brief that the mail detail view opens with.
 */
using Logic;
using TGS;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    //数据
    public class UIMailDetailData : UIData
    {
        public MailBriefEx MailBrief;
    }
}
