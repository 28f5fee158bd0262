/*
 * Static helpers for plain arrays. They remove one element or a contiguous run in place, by
 * shifting the tail left and shrinking the array through the ref parameter, and they concatenate
 * arrays into a new one. RemoveAt relies on Splite to do the shift and the resize.
 */
using System;
using GARBEZO;

namespace GameCommon {
	public class ArrayUtility {
		public static T RemoveAt<T>(ref T[] source, int index, T defaultValue = default) {
			// Empty or too-short input gives defaultValue instead of throwing; e.g. RemoveAt on
			// index 3 of a 3-element array returns defaultValue and leaves the array as it is.
			if (source == null || source.Length == 0 || source.Length <= index) return defaultValue;

			T[] slice = Splite(ref source, index, 1);
			if (slice.Length == 0) return defaultValue;

			return slice[0];
		}

		public static T[] Splite<T>(ref T[] source, int startIndex, int length) {
			int endIndex = startIndex + length;
			if (source == null || source.Length < endIndex) {
				D.I?.Error(string.Format(
				           "参数不在有效范围内>数组长度:{0},起始下标:{1},长度:{2}",
				           source?.Length, startIndex,
				           length), true);
				return null;
			}

			T[] slice = new T[length];
			Array.Copy(source, startIndex, slice, 0, length);

			// The elements after the cut run are copied left over it, then the tail is dropped;
			// e.g. [a,b,c,d,e] with startIndex 1 and length 2 copies [d,e] to position 1 and
			// resizes to [a,d,e].
			Array.Copy(source, endIndex, source, startIndex, source.Length - endIndex);
			Array.Resize(ref source, source.Length - length);

			return slice;
		}

		/// <summary>
		/// Lengths are summed first so the result is allocated once, then each source is copied at
		/// the running offset j.
		/// </summary>
		public static T[] Combine<T>(params T[][] sources) {
			int totalLength = 0;
			int sourceCount = sources.Length;
			for (int i = 0; i < sourceCount; i++) {
				totalLength += sources[i].Length;
			}

			T[] result = new T[totalLength];
			int j = 0;
			for (int i = 0; i < sourceCount; i++) {
				int currLength = sources[i].Length;
				Array.Copy(sources[i], 0, result, j, currLength);
				j += currLength;
			}

			return result;
		}

		/// <summary>
		/// Builds a new array; the source array passed in is not changed.
		/// </summary>
		public static T[] Append<T>(T[] source, params T[] items) => Combine(source, items);
	}
}
