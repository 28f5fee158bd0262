/*
 * A dictionary that keeps up to four entries in a list searched linearly and moves them into a
 * Dictionary once more are added. It switches back to the list when removals leave two or fewer.
 * Exactly one of the two storage fields is non-null at any time, IsArrayMode tells which, and
 * every member branches on it. Because the switch up and the switch back happen at different
 * counts, a count that moves between four and five does not convert on every add and remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameCommon {
	public class SmartDictionary<TKey, TValue> :
		IDictionary<TKey, TValue>,
		IReadOnlyDictionary<TKey, TValue> {
		/// <summary>
		/// List mode holds at most THRESHOLD entries: the fifth Add converts to a Dictionary, and a
		/// removal that leaves THRESHOLD - 2 or fewer converts back.
		/// </summary>
		private const int THRESHOLD = 4;

		private Dictionary<TKey, TValue> mDictionaryStorage;
		private List<KeyValuePair<TKey, TValue>> mListStorage;

		#region 构造函数
		public SmartDictionary() {
			mListStorage = new List<KeyValuePair<TKey, TValue>>(1);
		}

		public SmartDictionary(int capacity) {
			if (capacity < 0)
				throw new ArgumentOutOfRangeException(nameof(capacity),
				                                      "ArgumentOutOfRange_NeedNonNegNum");

			// Capacity only picks the starting mode; a capacity of 10 starts as a Dictionary even
			// while empty, and it stays one until a successful removal or a Clear.
			if (capacity <= THRESHOLD) {
				mListStorage = new List<KeyValuePair<TKey, TValue>>(capacity);
			} else {
				mDictionaryStorage = new Dictionary<TKey, TValue>(capacity);
			}
		}

		// 接收TKey, TValue接口实现类
		public SmartDictionary(IDictionary<TKey, TValue> dictionary) {
			if (dictionary == null)
				throw new ArgumentNullException(nameof(dictionary));

			// The source's keys are already distinct, so the list copy needs no duplicate check.
			if (dictionary.Count <= THRESHOLD) {
				mListStorage = new List<KeyValuePair<TKey, TValue>>(dictionary);
			} else {
				mDictionaryStorage = new Dictionary<TKey, TValue>(dictionary);
			}
		}
		#endregion

		public TValue this[TKey key] {
			get {
				TValue value;
				if (!TryGetValue(key, out value))
					throw new KeyNotFoundException($"The key '{key}' was not found in the dictionary.");

				return value;
			}
			// In list mode an existing key is overwritten in place, and a new key goes through
			// Add, which may switch to dictionary mode.
			set {
				if (IsArrayMode) {
					int index = FindIndex(key);
					if (index >= 0) {
						mListStorage[index] = new KeyValuePair<TKey, TValue>(key, value);
					} else {
						Add(key, value);
					}
				} else {
					mDictionaryStorage[key] = value;
				}
			}
		}

		/// <summary>
		/// In list mode the read-only Keys and Values are lazy projections over the list, evaluated
		/// each time they are enumerated.
		/// </summary>
		IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys =>
			IsArrayMode ? mListStorage.Select(kvp => kvp.Key) : mDictionaryStorage.Keys;

		IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values =>
			IsArrayMode ? mListStorage.Select(kvp => kvp.Value) : mDictionaryStorage.Values;


		/// <summary>
		/// In list mode Keys and Values are fresh list snapshots that do not follow later changes;
		/// in dictionary mode they are the Dictionary's own key and value collections.
		/// </summary>
		public ICollection<TKey> Keys => IsArrayMode
			                                 ? mListStorage.Select(kvp => kvp.Key).ToList()
			                                 : mDictionaryStorage.Keys;

		public ICollection<TValue> Values => IsArrayMode
			                                     ? mListStorage.Select(kvp => kvp.Value).ToList()
			                                     : mDictionaryStorage.Values;

		public int Count => IsArrayMode ? mListStorage.Count : mDictionaryStorage.Count;

		public bool IsReadOnly => false;

		public void Add(TKey key, TValue value) {
			if (!IsArrayMode) {
				mDictionaryStorage.Add(key, value);
				return;
			}

			// The duplicate check comes first, so a repeated key throws even when the list is
			// full. Then with four entries, Add(k5) moves them into a Dictionary and adds k5
			// there, giving Count 5.
			if (ContainsKey(key))
				throw new ArgumentException("An element with the same key already exists.");

			if (mListStorage.Count < THRESHOLD) {
				mListStorage.Add(new KeyValuePair<TKey, TValue>(key, value));
			} else {
				SwitchToDictionaryMode();
				mDictionaryStorage.Add(key, value);
			}
		}

		public void Add(KeyValuePair<TKey, TValue> item) {
			Add(item.Key, item.Value);
		}

		public void Clear() {
			if (IsArrayMode) {
				mListStorage.Clear();
			} else {
				mDictionaryStorage.Clear();
				// Clearing in dictionary mode also returns to list mode, through an empty copy.
				SwitchToArrayMode();
			}
		}

		public bool Contains(KeyValuePair<TKey, TValue> item) {
			// Matches key and value together, not only the key.
			return IsArrayMode
				       ? mListStorage.Any(kvp => kvp.Equals(item))
				       : mDictionaryStorage.Contains(item);
		}

		public bool ContainsKey(TKey key) {
			return IsArrayMode ? FindIndex(key) >= 0 : mDictionaryStorage.ContainsKey(key);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
			if (IsArrayMode) {
				mListStorage.CopyTo(array, arrayIndex);
			} else {
				((ICollection<KeyValuePair<TKey, TValue>>)mDictionaryStorage).CopyTo(array, arrayIndex);
			}
		}

		public bool Remove(TKey key) {
			if (IsArrayMode) {
				int index = FindIndex(key);
				if (index < 0)
					return false;

				mListStorage.RemoveAt(index);
				return true;
			}

			var removed = mDictionaryStorage.Remove(key);
			// Shrinks back only when a removal leaves two or fewer; e.g. starting from 5, removals
			// to 4 and 3 stay a Dictionary, and the removal to 2 converts to the list.
			if (removed && mDictionaryStorage.Count <= THRESHOLD - 2) {
				SwitchToArrayMode();
			}

			return removed;
		}

		public bool Remove(KeyValuePair<TKey, TValue> item) {
			// Removes only when both the key and the value match.
			return Contains(item) && Remove(item.Key);
		}

		public bool TryGetValue(TKey key, out TValue value) {
			if (!IsArrayMode)
				return mDictionaryStorage.TryGetValue(key, out value);

			int index = FindIndex(key);
			if (index >= 0) {
				value = mListStorage[index].Value;
				return true;
			}

			value = default;
			return false;
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
			return IsArrayMode
				       ? ((IEnumerable<KeyValuePair<TKey, TValue>>)mListStorage).GetEnumerator()
				       : ((IEnumerable<KeyValuePair<TKey, TValue>>)mDictionaryStorage)
					       .GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.
			GetEnumerator() => GetEnumerator();

		public string CurrentMode => IsArrayMode ? "Array" : "Dictionary";

		private void SwitchToDictionaryMode() {
			// The list's keys were unique, so building the Dictionary from it does not meet a
			// duplicate.
			mDictionaryStorage = new Dictionary<TKey, TValue>(mListStorage);
			mListStorage = null;
		}

		private void SwitchToArrayMode() {
			mListStorage = new List<KeyValuePair<TKey, TValue>>(mDictionaryStorage);
			mDictionaryStorage = null;
		}

		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		private int FindIndex(TKey key) {
			if (!IsArrayMode)
				return -1;

			int count = mListStorage.Count;
			for (int i = 0; i < count; i++) {
				if (mListStorage[i].Key.Equals(key)) {
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// The only mode flag is whether mListStorage is non-null.
		/// </summary>
		private bool IsArrayMode => mListStorage != null;
	}
}
