/*
 * Shows a stall's furniture icon and a countdown, and passes taps on its content area to the
 * OnBtnContentClick callback. The icon comes from the item config's first use parameter, read as a
 * furniture decoration id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using GameCommon.Cfg;
using alteria;

namespace UI
{
    public class UIHUDStall : HUDUIElement
    {
        GARBEZOImage mGARBEZOImageIcon;
        GARBEZOText mGARBEZOTextTime;
        GameObject mBtnContent;
        /// <summary>
        /// Set by the owner; a tap does nothing when it is null.
        /// </summary>
        public System.Action OnBtnContentClick { get; set; }

        public UIHUDStall()
        {
        }

        public UIHUDStall(GameObject go)
        {
            this.GameObject = go;
        }
        void OnAutoLoad()
        {
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Content/Icon");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Root/Content/Time");

            mBtnContent = mGo.FindByFullPath("Root/Content");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnContent, OnBtnContentTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void ShowIconByItemId(int itemId)
        {
            // Any missing link in the chain (item config, use parameter, furniture config, icon)
            // returns early and leaves the current icon unchanged.
            var itemCfg = CItem.I(itemId);
            if(itemCfg == null)  return;
            if (itemCfg.UseParameter.Count <= 0) return;
            var furnitureCfg = CFurnitureDecorate.I(itemCfg.UseParameter[0]);
            if(furnitureCfg == null)  return;
            if(string.IsNullOrEmpty(furnitureCfg.Icon)) return;
            
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, furnitureCfg.Icon);
        }

        public void StopTime()
        {
            UIHelper.StopTiming(mGARBEZOTextTime);
        }
        
        public void StartTime(long endTime)
        {
            // Stopping first keeps only one countdown running on the time text when StartTime is
            // called again.
            StopTime();
            UIHelper.StartTiming(mGARBEZOTextTime, endTime);
        }
        
        void OnBtnContentTrigger(GameObject go, PointerEventData data)
        {
            OnBtnContentClick?.Invoke();
        }
    }
}
