/*
 * Sets the active state of a group of GameObjects from the tween factor. It switches only at the
 * ends rather than interpolating. The group is mObj when assigned, otherwise the object's
 * children, captured once on first access. Value reads and writes that state through the first
 * object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Tween
{
    public class TweenActive : UITweener
    {
        public bool from;
        public bool to = true;

        public GameObject[] mObj;
        public GameObject[] root
        {
            get
            {
                if (mObj == null || mObj.Length == 0)
                {
                    int childCount = transform.childCount;
                    if (childCount > 0)
                    {
                        mObj = new GameObject[childCount];
                        for (int i = 0; i < childCount; i++)
                        {
                            var child = transform.GetChild(i).gameObject;
                            mObj[i] = child;
                        }
                    }
                }

                return mObj;
            }
        }

        public bool Value
        {
            get {
                return root != null && root.Length > 0 && root[0].activeSelf;
            }
            set {
                // Nothing is written when the first object already matches, so other objects that
                // differ from it are left as they are.
                if (root == null || root.Length == 0 || root[0].activeSelf == value)
                    return;
                
                foreach (var go in root)
                {
                    go.SetActive(value);
                }
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // With a positive AmountPerDelta, the objects switch to "to" only at factor 1.
            // Otherwise they return to "from" only at factor 0 and hold "to" before that.
            if (AmountPerDelta > 0)
            {
                Value = Mathf.Approximately(factor, 1f) ? to : from;
            }
            else
            {
                Value = Mathf.Approximately(factor, 0f) ? from : to;
            }
        }

        [ContextMenu("Quick Set Current In From")]
        public override void SetCurrentValueToStart()
        {
            from = Value;
        }

        [ContextMenu("Quick Set Current In To")]
        public override void SetCurrentValueToEnd()
        {
            to = Value;
        }
    }
}
