/*
 * Collects per-frame FPS samples and sends them in batches, each tagged with the render quality
 * and a game state name. A batch is flushed every 60 s by a repeating timer, and also when quality
 * changes (tagged with the old quality), when the game state changes (tagged with the state being
 * left) and on DeInit. Every flush clears the samples and resets the window start. Event-driven
 * flushes restart the timer, so the next periodic send comes a full minute later.
 */
using UnityEngine;
using TGS.Chat;
using System.Collections.Generic;
using Logic;

namespace GARBEZO
{
    public class FpsReporter
    {
        public void Init()
        {
            GameQuality.QualityChanged += OnQualityChanged;
            GameEvent.EventMgr.I.RegisterEvent<int?, int>(GameEvent.TEventType.GameStateChanged, OnGameStateChanged, this);
            RestartTimer();
        }

        public void DeInit()
        {
            GameQuality.QualityChanged -= OnQualityChanged;
            GameEvent.EventMgr.I.UnregisterEvent(this);
            DoSend(GameQuality.Quality, GameApp.I.GetModule<GameStateModule>().CurStateName);
            ClearTimer();
        }

        public void RecordFPS(float f)
        {
            // The cast truncates: 59.9 is stored as 59.
            mFpsDataList.Add((int)f);
        }

        private void RestartTimer()
        {
            ClearTimer();
            mSendTimer = G.Timer.AddRepeatForeverTimer(60000L, 60000L, (_) =>
            {
                DoSend(GameQuality.Quality, GameApp.I.GetModule<GameStateModule>().CurStateName);
            });
        }

        private void ClearTimer()
        {
            if (mSendTimer != 0)
            {
                G.Timer.DelTimer(mSendTimer);
                mSendTimer = 0;
            }
        }

        private void OnQualityChanged(GameQuality.RenderQuality from, GameQuality.RenderQuality to)
        {
            DoSend(from, GameApp.I.GetModule<GameStateModule>().CurStateName);
            RestartTimer();
        }

        private void OnGameStateChanged(int? from, int to)
        {
            string stageName = null;
            if (from != null)
            {
                // from is null for the first state, so the batch is sent under the name "null".
                stageName = GameApp.I.GetModule<GameStateModule>().GetStateName(from.Value);
            }
            DoSend(GameQuality.Quality, stageName);
            RestartTimer();
        }

        private void DoSend(GameQuality.RenderQuality quality, string stageName)
        {
            if (stageName == null)
            {
                stageName = "null";
            }
            // An empty window sends nothing but still resets the start time.
            if (mFpsDataList.Count > 0)
            {
                // The last argument is the length of the window in seconds since the previous
                // flush. For example, a flush at 130.0 s after one at 70.0 s reports 60.0.
                Singleton<TgsHelper>.Instance.TraceClientFps(quality.ToString(), stageName, Time.unscaledTime, mFpsDataList, Time.unscaledTime - mRecordStartTime);
            }
            mFpsDataList.Clear();
            mRecordStartTime = Time.unscaledTime;
        }

        private float mRecordStartTime = 0f;
        private List<int> mFpsDataList = new List<int>();
        private long mSendTimer = 0;
    }
}
