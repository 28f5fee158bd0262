using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Runs coroutines for code that is no MonoBehaviour, on one hidden host object that lives for
    /// the whole game. A coroutine started under a key replaces the one running under that key,
    /// and can be stopped by the key.
    /// </summary>
    public static class CoroutineMgr
    {
        private class Host : MonoBehaviour
        {
        }

        private static Host sHost;
        private static readonly Dictionary<string, KeyedEntry> sKeyed = new();

        private static Host GetHost()
        {
            if (sHost == null)
            {
                var go = new GameObject(nameof(CoroutineMgr));
                UnityEngine.Object.DontDestroyOnLoad(go);
                sHost = go.AddComponent<Host>();
                sKeyed.Clear();
            }
            return sHost;
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return GetHost().StartCoroutine(routine);
        }

        public static Coroutine StartCoroutine(IEnumerator routine, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return StartCoroutine(routine);
            }

            StopCoroutine(key);
            // The entry is made before the start, because a routine's first step runs inside
            // StartCoroutine and may already end it there.
            var entry = new KeyedEntry();
            sKeyed[key] = entry;
            var coroutine = GetHost().StartCoroutine(RunKeyed(routine, key, entry));
            entry.Coroutine = coroutine;
            return coroutine;
        }

        private class KeyedEntry
        {
            public Coroutine Coroutine;
        }

        private static IEnumerator RunKeyed(IEnumerator routine, string key, KeyedEntry entry)
        {
            try
            {
                while (routine.MoveNext())
                {
                    yield return routine.Current;
                }
            }
            finally
            {
                if (sKeyed.TryGetValue(key, out var current) && current == entry)
                {
                    sKeyed.Remove(key);
                }
            }
        }

        public static void StopCoroutine(string key)
        {
            if (key != null && sKeyed.Remove(key, out var entry) && sHost != null && entry.Coroutine != null)
            {
                sHost.StopCoroutine(entry.Coroutine);
            }
        }

        public static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null && sHost != null)
            {
                sHost.StopCoroutine(coroutine);
            }
        }

        public static void StopAllCoroutines()
        {
            sKeyed.Clear();
            if (sHost != null)
            {
                sHost.StopAllCoroutines();
            }
        }

        /// <summary>
        /// Calls the action once, after the given seconds of game time.
        /// </summary>
        public static Coroutine DelayCall(float seconds, Action action)
        {
            return StartCoroutine(YieldDelayCall(seconds, action));
        }

        private static IEnumerator YieldDelayCall(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }
    }
}
