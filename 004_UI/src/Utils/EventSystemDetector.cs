/*
 * A debug aid: two two-finger double taps within 0.5 seconds of real time log a report. The report
 * says whether the current EventSystem is active, gives the canvas and GraphicRaycaster state of
 * the top window and of UIMain, and lists the hierarchy path of each UI raycast hit at the mouse
 * position.
 */
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;
using GameCommon.Pool;
using System.Text;
using GARBEZO;
namespace Utils
{
    public class EventSystemDetector : MonoBehaviour
    {
        private float mLastTime;
        private float mInteval;

        private StringBuilder mStringBuilder = null;
        void OnEnable()
        {
            this.mInteval = 0.5f;
            // Subscribing here and unsubscribing in OnDisable keeps taps from reaching a disabled
            // detector.
            EasyTouch.On_DoubleTap2Fingers += this.OnTap;
        }

        void OnDisable()
        {
            EasyTouch.On_DoubleTap2Fingers -= this.OnTap;
        }

        void OnTap(Gesture gesture)
        {
            // Example: taps at 10.0 and 10.3 seconds differ by 0.3, which is below 0.5, so a
            // report is logged; taps at 10.0 and 10.7 only store 10.7 as the new first tap.
            if(Time.realtimeSinceStartup - this.mLastTime < this.mInteval)
            {
                // Resetting to 0 makes the next tap start a new pair instead of pairing with this
                // one.
                this.mLastTime = 0;
                this.Log();
            }
            else
            {
                this.mLastTime = Time.realtimeSinceStartup;
            }
        }

        void Log()
        {
            // The builder is created on first use and cleared after each report, so it can be
            // reused.
            this.mStringBuilder ??= new StringBuilder(1024);
            mStringBuilder.AppendLine("EventSystem Detect:")
                .Append("\tEventSystem enabled:").AppendLine(EventSystem.current?.isActiveAndEnabled??false ? "true" : "false");

            var topUI = UI.WndMgr.GetLayerTop(UILayer.Window);
            var topUICanvas = topUI?.GetComponent<Canvas>();
            var topUIGraphicRaycaster = topUI?.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            mStringBuilder.Append("TopUI:").Append(topUI?.GetType().Name ?? "null")
                .Append("\tcanvas:").Append(topUICanvas?.isActiveAndEnabled==true ? "true" : "false")
                .Append("\tgraphicRaycaster:").AppendLine(topUIGraphicRaycaster?.enabled==true ? "true" : "false");

            var uimain = UI.WndMgr.Get<UI.UIMain>();
            var uimainCanvas = uimain?.GetComponent<Canvas>();
            var uimainGraphicRaycaster = uimain?.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            mStringBuilder.Append("UIMain:").Append(uimain?.GetType().Name ?? "null")
                .Append("\tcanvas:").Append(uimainCanvas?.isActiveAndEnabled == true ? "true" : "false")
                .Append("\tgraphicRaycaster:").AppendLine(uimainGraphicRaycaster?.enabled == true ? "true" : "false");

            using var __0 = ListPool<RaycastResult>.Get(out var raycastResults);
            UIHelper.RaycastAll(Input.mousePosition, raycastResults);

            mStringBuilder.AppendLine("RaycastResults:");
            foreach(var item in raycastResults)
            {
                var path = item.gameObject.transform.GetHierarchyPath();
                this.mStringBuilder.Append("\t").AppendLine(path);
            }

            var result = this.mStringBuilder.ToString();
            this.mStringBuilder.Clear();

            D.I?.Debug(result);
        }
    }
}
