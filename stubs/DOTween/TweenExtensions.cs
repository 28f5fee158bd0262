// Stand-in for the DOTween plug-in's DG.Tweening.TweenExtensions: controlling a tween (a null or killed tween is ignored, as in DOTween).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            // A tween inside a sequence is killed here too, while DOTween ignores Kill on a nested
            // tween.
            if (t == null || !t.Active) return;
            if (complete) t.DoComplete();
            t.Kill();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.Active || t.Parent != null) return t;
            t.Playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.Active || t.Parent != null) return t;
            t.Playing = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.Active || t.Parent != null) return;
            t.isBackwards = false;
            t.Play();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.Active || t.Parent != null) return;
            t.isBackwards = true;
            t.Play();
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.Active || t.Parent != null) return;
            t.DoRewind(includeDelay);
            t.isBackwards = false;
            t.Play();
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.Active || t.Parent != null) return;
            t.isBackwards = false;
            t.DoRewind(includeDelay);
        }

        // Sends the tween to a time after its delay; it plays from there when asked.
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.Active || t.Parent != null) return;
            t.ElapsedDelay = t.Delay;
            t.GotoPosition(to, false);
            if (t.Active) t.Playing = andPlay;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.Active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.Active && t.Playing;
        }
    }
}
