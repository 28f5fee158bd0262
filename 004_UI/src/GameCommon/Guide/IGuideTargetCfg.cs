/*
 * Read-only settings that locate a guide target: owner name and path strings, arrow offset, and
 * extra data.
 */
using System.Runtime.CompilerServices;

namespace GameCommon.Guide
{
    public interface IGuideTargetCfg
    {
        int ObjectType { get; }
        string OwnerName { get; }
        int ArrowOffset { get; }
        string TargetPath { get; }
        int Extra { get; }
        string ExtraData { get; }
    }
}
