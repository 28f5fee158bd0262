/*
 * Treats a byte array as a bit field with the most significant bit first inside each byte, so bit
 * 0 is the top bit of byte 0 and bit 8 is the top bit of byte 1. SetBit, UnsetBit and GetBit share
 * ValidateBitIndex for the range check and for splitting an index into a byte and a shift.
 * IterSetBits and ToBinaryString read bits in that same order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GameCommon {
	public static class BitUtility {
		public static byte[] CreateBitArray(int bitCount) {
			// Rounds up to whole bytes: 10 bits gives 1 + 1 = 2 bytes, and 16 bits gives exactly
			// 2.
			return new byte[bitCount / 8 + (bitCount % 8 == 0 ? 0 : 1)];
		}

		public static int BitCount(byte[] bytes) { return null != bytes ? bytes.Length * 8 : 0; }

		public static void CopyTo(byte[] src, byte[] dst) {
			if (src == null || dst == null) throw new ArgumentException("src or dst is null");
			if (src.Length > dst.Length) throw new ArgumentException("Destination buffer is too small");
			Buffer.BlockCopy(src, 0, dst, 0, src.Length);
		}

		public static void SetBit(this byte[] bytes, int index) {
			ValidateBitIndex(bytes, index, out int byteIndex, out int bitIndexInByte);
			bytes[byteIndex] |= (byte)(1 << bitIndexInByte);
		}

		public static void UnsetBit(byte[] bytes, int index) {
			ValidateBitIndex(bytes, index, out int byteIndex, out int bitIndexInByte);
			bytes[byteIndex] &= (byte)~(1 << bitIndexInByte);
		}

		public static bool GetBit(this byte[] bytes, int index) {
			ValidateBitIndex(bytes, index, out int byteIndex, out int bitIndexInByte);
			return (bytes[byteIndex] & (byte)(1 << bitIndexInByte)) != 0;
		}

		/// <summary>
		/// Zero bytes are skipped whole, and inside a byte bits are tested from the top down, so
		/// indices come out ascending and agree with GetBit; e.g. byte 1 holding 0x40 yields 9.
		/// </summary>
		public static IEnumerable<int> IterSetBits(this byte[] mistData) {
			int len = mistData.Length;
			for (int i = 0; i < len; i++) {
				byte byteValue = mistData[i];
				if (byteValue == 0) continue;

				for (int j = 0; j < 8; j++) {
					if ((byteValue & (1 << (7 - j))) != 0) {
						yield return i * 8 + j;
					}
				}
			}
		}

		/// <summary>
		/// Each byte becomes eight 0/1 digits, with bytes separated by a space; e.g. {5, 255} gives
		/// "00000101 11111111".
		/// </summary>
		public static string ToBinaryString(byte[] bytes) {
			var sb = new StringBuilder(bytes.Length * 9); // 预分配空间
			for (int i = 0; i < bytes.Length; i++) {
				if (i > 0) sb.Append(' ');
				sb.Append(Convert.ToString(bytes[i], 2).PadLeft(8, '0'));
			}

			return sb.ToString();
		}

		private static void ValidateBitIndex(byte[] bytes, int bitIndex, out int byteIndex,
		                                     out int    bitIndexInByte) {
			if (bitIndex < 0 || bitIndex >= bytes.Length * 8)
				throw new IndexOutOfRangeException(
					$"bitIndex {bitIndex} out of range(0-{bytes.Length * 8 - 1})");

			byteIndex = bitIndex / 8;
			// Index 10 maps to byte 1 and shift 7 - 2 = 5, which is mask 0x20.
			bitIndexInByte = 7 - bitIndex % 8; //大端序
		}
	}
}
