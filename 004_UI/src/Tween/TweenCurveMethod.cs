using System;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Drives every UITweener on an object at once, and on its children too when asked, so a
    /// screen resets, plays or replays a whole set of tweens with one call.
    /// </summary>
    public static class TweenCurveMethod
    {
        private static UITweener[] GetTweeners(GameObject go, bool includeChildren)
        {
            return includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        }

        public static void ResetToBegin(GameObject go, bool includeChildren)
        {
            foreach (var tweener in GetTweeners(go, includeChildren))
            {
                tweener.ResetToBegin();
            }
        }

        public static void Play(GameObject go, bool forward, bool includeChildren)
        {
            foreach (var tweener in GetTweeners(go, includeChildren))
            {
                if (forward)
                {
                    tweener.PlayForward();
                }
                else
                {
                    tweener.PlayReverse();
                }
            }
        }

        /// <summary>
        /// Snaps each tween to the start of the given direction and plays it. onFinished gets the
        /// object once the last Once tween has ended, or at once when there is none.
        /// </summary>
        public static void ResetAndPlay(GameObject go, bool forward, bool includeChildren, Action<GameObject> onFinished = null)
        {
            int left = 0;
            foreach (var tweener in GetTweeners(go, includeChildren))
            {
                if (forward)
                {
                    tweener.ResetToBegin();
                }
                else
                {
                    tweener.ResetToEnd();
                }

                if (onFinished != null && tweener.style == UITweener.Style.Once)
                {
                    left++;
                    Action handler = null;
                    handler = () =>
                    {
                        tweener.OnFinished -= handler;
                        if (--left == 0)
                        {
                            onFinished(go);
                        }
                    };
                    tweener.OnFinished += handler;
                }
            }

            Play(go, forward, includeChildren);
            if (left == 0)
            {
                onFinished?.Invoke(go);
            }
        }
    }
}
