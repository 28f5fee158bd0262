/*
 * Reads an unsigned little-endian bit field from a BitArray and returns it as an int.
 */
using System.Collections;

public static class UniGifExtension
{
    /// <summary>
    /// 获取一个数字
    /// </summary>
    /// <param name="array"></param>
    /// <param name="startIndex"></param>
    /// <param name="bitLength"></param>
    /// <returns></returns>
    public static int GetNumeral(this BitArray array, int startIndex, int bitLength)
    {
        if (bitLength < 1 || bitLength > 32)
        {
            throw new System.ArgumentOutOfRangeException("bitLength", "Bit length must be between 1 and 32.");
        }
 
        if (startIndex < 0)
        {
            throw new System.ArgumentOutOfRangeException("startIndex", "Start index must be non-negative.");
        }

        // Bit i of the field goes to position i, so true, false, true from startIndex gives 5.
        // Bits past the array's end count as 0. With 32 bits, the top bit sets the sign.
        int value = 0;
        int length = array.Length;
        for (int i = 0; i < bitLength; i++)
        {
            int bitIndex = startIndex + i;
            if (bitIndex < length && array[bitIndex])
            {
                value |= 1 << i;
            }
        }
        return value;
    }
}
