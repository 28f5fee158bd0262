/*
 * Switches two button objects for as long as this object exists: Start shows OnShowButton and
 * hides OnHideButton, and OnDestroy reverses that.
 */
using System;
using UnityEngine;

namespace GARBEZO.UI
{
    [Serializable]
    public class GARBEZODropdownTemple : MonoBehaviour
    {
        public GameObject OnShowButton;
        public GameObject OnHideButton;
        
        void Start()
        {
            SetButtonState(true);
        }
    
        private void OnDestroy()
        {
            SetButtonState(false);
        }
    
        void SetButtonState(bool isShow)
        {
            // Both objects must be assigned, because they are used without null checks.
            OnShowButton.SetActive(isShow);
            OnHideButton.SetActive(!isShow);
        }
    }
}
