/*
 * Parameter classes derived from UIData for the idle screens; most are plain fields or
 * auto-properties.
 */
using GARBEZO.UI;
using Logic;
using Cysharp.Threading.Tasks;

namespace UI
{
    public class UIIdleFishInfoData : UIData
    {
        public int FishID;
    }

    public class UIIdleMainData : UIData
    {
        private UIIdleMainActivityData _mainActivityData = null;

        public FishingMgr FishingMgr { get; set; }

        public UIIdleMainActivityData MainActivityData
        {
            // Created on first read with ??=, so the getter never returns null, even after null is
            // assigned.
            get => _mainActivityData ??= new UIIdleMainActivityData();
            set => _mainActivityData = value;
        }
    }

    public class UIIdleMainActivityData : UIData
    {
        public long ActivityID { get; set; }
        public long OpenFromActivityID { get; set; }
    }

    public class UIIdleVictoryData : UIData
    {
        public bool isAutoBattle;
        public long ActivityId;
    }

    public class UIIdleWeaponActivityData : UIData
    {
        public long ActivityID { get; set; }
    }

    public class UIPiggyBankContentData : UIData
    {
        public long itemID;
        public long needCount;
    }
}
