// Stand-in for the UniGif plug-in's UniGif: decodes a GIF file into one texture a frame, with each frame's delay.
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

public static partial class UniGif
{
    // Decodes the GIF and hands its frames to the owner, a frame of the engine's loop apart; a file that is no GIF hands over none.
    public static async UniTask GetTexturesAsync(byte[] bytes, IGifOwner owner, FilterMode filterMode,
        TextureWrapMode wrapMode, bool debugLog)
    {
        List<(Color32[] Pixels, float Delay)> frames;
        int width, height;
        try
        {
            frames = Decode(bytes, out width, out height);
        }
        catch (Exception ex)
        {
            if (debugLog) Debug.LogError("UniGif: cannot decode: " + ex.Message);
            frames = new List<(Color32[], float)>();
            width = height = 0;
        }

        owner.OnBeginDecode(frames.Count);
        for (int i = 0; i < frames.Count; i++)
        {
            var texture = new Texture2D(width, height, TextureFormat.RGBA32, false)
            {
                filterMode = filterMode,
                wrapMode = wrapMode
            };
            texture.SetPixels32(frames[i].Pixels);
            texture.Apply();
            owner.AddFrame(i, new GifTexture(texture, frames[i].Delay));
            if (i + 1 < frames.Count) await UniTask.Yield();
        }
        owner.OnEndDecode();
    }

    // The frames as whole-screen pictures, bottom row first as textures hold them, and their delays in seconds.
    static List<(Color32[] Pixels, float Delay)> Decode(byte[] data, out int width, out int height)
    {
        if (data.Length < 13 || data[0] != 'G' || data[1] != 'I' || data[2] != 'F')
            throw new FormatException("no GIF header");
        width = data[6] | data[7] << 8;
        height = data[8] | data[9] << 8;
        int packed = data[10];
        int background = data[11];
        int pos = 13;
        Color32[] globalTable = null;
        if ((packed & 0x80) != 0) globalTable = ReadColorTable(data, ref pos, 2 << (packed & 7));

        var frames = new List<(Color32[], float)>();
        var canvas = new Color32[width * height];
        float delay = 0;
        int transparent = -1;
        int disposal = 0;
        while (pos < data.Length)
        {
            int block = data[pos++];
            if (block == 0x3B) break;
            if (block == 0x21)
            {
                int label = data[pos++];
                if (label == 0xF9 && data[pos] >= 4)
                {
                    int flags = data[pos + 1];
                    disposal = (flags >> 2) & 7;
                    delay = (data[pos + 2] | data[pos + 3] << 8) / 100f;
                    transparent = (flags & 1) != 0 ? data[pos + 4] : -1;
                }
                // Every extension other than the graphic control block is skipped whole here, so a
                // looping GIF's repeat count in its application extension is never read, while
                // UniGif reads it and reports it along with the frames.
                SkipSubBlocks(data, ref pos);
                continue;
            }
            if (block != 0x2C) throw new FormatException("unknown block " + block);

            int left = data[pos] | data[pos + 1] << 8;
            int top = data[pos + 2] | data[pos + 3] << 8;
            int w = data[pos + 4] | data[pos + 5] << 8;
            int h = data[pos + 6] | data[pos + 7] << 8;
            int imagePacked = data[pos + 8];
            pos += 9;
            var table = (imagePacked & 0x80) != 0 ? ReadColorTable(data, ref pos, 2 << (imagePacked & 7)) : globalTable;
            int minCodeSize = data[pos++];
            var indices = DecodeLzw(ReadSubBlocks(data, ref pos), minCodeSize, w * h);

            var previous = disposal == 3 ? (Color32[])canvas.Clone() : null;
            bool interlaced = (imagePacked & 0x40) != 0;
            for (int row = 0; row < h; row++)
            {
                int y = top + (interlaced ? InterlacedRow(row, h) : row);
                if (y >= height) continue;
                for (int col = 0; col < w; col++)
                {
                    int x = left + col;
                    int index = indices[row * w + col];
                    if (x >= width || index == transparent || table == null || index >= table.Length) continue;
                    canvas[(height - 1 - y) * width + x] = table[index];
                }
            }
            frames.Add(((Color32[])canvas.Clone(), delay));

            if (disposal == 2)
            {
                // The frame's area goes back to the background, which is shown transparent.
                for (int y = top; y < Math.Min(top + h, height); y++)
                    for (int x = left; x < Math.Min(left + w, width); x++)
                        canvas[(height - 1 - y) * width + x] = default;
            }
            else if (disposal == 3)
            {
                canvas = previous;
            }
            delay = 0;
            transparent = -1;
            disposal = 0;
        }
        return frames;
    }

