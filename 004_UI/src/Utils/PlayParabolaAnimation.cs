/*
 * Moves this object from a start point to an end point along a curved path with a DOTween path
 * tween. BeginPlay cancels any previous run, completing its callback, picks the curve's bend
 * offset, and starts a coroutine that waits the delay, samples a Bezier curve into waypoints and
 * tweens along them. The completion callback is held in mOnComplete and is cleared before each
 * invocation, so it fires once whether the run ends, is replaced or the component is disabled.
 */
using System;
using System.Collections;
using GameCommon.Random;
using UnityEngine;
using DG.Tweening;

namespace Utils
{
    /// <summary>
    /// 播放抛物线移动动画
    /// </summary>
    public class PlayParabolaAnimation : MonoBehaviour
    {
        /// <summary>
        /// 持续时间
        /// </summary>
        [Header("持续时间")]
        public float duration = 0.2f;
        /// <summary>
        /// 偏移(最大最小值一样不做随机)
        /// </summary>
        [Header("偏移(最大最小值一样不做随机)")]
        public Vector3 offset = Vector3.zero;
        public Vector3 maxOffset = new Vector3(1, 1, 0);
        public Vector3 minOffset = new Vector3(-1, 0, 0);
        /// <summary>
        /// 延迟时间
        /// </summary>
        [Header("延迟时间")]
        public float delayed = 0;
        /// <summary>
        /// 缓和曲线
        /// </summary>
        [Header("缓和曲线")]
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        private Action mOnComplete;

        private Tweener mTweener;
        
        /// <summary>
        /// Completes the pending callback and kills the tween, so a caller is not left waiting.
        /// </summary>
        private void OnDisable()
        {
            mOnComplete?.Invoke();
            mOnComplete = null;
            mTweener?.Kill();
            mTweener = null;
        }

        public void SetDuration(float time)
        {
            this.duration = time;
        }

        public void SetDelayed(float time)
        {
            this.delayed = time;
        }

        public void BeginPlay(Vector3 beginPos, Vector3 endPos, bool isOffset, Action onStart = null, Action onComplete = null)
        {
            StopAllCoroutines();
            mTweener?.Kill();
            mTweener = null;
            // The earlier run's callback is cleared before it is invoked so it cannot fire twice.
            var previous = mOnComplete;
            mOnComplete = null;
            previous?.Invoke();
            // offset is reset on each call, so when isOffset is true the curve gets no extra bend.
            offset = Vector3.zero;
            if (!isOffset)
            {
                // Each axis lerps between minOffset and maxOffset by RandomUtils.Next(1, 1000) /
                // 1000; e.g. x limits -1 and 1 with a draw of 750 give x = 0.5.
                this.offset = new Vector3(Mathf.Lerp(minOffset.x, maxOffset.x, RandomUtils.Next(1, 1000) / 1000f), Mathf.Lerp(minOffset.y, maxOffset.y, RandomUtils.Next(1, 1000) / 1000f), Mathf.Lerp(minOffset.z, maxOffset.z, RandomUtils.Next(1, 1000) / 1000f));
            }
            mOnComplete = onComplete;
            StartCoroutine(PlayAction(beginPos, endPos, onStart));
        }

        private IEnumerator PlayAction(Vector3 beginPos, Vector3 endPos, Action onStart)
        {
            if (delayed > 0)
                yield return WaitForSecondsCache.Wait(delayed);
            onStart?.Invoke();
            // The control point is half the displacement from begin to end, plus the offset.
            Vector3 center = (endPos - beginPos) * 0.5f;

            center += offset;

            Bezierd bezier = new Bezierd(beginPos, center, Vector3.zero, endPos);

            // Samples t = 1/20 through 20/20, so the waypoints omit beginPos and the last one is
            // endPos; the tween starts from the object's current position.
            int segmentCount = 20;

            Vector3[] waypoints = new Vector3[segmentCount];

            for (int i = 1; i <= segmentCount; i++)
            {
                waypoints[i - 1] = bezier.GetPointAtTime((float)i / segmentCount);
            }

            mTweener = transform.DOPath(waypoints, duration).SetEase(easeCurve);
            // Completion waits for duration rather than using the tween's own callback.
            yield return WaitForSecondsCache.Wait(duration);
            var handle = mOnComplete;
            mOnComplete = null;
            handle?.Invoke();
        }
    }
}
