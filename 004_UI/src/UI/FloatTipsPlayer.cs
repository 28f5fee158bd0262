/*
 * Queues tip data and shows it through pooled copies of a template object. Add enqueues data and
 * starts a repeating frame timer if none is running. Each Update moves expired items back to the
 * Idles stack, then plays at most one queued datum once Interval seconds have passed since the
 * last play. When the queue and the active list are both empty, Update deletes the timer and
 * raises OnPlayComplete. If MaxCount items are already showing, the oldest one is stopped and
 * reused for the new datum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class FloatTipsPlayer<TData, TItem> where TItem : IFloatTipsItem<TData>, new()
    {
        private class PlayInfo
        {
            public TItem item;
            public float endTime;
        }
        
        public float AnimDuration { get; set; }

        private readonly GameObject Template;
        private readonly float Interval; // 两个提示的间隔时间
        private readonly int MaxCount; // 最大同时存在数量

        private readonly List<PlayInfo> Plays = new List<PlayInfo>();
        private readonly Stack<PlayInfo> Idles = new Stack<PlayInfo>();
        private readonly Queue<TData> Datas = new Queue<TData>();
        
        private float mLastPlayTime;
        private long mUpdateTimer;

        public event System.Action OnPlayComplete;
        
        public FloatTipsPlayer(GameObject template, float interval, int maxCount = 8, float defaultDuration = 1)
        {
            Template = template;
            Interval = interval;
            MaxCount = maxCount;
            using var __ = ListPool<DOTweenAnimation>.Get(out var list);
            template.GetComponentsInChildren<DOTweenAnimation>(list);
            // Example: tweens with delay and duration (0.2, 1.0) and (0.5, 0.8) give 1.3 seconds;
            // a template with no tweens uses defaultDuration.
            AnimDuration = list.Count > 0 ? list.Max(a => a.delay + a.duration) : defaultDuration;
        }

        public bool IsPlaying => mUpdateTimer != 0;
        
        public void Add(TData data)
        {
            Datas.Enqueue(data);
            // A nonzero id means a timer is running, so repeated Adds reuse it; IsPlaying reads
            // the same id.
            if (mUpdateTimer == 0)
                mUpdateTimer = G.Timer.AddRepeatForeverFrameTimer(0, 0, Update);
        }

        public void StopAll()
        {
            if (mUpdateTimer != 0)
            {
                G.Timer.DelTimer(mUpdateTimer);
                mUpdateTimer = 0;
            }
            foreach (var play in Plays)
            {
                play.item.Stop();
                // Stopped items return to the pool, but queued data stays in Datas; Clear also
                // empties that queue, and the next Add starts playing it again.
                Idles.Push(play);
            }
            Plays.Clear();
        }

        public void Clear()
        {
            StopAll();
            Datas.Clear();
        }
        
        private void Play(TData data)
        {
            mLastPlayTime = Time.realtimeSinceStartup;
            PlayInfo playInfo;
            if (Plays.Count >= MaxCount)
            {
                playInfo = Plays[0];
                playInfo.item.Stop();
                Plays.RemoveAt(0);
            }
            else
            {
                // A new pool entry wraps a clone of the template, passed in through the item's
                // init accessor.
                playInfo = Idles.Count > 0 ? Idles.Pop() : new PlayInfo { item = new TItem { GameObject = Template.Clone() } };
            }
            
            playInfo.endTime = Time.realtimeSinceStartup + AnimDuration;
            // Moving the object to the last sibling draws the newest tip above the older ones.
            playInfo.item.GameObject.transform.SetAsLastSibling();
            playInfo.item.Play(data);
            Plays.Add(playInfo);
        }
        
        private void Update(float dt)
        {
            for (var i = 0; i < Plays.Count;)
            {
                var info = Plays[i];
                // The scan stops at the first entry that has not expired. Entries are appended in
                // play order, so while AnimDuration is unchanged every later entry ends no sooner.
                if (info.endTime > Time.realtimeSinceStartup) break;
                info.item.Stop();
                Plays.RemoveAt(i);
                Idles.Push(info);
            }
            
            if (Datas.Count > 0)
            {
                // At most one datum is dequeued per call, so a backlog drains one tip at a time,
                // spaced by Interval.
                if (CheckPlayImmediately())
                {
                    Play(Datas.Dequeue());
                }
            }
            else
            {
                if (Plays.Count == 0)
                {
                    G.Timer.DelTimer(mUpdateTimer);
                    mUpdateTimer = 0;
                    OnPlayComplete?.Invoke();
                }
            }
        }
        
        private bool CheckPlayImmediately()
        {
            return Time.realtimeSinceStartup - mLastPlayTime >= Interval;
        }
    }
}
