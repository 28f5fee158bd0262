/*
 * Replay step that shakes the world view camera with a DOTween position shake and reports through
 * needImmediateEnd that it can end at once, while the tween plays on; Stop kills the tween only if
 * it is still active.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 回放表演——镜头晃动
    /// </summary>
    public class CameraShakeAction : UIReplayPerformBase
    {
        private Tweener mShakeTweener;

        public CameraShakeAction(Action end = null, int sort = 0) : base(end, sort)
        {
        }

        public override bool Start(out bool needImmediateEnd)
        {
            mShakeTweener = Shake(FollowUnitPosition.sViewWorldCamera.transform);
            needImmediateEnd = true;
            return true;
        }

        public override void Stop(bool bClear)
        {
            if (mShakeTweener == null || !mShakeTweener.IsActive()) return;
            // Kill(true) completes the tween before killing it, so the camera is left at the
            // shake's end rather than mid-offset.
            mShakeTweener.Kill(true);
            mShakeTweener = null;
        }
        
        private static Tweener Shake(Transform transform, float duration = 0.5f, float strength = 0.5f, int vibrato = 10, float randomness = 90f)
        {
            return transform.DOShakePosition(duration, strength, vibrato, randomness, false);
        }
    }
}
