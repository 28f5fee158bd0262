/*
 * A button that shows a cost in resource 1003 and runs a speed-up callback when tapped, if the
 * player has enough. Refresh stores the cost and callback and colors the number. Changes to
 * resource 1003 re-run Refresh with the stored values, so the color stays current.
 */
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIBtnEnergySpeedup : UIWidget
    {
        protected GARBEZOText mTextNum;

        private int mEnergyCost;
        private System.Action mOnSpeedup;

        public UIBtnEnergySpeedup()
        {
        }
        
        public UIBtnEnergySpeedup(GameObject go)
        {
            this.GameObject = go;
        }

        protected void OnAutoLoad()
        {
            mTextNum = mGo.GetComponent<GARBEZOText>("Cost/Num");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger);
        }

        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            if (resID == 1003)
            {
                // Reuses the stored cost and callback. Until Refresh has been called once, these
                // are 0 and null.
                Refresh(mEnergyCost, mOnSpeedup);
            }
        }
        
        public void Refresh(int energyCost, System.Action onSpeedup)
        {
            mEnergyCost = energyCost;
            mOnSpeedup = onSpeedup;
            mTextNum.text = UIHelper.ThreeDigitsCommaSeparated(energyCost);
            // The number is white when IsResEnough returns true for the cost and red otherwise.
            var error = G.Player.GetMeta<ResMeta>().IsResEnough(1003, energyCost);
            if (error)
            {
                UIHelper.SetColorToWhite(mTextNum);
            }
            else
            {
                UIHelper.SetColorToRed(mTextNum);
            }
        }

        private void OnClickTrigger(GameObject go, PointerEventData data)
        {
            // The click check passes true as the third argument and routes the result through
            // CheckErrorCode. The callback runs only when that returns true, and it is skipped if
            // no callback was given.
            if (!UIHelper.CheckErrorCode(G.Player.GetMeta<ResMeta>().IsResEnough(1003, mEnergyCost, true)))
            {
                return;
            }
            mOnSpeedup?.Invoke();
        }
    }
}
