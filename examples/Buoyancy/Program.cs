// 005_part's scripts are components that the engine's water scenes hold. This does the host's part for two of them:
// an object with FakeBuoyancy over frames, printing its height; a KWS_FFT_BakeHeightData written with SerializeToFile,
// read back with DeserializeFromFile and asked GetHeight.
//   dotnet run --project examples/Buoyancy
using System;
using System.IO;
using Unity.Collections;
using UnityEngine;
using UnityEngine.StandIn;

static class Program
{
    static void Main()
    {
        var boat = new GameObject("Boat");
        boat.transform.position = new Vector3(1f, 2f, 0f);
        var buoyancy = boat.AddComponent<FakeBuoyancy>();
        buoyancy.BuoyancySpeed = 5f;
        buoyancy.BuoyancyStrength = 0.5f;
        Application.targetFrameRate = 20;
        for (var frame = 0; frame < 10; frame++)
        {
            Engine.Run(1);
            Console.WriteLine($"frame {frame}: time {Time.time:F2}, height {boat.transform.position.y:F3}");
        }

        // Two frames of a 2x2 grid; a height is MinOffsetHeight + byte * StepFactor.
        var baked = new KWS_FFT_BakeHeightData { MinOffsetHeight = -2f, StepFactor = 0.05f, DomainScale = 1f, SourceWidth = 2, SourceHeight = 2 };
        for (var frame = 0; frame < 2; frame++)
        {
            var heights = new NativeArray<byte>(4, Allocator.Persistent);
            for (var i = 0; i < heights.Length; i++)
            {
                heights[i] = (byte)(40 + frame * 10 + i);
            }
            baked.DataPerFrame.Add(new KWS_FFT_BakeHeightData.HeightData { PerHeight = heights });
        }
        var path = Path.Combine(Path.GetTempPath(), $"KWS_BakeHeightData_{Environment.ProcessId}.bytes");
        Console.WriteLine($"SerializeToFile {path}: {baked.SerializeToFile(path)}");
        var read = KWS_FFT_BakeHeightData.DeserializeFromFile(path);
        Console.WriteLine($"DeserializeFromFile: {read.DataPerFrame.Count} frames of {read.SourceWidth}x{read.SourceHeight}");
        foreach (var (frame, index) in new[] { (0, 0), (1, 3), (2, 0) })
        {
            var found = read.GetHeight(frame, index, out var h);
            Console.WriteLine($"GetHeight({frame}, {index}): {found}, {h:F2}");
        }
        baked.Dispose();
        read.Dispose();
        File.Delete(path);
    }
}
