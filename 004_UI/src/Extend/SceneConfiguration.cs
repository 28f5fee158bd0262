/*
 * Stores the map size, border padding, a list of sea-area regions and a shared vertex list whose
 * ids the regions use as contour outlines. Contour lookups resolve those ids against the vertices
 * and undo any partial output when one is missing. SeaAreaConvexPartition rebuilds each region's
 * convex pieces from its resolved contour, and Write runs it first so the saved pieces match the
 * current contours. Random positions choose a matching region, then one convex piece, then a point
 * on a segment between two of its vertices.
 */
using System;
using System.Collections.Generic;
using Cysharp.Text;
using Game.Extensions;
using GameCommon;
using static GameCommon.MultiPolygonEdit;
using GameCommon.Pool;
using GameCommon.Random;
using UnityEngine;
using UnityEngine.AI;

namespace Extend
{
    [Serializable]
    public class SceneConfiguration : DataImportComp
    {
        // 地图尺寸
        public int gridSize = 7200;
        // 地图补齐大小
        public int borderSize = 20;
        // 海域区域
        public List<SeaAreaRegion> seaAreaRegions = new List<SeaAreaRegion>();
        // 顶点列表
        public List<Vertex> vertices = new List<Vertex>();

        /// <summary>
        /// 海域区域：轮廓线点，多个凸多边形
        /// </summary>
        [Serializable]
        public class SeaAreaRegion
        {
            public alteria.SeaAreaFlag seaAreaFlag;
            
            public List<int> contourVertexIds = new List<int>();
            public List<List<Vector3>> convexPolygons = new List<List<Vector3>>(); // 多个小凸多边形区块（凹多边形拆分成多个凸多边形）
            
            /// <summary>
            /// Picks a random convex piece, then two different vertex indices of it, and lerps
            /// between them; because the piece is convex, the result lies inside it on one of its
            /// chords. Needs at least one piece with two or more points.
            /// </summary>
            public Vector3 RandomPosition()
            {
                var points = convexPolygons[RandomUtils.Range(0, convexPolygons.Count)];
                var count = points.Count;
                var i = RandomUtils.Range(0, count);
                // Adding an offset of 1 to count−1 and wrapping keeps j distinct from i; for count
                // 5, i 3 and offset 4, j is 2.
                var j = (i + RandomUtils.Range(1, count)) % count; // +[1 ~ (count-1)]% count
                var s = RandomUtils.NextFloat();
                var position = Vector3.Lerp(points[i], points[j], s);
                return position;
            }
        }

        /// <summary>
        /// 获取指定海域的区域
        /// </summary>
        public SeaAreaRegion GetSeaAreaRegion(alteria.SeaAreaFlag seaArea)
        {
            // Returns the first region whose flag equals seaArea exactly, or null when none does.
            return seaAreaRegions.Find((r) => r.seaAreaFlag == seaArea);
        }

        public Vector3 RandomPos(alteria.SeaAreaFlag seaArea)
        {
            // A region qualifies when all of its flag bits are set in seaArea, so a combined mask
            // selects several regions, and a region whose flag is 0 always matches.
            var seaAreaRegions = this.seaAreaRegions.FindAll((r) => seaArea.HasFlag(r.seaAreaFlag));
            if (seaAreaRegions.Count == 0)
            {
                // No qualifying region returns the origin rather than null.
                return Vector3.zero;
            }
            var seaAreaIndex = RandomUtils.Range(0, seaAreaRegions.Count);
            var randPos = seaAreaRegions[seaAreaIndex].RandomPosition();
            return randPos;
        }

        /// <summary>
        /// 获取四个角落（排除掉边界）的坐标
        /// </summary>
        public void GetOpenAllPositions(List<Vector3> positions)
        {
            // With gridSize 7200 and borderSize 20 the corners lie at ±3580 on X and Z; the
            // corners are added going round the square in turn.
            var minX = -gridSize / 2 + borderSize;
            var maxX = gridSize / 2 - borderSize;
            var minY = -gridSize / 2 + borderSize;
            var maxY = gridSize / 2 - borderSize;
            positions.Add(new Vector3(minX, 0, minY));
            positions.Add(new Vector3(minX, 0, maxY));
            positions.Add(new Vector3(maxX, 0, maxY));
            positions.Add(new Vector3(maxX, 0, minY));
        }
        
        #region 海域区域计算

        /// <summary>
        /// 海域区域凸多边形拆分
        /// </summary>
        public void SeaAreaConvexPartition()
        {
            for (var i = 0; i < seaAreaRegions.Count; i++)
            {
                var seaAreaRegion = seaAreaRegions[i];
                // Cleared before resolving, so a region whose contour fails to resolve ends up
                // with no convex pieces.
                seaAreaRegion.convexPolygons.Clear();
                using var _ = ListPool<Vector3>.Get(out var contourVertex);
                var isOk = GetSeaAreaContourPositions(seaAreaRegion, contourVertex);
                if (!isOk)
                {
                    continue;
                }
                // Splits the contour, taken on the XZ plane, into convex polygons written straight
                // into the region.
                PolygonPartition.ConvexPartition_HM_V3XZ(contourVertex, seaAreaRegion.convexPolygons);
            }
        }

