/*
 * Shows one side's name, avatar or alliance symbol, and a power bar in the battle replay header.
 * Show binds a unit and sets the loss bar to the current value. StartUpdate then recomputes the
 * bar and either snaps the loss bar or animates it toward the new value, and the per-frame Update
 * registered in RegisterEvent drives that animation. HP comes from an optional override when one
 * is given; otherwise it is read from the unit's NumericComp.
 */
using GameCommon;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UINodeDescribe(typeof(UIBattleReplay), "Root/Top/UIReplayPlayerUnitLeft")]
    public class UIReplayPlayerUnit : UIWidget
    {
        private GameObject              mGoUIPlayerAvatar;
        private GameObject              mGoUIAllianceSymbolUnit;
        private GARBEZOText                 mTextTxtPower;
        private GARBEZOText                 mGARBEZOTextName0;
        private Slider                  mSliderPower;
        private Slider                  mSliderPowerLoss;
        private GARBEZOText                 mTextPowerPer;
        private Image                   mImageFill;
        private Image                   mImageFillLoss;
        private BloodUpdateHelper       mBloodUpdate;

        private UIPlayerAvatar          mUIPlayerAvatar;
        private MapUnitHandle           mUnitHandle;
        private UIAllianceSymbolUnit    mUIAllianceSymbolUnit;

        /// <summary>
        /// Overrides the HP read from the unit when it is set. Show clears it, and each StartUpdate
        /// call replaces it, including with null.
        /// </summary>
        private long?                   mShowHpVal;

        public UIReplayPlayerUnit() { }
        public UIReplayPlayerUnit(GameObject go) { GameObject = go; }

        void OnAutoLoad()
        {
            mGoUIPlayerAvatar      =  mGo.FindByFullPath("UIPlayerAvatar");
            mGoUIAllianceSymbolUnit    =  mGo.FindByFullPath("UIAllianceSymbolUnit");
            mTextTxtPower          =  mGo.GetComponent<GARBEZOText>("Power/Txt");
            mGARBEZOTextName0         =  mGo.GetComponent<GARBEZOText>("Name");
            mSliderPower           =  mGo.GetComponent<Slider>("SliderPower");
            mSliderPowerLoss       =  mGo.GetComponent<Slider>("SliderPower/SliderPowerLoss");
            mTextPowerPer          =  mGo.GetComponent<GARBEZOText>("SliderPower/PowerPer");
            mImageFill             =  mGo.GetComponent<Image>("SliderPower/Fill Area/Fill");
            mImageFillLoss         =  mGo.GetComponent<Image>("SliderPower/SliderPowerLoss/Fill Area/Fill");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            mBloodUpdate = new BloodUpdateHelper(mSliderPowerLoss.gameObject);
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mUIAllianceSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
        }

        #region Event

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            FrameUpdateRegistry.RegisterUpdate(this, Update);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            FrameUpdateRegistry.UnregisterUpdate(this);
        }

        
        #endregion
        
        #region Public

        /// <summary>
        /// Clears the HP override before Refresh so that both the bar and InitData start from the
        /// unit's live HP.
        /// </summary>
        public void Show(Unit unit)
        {
            base.Show();
            
            mUnitHandle = unit;
            mShowHpVal = null;
            
            Refresh();
            mBloodUpdate.InitData(HP, MaxHP);
        }

        /// <summary>
        /// Does nothing if the handle is no longer valid. With immediate true the loss bar jumps to
        /// the new HP; otherwise Move lets the per-frame update animate it there.
        /// </summary>
        public void StartUpdate(bool immediate = false, long? showHpVal = null)
        {
            if (!mUnitHandle.IsValid)
                return;

            mShowHpVal = showHpVal;
            
            RefreshHp();
            if (immediate)
            {
                mBloodUpdate.InitData(HP, MaxHP);
            }
            else
                mBloodUpdate.Move(HP);
        }

        #endregion

        void Refresh()
        {
            RefreshHp();

            Unit unit = mUnitHandle.Unit;
            mGARBEZOTextName0.text = unit.Name;
            // A positive PlayerID shows the player avatar. Otherwise ReplayComp decides: a
            // positive union id shows the alliance symbol, and with no union id the avatar is
            // built from the replay's head icon.
            if (unit.PlayerID > 0)
            {
                mGoUIAllianceSymbolUnit.SetActive(false);
                mGoUIPlayerAvatar.SetActive(true);
                UIHelper.ShowPlayerBasicCacheInfo(unit.PlayerID, mGARBEZOTextName0, mUIPlayerAvatar);
            }
            else
            {
                var replayComp  = unit.GetComponent<ReplayComp>();
                var unionId     = replayComp.UnionID;
                if (unionId > 0)
                {
                    mGoUIAllianceSymbolUnit.SetActive(true);
                    mGoUIPlayerAvatar.SetActive(false);
                    UIHelper.ShowUnionBasicCacheInfo(unionId, mGARBEZOTextName0, mUIAllianceSymbolUnit);
                }
                else
                {
                    mGoUIAllianceSymbolUnit.SetActive(false);
                    mGoUIPlayerAvatar.SetActive(true);
                    mUIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(replayComp.GetHeadIcon(), 0));
                }
            }
        }

        /// <summary>
        /// Puts the bar at full with a 100% label and a power text of 0, no matter which unit is
        /// bound.
        /// </summary>
        public void ResetView()
        {
            mSliderPower.value = 1;
            mTextPowerPer.text = UIHelper.FormatPercentage(1, 0);
            mTextTxtPower.text = 0.ToString();
        }

        void RefreshHp()
        {
            // MaxHP is clamped to at least 1 so the division cannot be by zero, and the float
            // divisor makes this a fractional division. Example: HP 2500 and MaxHP 10000 give
            // 0.25.
            mSliderPower.value = HP / Mathf.Max(MaxHP, 1);
            mTextPowerPer.text = FormatPercentage(mSliderPower.value);
            mTextTxtPower.text = UIHelper.ThreeDigitsCommaSeparated(HP);
        }

        /// <summary>
        /// Values above 0.01 are truncated to a whole percent, so 0.257 gives "25%". Smaller values
        /// keep one decimal, so 0.005 gives "0.5%", and exactly 0.01 gives "1.0%".
        /// </summary>
        static string FormatPercentage(float decimalNumber)
        {
            return (decimalNumber > 0.01f ? $"{(int)(decimalNumber*100)}" : $"{decimalNumber * 100:0.0}") + "%";
        }

        void Update(float dealTime)
        {
            mBloodUpdate.Update(dealTime);
        }

        /// <summary>
        /// With no override and no unit or NumericComp, HP is 0.
        /// </summary>
        long HP => mShowHpVal ?? (mUnitHandle.Unit?.GetComponent<NumericComp>()?.HP ?? 0);

        /// <summary>
        /// Falls back to 1 when the unit or component is missing; RefreshHp also clamps a
        /// MaxCombatPower of 0 to 1.
        /// </summary>
        long MaxHP => mUnitHandle.Unit?.GetComponent<NumericComp>()?.MaxCombatPower ?? 1;
    }
}
