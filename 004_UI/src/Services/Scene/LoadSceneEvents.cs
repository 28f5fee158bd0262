/*
 * Payloads for each scene-load stage: before loading, progress, success with the elapsed time, and
 * failure with a LoadSceneResult reason and an exception. Each one carries the LoadSceneData of
 * the request, so listeners can tell which load it concerns.
 */
using System;

namespace Services.Scene {
    public struct LoadSceneBeforeEventArgs {
        public readonly LoadSceneData Data;

        public LoadSceneBeforeEventArgs(LoadSceneData data) {
            Data = data;
        }
    }

    public struct LoadSceneProgressEventArgs {
        public readonly LoadSceneData Data;
        public readonly float Progress;

        public LoadSceneProgressEventArgs(LoadSceneData data, float progress) {
            Data = data;
            Progress = progress;
        }
    }

    public struct LoadSceneSuccessEventArgs {
        public readonly LoadSceneData Data;
        public readonly TimeSpan Elapsed;

        public LoadSceneSuccessEventArgs(LoadSceneData data, TimeSpan elapsed) {
            Data = data;
            Elapsed = elapsed;
        }
    }

    public struct LoadSceneFailureEventArgs {
        public readonly LoadSceneData Data;
        public readonly LoadSceneResult Reason;
        public readonly Exception Exception;

        public LoadSceneFailureEventArgs(LoadSceneData data, LoadSceneResult reason, Exception exception) {
            Data = data;
            Reason = reason;
            Exception = exception;
        }
    }
}
