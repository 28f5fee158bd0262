/*
 * Pooled HUD element for a monster, showing a name, a level, an owner tip and an HP bar. OnLoad
 * binds the child nodes and builds a BloodUpdateUnitHelper on the HP node. The HP methods all
 * forward to that helper, so OnLoad must run before any of them, and Update passes the elapsed
 * frame time on to it.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;
using alteria;
using UnityEngine.UI.Extensions;
using GARBEZO.Localization;
namespace UI
{
    public class UIHUDMonsterInfo : HUDUIElement
    {
        private GameObject mGoHP = null;
        private GameObject mGoName = null;
        private GameObject mGoTips = null;
        private GameObject mGoLevel = null;
        private GARBEZOSlider mGARBEZOSliderHP = null;
        private GARBEZOTextMeshPro mMonsterName = null;
        private GARBEZOTextMeshPro mGARBEZOTextLevel = null;
        private GARBEZOTextMeshPro mGARBEZOTips = null;
        /// <summary>
        /// Created in OnLoad; null until then.
        /// </summary>
        private BloodUpdateUnitHelper bloodUpdate;
        public UIHUDMonsterInfo()
        {

        }

        public UIHUDMonsterInfo(GameObject go) : base()
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoHP = mGo.FindByFullPath("Root/HP");
            mGoName = mGo.FindByFullPath("Root/Name/Name");
            mGoTips = mGo.FindByFullPath("Root/Tips");
            mGoLevel = mGo.FindByFullPath("Root/Name/Level");
            mGARBEZOSliderHP = mGo.GetComponent<GARBEZOSlider>("Root/HP");
            mMonsterName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mGARBEZOTextLevel = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Level/LevelText");
            mGARBEZOTips = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Tips/Tips");
        }
        #region [UI Prefab Event]

        protected override void OnLoad()
        {
            OnAutoLoad();
            bloodUpdate = new BloodUpdateUnitHelper(mGoHP);
        }

        #endregion

        /// <summary>
        /// Setting a level also makes the level node visible; SetLevelVisible(false) hides it
        /// again.
        /// </summary>
        public void SetLevel(int level)
        {
            SetLevelVisible(true);
            mGARBEZOTextLevel.text = level.ToString();
        }

        public void SetLevelVisible(bool visible)
        {
            mGoLevel.SetActive(visible);
        }

        public void SetName(string name)
        {
            mMonsterName.text = "";

            mMonsterName.text = name;
        }

        /// <summary>
        /// A positive player id loads that player's cached info through UIHelper, and the callback
        /// writes the localized exclusive-rally name only if the returned player id equals the
        /// requested one. A zero or negative id clears the tip text.
        /// </summary>
        public void SetTips(long playerId)
        {
            if (playerId > 0)
            {
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZOTextMeshPro>(playerId, mGARBEZOTips, null, null, null, "", true, (p) =>
                {
                    if (p.playerID == playerId)
                    {
                        mGARBEZOTips.text = LocalizationMgr.Format("Text_Exclusive_Rally_Player_Name", p.playerName);
                    }
                }, "");
            }
            else
            {
                mGARBEZOTips.text = "";
            }
        }

        /// <summary>
        /// RefreshHPUnit, Update, Move and SetSliderVisible only pass their arguments to the helper
        /// built in OnLoad.
        /// </summary>
        public void RefreshHPUnit(Map.NumericComp unit)
        {
            bloodUpdate.RefreshHpUnit(unit);
        }

        public void Update(float dealTime)
        {
            bloodUpdate.Update(dealTime);
        }

        public void Move(long curHp)
        {
            bloodUpdate.Move(curHp);
        }

        public void SetSliderVisible(bool visible)
        {
            bloodUpdate.SetSliderVisible(visible);
        }

        /// <summary>
        /// Toggles only the name node, not the level node beside it under Root/Name.
        /// </summary>
        public void SetNameRootVisible(bool visible)
        {
            mGoName.SetActive(visible);
        }
    }
}
