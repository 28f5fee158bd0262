// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTaskExtensions (Forget, Forget with a handler, SuppressCancellationThrow, AttachExternalCancellation, ContinueWith, ToUniTask).
using System;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskExtensions
    {
        // Runs the task to its end; an exception nobody awaits goes to UniTaskScheduler.UnobservedTaskException.
        public static void Forget(this UniTask task)
        {
            var awaiter = task.GetAwaiter();
            if (awaiter.IsCompleted)
            {
                ReportIfFailed(awaiter);
                return;
            }
            awaiter.OnCompleted(() => ReportIfFailed(awaiter));
        }

        // Runs the task to its end; an exception goes to the handler instead.
        public static void Forget(this UniTask task, Action<Exception> exceptionHandler)
        {
            Forget(Catch(task, exceptionHandler));
        }

        static async UniTask Catch(UniTask task, Action<Exception> exceptionHandler)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                exceptionHandler(ex);
            }
        }

        public static void Forget<T>(this UniTask<T> task)
        {
            Forget((UniTask)task);
        }

        static void ReportIfFailed(UniTask.Awaiter awaiter)
        {
            try
            {
                awaiter.GetResult();
            }
            catch (Exception ex)
            {
                UniTaskScheduler.PublishUnobservedTaskException(ex);
            }
        }

        // true when the task was canceled; other exceptions still throw.
        public static async UniTask<bool> SuppressCancellationThrow(this UniTask task)
        {
            try
            {
                await task;
                return false;
            }
            catch (OperationCanceledException)
            {
                return true;
            }
        }

        public static async UniTask<(bool IsCanceled, T Result)> SuppressCancellationThrow<T>(this UniTask<T> task)
        {
            try
            {
                return (false, await task);
            }
            catch (OperationCanceledException)
            {
                return (true, default);
            }
        }

        // Completes with the task, or is canceled as soon as the token is (the task itself keeps running).
        public static UniTask AttachExternalCancellation(this UniTask task, CancellationToken cancellationToken)
        {
            return AttachExternalCancellation(ToUnitTask(task), cancellationToken);
        }

        public static UniTask<T> AttachExternalCancellation<T>(this UniTask<T> task, CancellationToken cancellationToken)
        {
            if (!cancellationToken.CanBeCanceled || task.Status != UniTaskStatus.Pending) return task;
            if (cancellationToken.IsCancellationRequested)
            {
                var canceled = new UniTaskPromise<T>();
                canceled.TrySetCanceled(cancellationToken);
                return new UniTask<T>(canceled);
            }
            var promise = new UniTaskPromise<T>();
            var registration = cancellationToken.Register(() => promise.TrySetCanceled(cancellationToken));
            var awaiter = task.GetAwaiter();
            awaiter.OnCompleted(() =>
            {
                registration.Dispose();
                try
                {
                    promise.TrySetResult(awaiter.GetResult());
                }
                catch (Exception ex)
                {
                    promise.TrySetException(ex);
                }
            });
            return new UniTask<T>(promise);
        }

        static async UniTask<bool> ToUnitTask(UniTask task)
        {
            await task;
            return true;
        }

        public static async UniTask ContinueWith(this UniTask task, Action continuationFunction)
        {
            await task;
            continuationFunction();
        }

        public static async UniTask ContinueWith<T>(this UniTask<T> task, Action<T> continuationFunction)
        {
            continuationFunction(await task);
        }

        public static async UniTask<TR> ContinueWith<T, TR>(this UniTask<T> task, Func<T, TR> continuationFunction)
        {
            return continuationFunction(await task);
        }

        // The task's end is awaited on the thread that awaits it (the engine's main thread posts it into a frame).
        public static async UniTask ToUniTask(this Task task)
        {
            await task;
        }

        public static async UniTask<T> ToUniTask<T>(this Task<T> task)
        {
            return await task;
        }
    }
}
