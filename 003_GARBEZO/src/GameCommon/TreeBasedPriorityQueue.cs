/*
 * A priority queue that holds one entry per key, with a priority that can change. A Dictionary
 * finds a key's current entry, and a SortedSet orders entries by priority and then by key, so the
 * smallest priority comes out first. Every change updates both structures together, which lets
 * Enqueue re-prioritize and Remove delete by key without a scan.
 */
using System;
using System.Collections.Generic;

namespace GameCommon {
	public class TreeBasedPriorityQueue<TKey, TPriority>
		where TKey : IComparable<TKey>
		where TPriority : IComparable<TPriority> {
		private Dictionary<TKey, KeyValuePair<TKey, TPriority>> mDict =
			new Dictionary<TKey, KeyValuePair<TKey, TPriority>>();

		private SortedSet<KeyValuePair<TKey, TPriority>> mSet =
			new SortedSet<KeyValuePair<TKey, TPriority>>(sDefaultComparer);

		private static readonly EntryComparer sDefaultComparer = new EntryComparer();

		public void Enqueue(TKey key, TPriority priority) {
			if (key is null) throw new ArgumentNullException(nameof(key));
			if (priority is null) throw new ArgumentNullException(nameof(priority));

			bool exist = mDict.TryGetValue(key, out var oldPair);
			if (exist) {
				// Enqueueing a present key with an equal priority does nothing, and a different
				// priority replaces the old entry. The old pair is removed from the set before the
				// new one is added because the set locates entries by comparing priority and key.
				if (0 == priority.CompareTo(oldPair.Value)) return;

				mDict.Remove(key);
				mSet.Remove(oldPair);
			}

			var newPair = new KeyValuePair<TKey, TPriority>(key, priority);

			mDict.Add(key, newPair);
			mSet.Add(newPair);
		}

		public TKey Peek() {
			if (mSet.Count == 0)
				throw new InvalidOperationException("The queue is empty.");

			return mSet.Min.Key;
		}

		public bool TryPeek(out TKey key, out TPriority priority) {
			if (mSet.Count == 0) {
				key = default;
				priority = default;
				return false;
			}

			var min = mSet.Min;
			key = min.Key;
			priority = min.Value;

			return true;
		}

		public TKey Dequeue() {
			if (mSet.Count == 0)
				throw new InvalidOperationException("The queue is empty.");

			var min = mSet.Min;
			// Removing the entry from both structures keeps Contains and Count in step with the
			// set.
			mDict.Remove(min.Key);
			mSet.Remove(min);

			return min.Key;
		}

		public bool TryDequeue(out TKey key, out TPriority priority) {
			if (mSet.Count == 0) {
				key = default;
				priority = default;
				return false;
			}

			var min = mSet.Min;
			mDict.Remove(min.Key);
			mSet.Remove(min);

			key = min.Key;
			priority = min.Value;

			return true;
		}

		public void Remove(TKey key) {
			if (key is null) throw new ArgumentNullException(nameof(key));

			var exist = mDict.Remove(key, out var entry);
			if (!exist) return;

			mSet.Remove(entry);
		}

		public bool Contains(TKey key) => mDict.ContainsKey(key);

		/// <summary>
		/// Yields entries in ascending priority, with ties in ascending key order.
		/// </summary>
		public IEnumerator<(TKey, TPriority)> GetEnumerator() {
			foreach (var entry in mSet) {
				yield return (entry.Key, entry.Value);
			}
		}

		/// <summary>
		/// Count comes from the Dictionary, which holds the same entries as the set.
		/// </summary>
		public int Count => mDict.Count;


		public void Clear() {
			mDict.Clear();
			mSet.Clear();
		}

		private class EntryComparer : IComparer<KeyValuePair<TKey, TPriority>> {
			public int Compare(KeyValuePair<TKey, TPriority> x, KeyValuePair<TKey, TPriority> y) {
				var priorityComparison = x.Value.CompareTo(y.Value);

				// Falling back to the key keeps entries with equal priority distinct, so the
				// SortedSet stores both; e.g. (b,1) and (a,1) are ordered a before b.
				return 0 == priorityComparison ? x.Key.CompareTo(y.Key) : priorityComparison;
			}
		}
	}
}
