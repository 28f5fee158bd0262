/*
 * Event payloads for the unload flow. The service raises the before-args when an unload is queued
 * and the success-args with the operation's elapsed time. It raises the failure-args with the
 * reason and an exception slot, which it fills with null. Each struct just holds readonly fields
 * set once by its constructor.
 */
using System;

namespace Services.Scene
{
    public struct UnloadSceneBeforeEventArgs
    {
        public readonly UnloadSceneData Data;
        

        public UnloadSceneBeforeEventArgs(UnloadSceneData data)
        {
            Data = data;
        }
    }
    public struct UnloadSceneSuccessEventArgs
    {
        public readonly TimeSpan Elapsed;
        public readonly UnloadSceneData Data;

        public UnloadSceneSuccessEventArgs(UnloadSceneData data, TimeSpan elapsed)
        {
            Elapsed = elapsed;
            Data = data;
        }

    }

    public struct UnloadSceneFailureEventArgs
    {
        public readonly UnloadSceneData Data;
        public readonly UnloadSceneResult Reason;
        public readonly Exception Exception;

        public UnloadSceneFailureEventArgs(UnloadSceneData data, UnloadSceneResult reason, Exception exception)
        {
            Data = data;
            Reason = reason;
            Exception = exception;
        }
    }
}
