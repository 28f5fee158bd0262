/*
 * Shows an icon button for an activity's affix effects and opens a bubble tip listing them on
 * press. ShowProperty stores the activity ID and arrow direction and calls Refresh. Refresh keeps
 * the button hidden unless the activity config has at least one affix, then sets the icon from the
 * first key of AffixInfos. A press re-reads the config and builds the tip text from every affix.
 */
using System.Linq;
using GameCommon;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIBtnProperty : UIWidget
    {
        private GARBEZO.UI.GARBEZOImage mImageIcon;
        private long mActivityID;
        private ArrowDir mArrowDir = ArrowDir.Top;
        public UIBtnProperty()
        {
        }

        public UIBtnProperty(GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("mask/Icon");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger);
        }
        
        public void ShowProperty(long activityID, ArrowDir arrowDir = ArrowDir.Top)
        {
            if (!IsActive)
            {
                Show();
            }
            mActivityID = activityID;
            mArrowDir = arrowDir;
            Refresh();
        }
        
        private void Refresh()
        {
            // Hidden first, so both early returns leave the button hidden.
            mGo.SetActive(false);
            var cfg = GameCommon.Cfg.CActvOnline.I(Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityCfgID(mActivityID));
            if (cfg == null)
            {
                return;
            }
            if (cfg.AffixInfos.Count == 0)
            {
                return;
            }
            // Only one affix drives the icon, even when the config lists several.
            var affixID = cfg.AffixInfos.Keys.FirstOrDefault();
            UIHelper.SetImageWithDisplayKey(mImageIcon, UIHelper.GetAffixIconDisplayKey(affixID));
            mGo.SetActive(true);
        }
        
        private void OnClickTrigger(GameObject go, PointerEventData data)
        {
            var cfg = GameCommon.Cfg.CActvOnline.I(Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityCfgID(mActivityID));
            if (cfg == null)
            {
                return;
            }
            string title = GARBEZO.Localization.LocalizationMgr.Get("Text_Actv_Buff_Title");
            string content = string.Empty;
            // Each affix's text is followed by a newline, so the content ends with one. A missing
            // config opens no tip.
            foreach (var kvp in cfg.AffixInfos)
            {
                int affixID = kvp.Key;
                int affixValue = kvp.Value;
                
                content += UIHelper.GetAffixInfo(affixID, affixValue);
                content += "\n";
            }
            // The tip is anchored to this button's RectTransform, using the arrow direction stored
            // by ShowProperty.
            UIHelper.ShowUIBubbleTip(title, content, mArrowDir, mGo.transform as RectTransform);
        }
    }
}
