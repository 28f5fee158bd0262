/*
 * Owns every MarchLine in a scene, keyed by id in MarchViews, along with a reusable drag line and
 * three line materials. Init loads the materials and must run before CreateLine, which picks a
 * material by MarchLineType and replaces any line already stored under the same id. RemoveLine and
 * DeInit destroy lines so their pooled objects are returned. The drag line is only hidden when
 * removed, and it is rebuilt with new points the next time it is shown. The FixLine region holds
 * XZ-plane geometry that bends a path around circular city areas by inserting arc points.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Map
{
/// <summary>
/// Describes a circular obstacle by its centre and two radii. FixLine bends paths along radius and
/// adds its own margin to blockRadius to decide whether a segment hits the obstacle.
/// </summary>
public class EntityPositionRadius
{
    public long id;
    public UnityEngine.Vector3 position;
    public int radius;
    public float blockRadius;
}

public class MarchLineManager
{
    private readonly Dictionary<long, MarchLine> MarchViews = new Dictionary<long, MarchLine>();
    private MarchLine mDraggingLine;
    private SmartDictionary<MarchLineType, Material> mMaterials;
    private string mMarchLineAssetDisplayKey;
    /// <summary>
    /// These reserved ids share the MarchViews key space with the ids passed to CreateLine.
    /// </summary>
    private const long PREVIEW_LINE_ID = 0;
    private const long DRAGGING_LINE_ID = 1;

    public void Init()
    {
        MarchViews.Clear();
        mMarchLineAssetDisplayKey = "DK_MarchLine";
        mMaterials = new SmartDictionary<MarchLineType, Material>(3)
        {
            { MarchLineType.DragTroop, ResourceMgr.LoadMaterial(this, "DK_DragLineTroop".ToDisplayKeyAssetPath()) },
            { MarchLineType.PlayerTroop, ResourceMgr.LoadMaterial(this, "DK_MarchLineTroop".ToDisplayKeyAssetPath()) },
            { MarchLineType.ConvoyTroop, ResourceMgr.LoadMaterial(this, "DK_MarchLineConvoy".ToDisplayKeyAssetPath()) },
        };
    }

    public void DeInit()
    {
        mMaterials = null;
        // RemoveDragLine may have taken the drag line out of MarchViews, so it is put back here
        // for the loop below to destroy.
        if (mDraggingLine != null)
            MarchViews.TryAdd(DRAGGING_LINE_ID, mDraggingLine);
        mDraggingLine = null;
        if (MarchViews is {Count: > 0})
        {
            // The keys are copied into a pooled list first because RemoveLine changes MarchViews
            // while they are walked.
            using (ListPool<long>.Get(out var ids))
            {
                ids.AddRange(MarchViews.Keys);
                foreach (var id in ids)
                {
                    RemoveLine(id);
                }

                MarchViews.Clear();
            }
        }
    }

    public float CreateLine(long id, Vector3[] points, float speedU, float speedV, float lineWidth, MarchLineType lineType, Color color, LayerMask layerMask, bool isSelf = false, System.Action<long, GameObject, PointerEventData> clickCallback = null, Transform parent = null)
    {
        if (Exists(id))
        {
            RemoveLine(id);
        }
        // A type with no loaded material leaves mat null.
        mMaterials.TryGetValue(lineType, out var mat);
        var march = new MarchLine(id, mMarchLineAssetDisplayKey, mat, color,  points, layerMask, speedU, speedV, lineWidth, clickCallback, parent);
        march.SetSelfFlag(isSelf);
        MarchViews.Add(id, march);
        // Self lines are not switched on here, but a new MarchLine starts active anyway.
        if (!isSelf)
        {
            march.SetActive(true);
        }
        return march.Length;
    }

    public bool Exists(long id)
    {
        return MarchViews.ContainsKey(id);
    }

    public void RemoveLine(long id)
    {
        if (MarchViews.Remove(id, out var view))
            view.Destroy();
    }

    public void RemovePreviewLine()
    {
        // The view is destroyed, so its pooled object is returned here.
        if (MarchViews.Remove(PREVIEW_LINE_ID, out var view))
            view?.Destroy();
    }

    public void SetAllMarchViewActive(bool isActive)
    {
        foreach (var item in MarchViews)
        {
            var view = item.Value;
            if (view != null)
                view.SetActive(isActive);
        }
    }

    public void SetMarchViewActive(long marchId, bool isActive)
    {
        if (MarchViews.TryGetValue(marchId, out var view))
        {
            if (view != null)
                view.SetActive(isActive);
        }
    }
    public void ShowDragLine(Vector3 start, Vector3 end, Color color,  LayerMask layerMask)
    {
        Vector3[] pts = new Vector3[2];
        pts[0] = start;
        pts[1] = end;

        // The first call creates a self line with a V speed of 1.5 and a width of 0.8 and keeps a
        // reference to it. Later calls rebuild that same line and add it back, because
        // RemoveDragLine only hid it and dropped its key.
        if (mDraggingLine == null)
        {
            CreateLine(DRAGGING_LINE_ID, pts, 0f, 1.5f, 0.8f, MarchLineType.DragTroop, color, layerMask, true);
            mDraggingLine = MarchViews[DRAGGING_LINE_ID];
        }
        else
        {
            mDraggingLine.SetActive(true);
            mDraggingLine.RebuildMesh(pts, color);
            MarchViews.TryAdd(DRAGGING_LINE_ID, mDraggingLine);
        }
    }

    /// <summary>
    /// The line is hidden and its key removed, but mDraggingLine keeps it for the next
    /// ShowDragLine.
    /// </summary>
    public void RemoveDragLine()
    {
        if (MarchViews.TryGetValue(DRAGGING_LINE_ID, out var view))
            view?.SetActive(false);
        MarchViews.Remove(DRAGGING_LINE_ID);
    }

    public void RemoveDynamicPreviewLine()
    {
        RemovePreviewLine();
    }

    public MarchLine GetLine(long key)
    {
        return MarchViews?.GetValueOrDefault(key);
    }

    #region FixLine
    /// <summary>
    /// Works in the XZ plane. tmp is the distance along the line to the point nearest the centre,
    /// and r² − |d|² + tmp² is the squared half-chord, which is negative when the infinite line
    /// misses the circle. Each root tmp ∓ half-chord is kept only if it lies on the segment, within
    /// 0.0001. For start (0,0,0), end (10,0,0), centre (5,0,0) and radius 2: tmp is 5, the
    /// half-chord is 2, and the points are (3,0,0) then (7,0,0). If both roots fall off the
    /// segment, the method returns false with an empty list.
    /// </summary>
    private static bool CrossCircleLine(Vector3 start, Vector3 end, Vector3 circleCenter, float radius, out List<Vector3> points)
    {
        start.Set(start.x, 0, start.z);
        end.Set(end.x, 0, end.z);
        circleCenter.Set(circleCenter.x, 0, circleCenter.z);

        var lineLength = Vector3.Distance(start, end);
        var lineDir = (end - start).normalized;
        var dir = circleCenter - start;
        var tmp = dir.x * lineDir.x + dir.z * lineDir.z;
        var tmp2 = tmp * tmp;
        var scm = dir.sqrMagnitude;
        var darr = radius * radius;
        bool cross = false;
        if (darr - scm + tmp2 < 0)
        {
            points = null;
            return cross;
        }

        var ld = Mathf.Sqrt(darr - scm + tmp2);
        var m1 = tmp - ld;
        points = new List<Vector3>();
        if (m1 > -0.0001f && m1 - lineLength < 0.0001f)
        {
            points.Add(start + m1 * lineDir);
            cross = true;
        }

        m1 = tmp + ld;
        if (m1 > -0.0001f && m1 - lineLength < 0.0001f)
        {
            points.Add(start + m1 * lineDir);
            cross = true;
        }

        return cross;
    }

    /// <summary>
    /// Rotates the radius-length vector that points at position by plus and minus acos(radius /
    /// distance) to get the two tangent points. For centre at the origin, radius 1 and position
    /// (2,0,0), the ratio is 0.5 and the angle is 60 degrees, giving (0.5,0,0.866) and
    /// (0.5,0,-0.866). The position must lie outside the circle, because a ratio above 1 makes Acos
    /// return NaN.
    /// </summary>
    private static List<Vector3> GetCircleTangenciesWithPoint(Vector3 position, Vector3 center, float radius)
    {
        position.Set(position.x, 0, position.z);
        center.Set(center.x, 0, center.z);
        var tmp = position - center;
        var tmpLen = tmp.magnitude;
        var ratio = radius / tmpLen;
        var tmp2 = tmp * ratio;
        var asin = Mathf.Acos(ratio);
        var tmp3 = new Vector3((tmp2.x * Mathf.Cos(asin) - tmp2.z * Mathf.Sin(asin)), 0, (tmp2.x * Mathf.Sin(asin) + tmp2.z * Mathf.Cos(asin)));
        var pt1 = tmp3 + center;
        asin = -Mathf.Acos(ratio);
        tmp3.Set((tmp2.x * Mathf.Cos(asin) - tmp2.z * Mathf.Sin(asin)), 0, (tmp2.x * Mathf.Sin(asin) + tmp2.z * Mathf.Cos(asin)));
        var pt2 = tmp3 + center;
        return new List<Vector3>() { pt1, pt2 };
    }

    /// <summary>
    /// Walks the segments of seg from index k. For each segment it finds the unhandled city whose
    /// circle of blockRadius + radius is crossed nearest the segment start. It then inserts the
    /// entry point on that city's circle, arcStep − 1 arc points, and the tangent point seen from
    /// the segment end. Each city is bent around at most once. The loop stops when no city is
    /// crossed, or when the segment meets the city's own circle in fewer than two points. City ids
    /// must be distinct, because Dictionary.Add throws on a duplicate.
    /// </summary>
    private static void FixLine(List<EntityPositionRadius> cityEPRs, List<Vector3> seg, int radius, int arcStep)
    {
        var checkMap = new Dictionary<long, bool>();
        cityEPRs.ForEach((pr) =>
        {
            checkMap.Add(pr.id, false);
        });

        var posSt = Vector3.zero;
        var posEn = Vector3.zero;
        var k = 0;
        var stepPercent = 1f / arcStep;
        var dist1 = 0f;
        var dist2 = 0f;
        var pos1 = Vector3.zero;
        var pos2 = Vector3.zero;
        while (true)
        {
            //叉到得所有城市
            var minDifSqr = 1000000f;
            EntityPositionRadius crossCityEPR = null;
            foreach (var pr in cityEPRs)
            {
                if (!checkMap[pr.id])
                {
                    posSt = seg[k];
                    posEn = seg[k + 1];
                    if (CrossCircleLine(posSt, posEn, pr.position, pr.blockRadius + radius, out var crossPoss))
                    {
                        dist1 = (posSt - crossPoss[0]).sqrMagnitude;
                        if (dist1 < minDifSqr)
                        {
                            minDifSqr = dist1;
                            crossCityEPR = pr;
                        }

                        if (crossPoss.Count > 1)
                        {
                            dist2 = (posSt - crossPoss[1]).sqrMagnitude;
                            if (dist2 < minDifSqr)
                            {
                                minDifSqr = dist2;
                                crossCityEPR = pr;
                            }
                        }
                    }
                }
            }

            if (crossCityEPR == null)
            {
                break;
            }

            posSt = seg[k];
            posEn = seg[k + 1];
            CrossCircleLine(posSt, posEn, crossCityEPR.position, crossCityEPR.radius, out var poss);
            if (poss == null || poss.Count < 2)
            {
                break;
            }

            checkMap[crossCityEPR.id] = true;
            dist1 = (posSt - poss[0]).sqrMagnitude;
            dist2 = (posSt - poss[1]).sqrMagnitude;
            // The entry point is whichever intersection lies nearer the segment start.
            pos1 = dist1 < dist2 ? poss[0] : poss[1];

            // Of the two tangent points from the segment end, the one nearer the entry point ends
            // the arc.
            poss = GetCircleTangenciesWithPoint(posEn, crossCityEPR.position, crossCityEPR.radius);
            dist1 = (pos1 - poss[0]).sqrMagnitude;
            dist2 = (pos1 - poss[1]).sqrMagnitude;
            pos2 = dist1 < dist2 ? poss[0] : poss[1];
            seg.Insert(k + 1, pos2);

            posSt = pos1 - crossCityEPR.position;
            posEn = pos2 - crossCityEPR.position;
            // Inserting at k + 1 with i counting down leaves the points in path order: pos1, then
            // the fractions 1/arcStep up to (arcStep − 1)/arcStep, then pos2. Both ends are
            // radius-length vectors from the centre, so Slerp keeps the arc points on the circle.
            // With arcStep 4, the arc points sit at 25, 50 and 75 percent.
            for (var i = arcStep - 1; i >= 1; i--)
            {
                var tmppos = Vector3.Slerp(posSt, posEn, i * stepPercent);
                seg.Insert(k + 1, tmppos + crossCityEPR.position);
            }

            seg.Insert(k + 1, pos1);
            // Moves k onto pos2, so the next pass checks the segment from the tangent point to the
            // original segment end. With arcStep 4 and k at 0, pos2 sits at index 5.
            k = k + 2 + arcStep - 1;
        }
    }
    #endregion

    /// <summary>
    /// Fewer than two points give 0.
    /// </summary>
    public static float CalculatePointSetLength(IReadOnlyList<Vector3> points)
    {
        var length = 0f;
        for (var i = 0; i < points.Count - 1; i++)
        {
            length += Vector3.Distance(points[i], points[i + 1]);
        }

        return length;
    }
}
}
