/*
 * Labels a map-mark unit with its union mark's icon and name, switching between original and
 * translated text. On load it reads the mark id from the unit's MapMarkComp, binds to the
 * display's UIRoot child, draws the name and subscribes to mark-update and translation-complete
 * events, which unload drops again. Clicking flips the per-mark translated flag kept in UnionMeta
 * and redraws.
 */
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Newtonsoft.Json;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class MapWidgetMapMark :  MapWidgetBase<Map.Unit, UIHUDGuildMarker>
    {
        /// <summary>
        /// Union mark id cached on load; every redraw and event handler looks the mark up by this
        /// id.
        /// </summary>
        private long mShowMarkID;

        public MapWidgetMapMark(HUDMapManager manager) : base(manager)
        {
            Element.onClick = OnTranslateClick;
        }
        
        protected override void OnLoadUnit()
        {
            mShowMarkID = Data.GetComponent<Map.MapMarkComp>().ShowMarkID;
            
            if (mFollowUnitObj == null)
            {
                var display = Data.GetComponent<Map.DisplayComp>()?.GameObject;
                if (display != null)
                {
                    mFollowUnitObj = display.transform.Find("UIRoot");
                }
            }
            
            ShowName(true);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnUpdateUnionMapMarkInfo, OnUpdateUnionMapMarkInfo, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnMapMarkNameTranslateComplete, OnMapMarkNameTranslateComplete, this);
        }

        protected override void OnUnLoadUnit()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnUnLoadUnit();
        }
        
        private void OnUpdateUnionMapMarkInfo(long id, bool refresh)
        {
            // Only updates with refresh set to false redraw this widget.
            if (!refresh)
            {
                ShowName(true);
            }
        }
        
        /// <summary>
        /// A mark missing from UnionMeta hides the whole widget. needTranslated is passed to
        /// GetContentTranslated: the completion handler passes false, and other callers pass true.
        /// </summary>
        private void ShowName(bool needTranslated)
        {
            var markData = G.Player.GetMeta<UnionMeta>().GetMapMarkData(mShowMarkID);
            if (markData == null)
            {
                Active = false;
                return;
            }
            Active = true;
            Element.SetImage(markData.cfgId);
            
            if (G.Player.GetMeta<UnionMeta>().IsTranslated(mShowMarkID))
            {
                Element.SetText(markData.GetContentTranslated(needTranslated));// 已翻译显示翻译，否则会异步触发 OnMapMarkNameTranslateComplete
            }
            else
            {
                Element.SetText(markData.name);
            }
        }

        private void OnTranslateClick()
        {
            var uniunMeta = G.Player.GetMeta<UnionMeta>();
            // Toggles the flag, so a second click returns to the original name.
            uniunMeta.SetTranslated(mShowMarkID, !uniunMeta.IsTranslated(mShowMarkID));
            ShowName(true);
        }
        
        private void OnMapMarkNameTranslateComplete(long id)
        {
            // Completions for other marks are ignored.
            if (id == mShowMarkID)
            {
                ShowName(false);
            }
        }
    }
}
