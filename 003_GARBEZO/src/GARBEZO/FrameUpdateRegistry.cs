using System;
using System.Collections.Generic;

namespace GARBEZO
{
    /// <summary>
    /// Per-frame, per-second and late-frame callbacks for objects that are no MonoBehaviour; the
    /// game's runner drives Update and LateUpdate each frame. Each owner holds at most one callback
    /// of each kind, and callbacks added or removed during a pass take effect from the next pass.
    /// The per-second callbacks get the time gathered since their last call.
    /// </summary>
    public static class FrameUpdateRegistry
    {
        private class Group
        {
            private readonly Dictionary<object, Action<float>> mCallbacks = new();
            private readonly List<KeyValuePair<object, Action<float>>> mSnapshot = new();
            private bool mDirty = true;

            public void Add(object owner, Action<float> callback)
            {
                if (owner == null || callback == null)
                {
                    return;
                }
                mCallbacks[owner] = callback;
                mDirty = true;
            }

            public void Remove(object owner)
            {
                if (owner != null && mCallbacks.Remove(owner))
                {
                    mDirty = true;
                }
            }

            public void Run(float time)
            {
                if (mDirty)
                {
                    mSnapshot.Clear();
                    mSnapshot.AddRange(mCallbacks);
                    mDirty = false;
                }

                foreach (var pair in mSnapshot)
                {
                    // An owner removed earlier in this pass is skipped.
                    if (mDirty && !mCallbacks.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    try
                    {
                        pair.Value(time);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormatWithoutStackTrace("FrameUpdateRegistry: {0} failed: {1}", pair.Key, e);
                    }
                }
            }
        }

        private static readonly Group sUpdates = new();
        private static readonly Group sLateUpdates = new();
        private static readonly Group sPerSecondUpdates = new();
        private static float sSecondTime;

        public static void RegisterUpdate(object owner, Action<float> callback) => sUpdates.Add(owner, callback);
        public static void UnregisterUpdate(object owner) => sUpdates.Remove(owner);
        public static void RegisterLateUpdate(object owner, Action<float> callback) => sLateUpdates.Add(owner, callback);
        public static void UnregisterLateUpdate(object owner) => sLateUpdates.Remove(owner);
        public static void RegisterPerSecondUpdate(object owner, Action<float> callback) => sPerSecondUpdates.Add(owner, callback);
        public static void UnregisterPerSecondUpdate(object owner) => sPerSecondUpdates.Remove(owner);

        public static void Update(float deltaTime)
        {
            sUpdates.Run(deltaTime);

            sSecondTime += deltaTime;
            if (sSecondTime >= 1f)
            {
                var elapsed = sSecondTime;
                sSecondTime = 0f;
                sPerSecondUpdates.Run(elapsed);
            }
        }

        public static void LateUpdate(float deltaTime)
        {
            sLateUpdates.Run(deltaTime);
        }
    }
}