    static Color32[] ReadColorTable(byte[] data, ref int pos, int count)
    {
        var table = new Color32[count];
        for (int i = 0; i < count; i++, pos += 3)
            table[i] = new Color32(data[pos], data[pos + 1], data[pos + 2], 255);
        return table;
    }

    static void SkipSubBlocks(byte[] data, ref int pos)
    {
        while (pos < data.Length && data[pos] != 0) pos += data[pos] + 1;
        pos++;
    }

    static byte[] ReadSubBlocks(byte[] data, ref int pos)
    {
        var bytes = new List<byte>();
        while (pos < data.Length && data[pos] != 0)
        {
            int size = data[pos++];
            for (int i = 0; i < size && pos < data.Length; i++) bytes.Add(data[pos++]);
        }
        pos++;
        return bytes.ToArray();
    }

    // The row of the picture that the n-th stored row of an interlaced image is.
    static int InterlacedRow(int n, int height)
    {
        int[] starts = { 0, 4, 2, 1 };
        int[] steps = { 8, 8, 4, 2 };
        for (int pass = 0; pass < 4; pass++)
        {
            int rows = (height - starts[pass] + steps[pass] - 1) / steps[pass];
            if (n < rows) return starts[pass] + n * steps[pass];
            n -= rows;
        }
        return n;
    }

    // Variable-width LZW codes (least significant bit first) to colour indices.
    static byte[] DecodeLzw(byte[] input, int minCodeSize, int pixelCount)
    {
        var output = new byte[pixelCount];
        int clear = 1 << minCodeSize, end = clear + 1;
        var prefix = new int[4096];
        var suffix = new byte[4096];
        var stack = new byte[4097];
        int codeSize = minCodeSize + 1, next = clear + 2, previous = -1;
        byte first = 0;
        int bits = 0, bitCount = 0, outPos = 0, inPos = 0;
        for (int i = 0; i < clear; i++) suffix[i] = (byte)i;

        while (outPos < pixelCount)
        {
            while (bitCount < codeSize)
            {
                if (inPos >= input.Length) return output;
                bits |= input[inPos++] << bitCount;
                bitCount += 8;
            }
            int code = bits & ((1 << codeSize) - 1);
            bits >>= codeSize;
            bitCount -= codeSize;

            if (code == clear)
            {
                codeSize = minCodeSize + 1;
                next = clear + 2;
                previous = -1;
                continue;
            }
            if (code == end) break;
            if (previous < 0)
            {
                first = suffix[code];
                output[outPos++] = first;
                previous = code;
                continue;
            }

            int top = 0, current = code;
            if (code >= next)
            {
                stack[top++] = first;
                current = previous;
            }
            while (current >= clear)
            {
                stack[top++] = suffix[current];
                current = prefix[current];
            }
            first = suffix[current];
            stack[top++] = first;
            while (top > 0 && outPos < pixelCount) output[outPos++] = stack[--top];

            if (next < 4096)
            {
                prefix[next] = previous;
                suffix[next] = first;
                next++;
                if (next == 1 << codeSize && codeSize < 12) codeSize++;
            }
            previous = code;
        }
        return output;
    }
}
