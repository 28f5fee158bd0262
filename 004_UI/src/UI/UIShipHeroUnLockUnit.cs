/*
 * Shows the lock state of one hero slot on the ship main view. A slot already unlocked shows
 * nothing; a slot above the level-unlock maximum shows a pay button; any other locked slot shows
 * its required level. The pay button opens UIShipRepairPop for the ship last passed to Refresh.
 */
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(typeof(UIShipMain), "Root/Animation/Middle/Attribute/HeroNum/UIShipHeroUnLockUnit")]
    public class UIShipHeroUnLockUnit : UIWidget
    {
        private GameObject mGoLock;
        private GameObject mGoLockPay;
        private GARBEZOText mGARBEZOTextText;
        private GameObject mBtnLockPay;
        /// <summary>
        /// Stored by Refresh so the pay click knows which ship to open.
        /// </summary>
        private ShipID mShipID;

        public UIShipHeroUnLockUnit()
        {
        }

        public UIShipHeroUnLockUnit(GameObject go)
        {
            this.GameObject = go;
        }

        // excel:(GameObject, false, root/Lock, root)
        // child: {}

        // excel:(UIButton, false, root/LockPay, root)
        // child: {}

        // excel:(UILabel, false, root/Lock/Text, root)
        // child: {}

        private void OnAutoLoad()
        {
            mGoLock = mGo.FindByFullPath("Lock");
            mGoLockPay = mGo.FindByFullPath("LockPay");
            mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Lock/Text");
            // Same node as mGoLockPay: one field toggles visibility, this one carries the click
            // listener.
            mBtnLockPay = mGo.FindByFullPath("LockPay");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLockPay, OnBtnLockPayTrigger);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(ShipDetailData ship, int heroNum)
        {
            mShipID = ship.ShipID;
            // Both are hidden first so an unlocked slot ends with neither shown.
            mGoLock.SetActive(false);
            mGoLockPay.SetActive(false);
            if (!ship.IsHeroSlotUnlocked(heroNum))
            {
                // Slot numbers past LevelUnlockMaxHeroNum cannot be reached by level and need
                // payment.
                if (heroNum > ship.ShipID.LevelUnlockMaxHeroNum)
                {//钻石解锁
                    mGoLockPay.SetActive(true);
                }
                else
                {
                    int needLevel = ship.ShipID.HeroUnLockLevel(heroNum);
                    mGARBEZOTextText.text = LocalizationMgr.Format("Text_Title_Level", needLevel);
                    mGoLock.SetActive(true);
                }
            }
        }
        void OnBtnLockPayTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The popup takes the ship id as an int, so ShipID is cast.
            WndMgr.Show<UIShipRepairPop>(new UIShipRepairPopData() {shipId = (int) mShipID});

        }
    }
}
