/*
 * One entry in a nation-flag picker. Refresh stores the flag config and a selection callback and
 * sets the icon from the config's DisplayKey. When its toggle turns on, it passes the config's Id
 * to that callback; turning off reports nothing.
 */
#pragma warning disable 0108
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Selectable nation flag item in a loop scroll list.
    /// </summary>
    public class UIAllianceNationFlagSelecItem : UIWidget
    {
        #region Private Fields

        /// <summary>
        /// Must be set through Refresh before the toggle can turn on, since OnToggleItem reads its
        /// Id.
        /// </summary>
        private GameCommon.Cfg.CNationFlagCfgCfg mNationFlagCfg;
        private System.Action<int> mOnToggleAction;

        #endregion

        #region Component Fields
        private GARBEZO.UI.GARBEZOToggle       mToggleItem;
        private GARBEZO.UI.GARBEZOImage        mImageIcon;

        #endregion

        #region Lifecycle
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Bind toggle handler
            mToggleItem.onValueChanged.AddListener(OnToggleItem);
        }


        #endregion

        #region Properties and Indexers
        /// <summary>
        /// Exposes the toggle to the owning list, which can read or set its state.
        /// </summary>
        public GARBEZO.UI.GARBEZOToggle ToggleItem => mToggleItem;

        #endregion


        #region Public Methods

        public void Refresh(GameCommon.Cfg.CNationFlagCfgCfg nationFlagCfg, System.Action<int> onToggleAction)
        {
            mNationFlagCfg = nationFlagCfg;
            mOnToggleAction = onToggleAction;

            UIHelper.SetImageWithDisplayKey(mImageIcon, nationFlagCfg.DisplayKey, false);
        }

        #endregion


        #region Private / Protected Helpers


        private void OnToggleItem(bool isOn)
        {
            // Only the on transition reports, so an item being switched off never triggers the
            // callback.
            if (isOn)
                mOnToggleAction?.Invoke(mNationFlagCfg.Id);
        }

        #endregion

        #region Ctors
        public UIAllianceNationFlagSelecItem() { }
        /// <summary>
        /// Wraps an existing object; the parameterless constructor leaves GameObject to be assigned
        /// later.
        /// </summary>
        public UIAllianceNationFlagSelecItem(UnityEngine.GameObject go) { GameObject = go; }
        #endregion

        #region Locator
        private void OnAutoLoad()
        {
            mToggleItem = mGo.GetComponent<GARBEZO.UI.GARBEZOToggle>("");
            mImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Icon");
        }
        #endregion
    }
}
