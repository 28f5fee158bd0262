/*
 * A set that keeps up to four distinct items in a List with linear Contains checks and moves them
 * into a HashSet once a fifth is added. It returns to the List when removals bring the count to
 * two or fewer, or on Clear. Exactly one storage field is non-null, and IsArrayMode reads the mode
 * from the list field.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon {
	public class SmartSet<T> : ICollection<T> {
		private const int THRESHOLD = 4;

		private HashSet<T> mHashSetStorage;
		private List<T> mListStorage;

		#region 构造函数
		public SmartSet() {
			mListStorage = new List<T>(1);
		}

		public SmartSet(int capacity) {
			if (capacity < 0)
				throw new ArgumentOutOfRangeException(nameof(capacity),
				                                      "ArgumentOutOfRange_NeedNonNegNum");

			if (capacity <= THRESHOLD) {
				mListStorage = new List<T>(capacity);
			} else {
				mHashSetStorage = new HashSet<T>(capacity);
			}
		}

		public SmartSet(ICollection<T> collection) {
			if (collection == null)
				throw new ArgumentNullException(nameof(collection));

			// Small inputs are de-duplicated by hand because the list does not reject repeats the
			// way HashSet does; e.g. {a, a, b} gives Count 2.
			if (collection.Count <= THRESHOLD) {
				mListStorage = new List<T>(collection.Count);
				foreach (var item in collection) {
					if (!mListStorage.Contains(item)) mListStorage.Add(item);
				}
			} else {
				mHashSetStorage = new HashSet<T>(collection);
			}
		}
		#endregion


		public int Count => IsArrayMode ? mListStorage.Count : mHashSetStorage.Count;

		public bool IsReadOnly => false;

		public void Add(T item) {
			if (!IsArrayMode) {
				mHashSetStorage.Add(item);
				return;
			}

			// A repeat is dropped without error in both modes. With four items stored, a fifth
			// distinct one converts storage to a HashSet.
			if (mListStorage.Contains(item)) return;

			if (mListStorage.Count < THRESHOLD) {
				mListStorage.Add(item);
			} else {
				SwitchToHashSetMode();
				mHashSetStorage.Add(item);
			}
		}

		public void Clear() {
			if (IsArrayMode) {
				mListStorage.Clear();
			} else {
				mHashSetStorage.Clear();
				// Clearing in HashSet mode also returns to list mode.
				SwitchToArrayMode();
			}
		}

		public bool Contains(T item) {
			return IsArrayMode ? mListStorage.Contains(item) : mHashSetStorage.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex) {
			if (IsArrayMode) {
				mListStorage.CopyTo(array, arrayIndex);
			} else {
				mHashSetStorage.CopyTo(array, arrayIndex);
			}
		}

		public bool Remove(T item) {
			// In list mode Remove returns false when the item is absent and never changes mode.
			if (IsArrayMode)
				return mListStorage.Remove(item);

			var removed = mHashSetStorage.Remove(item);
			// Starting from 5, removals to 4 and 3 keep the HashSet, and the removal to 2 converts
			// back to the list.
			if (removed && mHashSetStorage.Count <= THRESHOLD - 2) {
				SwitchToArrayMode();
			}

			return removed;
		}

		public IEnumerator<T> GetEnumerator() {
			return IsArrayMode
				       ? ((IEnumerable<T>)mListStorage).GetEnumerator()
				       : ((IEnumerable<T>)mHashSetStorage).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public string CurrentMode => IsArrayMode ? "Array" : "HashSet";

		private void SwitchToHashSetMode() {
			mHashSetStorage = new HashSet<T>(mListStorage);
			mListStorage = null;
		}

		private void SwitchToArrayMode() {
			mListStorage = new List<T>(mHashSetStorage);
			mHashSetStorage = null;
		}

		private bool IsArrayMode => mListStorage != null;
	}
}
