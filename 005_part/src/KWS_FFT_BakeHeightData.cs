/*
 * Stores baked water heights as one byte per sample per frame and reads and writes them as a
 * binary file. A header of three floats, two ints and one float comes first, followed by each
 * frame's bytes one after another. No frame count is stored, so the reader takes every whole frame
 * up to the end of the stream. Loading allocates persistent native buffers, which the owner must
 * release with Dispose. GetHeight turns a byte back into a height using MinOffsetHeight and
 * StepFactor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Unity.Collections;
using UnityEngine;

[Serializable]
public class KWS_FFT_BakeHeightData
{
    /// <summary>
    /// One frame's quantized heights, stored in native memory that the garbage collector does not
    /// free.
    /// </summary>
    [Serializable]
    public struct HeightData
    {
        public NativeArray<byte> PerHeight;
    }

    public float MinOffsetHeight;
    public float StepFactor;
    public float DomainScale;
    public int SourceWidth;
    public int SourceHeight;
    public float WaterHeight;
    /// <summary>
    /// Frames are written and read in list order, and the list index is the frame number GetHeight
    /// uses.
    /// </summary>
    public List<HeightData> DataPerFrame = new List<HeightData>();

    /// <summary>
    /// Releases every frame's native buffer and empties the list, so a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        int count = DataPerFrame.Count;
        if (count == 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            var data = DataPerFrame[i];
            data.PerHeight.Dispose();
        }

        DataPerFrame.Clear();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool GetHeight(int frame, int index, out float height)
    {
        height = 0;
        // An out-of-range frame or index returns false with height set to 0 rather than throwing.
        if (frame < 0 || frame >= DataPerFrame.Count)
        {
            return false;
        }

        var heights = DataPerFrame[frame].PerHeight;
        if (index < 0 || index >= heights.Length)
        {
            return false;
        }

        // For example, with MinOffsetHeight -2 and StepFactor 0.02, byte 150 gives -2 + 3 = 1, and
        // bytes 0 to 255 cover -2 up to 3.1.
        height = MinOffsetHeight + (heights[index] * StepFactor);
        return true;
    }

    public bool SerializeToFile(string path)
    {
        // A header whose width times height is zero or less is refused, since the reader would
        // reject it.
        if (SourceWidth * SourceHeight <= 0)
        {
            Debug.LogError($"KWS_FFT_BakeHeightData 序列化数据异常，SourceWidth = {SourceWidth}, SourceHeight = {SourceHeight}, path = {path}");
            return false;
        }

        try
        {
            using FileStream fs = File.Open(path, FileMode.Create);
            using BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(MinOffsetHeight);
            bw.Write(StepFactor);
            bw.Write(DomainScale);
            bw.Write(SourceWidth);
            bw.Write(SourceHeight);
            bw.Write(WaterHeight);
            for (int i = 0; i < DataPerFrame.Count; i++)
            {
                bw.Write(DataPerFrame[i].PerHeight);
            }

            bw.Close();
            fs.Close();
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError($"KWS_FFT_BakeHeightData 序列化失败，e = {e.Message}");
            return false;
        }
    }

    /// <summary>
    /// The reader must be positioned at the start of the header, and it is consumed to the end of
    /// its stream.
    /// </summary>
    public static KWS_FFT_BakeHeightData DeserializeFromData(BinaryReader br)
    {
        KWS_FFT_BakeHeightData bakeData = new KWS_FFT_BakeHeightData();
        bakeData.MinOffsetHeight = br.ReadSingle();
        bakeData.StepFactor = br.ReadSingle();
        bakeData.DomainScale = br.ReadSingle();
        bakeData.SourceWidth = br.ReadInt32();
        bakeData.SourceHeight = br.ReadInt32();
        bakeData.WaterHeight = br.ReadSingle();
        // Each frame's byte count comes from the header, for example 256 × 256 gives 65536 bytes.
        int frameSize = bakeData.SourceWidth * bakeData.SourceHeight;
        if (frameSize <= 0)
        {
            throw new Exception($"数据异常，frameSize = {frameSize}");
        }

        // Every frame gets its own persistent allocation, which the returned object owns.
        while (br.BaseStream.Position < br.BaseStream.Length)
        {
            var frameData = new HeightData();
            frameData.PerHeight = new NativeArray<byte>(frameSize, Allocator.Persistent);
            frameData.PerHeight.CopyFrom(br.ReadBytes(frameSize));
            bakeData.DataPerFrame.Add(frameData);
        }

        return bakeData;
    }

    public static KWS_FFT_BakeHeightData DeserializeFromFile(string path)
    {
        try
        {
            // The stream is opened through the project's resource loader, and on any failure the
            // error is logged and null returned, so callers must check for null.
            using var fs = GARBEZO.ResourceMgr.LoadTextUnmanagedStream(path);
            using BinaryReader br = new BinaryReader(fs);
            var bakeData = DeserializeFromData(br);
            br.Close();
            fs.Close();
            return bakeData;
        }
        catch (Exception e)
        {
            Debug.LogError($"KWS_FFT_BakeHeightData 反序列化失败，e = {e.Message},\n track = {e.StackTrace}");
            return null;
        }
    }
}
