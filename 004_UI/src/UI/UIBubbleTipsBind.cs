/*
 * Opens a tip when its UI element is pressed. If itemID is positive it shows an item tip.
 * Otherwise it opens the power-up view (when the player's numeric data allows it), the troops
 * window, or a bubble tip built from the localized title and description keys, the jump action and
 * rewardID. FormerlySerializedAs keeps values saved under the earlier field names.
 */
using System;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Logic;

namespace UI
{
    public class UIBubbleTipsBind : MonoBehaviour
    {
        [FormerlySerializedAs("DkTitle")]
        public string dkTitle;
        [FormerlySerializedAs("DkDesc")]
        public string dkDesc;
        [FormerlySerializedAs("mArrowDir")]
        public ArrowDir arrowDir;
        public int itemID;
        [FormerlySerializedAs("mBubbleTipsType")]
        public BubbleTipsType bubbleTipsType;
        public int rewardID;

        /// <summary>
        /// Unity does not serialize delegates, so this can only be set from code. When it is null,
        /// the tip shows no goto button.
        /// </summary>
        public Action jumpEvent;    // 跳转事件

        public enum BubbleTipsType
        {
            None,
            Power,
            Soldier,
        }

        public void Awake()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, gameObject, OnClick);
        }

        private void OnClick(GameObject arg0, PointerEventData arg1)
        {
            if (itemID > 0)
            {
                // Item tips ignore the rewardID field and pass 0.
                UIBubbleTip.ShowItemTips(itemID, 0, arrowDir, transform as RectTransform);
            }
            else
            {
                // 战力
                if (bubbleTipsType == BubbleTipsType.Power)
                {
                    if(G.Player.GetMeta<global::Logic.NumericMeta>().CheckCanShowPowerUp(true))
                    {
                        UIHelper.ShowPowerUp(0);
                    }
                    return;
                }

                // 兵力
                if (bubbleTipsType == BubbleTipsType.Soldier)
                {
                    WndMgr.Show<UIPlayerTroops>();
                    return;
                }

                string desc = LocalizationMgr.Get(dkDesc);
                WndMgr.Show<UIBubbleTip>(new BubbleTipData()
                {
                    title = LocalizationMgr.Get(dkTitle),
                    desc = desc,
                    arrowDir = arrowDir,
                    rectTransform = transform as RectTransform,
                    jumpEvent = jumpEvent,
                    rewardID = rewardID,
                });
            }
        }
    }
}
