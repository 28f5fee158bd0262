/*
 * Makes a toggleable item that shows one set of children when selected and another set when not.
 * Awake sets the starting selection from whether any ControlChilds entry is active, applies it to
 * all three lists, and hooks Click to an EventTriggerListener on the same object when one exists.
 * Each click flips Selected, whose setter refreshes the children, and then raises
 * OnSelectedChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GARBEZO.UI
{
    [RequireComponent(typeof(EventTrigger))]
    public class GARBEZOContainerItem : UIBehaviour
    {
        /// <summary>
        /// Entries in ControlChildsOn and ControlChilds are shown when the item is selected, and
        /// entries in ControlChildsOff when it is not. All three lists must be non-null, because
        /// the refresh and Awake loop over them without checks.
        /// </summary>
        public List<RectTransform> ControlChildsOn;
        public List<RectTransform> ControlChildsOff;
        public List<RectTransform> ControlChilds;

        [NonSerialized] private RectTransform m_Rect;

        private RectTransform rectTransform
        {
            get => m_Rect == null ? m_Rect = GetComponent<RectTransform>() : m_Rect;
            set => m_Rect = value;
        }

        [NonSerialized] private bool m_Selected;

        public bool Selected
        {
            get => m_Selected;
            set
            {
                m_Selected = value;
                // Refreshes even when the value is unchanged.
                RefreshSelectState(m_Selected);
            }
        }

        public Action<bool> OnSelectedChange;

        public void Click(GameObject gameobject, BaseEventData baseEventData)
        {
            Selected = !Selected;

            OnSelectedChange?.Invoke(Selected);
            // The setter has already refreshed, so this second pass reapplies the current state
            // after listeners run and overrides any child visibility they changed.
            RefreshSelectState(Selected);
        }

        void RefreshSelectState(bool selected)
        {
            foreach (var trans in ControlChilds)
            {
                trans.gameObject.SetActive(selected);
            }

            foreach (var trans in ControlChildsOn)
            {
                trans.gameObject.SetActive(selected);
            }

            foreach (var trans in ControlChildsOff)
            {
                trans.gameObject.SetActive(!selected);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Drops the listeners so the destroyed item keeps no callback references.
            OnSelectedChange = null;
        }

        protected override void Awake()
        {
            base.Awake();
            // Selected starts false, and the first active child switches it to true. With no
            // active child, or an empty list, everything starts unselected.
            foreach (var trans in ControlChilds)
            {
                if (trans.gameObject)
                {
                    if (trans.gameObject.activeSelf)
                    {
                        Selected = true;
                        break;
                    }
                }
            }

            foreach (var trans in ControlChilds)
            {
                if (trans.gameObject)
                {
                    trans.gameObject.SetActive(Selected);
                }
            }

            foreach (var trans in ControlChildsOn)
            {
                if (trans.gameObject)
                {
                    trans.gameObject.SetActive(Selected);
                }
            }

            foreach (var trans in ControlChildsOff)
            {
                if (trans.gameObject)
                {
                    trans.gameObject.SetActive(!Selected);
                }
            }

            // Click is registered only when an EventTriggerListener is present; if there is none,
            // it must be hooked up from elsewhere.
            var eventTrigger = base.gameObject.GetComponent<EventTriggerListener>();
            if (eventTrigger != null)
            {
                eventTrigger.AddListener(EventTriggerType.Click, Click);
            }
        }

        public void RemoveControlChild(GameObject go)
        {
            // go must not be null. A missing RectTransform only logs, and the lookups below then
            // search for null.
            var rt = go.GetComponent<RectTransform>();

            if (rt == null)
            {
                D.I?.Warn("[GARBEZOContainerItem] RemoveControlChild : remove item is not has RectTransform");
            }

            // Removes only the first occurrence from each list and does not change the child's
            // active state. The warning covers ControlChilds only.
            if (ControlChilds != null && ControlChilds.Contains(rt))
            {
                ControlChilds.Remove(rt);
            }
            else
            {
                D.I?.Warn("[GARBEZOContainerItem] RemoveControlChild : remove item is not exist in list");
            }

            if (ControlChildsOn != null && ControlChildsOn.Contains(rt))
            {
                ControlChildsOn.Remove(rt);
            }

            if (ControlChildsOff != null && ControlChildsOff.Contains(rt))
            {
                ControlChildsOff.Remove(rt);
            }
        }
    }
}
