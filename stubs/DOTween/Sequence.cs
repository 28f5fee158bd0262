// Stand-in for the DOTween plug-in's DG.Tweening.Sequence: tweens and callbacks placed on one timeline.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;
        }

        readonly List<Item> mItems = new List<Item>();
        // Where the last appended tween starts (for Join).
        float mLastStart;
        // The last time applied in this loop (-1: none yet).
        float mLastTime = -1;
        int mLastLoop;

        internal Sequence()
        {
            EaseType = Ease.Linear;
        }

        internal void AddTween(float start, Tween tween)
        {
            TweenManager.Remove(tween);
            tween.Parent = this;
            tween.Playing = true;
            Insert(new Item { Start = start, Tween = tween });
            mLastStart = start;
            float end = start + tween.DurationInSequence;
            if (end > Duration) Duration = end;
        }

        internal void AddCallback(float start, TweenCallback callback)
        {
            Insert(new Item { Start = start, Callback = callback });
            if (start > Duration) Duration = start;
        }

        internal void AddInterval(float interval)
        {
            Duration += interval;
        }

        internal float LastStart => mLastStart;

        // Kept in order of start time, so the tween that started last is applied last.
        void Insert(Item item)
        {
            int i = mItems.Count;
            while (i > 0 && mItems[i - 1].Start > item.Start) i--;
            mItems.Insert(i, item);
        }

        internal override void Startup()
        {
        }

        internal override void ApplyTime(float time, int loop)
        {
            float t = Duration > 0 ? EasedFraction(time) * Duration : 0;
            if (loop != mLastLoop)
            {
                mLastLoop = loop;
                mLastTime = -1;
            }
            // Tweens not reached go back to their start, the latest first.
            for (int i = mItems.Count - 1; i >= 0; i--)
            {
                var item = mItems[i];
                if (item.Tween != null && item.Start > t && item.Tween.StartupDone)
                {
                    item.Tween.ElapsedDelay = 0;
                    item.Tween.GotoPosition(0, false);
                }
            }
            foreach (var item in mItems)
            {
                if (item.Start > t) continue;
                if (item.Tween != null)
                {
                    var tween = item.Tween;
                    if (!tween.Active) continue;
                    float local = t - item.Start;
                    if (local < tween.Delay)
                    {
                        if (tween.StartupDone) tween.GotoPosition(0, false);
                        continue;
                    }
                    tween.ElapsedDelay = tween.Delay;
                    float position = local - tween.Delay;
                    float max = tween.Duration * System.Math.Max(tween.Loops, 1);
                    if (position > max) position = max;
                    // A tween already at its end is left alone, so its callbacks fire once.
                    if (tween.Complete && position >= max) continue;
                    tween.GotoPosition(position, true);
                }
                else if (item.Start > mLastTime && !Rewinding)
                {
                    item.Callback?.Invoke();
                }
            }
            mLastTime = Rewinding ? -1 : t;
        }

        internal void KillChildren()
        {
            foreach (var item in mItems)
                item.Tween?.Kill();
        }
    }
}
