/*
 * One emoji reaction cell: it shows a configured icon and a count, and reports clicks with itself
 * as the sender. The parent reads SmileyId from the sender to know which reaction was clicked. The
 * click listener is attached to the cell's root object while it loads.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using GameCommon;
using GameCommon.Cfg;

namespace UI
{
    /// <summary> 表情回应单元组件 </summary>
    [UINodeDescribe(typeof(UIContentEmojyReply), "Root/UIContentReplySmileyUnit")]
    public class UIContentReplySmileyUnit : UIWidget
    {
        public Action<UIContentReplySmileyUnit, GameObject> mOnClickSmileyUnit;
        GARBEZOImage mGARBEZOImageSp;
        GARBEZOText mGARBEZOTextTxtNum;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public void Refresh(int smileyId, int count)
        {
            // Stored before the config lookup. A cell with an unknown id still reports that id
            // when clicked, while its icon and count keep their earlier values.
            SmileyId = smileyId;
            CChatEmojyReplyCfg cfg =  CChatEmojyReply.I(smileyId);
            if (cfg == null)
            {
                return;
            }

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageSp, cfg.DKicon);
            mGARBEZOTextTxtNum.text = count.ToString();
        }
        
        void OnBtnUIContentReplySmileyUnitTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Passes the unit itself so the parent can read SmileyId.
            mOnClickSmileyUnit?.Invoke(this, go);
        }

        public int SmileyId
        {
            get;
            private set;
        }

        public UIContentReplySmileyUnit()
        {
        }

        public UIContentReplySmileyUnit(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZOImageSp = mGo.GetComponent<GARBEZOImage>("Emojy/sp");
            mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("TxtNum");
            // The listener sits on the cell's root, so a click anywhere in the cell counts.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnUIContentReplySmileyUnitTrigger, false);
        }
    }
}
