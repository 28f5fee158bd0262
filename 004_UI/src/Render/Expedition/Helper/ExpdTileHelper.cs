/*
 * Turns a set of tile IDs into boundary outlines and flat Unity meshes. The row-range overload of
 * UpdateMarkMatrix stamps each tile's ID into a matrix of grid cells and records the occupied
 * bounds. GeneratePolygons then relabels enclosed empty regions of that same matrix as holes,
 * which must happen before the outer scan. It collects grid-sized boundary segments, joins
 * collinear ones and chains them into an outer outline and hole outlines, and it can splice
 * touching holes into the outline and scale the results. The CreateMesh overloads and
 * CreateStripMesh build meshes on the XZ plane from a quad, a TriangleNet triangulation or an
 * offset band, while the remaining helpers size the scene, group neighbouring tiles and produce
 * the lines between all configured tiles.
 */
namespace Render.Expedition.Helper;

using System;
using System.Collections.Generic;
using GameCommon;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;
using Extend;
using Map;
using GARBEZO;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public static class ExpdTileHelper
{
    /// <summary>
    /// Value of a cell that no tile covers. Enclosed empty regions are later relabelled with marks
    /// below it (-2, -3, ...), and the outer boundary scan skips those marks.
    /// </summary>
    private const int DEFAULT_MARK = -1;

    /// <summary>
    /// Finds each connected region of empty cells that never reaches the markRange border, relabels
    /// its cells with a fresh mark and records it in holes. Start points come only from cells
    /// strictly between each row's leftmost and rightmost occupied columns, excluding the first and
    /// last rows of markRange, but the fill itself may spread anywhere in markRange. Regions
    /// touching the border keep DEFAULT_MARK but stay marked visited, so each region is filled only
    /// once.
    /// </summary>
    public static void ScanHoleTileIDs(int[,] markMatrix, TileMatrixRange markRange,
        Vector2Int[] markRowRanges, List<Hole> holes)
    {
        // visited is indexed relative to markRange and holds (endTileY-beginTileY+1) by
        // (endTileX-beginTileX+1) flags, shared by every fill in this scan.
        var visited = CreateVisited(markRange);
        var coords = new List<TileCoord>();
        for (int row = markRange.beginTileY + 1; row < markRange.endTileY; row++)
        {
            var range = markRowRanges[row];
            // markRowRanges is indexed by absolute row. An empty cell outside a row's extreme
            // occupied columns has only empty cells between it and the border in that row, so it
            // could never be enclosed and is not used as a start.
            for (int col = range.x + 1; col < range.y; col ++)
            {
                int tileID = markMatrix[row, col];
                // Only empty cells seed a fill; cells already relabelled as a hole are no longer
                // DEFAULT_MARK and are skipped too.
                if (tileID != DEFAULT_MARK)
                    continue;
            
                if (IsVisited(visited, row, col, markRange))
                    continue;
                
                // coords receives every cell of the region whether or not the region turns out
                // closed, so it is cleared after each attempt.
                if (ScanAdjoinTileIDs(row, col, markMatrix, markRange, coords, visited, out var adjoinRange))
                {
                    // 合并相邻瓦片
                    int newMark = DEFAULT_MARK - holes.Count - 1;
                    // Example: with two holes already found, newMark is -1 - 2 - 1 = -4. Rewriting
                    // the cells lets later scans tell this hole apart from other holes and from
                    // open empty space.
                    foreach (var coord in coords)
                        markMatrix[coord.row, coord.col] = newMark;

                    // The recorded range is the bounding box of the region's cells;
                    // GenerateHolePolygon later scans only that box for this mark.
                    var hole = new Hole
                    {
                        range = adjoinRange,
                        mark = newMark
                    };
                    holes.Add(hole);
                }
                coords.Clear();
            }
        }
    }

    /// <summary>
    /// Paired offsets for the four edge neighbours: row -1, col +1, row +1, col -1. Diagonal cells
    /// are not neighbours, so empty regions that touch only at a corner stay separate.
    /// </summary>
    private static readonly int[] RowDirs = new[] {-1, 0, 1, 0};
    private static readonly int[] ColDirs = new[] {0, 1, 0, -1};

    /// <summary>
    /// Breadth-first flood fill over DEFAULT_MARK cells starting at (row, col), using coords itself
    /// as the queue: startIndex walks forward while new cells are appended behind it. A cell is
    /// queued only when TrySetVisited flips its flag, so each cell enters once. Returns true when
    /// no reached cell lies on the markRange border, and adjoinRange receives the region's bounding
    /// box. The fill continues after the region proves open, so all of its cells end up visited.
    /// </summary>
    private static bool ScanAdjoinTileIDs(int row, int col, int[,] markMatrix, TileMatrixRange markRange, IList<TileCoord> coords, bool[,] visited, out TileMatrixRange adjoinRange)
    {
        // The seed is marked before it is queued, so neighbour checks cannot add it a second time.
        TrySetVisited(visited, row, col, markRange);
        var coord = new TileCoord
        {
            row = row, col = col
        };
        coords.Add(coord);

        adjoinRange = default;
        // Reset comes before the Min/Max updates below, which build up the box from the region's
        // cells.
        adjoinRange.Reset();
        
        // 1. 在此过程中可以顺便判断是否为闭合区域
        bool closed = true;
        // 2. 顺便获取相邻瓦片的范围
        int startIndex = 0;
        while (startIndex < coords.Count)
        {
            var lastCoord = coords[startIndex++];
            int curRow = lastCoord.row, curCol = lastCoord.col;
            
            adjoinRange.beginTileX = Mathf.Min(adjoinRange.beginTileX, curCol);
            adjoinRange.endTileX = Mathf.Max(adjoinRange.endTileX, curCol);
            adjoinRange.beginTileY = Mathf.Min(adjoinRange.beginTileY, curRow);
            adjoinRange.endTileY = Mathf.Max(adjoinRange.endTileY, curRow);

            // A cell on any side of markRange means the region escapes the occupied bounds, so it
            // is open space rather than an enclosed region. Example: with markRange columns 2..9,
            // an empty cell in column 2 clears closed.
            if (curRow == markRange.beginTileY || curRow == markRange.endTileY ||
                curCol == markRange.beginTileX || curCol == markRange.endTileX)
            {
                closed = false;
            }
        
            for (int i = 0; i < 4; i++)
            {
                int tryRow = curRow + RowDirs[i];
                int tryCol = curCol + ColDirs[i];
                // Neighbours outside markRange are ignored; the border test above already handles
                // a region that reaches the edge.
                if (tryRow < markRange.beginTileY || tryRow > markRange.endTileY
                 || tryCol < markRange.beginTileX || tryCol > markRange.endTileX)
                {
                    continue;
                }
                // The mark test comes first, so occupied cells are never flagged as visited here.
                if (markMatrix[tryRow, tryCol] == DEFAULT_MARK && TrySetVisited(visited, tryRow, tryCol, markRange))
                {
                    coord = new TileCoord
                    {
                        row = tryRow, col = tryCol
                    };
                    coords.Add(coord);
                }
            }
        }

        return closed;
    }

    /// <summary>
    /// Allocates one flag per cell of the inclusive range. Example: rows 3..7 and columns 0..9 give
    /// a 5 by 10 array.
    /// </summary>
    private static bool[,] CreateVisited(TileMatrixRange matrixRange)
    {
        int h = matrixRange.endTileY - matrixRange.beginTileY + 1;
        int w = matrixRange.endTileX - matrixRange.beginTileX + 1;
        return new bool[h, w];
    }

    private static bool IsVisited(bool[,] visited, int row, int col, TileMatrixRange matrixRange)
    {
        int rowIndex = row - matrixRange.beginTileY;
        int colIndex = col - matrixRange.beginTileX;
        return visited[rowIndex, colIndex];
    }

    /// <summary>
    /// Marks the cell and returns true only on the first call for that cell; later calls return
    /// false, which is how the fill avoids queueing duplicates.
    /// </summary>
    private static bool TrySetVisited(bool[,] visited, int row, int col, TileMatrixRange matrixRange)
    {
        int rowIndex = row - matrixRange.beginTileY;
        int colIndex = col - matrixRange.beginTileX;
        var b = visited[rowIndex, colIndex];
        if (b)
            return false;
        visited[rowIndex, colIndex] = true;
        return true;
    }

    /// <summary>
    /// 重新计算矩阵
    /// </summary>
    public static TileMatrixRange UpdateMarkMatrix(ref int[,] markMatrix, ref Vector2Int[] rowRanges, IEnumerable<int> tileIDs, ExpdTileConfig config)
    {
        // Clears the matrix and the row ranges, then stamps each tile's GridSpan by GridSpan
        // square of cells with its ID, indexed [y, x] in raw grid coordinates. The returned range
        // is the bounding box of every stamped cell, and rowRanges[y] holds the leftmost (x) and
        // rightmost (y) stamped column of each row. Example: a tile at GridX 3, GridY 1 with
        // GridSpan 2 fills cells (1,3), (1,4), (2,3) and (2,4) and sets rowRanges[1] and
        // rowRanges[2] to (3,4).
        ResetMarkMatrix(ref markMatrix, config);
        // Rows that no tile touches keep (int.MaxValue, int.MinValue); the Min/Max updates below
        // overwrite both values at the first stamped cell.
        ResetMarkRowRanges(ref rowRanges, config);

        // 这里可以顺便获取相邻瓦片及地图路径位置范围
        var range = new TileMatrixRange();
        // The overall range starts from Reset and grows with every stamped cell; with no tile IDs
        // it is returned exactly as Reset left it.
        range.Reset();
        foreach (var tileID in tileIDs)
        {
            // The lookup's success flag is not checked; the tile from the out parameter is used as
            // it is.
            config.TryGetTile(tileID, out var tile);
            // 瓦片行跨度
            for (int offsetTileY = 0; offsetTileY < tile.GridSpan; offsetTileY++)
            {
                int y = tile.GridY + offsetTileY;
                // 更新整体Y范围
                range.beginTileY = Mathf.Min(range.beginTileY, y);
                range.endTileY = Mathf.Max(range.endTileY, y);
                
                // Vector2Int is a struct, so the row range is copied out, widened in the column
                // loop, and written back afterwards.
                var rowRange = rowRanges[y];
                // 瓦片列跨度
                for (int offsetTileX = 0; offsetTileX < tile.GridSpan; offsetTileX++)
                {
                    int x = tile.GridX + offsetTileX;
                    markMatrix[y, x] = tile.ID;
                    
                    // 更新整体X范围
                    range.beginTileX = Mathf.Min(range.beginTileX, x);
                    range.endTileX = Mathf.Max(range.endTileX, x);
                    
                    // 更新行X范围
                    rowRange.x = Mathf.Min(rowRange.x, x);
                    rowRange.y = Mathf.Max(rowRange.y, x);
                }
                
                rowRanges[y] = rowRange;
            }
        }

        return range;
    }

    /// <summary>
    /// 重新计算矩阵
    /// </summary>
    public static void UpdateMarkMatrix(ref int[,] markMatrix, IReadOnlyList<int> tileIDs, ExpdTileConfig config, int expandWidth, int expandHeight)
    {
        // 矩阵宽度（额外预留路额外占用的瓦片范围）
        int matrixWidth = config.gridWidth + expandWidth * 2;
        // Padded variant: the matrix gets expandWidth extra columns and expandHeight extra rows on
        // each side, and every tile is shifted by that padding; no row ranges or bounding range
        // are produced. Example: gridWidth 10 with expandWidth 2 gives 14 columns, and a tile at
        // GridX 0 lands in column 2. An existing matrix is reused as is, so it must be at least
        // the padded size.
        int matrixHeight = config.gridHeight + expandHeight * 2;
        if (markMatrix == null)
        {
            markMatrix = new int[matrixHeight, matrixWidth];
        }

        // 重置标记
        for (int y = 0; y < matrixHeight; y++)
        for (int x = 0; x < matrixWidth; x++)
            markMatrix[y, x] = DEFAULT_MARK;

        foreach (var tileID in tileIDs)
        {
            config.TryGetTile(tileID, out var tile);
            // 瓦片行跨度
            for (int offsetTileY = 0; offsetTileY < tile.GridSpan; offsetTileY++)
            {
                int y = tile.GridY + offsetTileY + expandHeight;
                // 瓦片列跨度
                for (int offsetTileX = 0; offsetTileX < tile.GridSpan; offsetTileX++)
                {
                    int x = tile.GridX + offsetTileX + expandWidth;
                    markMatrix[y, x] = tile.ID;
                }
            }
        }
    }

    /// <summary>
    /// Allocates only when matrix is null. An existing array is reused, and only its gridHeight by
    /// gridWidth cells are reset, so it must be at least that size.
    /// </summary>
    private static void ResetMarkMatrix(ref int[,] matrix, ExpdTileConfig config)
    {
        if (matrix == null)
        {
            matrix = new int[config.gridHeight, config.gridWidth];
        }
        
        for (int y = 0, height = config.gridHeight; y < height; y++)
        for (int x = 0, width = config.gridWidth; x < width; x++)
            matrix[y, x] = DEFAULT_MARK;
    }

    /// <summary>
    /// Each row starts as the empty range (int.MaxValue, int.MinValue), so the first stamped column
    /// sets both ends.
    /// </summary>
    private static void ResetMarkRowRanges(ref Vector2Int[] ranges, ExpdTileConfig config)
    {
        if (ranges == null)
        {
            ranges = new Vector2Int[config.gridHeight];
        }
        
        for (int y = 0, height = config.gridHeight; y < height; y++)
            ranges[y] = new Vector2Int(int.MaxValue, int.MinValue);
    }

    /// <summary>
    /// 创建mesh
    /// </summary>
    public static Mesh CreateMesh(float width, float height)
    {
        // Builds one quad of width by height centred on the origin in the XZ plane at y = 0. UVs
        // run from (0,0) at the -x,-z corner to (1,1) at +x,+z. Triangles 0,1,3 and 1,2,3 are both
        // clockwise seen from +Y, which Unity draws as front faces, so the quad faces up.
        float hw = width * .5f;
        float hh = height * .5f;
        var originMesh = new Mesh()
        {
            indexFormat = IndexFormat.UInt16,
            vertices = new[]
            {
                new Vector3(-hw, 0, -hh),
                new Vector3(-hw, 0, hh),
                new Vector3(hw, 0, hh),
                new Vector3(hw, 0, -hh),
            },
            uv = new[]
            {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(1, 0)
            },
            triangles = new[]
            {
                0, 1, 3,
                1, 2, 3,
            },
        };
        return originMesh;
    }

    /// <summary>
    /// 创建mesh
    /// </summary>
    public static Mesh CreateMesh(TriangleNet.Mesh triangleNetMesh, QualityOptions options = null)
    {
        // Refine runs on the caller's TriangleNet mesh and changes it in place before it is
        // copied.
        if (options != null) // 自动加点
            triangleNetMesh.Refine(options, false);
        // Vertices are not shared: each triangle gets its own three, so vertex i belongs to
        // triangle i / 3, and both arrays hold three entries per triangle.
        var vertices = new Vector3[triangleNetMesh.Triangles.Count * 3];
        var triangles = new int[triangleNetMesh.Triangles.Count * 3];
        int index = 0;
        foreach (var triangle in triangleNetMesh.Triangles)
        {
            var v0 = triangle.GetVertex(0);
            var v1 = triangle.GetVertex(1);
            var v2 = triangle.GetVertex(2);
            // TriangleNet's X and Y become Unity's x and z, which lays the mesh flat at y = 0.
            vertices[index] = new Vector3((float)v0.X, 0, (float)v0.Y);
            vertices[index + 1] = new Vector3((float)v1.X, 0, (float)v1.Y);
            vertices[index + 2] = new Vector3((float)v2.X, 0, (float)v2.Y);
            // Indices are written in reverse order, so each triangle's winding is the opposite of
            // its vertex order in TriangleNet.
            triangles[index] = index + 2;
            triangles[index + 1] = index + 1;
            triangles[index + 2] = index;
            index += 3;
        }

        // No UVs or normals are assigned, and the index format is left at Unity's default.
        var mesh = new Mesh()
        {
            vertices = vertices,
            triangles = triangles
        };

        return mesh;
    }

    /// <summary>
    /// Builds a closed band along the polygon. Each edge i, from polygon[i] to the next point with
    /// wrap-around, gets its own four vertices and two triangles, and the far side of the band is
    /// shifted by offset along the edges' left-hand normal (-y, x); a negative offset puts the band
    /// on the other side. The edge count equals the point count because the last edge returns to
    /// the first point. With UInt16 indices at 4 vertices per edge, at most 16383 points fit.
    /// </summary>
    public static Mesh CreateStripMesh(IReadOnlyList<Vector2> polygon, float offset)
    {
        var vertices = new Vector3[polygon.Count * 4];
        var triangles = new int[polygon.Count * 6];
        var uvs = new Vector2[polygon.Count * 4];

        // The winding used for each quad depends on which side of the edge the band lies, so
        // either sign of offset gives triangles that face the same way.
        bool isRandomClockwise = offset > 0f;
        
        Vector2 a = polygon[0];
        // The first point's incoming edge is the wrap-around edge from the last point, so its
        // normal is prepared before the loop.
        Vector2 ab = (a - polygon[^1]).normalized;
        Vector2 abN= new Vector2(-ab.y, ab.x);

        Vector2 first = default, pre = default;
        for (int point = 0, count = polygon.Count; point < count; point++)
        {
            int nPoint = (point + 1) % count;
            Vector2 b = polygon[nPoint];
            Vector2 bc = (b - a).normalized;
            Vector2 bcN = new Vector2(-bc.y, bc.x);
            // The offset point moves along the bisector of the incoming and outgoing edge normals.
            // The divisor sqrt((1 + dot) / 2) is the cosine of half the angle between the normals,
            // which keeps the band exactly offset away from both edges. Example: a straight run
            // has dot 1 and scale equal to offset; a right-angle corner has dot 0, a divisor of
            // about 0.707 and a scale of about 1.414 times offset.
            Vector2 abcNAdd = (bcN + abN).normalized;
            float dot = Vector2.Dot(bcN, abN);
            float squareRootOfTwo = Mathf.Sqrt((1f + dot) / 2f);
            float scale = offset / squareRootOfTwo;
            Vector2 ap = a + abcNAdd * scale;

            // The first point's offset is saved for the closing edge. Each later point completes
            // the quad of the edge that ends at it, using the previous point's offset, held in
            // pre.
            if (point == 0)
            {
                first = ap;
            }
            else
            {
                FillVBO(vertices, triangles, uvs, isRandomClockwise, point - 1, polygon[point - 1], a, pre, ap);
            }
            
            a = b;
            abN = bcN;
            pre = ap;
        }
        
        // The last quad joins the final point back to polygon[0], using the saved first offset
        // point.
        FillVBO(vertices, triangles, uvs, isRandomClockwise, polygon.Count - 1, polygon[^1], polygon[0], pre, first);

        return new Mesh()
        {
            indexFormat = IndexFormat.UInt16,
            vertices = vertices,
            triangles = triangles,
            uv = uvs
        };
    }

    /// <summary>
    /// Writes edge number index into slots index*4..index*4+3 of the vertices and UVs and into
    /// slots index*6..index*6+5 of the triangles. lbp and rbp are the edge's start and end on the
    /// polygon, and ltp and rtp are their offset copies. u runs from 0 to 1 along the edge, and v
    /// runs from 0 on the polygon to 1 on the offset side. Example: index 2 uses vertices 8 to 11
    /// and triangle entries 12 to 17.
    /// </summary>
    private static void FillVBO(Vector3[] vertices, int[] triangles, Vector2[] uvs, bool clockwise,
        int index,
        Vector2 lbp, Vector2 rbp, Vector2 ltp, Vector2 rtp)
    {
        int lbpIndex = index * 4;
        int rbpIndex = lbpIndex + 1;
        int ltpIndex = lbpIndex + 2;
        int rtpIndex = lbpIndex + 3;

        vertices[lbpIndex] = new Vector3(lbp.x, 0, lbp.y);
        vertices[rbpIndex] = new Vector3(rbp.x, 0, rbp.y);
        vertices[ltpIndex] = new Vector3(ltp.x, 0, ltp.y);
        vertices[rtpIndex] = new Vector3(rtp.x, 0, rtp.y);
        if (clockwise)
        {
            triangles[index * 6] = lbpIndex;
            triangles[index * 6 + 1] = ltpIndex;
            triangles[index * 6 + 2] = rbpIndex;
            triangles[index * 6 + 3] = rbpIndex;
            triangles[index * 6 + 4] = ltpIndex;
            triangles[index * 6 + 5] = rtpIndex;
        }
        else
        {
            triangles[index * 6] = lbpIndex;
            triangles[index * 6 + 1] = rbpIndex;
            triangles[index * 6 + 2] = ltpIndex;
            triangles[index * 6 + 3] = rbpIndex;
            triangles[index * 6 + 4] = rtpIndex;
            triangles[index * 6 + 5] = ltpIndex;
        }

        uvs[lbpIndex] = new Vector2(0, 0);
        uvs[rbpIndex] = new Vector2(1, 0);
        uvs[ltpIndex] = new Vector2(0, 1);
        uvs[rtpIndex] = new Vector2(1, 1);
    }

    /// <summary>
    /// Builds the outer outline of all tile cells and one outline per enclosed empty region,
    /// appending the hole outlines to holePolygons. markMatrix is changed along the way because
    /// hole cells get new marks. When holeScaleOffset is negative, holes that share a vertex are
    /// merged, and any hole touching the outer outline is spliced into it and removed. Each outline
    /// is then passed to PolygonUtility.ScalePolygon when its offset is not approximately zero.
    /// </summary>
    public static void GeneratePolygons(int[,] markMatrix, TileMatrixRange matrixRange, Vector2Int[] markRowRanges, 
        ExpdTileConfig config, List<Vector2> outerPolygon, float outerScaleOffset, List<List<Vector2>> holePolygons, 
        float holeScaleOffset)
    {
        var holes = new List<Hole>();
        // Holes must be labelled before the outer scan. The edge scans skip marks below
        // DEFAULT_MARK, so enclosed empty cells add no segments to the outer outline.
        ScanHoleTileIDs(markMatrix, matrixRange, markRowRanges, holes);
        
        GenerateOuterPolygon(markMatrix, matrixRange, config, outerPolygon);
        if (holes.Count > 0)
        {
            foreach (var hole in holes)
            {
                var polygon = new List<Vector2>();
                // Each hole is traced only inside its bounding range and only by its own mark.
                GenerateHolePolygon(markMatrix, hole.mark, hole.range, config, polygon);
                holePolygons.Add(polygon);
            }
            
            if (holeScaleOffset < 0 && holePolygons.Count > 0)
            {
                if (holePolygons.Count > 1)
                {
                    // Holes that share a vertex become one polygon before they are tested against
                    // the outer outline.
                    MergeAdjacentPolygons(holePolygons);
                }
                
                bool merged = false;
                var merge = outerPolygon;
                var temp = new List<Vector2>();
                // i advances only when no splice happens, because RemoveAt shifts the next hole
                // into slot i.
                for (int i = 0; i < holePolygons.Count;)
                {
                    var poly = holePolygons[i];
                    // The hole is copied in reverse order. Holes and the outer outline are traced
                    // by the same procedure, so reversing gives the hole the opposite turning
                    // direction before it is spliced in.
                    for (int j = poly.Count - 1; j >= 0; j--)
                    {
                        temp.Add(poly[j]);
                    }
                    
                    // A hole counts as touching when one of its vertices equals a vertex of merge.
                    // merge grows with each splice, so later holes are tested against the enlarged
                    // outline.
                    if (CheckAdjacentPolygon(merge, temp, out var index1, out var index2))
                    {
                        // 合并洞
                        merge = MergePolygon(merge, temp, index1, index2);
                        holePolygons.RemoveAt(i);
                        merged = true;
                    }
                    else
                    {
                        ++i;
                    }
                    temp.Clear();
                }

                // outerPolygon is the caller's list, so it is refilled in place. When nothing was
                // spliced, merge still refers to it and it is left untouched.
                if (merged)
                {
                    outerPolygon.Clear();
                    outerPolygon.AddRange(merge);
                }
            }
        }
        
        // Scaling happens after splicing, so spliced holes are scaled as part of the outer
        // outline.
        if (!Mathf.Approximately(outerScaleOffset, 0))
        {
            // 缩放
            PolygonUtility.ScalePolygon(outerPolygon, outerScaleOffset);
        }
        
        if (!Mathf.Approximately(holeScaleOffset, 0))
        {
            // 缩放
            foreach (var holePolygon in holePolygons)
            {
                PolygonUtility.ScalePolygon(holePolygon, holeScaleOffset);
            }
        }
    }

    /// <summary>
    /// 生成外层多边形
    /// </summary>
    private static void GenerateOuterPolygon(int[,] markMatrix, TileMatrixRange matrixRange, ExpdTileConfig config, List<Vector2> polygon)
    {
        // The outer boundary is collected as axis-aligned segments, which are joined into maximal
        // runs and then chained into one loop.
        var horizontalEdges = GenerateHorizontalEdges(markMatrix, matrixRange, config);
        var verticalEdges = GenerateVerticalEdges(markMatrix, matrixRange, config);
        ConnectEdgesToPolygon(horizontalEdges, verticalEdges, polygon);
    }

    /// <summary>
    /// Scans each column in increasing y and emits a grid-sized horizontal segment wherever a run
    /// of tile cells starts or ends. The segment goes on the yMin side of the first tile cell, on
    /// the yMin side of the first empty cell after the run, or on the yMax side of the last cell
    /// when the run reaches endTileY. Columns are handled left to right, so AddEdge can join each
    /// segment to the matching one from the previous column.
    /// </summary>
    private static List<Edge> GenerateHorizontalEdges(int[,] markMatrix, TileMatrixRange matrixRange, ExpdTileConfig config)
    {
        var edges = new List<Edge>();
        
        for (int x = matrixRange.beginTileX; x <= matrixRange.endTileX; x++)
        {
            int fromMark = DEFAULT_MARK;
            int toY = -1;
            for(int y = matrixRange.beginTileY; y <= matrixRange.endTileY; ++y)
            {
                int toMark = markMatrix[y, x];
                if (toMark == DEFAULT_MARK)
                {
                    if (fromMark != DEFAULT_MARK)
                    {
                        // The segment lies on the yMin side of empty cell y, which is the yMax
                        // side of the tile cell just before it.
                        var edge = CreateGridEdge(x, y, true, 0, config);
                        AddEdge(edges, ref edge);
                        fromMark = DEFAULT_MARK;
                    }
                    continue;
                }
                
                // Marks below DEFAULT_MARK are holes. Skipping them leaves fromMark unchanged, so
                // the run continues straight through the hole.
                if (toMark <= DEFAULT_MARK)
                    continue;
                
                if (fromMark == DEFAULT_MARK)
                {
                    var edge = CreateGridEdge(x, y, true, 0, config);
                    AddEdge(edges, ref edge);
                }
                fromMark = toMark;
                toY = y;
            }
            
            if (fromMark != DEFAULT_MARK)
            {
                // offset 1 places the segment on the yMax side of the last tile cell, toY, which
                // closes a run that reaches the end of the range.
                var edge = CreateGridEdge(x, toY, true, 1, config);
                AddEdge(edges, ref edge);
            }
        }
        
        return edges;
    }

    /// <summary>
    /// The same scan transposed: each row runs in increasing x and emits vertical segments where
    /// runs start or end. Rows go in increasing y, so segments at the same x join end to start.
    /// </summary>
    private static List<Edge> GenerateVerticalEdges(int[,] markMatrix, TileMatrixRange matrixRange, ExpdTileConfig config)
    {
        var edges = new List<Edge>();
        for (int y = matrixRange.beginTileY; y <= matrixRange.endTileY; y++)
        {
            int fromMark = DEFAULT_MARK;
            int toX = -1;
            for(int x = matrixRange.beginTileX; x <= matrixRange.endTileX; ++x)
            {
                int toMark = markMatrix[y, x];
                if (toMark == DEFAULT_MARK)
                {
                    if (fromMark != DEFAULT_MARK)
                    {
                        var edge = CreateGridEdge(x, y, false, 0, config);
                        AddEdge(edges, ref edge);
                        fromMark = DEFAULT_MARK;
                    }
                    continue;
                }
                
                if (toMark <= DEFAULT_MARK)
                    continue;
                
                if (fromMark == DEFAULT_MARK)
                {
                    var edge = CreateGridEdge(x, y, false, 0, config);
                    AddEdge(edges, ref edge);
                }
                fromMark = toMark;
                toX = x;
            }
            
            if (fromMark != DEFAULT_MARK)
            {
                var edge = CreateGridEdge(toX, y, false, 1, config);
                AddEdge(edges, ref edge);
            }
        }
        
        return edges;
    }

    /// <summary>
    /// Converts a matrix cell into world coordinates through the config tile covering it: the
    /// cell's position inside the tile, times gridSize, is added to the tile rect's minimum corner,
    /// and offset 1 moves the line one cell further. Example: a tile with GridX 4, GridY 2 and rect
    /// min (400, 200), with gridSize 100, cell (5, 3), horizontal, offset 1, gives y = 200 +
    /// (3-2+1)*100 = 400 and x from 500 to 600.
    /// </summary>
    private static Edge CreateGridEdge(int tileX, int tileY, bool isHorizontal, int offset, ExpdTileConfig config)
    {
        // Matrix indices are passed straight through as tile grid coordinates, so they must match
        // the config's own grid positions; the lookup's success flag is not checked.
        config.TryGetTile(tileX, tileY, out var tile);
        var rect = tile.Rect;
        if (isHorizontal)
        {
            float y = rect.yMin + (tileY - tile.GridY + offset) * config.gridSize;
            float x = rect.xMin + (tileX - tile.GridX) * config.gridSize;
            float max = x + config.gridSize;
            return new Edge
            {
                start = new Vector2(x, y),
                end = new Vector2(max, y)
            };
        }
            
        float _x = rect.xMin + (tileX - tile.GridX + offset) * config.gridSize;
        float yMin = rect.yMin + (tileY - tile.GridY) * config.gridSize;
        float yMax = yMin + config.gridSize;
        return new Edge
        {
            start = new Vector2(_x, yMin),
            end = new Vector2(_x, yMax)
        };
    }

    /// <summary>
    /// Extends the most recent segment whose end equals the new segment's start instead of adding a
    /// new entry. Searching from the back finds the segment from the previous column or row first.
    /// Example: (0,0)-(100,0) followed by (100,0)-(200,0) becomes the single segment (0,0)-(200,0).
    /// </summary>
    private static void AddEdge(List<Edge> edges, ref Edge edge)
    {
        if (edges.Count > 0)
        {
            for (int index = edges.Count - 1; index >= 0; index--)
            {
                var tempEdge = edges[index];
                if (tempEdge.end == edge.start)
                {
                    tempEdge.end = edge.end;
                    edges[index] = tempEdge;
                    return;
                }
            }
        }
                
        edges.Add(edge);
    }

    /// <summary>
    /// Traces one hole with the same segment scan as the outer outline, limited to the hole's
    /// bounding range and to cells whose mark equals holeMark; every other mark ends a run.
    /// fromMark starts as null, so a hole cell at the start of the range always opens a run.
    /// </summary>
    private static void GenerateHolePolygon(int[,] markMatrix, int holeMark, TileMatrixRange markRange, ExpdTileConfig config, List<Vector2> polygon)
    {
        var horizontalEdges = new List<Edge>();
        for (int x = markRange.beginTileX; x <= markRange.endTileX; x++)
        {
            int? fromMark = null;
            int toY = -1;
            for(int y = markRange.beginTileY; y <= markRange.endTileY; ++y)
            {
                var toMark = markMatrix[y, x];
                if (toMark == holeMark)
                {
                    // Entering a hole cell from any other mark opens a run, with its segment on
                    // the yMin side of cell y.
                    if (fromMark != holeMark)
                    {
                        var edge = CreateGridEdge(x, y, true, 0, config);
                        AddEdge(horizontalEdges, ref edge);
                    }

                    toY = y;
                }
                else
                {
                    // Leaving the hole puts the segment on the yMin side of the current cell,
                    // which is the yMax side of the last hole cell.
                    if (fromMark == holeMark)
                    {
                        var edge = CreateGridEdge(x, y, true, 0, config);
                        AddEdge(horizontalEdges, ref edge);
                    }
                }
                fromMark = toMark;
            }

            // A run still open at the end of the range is closed on the yMax side of toY.
            if (fromMark == holeMark)
            {
                var edge = CreateGridEdge(x, toY, true, 1, config);
                AddEdge(horizontalEdges, ref edge);
            }
        }
        
        var verticalEdges = new List<Edge>();
        for (int y = markRange.beginTileY; y <= markRange.endTileY; y++)
        {
            int? fromMark = null;
            int toX = -1;
            for(int x = markRange.beginTileX; x <= markRange.endTileX; ++x)
            {
                var toMark = markMatrix[y, x];
                if (toMark == holeMark)
                {
                    if (fromMark != holeMark)
                    {
                        var edge = CreateGridEdge(x, y, false, 0, config);
                        AddEdge(verticalEdges, ref edge);
                    }
                    
                    toX = x;
                }
                else
                {
                    if (fromMark == holeMark)
                    {
                        var edge = CreateGridEdge(x, y, false, 0, config);
                        AddEdge(verticalEdges, ref edge);
                    }
                }
                fromMark = toMark;
            }
            
            // Same rules as the horizontal pass, with x and y swapped.
            if (fromMark == holeMark)
            {
                var edge = CreateGridEdge(toX, y, false, 1, config);
                AddEdge(verticalEdges, ref edge);
            }
        }

        ConnectEdgesToPolygon(horizontalEdges, verticalEdges, polygon);
    }

    /// <summary>
    /// Chains the joined segments into one loop, alternating between horizontal and vertical. It
    /// starts with horizontalEdges[0], from start to end, then keeps finding an unused segment of
    /// the other orientation with an endpoint equal to the current tail and appends that segment's
    /// other endpoint. Used segments are swapped behind the Left counters, so only the unused
    /// prefix is searched. Both lists are reordered, and horizontalEdges must not be empty.
    /// </summary>
    private static void ConnectEdgesToPolygon(List<Edge> horizontalEdges, List<Edge> verticalEdges, List<Vector2> polygon)
    {
        int horizontalLeft = horizontalEdges.Count;
        int verticalLeft = verticalEdges.Count;
        var startEdge = horizontalEdges[0];
        horizontalLeft -= 1;
        (horizontalEdges[0], horizontalEdges[horizontalLeft]) = (horizontalEdges[horizontalLeft], horizontalEdges[0]);
        polygon.Add(startEdge.start);
        polygon.Add(startEdge.end);
        bool isHorizontal = true;
        while (true)
        {
            var tail = polygon[^1];
            if (isHorizontal)
            {
                int toIndex = -1;
                for (int i = 0; i < verticalLeft; i++)
                {
                    var edge = verticalEdges[i];
                    if (edge.start == tail)
                    {
                        toIndex = i;
                        polygon.Add(edge.end);
                        break;
                    }
                    if (edge.end == tail)
                    {
                        toIndex = i;
                        polygon.Add(edge.start);
                        break;
                    }
                }

                if (toIndex < 0)
                {
                    break;
                }

                verticalLeft--;
                (verticalEdges[toIndex], verticalEdges[verticalLeft]) = (verticalEdges[verticalLeft], verticalEdges[toIndex]);
            }
            else
            {
                int toIndex = -1;
                for (int i = 0; i < horizontalLeft; i++)
                {
                    var edge = horizontalEdges[i];
                    if (edge.start == tail)
                    {
                        toIndex = i;
                        polygon.Add(edge.end);
                        break;
                    }
                    if (edge.end == tail)
                    {
                        toIndex = i;
                        polygon.Add(edge.start);
                        break;
                    }
                }

                if (toIndex < 0)
                {
                    break;
                }

                horizontalLeft--;
                (horizontalEdges[toIndex], horizontalEdges[horizontalLeft]) = (horizontalEdges[horizontalLeft], horizontalEdges[toIndex]);
            }
            
            isHorizontal = !isHorizontal;
        }
        
        // Leftover segments mean part of the boundary, such as a second separate loop, was not
        // reachable from the first segment; only that first loop ends up in polygon.
        if (verticalLeft > 0 || horizontalLeft > 0)
            D.I?.ErrorFormat("generate polygon failed, vLeft={0} hLeft={1}", new object[] {verticalLeft, horizontalLeft});
        // A closed walk ends on its first point again, so the duplicate point is dropped.
        if (polygon[0] == polygon[^1])
        {
            polygon.RemoveAt(polygon.Count - 1);
        }
    }

    /// <summary>
    /// 合并相邻的多边形
    /// </summary>
    private static void MergeAdjacentPolygons(List<List<Vector2>> polygons)
    {
        // Merges the polygon at index with the first later polygon that shares a vertex, stores
        // the merged result at index and removes the other. index stays the same after a merge so
        // the grown polygon is tested again, and advances only when nothing more attaches.
        for (int index = 0; index < polygons.Count;)
        {
            var polygon = polygons[index];
            
            bool merged = false;
            for (int index2 = index + 1; index2 < polygons.Count; index2++)
            {
                var polygon_other = polygons[index2];
                if (CheckAdjacentPolygon(polygon, polygon_other, out int index1, out int index2_))
                {
                    var newPolygon = MergePolygon(polygon, polygon_other, index1, index2_);
                    polygons[index] = newPolygon;
                    polygons.RemoveAt(index2);
                    merged = true;
                    break;
                }
            }

            if (!merged)
            {
                ++index;
            }
        }
    }

    /// <summary>
    /// 是否有一个相同的点
    /// </summary>
    private static bool CheckAdjacentPolygon(IReadOnlyList<Vector2> p1, IReadOnlyList<Vector2> p2, out int index1, out int index2)
    {
        // Returns the first pair of equal vertices, in p1 order and then p2 order, by comparing
        // every vertex of p1 with every vertex of p2. Unity's Vector2 == treats points within a
        // tiny distance as equal. Both indices stay -1 when nothing matches.
        index1 = -1;
        index2 = -1;
        for (int i = 0; i < p1.Count; i++)
        {
            var v = p1[i];
            for (int j = 0; j < p2.Count; j++)
            {
                var v2 = p2[j];
                if (v == v2)
                {
                    index1 = i;
                    index2 = j;
                    return true;
                }
            }   
        }

        return false;
    }

    /// <summary>
    /// 合并洞
    /// </summary>
    private static List<Vector2> MergePolygon(IReadOnlyList<Vector2> p1, IReadOnlyList<Vector2> p2, int index1, int index2)
    {
        // Splices p2 into p1 at their shared vertex: p1 up to index1, then p2 from just after
        // index2 round to index2, then the rest of p1. The shared point appears twice, and the
        // result has p1.Count + p2.Count points. Example: p1 = [A,B,C,D] and p2 = [E,B,F] sharing
        // B (index1 = 1, index2 = 1) give [A,B,F,E,B,C,D].
        var mergePolygon = new List<Vector2>(p1.Count + p2.Count);
        for (int i = 0; i <= index1; i++)
        {
            mergePolygon.Add(p1[i]);
        }
        for (int i = index2 + 1; i < p2.Count; i++)
        {
            mergePolygon.Add(p2[i]);
        }
        for (int i = 0; i <= index2; i++)
        {
            mergePolygon.Add(p2[i]);
        }
        for (int i = index1 + 1; i < p1.Count; i++)
        {
            mergePolygon.Add(p1[i]);
        }

        return mergePolygon;
    }

    /// <summary>
    /// 计算尺寸
    /// </summary>
    public static bool CalcSceneRange(MapSceneHandle sceneHandle, int expand, out int sceneWidth, out int sceneHeight,
        out int gridWidth, out int gridWidthExpand, out int gridHeight, out int gridHeightExpand)
    {
        // Returns false, with every output zeroed, when the scene or its ExpdSystem is missing.
        var scene = sceneHandle.Scene;
        var expdSystem = scene?.GetSystem<ExpdSystem>();
        if (expdSystem == null)
        {
            sceneWidth = sceneHeight = 0;
            gridWidth = gridWidthExpand = 0;
            gridHeight = gridHeightExpand = 0;
            return false;
        }

        var scConfig = scene.SceneConfigData;
        var tileConfig = expdSystem.ExpdTileConfig;

        int gridSize = tileConfig.gridSize;

        // Padding per side, in cells, is half the gap between the scene config's gridSize and the
        // tile map's size, plus expand, divided by the tile gridSize and rounded up. The grid
        // grows by twice that, and the scene size is the grid count times gridSize. Example: scene
        // gridSize 1200, MapWidth 1000, expand 50 and tile gridSize 100 give (100 + 50) / 100 =
        // 1.5, rounded up to 2, so gridWidth is the tile gridWidth + 4. The scene config's
        // gridSize is used for both width and height.
        int diffWidth = scConfig.gridSize - tileConfig.MapWidth;
        gridWidthExpand = Mathf.CeilToInt((diffWidth * .5f + expand) / gridSize);
        gridWidth = tileConfig.gridWidth + gridWidthExpand * 2;
        sceneWidth = gridWidth * gridSize;
        
        int diffHeight = scConfig.gridSize - tileConfig.MapHeight;
        gridHeightExpand = Mathf.CeilToInt((diffHeight * .5f + expand) / gridSize);
        gridHeight = tileConfig.gridHeight + gridHeightExpand * 2;
        sceneHeight = gridHeight * gridSize;
        return true;
    }

    /// <summary>
    /// 查找相邻的大地图瓦片
    /// </summary>
    public static void ScanAdjoinTiles(IList<int> tileIDs, ExpdTileConfig config, List<List<int>> adjoins)
    {
        // Splits tileIDs into groups of tiles linked through config.IsNeighborTile, appending one
        // list per group to adjoins. tileIDs is reordered in place: its first length entries are
        // still unassigned, and each neighbour found is swapped to the end of that prefix and
        // added to the current group, which also serves as the queue walked by index. j is not
        // advanced after a swap because a different unassigned ID now sits at j. Example: IDs
        // [1,2,3] where only 1 and 3 are neighbours give groups [3,1] and [2].
        for (int length = tileIDs.Count; length > 0;)
        {
            var params_ = new List<int> {tileIDs[--length]};
            adjoins.Add(params_);
            for (int index = 0; index < params_.Count; index++)
            {
                int i = params_[index];
                for (int j = 0; j < length;)
                {
                    int j1 = tileIDs[j];
                    if (config.IsNeighborTile(i, j1))
                    {
                        --length;
                        (tileIDs[j], tileIDs[length]) = (tileIDs[length], tileIDs[j]);
                        params_.Add(j1);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }
    }

    public static void GetEdgeInfo(Edge edge, out EdgeType type, out Vector2 mid, out float length)
    {
        GetEdgeInfo(edge.start, edge.end, out type, out mid, out length);
    }
    
    /// <summary>
    /// Treats an edge as horizontal when its y values are approximately equal, and as vertical
    /// otherwise. type is HORIZONTAL_LR when x increases and HORIZONTAL_RL otherwise, or
    /// VERTICAL_BT when y increases and VERTICAL_TB otherwise. length is measured along that single
    /// axis. Example: (0,5) to (0,2) gives VERTICAL_TB, mid (0,3.5) and length 3.
    /// </summary>
    public static void GetEdgeInfo(Vector2 cur, Vector2 next, out EdgeType type, out Vector2 mid, out float length)
    {
        if (Mathf.Approximately(cur.y, next.y))
        {
            type = cur.x < next.x ? EdgeType.HORIZONTAL_LR : EdgeType.HORIZONTAL_RL;
            mid = new Vector2((cur.x + next.x) * .5f, cur.y);
            length = Mathf.Abs(cur.x - next.x);
        }
        else
        {
            type = cur.y < next.y ? EdgeType.VERTICAL_BT : EdgeType.VERTICAL_TB;
            mid = new Vector2(cur.x, (cur.y + next.y) * .5f);
            length = Mathf.Abs(cur.y - next.y);
        }
    }

    /// <summary>
    /// Fills both lists with the lines between tiles across the whole configured grid, without
    /// using any mark matrix: the four outer borders plus, for each inner grid line, one segment
    /// per stretch of consecutive tiles that start on that line.
    /// </summary>
    public static void GenerateGrid(ExpdTileConfig config, List<Edge> horizontalEdges, List<Edge> verticalEdges)
    {
        GenerateHorizontalEdges(config, horizontalEdges);
        GenerateVerticalEdges(config, verticalEdges);
    }
    
    /// <summary>
    /// Row 0's yMin and the top row's yMax form the bottom and top borders. For each inner row, a
    /// line exists along the yMin of every tile whose GridY equals that row, and consecutive such
    /// tiles become one segment from the first tile's xMin to the last tile's xMax. Example: if
    /// columns 0 and 1 hold tiles starting in the row and column 2 belongs to a tile starting
    /// lower, one segment covers columns 0 to 1.
    /// </summary>
    private static void GenerateHorizontalEdges(ExpdTileConfig config, List<Edge> edges)
    {
        edges.Add(CreateHorizontalEdge(config, 0, 0, config.gridWidth - 1, 0, false));
        edges.Add(CreateHorizontalEdge(config, 0, config.gridHeight - 1, config.gridWidth - 1, config.gridHeight - 1, true));
        for (int row = 1; row < config.gridHeight; row++)
        {
            StaticExpdTile from = null, to = null;
            for (int col = 0; col < config.gridWidth; col++)
            {
                var tile = config.GetTile(col, row);
                if (from == null)
                {
                    if (row == tile.GridY)
                        from = tile;
                }
                else if (tile.GridY != from.GridY)
                {
                    // A tile starting in another row ends the run. to still holds the previous
                    // tile, so the segment stops at that tile's xMax, and the current tile cannot
                    // start a new run because its GridY differs from the row.
                    var edge = CreateHorizontalEdge(from, to, false);
                    edges.Add(edge);
                    from = null;
                }
                // to always tracks the last tile seen, so after the loop it is the tile in the
                // last column.
                to = tile;
            }
            
            // Closes a run that reaches the last column; while from is set, every tile since it
            // has had the same GridY, so this check holds for any open run.
            if (from != null && from.GridY == to.GridY)
            {
                var edge = CreateHorizontalEdge(from, to, false);
                edges.Add(edge);
            }
        }
    }

    private static Edge CreateHorizontalEdge(ExpdTileConfig config, int fromTileX,
            int fromTileY, int toTileX, int toTileY, bool yMax)
    {
        var from = config.GetTile(fromTileX, fromTileY);
        var to = config.GetTile(toTileX, toTileY);
        return CreateHorizontalEdge(from, to, yMax);
    }
    
    /// <summary>
    /// Both ends sit on yMin of their tiles, or on yMax when yMax is true, and the segment spans
    /// from the first tile's xMin to the last tile's xMax.
    /// </summary>
    private static Edge CreateHorizontalEdge(StaticExpdTile from, StaticExpdTile to, bool yMax)
    {
        var fromTileRect = from.Rect;
        var toTileRect = to.Rect;
        return new Edge
        {
            start = new Vector2(fromTileRect.xMin, yMax ? fromTileRect.yMax : fromTileRect.yMin),
            end = new Vector2(toTileRect.xMax, yMax ? toTileRect.yMax : toTileRect.yMin),
        };
    }
    
    /// <summary>
    /// Transposed version: the left and right borders, then, for each inner column line, one
    /// segment per run of tiles whose GridX equals that column, from the first tile's yMin to the
    /// last tile's yMax.
    /// </summary>
    private static void GenerateVerticalEdges(ExpdTileConfig config, List<Edge> edges)
    {
        edges.Add(CreateVerticalEdge(config, 0, 0, 0, config.gridHeight - 1, false));
        edges.Add(CreateVerticalEdge(config, config.gridWidth - 1, 0, config.gridWidth - 1, config.gridHeight - 1, true));
        for (int col = 1; col < config.gridWidth; col++)
        {
            StaticExpdTile from = null, to = null;
            for (int row = 0; row < config.gridHeight; row++)
            {
                var tile = config.GetTile(col, row);
                if (from == null)
                {
                    if (col == tile.GridX)
                        from = tile;
                }
                else if (tile.GridX != from.GridX)
                {
                    var edge = CreateVerticalEdge(from, to, false);
                    edges.Add(edge);
                    from = null;
                }
                to = tile;
            }
            
            if (from != null && from.GridX == to.GridX)
            {
                var edge = CreateVerticalEdge(from, to, false);
                edges.Add(edge);
            }
        }
    }

    private static Edge CreateVerticalEdge(ExpdTileConfig config, int fromTileX,
            int fromTileY, int toTileX, int toTileY, bool xMax)
    {
        var from = config.GetTile(fromTileX, fromTileY);
        var to = config.GetTile(toTileX, toTileY);
        return CreateVerticalEdge(from, to, xMax);
    }
    
    /// <summary>
    /// Both ends use xMin of their tiles, or xMax when xMax is true.
    /// </summary>
    private static Edge CreateVerticalEdge(StaticExpdTile from, StaticExpdTile to, bool xMax)
    {
        var fromTileRect = from.Rect;
        var toTileRect = to.Rect;
        return new Edge
        {
            start = new Vector2(xMax ? fromTileRect.xMax : fromTileRect.xMin, fromTileRect.yMin),
            end = new Vector2(xMax ? toTileRect.xMax: toTileRect.xMin, toTileRect.yMax),
        };
    }
}
