/*
 * Task helpers. Init records the calling thread's ID, against which LogErrorIfNotOnMainThread
 * compares the current thread. The Monitor overloads return the task they receive as is. The
 * switch methods forward to UniTask's thread switches. The ExceptionHandled extensions read a
 * private flag of a faulted Task through reflection to tell whether its exception was observed,
 * and ValueTask versions convert to Task first.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;
using GARBEZO;

namespace GameCommon
{
    public static class TaskUtility
    {
        public static void Init()
        {
            // Whichever thread calls this becomes the reference thread, and a later call from
            // another thread replaces it.
            MainThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        public static int MainThreadID { get; private set; }

        /// <summary>
        /// 检查是否在主线程
        /// </summary>
        public static void LogErrorIfNotOnMainThread()
        {
            // Until Init runs, MainThreadID is 0, so every caller is reported. Nothing is logged
            // while D.I is null.
            if (Thread.CurrentThread.ManagedThreadId != MainThreadID)
                D.I?.Error("Not on main thread");
        }

        public static System.Threading.Tasks.Task Monitor(System.Threading.Tasks.Task task, string desc, bool reloadCheck, bool errorOnFailed)
        {
            return task;
        }

        public static Task<T> Monitor<T>(Task<T> task, string desc, bool reloadCheck, bool errorOnFailed)
        {
            return task;
        }

        public static ValueTask<T> Monitor<T>(ValueTask<T> task, string desc, bool reloadCheck, bool errorOnFailed)
        {
            return task;
        }

        public static ValueTask Monitor(ValueTask task, string desc, bool reloadCheck, bool errorOnFailed)
        {
            return task;
        }

        public static UniTask Monitor(UniTask task, string desc)
        {
            return task;
        }

        public static UniTask<T> Monitor<T>(UniTask<T> task, string desc)
        {
            return task;
        }

        public static SwitchToMainThreadAwaitable SwitchToMainThread(string a)
        {
            // The string argument is not passed on. Awaiting the returned awaitable resumes on the
            // main thread through UniTask.
            return UniTask.SwitchToMainThread();
        }
        
        public static SwitchToThreadPoolAwaitable SwitchToThreadPool(string a)
        {
            return UniTask.SwitchToThreadPool();
        }

        public static bool? ExceptionHandled(this ValueTask task)
        {
            // A ValueTask that has not faulted yields null. A faulted one is turned into a Task
            // with AsTask so the Task overload below can inspect it.
            return task.IsFaulted ? task.AsTask().ExceptionHandled() : null;
        }

        public static bool? ExceptionHandled<T>(this ValueTask<T> task)
        {
            return task.IsFaulted ? task.AsTask().ExceptionHandled() : null;
        }

        /// <summary>
        /// 检测task中的Exception是否已被捕获处理
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static bool? ExceptionHandled(this System.Threading.Tasks.Task task)
        {
            // Null covers both a task that did not fault and every lookup failure below, so only
            // true or false is a definite answer.
            if (!task.IsFaulted) return null;

            try
            {
                // Walks private fields by name: m_contingentProperties on the task, then
                // m_exceptionsHolder, then the holder's m_isHandled flag. If any name is missing
                // at runtime, the code logs a warning and returns null.
                var m_contingentProperties =
                    task.GetType().GetField("m_contingentProperties",
                            BindingFlags.NonPublic | BindingFlags.Instance)
                        ?.GetValue(task);
                if (m_contingentProperties == null)
                {
                    D.I?.Warn("Task.ExceptionHandled error: m_contingentProperties is null");
                    return null;
                }

                var m_exceptionsHolder =
                    m_contingentProperties.GetType()
                        .GetField("m_exceptionsHolder", BindingFlags.Instance | BindingFlags.NonPublic)
                        ?.GetValue(m_contingentProperties);
                if (m_exceptionsHolder == null)
                {
                    D.I?.Warn("Task.ExceptionHandled error: m_exceptionsHolder is null");
                    return null;
                }

                var m_isHandled =
                    m_exceptionsHolder.GetType()
                        .GetField("m_isHandled", BindingFlags.Instance | BindingFlags.NonPublic);
                if (m_isHandled == null)
                {
                    D.I?.Warn("Task.ExceptionHandled error: m_isHandled is null");
                    return null;
                }

                // The as bool? cast yields null instead of throwing if the field holds something
                // other than a bool.
                return m_isHandled.GetValue(m_exceptionsHolder) as bool?;
            }
            catch (Exception e)
            {
                // Reflection errors are logged as warnings and swallowed, so execution falls
                // through to the null return.
                D.I?.Warn("Task.ExceptionHandled error: " + e.Message);
            }

            return null;
        }
    }
}
