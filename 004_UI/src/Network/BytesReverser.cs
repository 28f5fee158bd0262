/*
 * Extension methods that reverse the byte order of 16, 32 and 64 bit unsigned integers by masking
 * each byte and shifting it to the mirrored position.
 */
using System.Runtime.CompilerServices;

namespace Network
{
    public static class BytesReverser
    {
        // 反转16位值的字节序（小端序和大端序之间的转换）
        public static ushort ReverseBytes(this ushort input)
        {
            // For example, 0x1234 gives 0x3412, and applying the method twice returns the original
            // value.
            return (ushort)(((input & 0x00FF) << 8) |
                            ((input & 0xFF00) >> 8));
        }

        // 反转32位值的字节序（小端序和大端序之间的转换）
        public static uint ReverseBytes(this uint input)
        {
            // For example, 0x11223344 becomes 0x44332211: the low byte shifts left by 24 and the
            // high byte shifts right by 24.
            return (input & 0x000000FFU) << 24 |
                   (input & 0x0000FF00U) << 8 |
                   (input & 0x00FF0000U) >> 8 |
                   (input & 0xFF000000U) >> 24;
        }

        // 反转64位值的字节序（小端序和大端序之间的转换）
        public static ulong ReverseBytes(this ulong input)
        {
            return (input & 0x00000000000000FFUL) << 56 |
                   (input & 0x000000000000FF00UL) << 40 |
                   (input & 0x0000000000FF0000UL) << 24 |
                   (input & 0x00000000FF000000UL) << 8 |
                   (input & 0x000000FF00000000UL) >> 8 |
                   (input & 0x0000FF0000000000UL) >> 24 |
                   (input & 0x00FF000000000000UL) >> 40 |
                   (input & 0xFF00000000000000UL) >> 56;
        }
    }
}
