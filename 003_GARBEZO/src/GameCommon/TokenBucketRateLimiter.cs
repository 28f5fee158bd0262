/*
 * Counts tokens up to mMaxTokens. Callers take one token at once with Acquire, or with
 * AcquireAsync, which queues a TaskCompletionSource when no token is left. Tokens are added only
 * by TryReplenish, which then hands the new tokens to queued waiters in FIFO order, so tokens only
 * build up while the queue is empty.
 */
using System.Collections.Generic;

namespace GameCommon {
	public class TokenBucketRateLimiter {
		private readonly int mMaxTokens;

		private readonly int mMaxWaitingRequests;

		private readonly Queue<System.Threading.Tasks.TaskCompletionSource<bool>> mWaitingRequests =
			new Queue<System.Threading.Tasks.TaskCompletionSource<bool>>();

		private int mTokens;

		public TokenBucketRateLimiter(
			int maxTokens = 100, int maxWaitingRequests = 1000, int initialTokens = 0) {
			if (maxTokens <= 0) throw new System.ArgumentOutOfRangeException(nameof(maxTokens));
			// A negative maxWaitingRequests means no queue limit; zero means AcquireAsync never
			// queues and returns false whenever no token is left.
			if (maxWaitingRequests < 0)
				maxWaitingRequests = int.MaxValue;
			if (initialTokens < 0) throw new System.ArgumentOutOfRangeException(nameof(initialTokens));
			if (initialTokens > maxTokens)
				throw new System.ArgumentOutOfRangeException(nameof(initialTokens));

			mMaxTokens = maxTokens;
			mMaxWaitingRequests = maxWaitingRequests;
			mTokens = initialTokens;
		}

		public bool Acquire() {
			// Never waits: it returns false when no whole token is left.
			if (mTokens >= 1) {
				mTokens--;
				return true;
			}

			return false;
		}

		public System.Threading.Tasks.Task<bool> AcquireAsync() {
			if (mTokens >= 1) {
				mTokens--;
				return System.Threading.Tasks.Task.FromResult(true);
			}

			// When the queue is full the request is refused at once with a completed false task.
			if (mWaitingRequests.Count >= mMaxWaitingRequests)
				return System.Threading.Tasks.Task.FromResult(false);


			// RunContinuationsAsynchronously keeps awaiting code from running inline inside
			// TrySetResult, and so inside the TryReplenish call that completes it.
			var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>(
				System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
			mWaitingRequests.Enqueue(tcs);

			return tcs.Task;
		}

		public int TryReplenish(int count = 1) {
			if (count <= 0) throw new System.ArgumentOutOfRangeException(nameof(count));

			int oldToken = mTokens;
			// Clamped at the cap: with max 100 and 98 tokens, TryReplenish(5) leaves 100 and
			// returns 2; at the cap it returns 0 and wakes nobody.
			mTokens = System.Math.Min(mMaxTokens, mTokens + count);
			int actualAdded = mTokens - oldToken;

			if (oldToken != mTokens) {
				CompleteWaitingRequests();
			}

			return actualAdded;
		}

		private void CompleteWaitingRequests() {
			// Each waiter takes one token in queue order; e.g. 3 waiters and 2 new tokens complete
			// the first two and leave the third queued with 0 tokens.
			while (mWaitingRequests.Count > 0 && mTokens > 0) {
				var tcs = mWaitingRequests.Dequeue();
				if (mTokens >= 1) {
					mTokens--;
					tcs.TrySetResult(true);
				} else {
					break;
				}
			}
		}
	}
}
