/*
 * Enumerations shared by the clipping code: operation kind, open-path end styles, fill rules,
 * offset join styles, subject and clip roles, point-in-polygon results, and internal vertex
 * markers.
 */
using System;

namespace Clipper2Lib
{
    public enum ClipType { None, Intersection, Union, Difference, Xor }

    public enum EndType { Polygon, Joined, Butt, Square, Round }

    public enum FillRule { EvenOdd, NonZero, Positive, Negative }

    internal enum HorzPosition { Bottom, Middle, Top }

    public enum JoinType { Miter, Square, Bevel, Round }

    internal enum JoinWith { None, Left, Right }

    public enum PathType { Subject, Clip }

    internal enum PipResult { Inside, Outside, OnEdge }

    [Flags]
    public enum PointInPolygonResult { IsOn = 0, IsInside = 1, IsOutside = 2 }

    /// <summary>
    /// Values are distinct bits, so one vertex can carry several at once, such as OpenStart
    /// together with LocalMin.
    /// </summary>
    [Flags]
    internal enum VertexFlags { None = 0, OpenStart = 1, OpenEnd = 2, LocalMax = 4, LocalMin = 8 }
}