        /// <summary>
        /// 获取指定海域的轮廓顶点Ids
        /// </summary>
        /// <param name="seaArea">海域类型</param>
        /// <param name="contour">轮廓顶点Ids及其坐标列表</param>
        /// <returns>true 成功 false 失败</returns>
        public bool GetSeaAreaContour(alteria.SeaAreaFlag seaArea, List<(int , Vector3)> contour)
        {
            var seaAreaRegion = GetSeaAreaRegion(seaArea);
            if (seaAreaRegion == null)
            {
                return false;
            }
            // Counts appended entries so a failure can remove exactly those and leave whatever the
            // caller already had in contour.
            var successCount = 0;
            foreach (var vertexId in seaAreaRegion.contourVertexIds)
            {
                var v = vertices.Find((v) => v.id == vertexId);
                if(v == null)
                {
                    // Stops at the first id with no matching vertex; the result is then false.
                    break;
                }
                successCount++;
                contour.Add((vertexId, v.p));
            }

            if (successCount == seaAreaRegion.contourVertexIds.Count)
            {
                return true;
            }
            // Removes only the entries this call appended, from the end of the list.
            for (var i = 0; i < successCount; i++)
            {
                var lastIndex = contour.Count - 1;
                contour.RemoveAt(lastIndex);
            }
            return false;
        }

        /// <summary>
        /// Overload by flag; false when no region has exactly that flag.
        /// </summary>
        public bool GetSeaAreaContourPositions(alteria.SeaAreaFlag seaArea, List<Vector3> positions)
        {
            var seaAreaRegion = GetSeaAreaRegion(seaArea);
            if (seaAreaRegion == null)
            {
                return false;
            }
            return GetSeaAreaContourPositions(seaAreaRegion, positions);
        }
        /// <summary>
        /// Each id is found by a linear search of vertices, so the cost is contour length times
        /// vertex count; on failure the appended positions are removed again.
        /// </summary>
        public bool GetSeaAreaContourPositions(SeaAreaRegion region, List<Vector3> positions)
        {
            var successCount = 0;
            foreach (var vertexId in region.contourVertexIds)
            {
                var v = vertices.Find((v) => v.id == vertexId);
                if (v == null)
                {
                    break;
                }
                successCount++;
                positions.Add(v.p);
            }

            if (successCount == region.contourVertexIds.Count)
            {
                return true;
            }

            for (var i = 0; i < successCount; i++)
            {
                var lastIndex = positions.Count - 1;
                positions.RemoveAt(lastIndex);
            }

            return false;
        }

        #endregion
        
        #region 序列化反序列化
        public override void Write(System.IO.Stream stream)
        {
            // Repartitioning mutates every region's convexPolygons before anything is written.
            SeaAreaConvexPartition();
            stream.WriteInt(gridSize);
            stream.WriteInt(borderSize);
            // 海域区域
            stream.WriteInt(seaAreaRegions.Count);
            foreach (var region in seaAreaRegions) {
                stream.WriteInt((int)region.seaAreaFlag);
                // 纬度外轮廓线点
                stream.WriteInt(region.contourVertexIds.Count);
                foreach (var vid in region.contourVertexIds) {
                    stream.WriteInt(vid);
                }
                // 多个凸多边形
                stream.WriteInt(region.convexPolygons.Count);
                foreach (var convexPolygon in region.convexPolygons)
                {
                    stream.WriteInt(convexPolygon.Count);
                    foreach (var p in convexPolygon) {
                        stream.WriteVector3(p);
                    }
                }
            }
            // 多边形的点
            stream.WriteInt(vertices.Count);
            foreach (var v in vertices)
            {
                stream.WriteInt(v.id);
                stream.WriteVector3(v.p);
                // 下一个点
                var v_nextCount = v.nextIds.Count;
                stream.WriteInt(v_nextCount);
                for (int j = 0; j < v_nextCount; ++j)
                {
                    stream.WriteInt(v.nextIds[j]);
                }
            }
        }

        public override void Read(System.IO.Stream stream)
        {
            // Reads in exactly the order Write emits; any change to one side must be mirrored in
            // the other.
            gridSize = stream.ReadInt();
            borderSize = stream.ReadInt();
            // 海域区域
            var regionCount = stream.ReadInt();
            seaAreaRegions.Clear();
            // Capacity is set from the stored counts so the lists do not grow while filling.
            seaAreaRegions.Capacity = regionCount;
            for (int i = 0; i < regionCount; i++)
            {
                var region = new SeaAreaRegion();
                region.seaAreaFlag = (alteria.SeaAreaFlag)stream.ReadInt();
                // 纬度外轮廓线点
                var contourVertexIdCount = stream.ReadInt();
                region.contourVertexIds.Capacity = contourVertexIdCount;
                for (int j = 0; j < contourVertexIdCount; j++)
                {
                    region.contourVertexIds.Add(stream.ReadInt());
                }
                // 多个凸多边形数据
                var convexPolygonCount = stream.ReadInt();
                // Each region is new, so its convex pieces are appended to an empty list.
                for ( var j = 0; j < convexPolygonCount; j++)
                {
                    var pointCount = stream.ReadInt();
                    var points = new List<Vector3>(pointCount);
                    for (var k = 0; k < pointCount; k++)
                    {
                        points.Add(stream.ReadVector3());
                    }
                    region.convexPolygons.Add(points);
                }
                seaAreaRegions.Add(region);
            }
            // 多边形顶点数据
            var vc = stream.ReadInt();
            vertices.Clear();
            vertices.Capacity = vc;
            for (var i = 0; i < vc; i++)
            {
                var v = new Vertex();
                v.id = stream.ReadInt();
                v.p = stream.ReadVector3();
                // 下一个点
                var nxt = stream.ReadInt();
                v.nextIds = new List<int>(nxt);
                for ( var j = 0; j < nxt; j++)
                {
                    v.nextIds.Add(stream.ReadInt());
                }
                vertices.Add((v));
            }
        }
        #endregion
    }
}
