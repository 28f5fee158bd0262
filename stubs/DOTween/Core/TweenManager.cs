// Stand-in for the DOTween plug-in's tween manager: moves the playing tweens on once a frame, in the stand-in engine's Update phase.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        static readonly List<Tween> sTweens = new List<Tween>();
        static bool sRegistered;

        internal static IReadOnlyList<Tween> Tweens => sTweens;

        internal static void Add(Tween tween)
        {
            if (!sRegistered)
            {
                sRegistered = true;
                Engine.AddPhaseCallback(FramePhase.Update, Update);
            }
            sTweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            sTweens.Remove(tween);
        }

        static void Update()
        {
            float deltaTime = Time.deltaTime;
            float unscaledDeltaTime = Time.unscaledDeltaTime;
            foreach (var tween in sTweens.ToArray())
            {
                if (!tween.Active || tween.Parent != null) continue;
                try
                {
                    tween.Advance(tween.IsIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (System.Exception ex)
                {
                    // As DOTween's safe mode does: a tween whose target fails (e.g. was destroyed) is killed, with a warning.
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + ex.Message);
                    tween.Kill();
                }
            }
        }
    }
}
