/*
 * Fixed-size bit set stored in a byte array, with bit i at byte i >> 3 and bit i & 7 counted from
 * the least significant bit. It tracks how many bits are set so that CheckMax can free the storage
 * once that count reaches MaxNum.
 */
using UnityEngine;
using System.Text;

#region BitMap
public class BitMap
{
    public BitMap(byte[] data)
    {
        Map = data;
        MaxNum = data.Length * 8;
    }
    public BitMap(int len)
    {
        // Rounds up to whole bytes: 10 bits need 2 bytes.
        int lastFix = (len & 0x07) == 0 ? 0 : 1;
        Map = new byte[(len >> 3) + lastFix];
        Num = 0;
        MaxNum = len;
    }

    public void Fix()
    {
        if (MaxNum > 0) return;
        MaxNum = Map.Length;
        CheckMax();
    }
    /// <summary>
    /// 检查位图是否满了，如果满了，释放内存
    /// </summary>
    public bool CheckMax()
    {
        // Once this returns true, Map is null, so Get, Set and ToString must not be called
        // afterwards.
        if (Num >= MaxNum)
        {
            Map = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 生成全1的BitMap data
    /// </summary>
    public static byte[] GenAllTrueByMaxNum(int max)
    {
        // A max of 10 gives one 0xFF byte and a last byte of 0x03, with the two low bits set.
        int len = max >> 3;
        int lastSize = (max & 0x07);
        int lastFix = lastSize == 0 ? 0 : 1;
        byte[] data = new byte[len + lastFix];
        for (int i = 0; i < len; ++i)
        {
            data[i] = 0xFF;
        }
        if (lastSize > 0)
        {
            int lastByte = max & 0x07;
            int xVal = 0;
            for (int i = 0; i < lastByte; ++i)
            {
                xVal += 1 << i;
            }
            data[len] = (byte)xVal;
        }
        return data;
    }

    public void Set(int i, bool v)
    {
        int index = i >> 3;
        int offset = (i & 0x07);
        // Num changes only when the bit actually flips, so setting an already-set bit twice counts
        // it once.
        if (v)
        {
            if (!Get(i))
            {
                Num++;
            }
            Map[index] |= (byte)((1 << offset) & 0xFF);
        }
        else
        {
            if (Get(i))
            {
                Num--;
            }
            Map[index] &= (byte)(~((1 << offset) & 0xFF));
        }
    }

    public bool Get(int i)
    {
        int index = i >> 3;
        int offset = (i & 0x07);
        return 0 != (Map[index] & ((1 << offset) & 0xFF));
    }

    private byte[] Map;
    private long Num;
    private long MaxNum;

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < Map.Length; ++i)
        {
            sb.AppendFormat("{0},", Map[i]);
        }
        return sb.ToString();
    }
}
#endregion BitMap
