/*
 * Read-only int settings that a guide action config exposes; no property has a setter, so callers
 * only read them.
 */
using Cysharp.Threading.Tasks;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GameCommon.Guide
{
    public interface IGuideActionCfg
    {
        int GuideType { get; }
        int CameraTarget { get; }
        int GuideMode { get; }
        int TipsID { get; }
        //关闭提示
        int Mask { get; }
        int Next { get; }
    }
}
