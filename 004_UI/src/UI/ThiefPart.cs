/*
 * Unity component for one part of a thief object. In Awake, a part flagged isHideout gets an
 * EffectDisplay through GARBEZO.Common.CheckAddComponent, and an unassigned collider falls back to
 * the Collider on the same GameObject. ShowEffect and EnableCollider act only on what exists, so
 * calls on non-hideout parts, parts without a collider, or calls made before Awake do nothing.
 */
using UnityEngine;
using GameCommon;
using Utils;
using GARBEZO;

namespace UI
{
    public class ThiefPart : MonoBehaviour
    {
        [SerializeField]
        public bool isHideout = false;
        [SerializeField]
        private Collider partCollider = null;
        private EffectDisplay mEffectDisplay;

        void Awake()
        {
            if (isHideout)
            {
                mEffectDisplay = GARBEZO.Common.CheckAddComponent<EffectDisplay>(gameObject);
            }
            if (partCollider == null)
            {
                partCollider = GetComponent<Collider>();
            }
        }
        public void ShowEffect(string effectName)
        {
            if (mEffectDisplay != null)
            {
                mEffectDisplay.DisplayKey = effectName;
            }
        }
        public void EnableCollider(bool enable)
        {
            if (partCollider != null)
            {
                partCollider.enabled = enable;
            }
        }
    }
}
