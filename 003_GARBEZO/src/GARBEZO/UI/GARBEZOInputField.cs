/*
 * Makes an InputField with optional select-all on focus, per-character validation through a string
 * callback, drag forwarding to an enclosing ScrollRect, and a keyboard-done callback. OnSelect
 * only sets a flag. LateUpdate, after base processing, applies the selection to the touch-screen
 * keyboard, clears the flag, and then checks whether the keyboard reports Done.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class GARBEZOInputField : InputField
    {
        public bool SelectAllFlag;
        
        [SerializeField] public ScrollRect scrollRect;
        
        public Action OnKeyboardDone { get; set; }

        private bool m_ShouldSelectAll;

        /// <summary>
        /// Does not call base.OnSelect; it only requests select-all when SelectAllFlag is set.
        /// </summary>
        public override void OnSelect(BaseEventData eventData)
        {
            if (SelectAllFlag)
            {
                m_ShouldSelectAll = true;
            }
        }

        public void SetOnValidateInput(Func<string, int, string, string> callback)
        {
            // Replaces any earlier onValidateInput. The callback receives the text, the insert
            // index and the typed character as a string, and only the first character of its
            // result is inserted: for example, "AB" inserts 'A'. A null or empty result returns
            // '\0', which the InputField treats as a rejected character. A null callback lets
            // every character through.
            onValidateInput = (s, index, addedChar) =>
            {
                if (callback != null)
                {
                    string result = callback.Invoke(s, index, addedChar.ToString());

                    if (string.IsNullOrEmpty(result))
                    {
                        return '\0';
                    }
                    else
                    {
                        return result[0];
                    }
                }

                return addedChar;
            };
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // Presses and clicks during a drag are ignored, so dragging to scroll does not move
            // the caret or change focus.
            if (eventData.dragging)
            {
                return;
            }
            
            base.OnPointerDown(eventData);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.dragging)
            {
                return;
            }
            
            base.OnPointerClick(eventData);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Each drag phase goes to the field first and then to scrollRect, so the scroll view
            // moves with the drag.
            base.OnBeginDrag(eventData);
            if(scrollRect != null)
            {
                scrollRect.OnBeginDrag(eventData);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            if(scrollRect != null)
            {
                scrollRect.OnDrag(eventData);
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            if(scrollRect != null)
            {
                scrollRect.OnEndDrag(eventData);
            }
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            if (m_ShouldSelectAll)
            {
                if(touchScreenKeyboard != null)
                {
                    // Clamped to the shorter of the two texts, so the range never runs past the
                    // keyboard text: field length 5 and keyboard length 3 give RangeInt(0, 3).
                    var length = Mathf.Min(text?.Length ?? 0, touchScreenKeyboard.text?.Length ?? 0);
                    touchScreenKeyboard.selection = new RangeInt(0, length);
                }

                // Cleared even without a keyboard, so select-all is tried once for each select.
                m_ShouldSelectAll = false;
            }

            CheckKeyboardDoneEvent();
        }

        private void CheckKeyboardDoneEvent()
        {
            // Fires on every LateUpdate while the status stays Done, not once per close.
            if (m_Keyboard != null && m_Keyboard.status == TouchScreenKeyboard.Status.Done)
            {
                OnKeyboardDone?.Invoke();
            }
        }

        private void CheckKeyboardTextValid()
        {
            if (m_Keyboard?.text == null)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            var text = m_Keyboard.text;
            
            // Drops every UTF-16 surrogate half, so characters outside the Basic Multilingual
            // Plane disappear: "a😀b" becomes "ab".
            foreach (var c in text)
            {
                if (!char.IsSurrogate(c))
                {
                    sb.Append(c);
                }
            }

            m_Keyboard.text = sb.ToString();
        }
    }
}
