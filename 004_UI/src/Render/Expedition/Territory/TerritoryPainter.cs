/*
 * Draws one union's territory on the expedition map. The union's tiles are split into groups, each
 * group's outline polygon (with holes) is triangulated into a flat plane mesh, and every boundary
 * edge gets an outline line plus pooled fade pieces. Show asks the shared context whether the
 * union's record changed and rebuilds only when it did, then applies LOD visibility. Hide only
 * disables renderers, while Destroy frees the plane meshes, cancels pending fade loads and removes
 * the root. Each part's fade pieces are loaded asynchronously, so they can appear after Generate
 * has returned.
 */
using Cinemachine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using ExpdTileInfo = alteria.ExpdTileInfo;
using ExpdTileHelper = Render.Expedition.Helper.ExpdTileHelper;
using EdgeType = Render.Expedition.Helper.EdgeType;
using UnityLayers = Global.UnityLayers;
using System.Buffers.Binary;
using UnityEngine.Profiling;
using Render.LOD;
using Global;
using Services.Pool.UObjectPool;
using Cysharp.Threading.Tasks;
using Extend;
using GARBEZO;
using TriangleNet.Geometry;
using Transform = UnityEngine.Transform;
namespace Render.Expedition.Territory
{
    /// <summary>
    /// Painter for a single union. The TerritoryContext passed in is shared with the other painters
    /// and supplies the root transform, polygon generation, colours, the outline mesh and material,
    /// and the per-union change record.
    /// </summary>
    public class TerritoryPainter
    {
        /// <summary>
        /// Shared context. It is read on every rebuild, and Destroy also removes this union's
        /// record from it.
        /// </summary>
        readonly TerritoryContext Context;
        /// <summary>
        /// Union whose tiles are drawn. It also names the root GameObject and keys the record and
        /// colour lookups in the context.
        /// </summary>
        readonly long UnionID;
        /// <summary>
        /// One drawn tile group. Its plane and outline lines are children of go, and its fade
        /// pieces sit under fadeRoot.
        /// </summary>
        class Part
        {
            public GameObject go;
            public MeshRenderer planeRenderer;
            /// <summary>
            /// Mesh built from the triangulation. Destroying go does not free it, so Generate and
            /// Destroy destroy it explicitly.
            /// </summary>
            public Mesh planeMesh;
            public GameObject fadeRoot;
            public List<MeshRenderer> outlineRenderers;
            /// <summary>
            /// Cancels this part's in-flight fade loads. It is cancelled and disposed before the
            /// part is discarded.
            /// </summary>
            public CancellationTokenSource cts;
        }
        /// <summary>
        /// Per-union root under Context.Root, created lazily by EnsureRoot. Every part hangs under
        /// it, so destroying it removes all part objects.
        /// </summary>
        Transform mRoot;
        /// <summary>
        /// Null until the first Generate reaches the tile system check; after that it is a list
        /// that is cleared and refilled on each rebuild.
        /// </summary>
        List<Part> mParts;
        public TerritoryPainter(TerritoryContext context, long unionID)
        {
            Context = context;
            UnionID = unionID;
        }
        public void Show(int lod)
        {
            // When UpdateUnionRecord reports no change, the existing parts are kept and only their
            // visibility is refreshed.
            if (Context.UpdateUnionRecord(UnionID, out var tileInfos))
                Generate(tileInfos);
            UpdateLOD(lod);
        }
        /// <summary>
        /// Hides without freeing anything, so a later Show or UpdateLOD can turn the same objects
        /// back on.
        /// </summary>
        public void Hide()
        {
            if (mParts != null && mParts.Count > 0)
            {
                foreach (var part in mParts)
                {
                    part.planeRenderer.enabled = false;
                    // fadeRoot is always set here because EnsureFadeRoot runs synchronously,
                    // before the first await, when Generate starts each fade task.
                    part.fadeRoot.SetActive(false);
                    part.outlineRenderers.ForEach(or => or.enabled = false);
                }
            }
        }
        public void Destroy()
        {
            // Removing the record means a painter built later for this union sees a change on its
            // first Show and rebuilds.
            Context.RemoveUnionRecord(UnionID);
            if (mParts != null && mParts.Count > 0)
            {
                foreach (var part in mParts)
                {
                    UnityEngine.Object.Destroy(part.planeMesh);
                    var cts = part.cts;
                    if (cts != null)
                    {
                        // Cancelling stops fade loads that are still awaiting the pool, so they do
                        // not keep placing pieces for a dead part.
                        cts.Cancel();
                        cts.Dispose();
                    }
                }
            }
            if (mRoot != null)
            {
                UnityEngine.Object.Destroy(mRoot.gameObject);
                mRoot = null;
            }
        }
        /// <summary>
        /// Level 1 shows only the fades, levels 2 and 3 show the plane and outlines, and level 0
        /// shows nothing. If Generate returned early because the tile system was missing, mParts
        /// stays null and nothing is updated.
        /// </summary>
        public void UpdateLOD(int lod)
        {
            // 0: 球体模式; 1: TOP模式; 2: XZ模式; 3: XZ高清模式
            bool showPlane = lod == 2 || lod == 3; // XZ模式显示面
            bool showOutline = lod == 2 || lod == 3; // XZ模式显示勾边
            bool showFade = lod == 1; // TOP模式显示渐变
            if (mParts == null) return;
            foreach (var part in mParts)
            {
                part.planeRenderer.enabled = showPlane;
                // Every edge of the outer polygon and the holes has its own renderer, so all of
                // them are toggled together.
                if (showOutline)
                    part.outlineRenderers.ForEach(or => or.enabled = true);
                else
                    part.outlineRenderers.ForEach(or => or.enabled = false);
                part.fadeRoot.SetActive(showFade);
            }

        }
        /// <summary>
        /// Rebuilds every part from scratch. Old parts are torn down first; then, for each tile
        /// group, a polygon with holes is triangulated into a plane, and outlines and fades are
        /// added for the outer ring and for each hole.
        /// </summary>
        void Generate(IReadOnlyDictionary<int, ExpdTileInfo> tileInfos)
        {
            EnsureRoot();
            // generate polygons
            {
                // Each old part's fade loads are cancelled before its objects are destroyed, so no
                // pending load can parent a piece into a destroyed fade root.
                if (mParts != null)
                {
                    if (mParts.Count > 0)
                    {
                        foreach (var part in mParts)
                        {
                            var cts = part.cts;
                            if (cts != null)
                            {
                                cts.Cancel();
                                cts.Dispose();
                            }
                            UnityEngine.Object.Destroy(part.planeMesh);
                            // Destroying go also destroys its outline lines and its fade root,
                            // together with any fade pieces already placed under it.
                            UnityEngine.Object.Destroy(part.go);
                        }
                        mParts.Clear();
                    }
                }
                var sys = Context.SceneHandle.GetSystem<Map.ExpdTileSystem>();
                // If the tile system is missing, the old parts are already gone, so the union
                // draws nothing until a later rebuild.
                if (sys == null) return;
                if (mParts == null) mParts = new List<Part>();
                var adjoinTilesList = ScanAdjoinTiles(tileInfos, sys.ExpdTileConfig);
                foreach (var adjoinTiles in adjoinTilesList)
                {
                    // The outer and hole offsets are passed in separately so the context can size
                    // the outer ring and the holes differently. It returns a single outer ring and
                    // zero or more hole rings.
                    Context.GeneratePolygons(adjoinTiles,
                        OUTER_SCALE_OFFSET, HOLE_SCALE_OFFSET, out var outer, out var holes);
                    var triangleNetMesh = GenerateTriangleNetMesh(outer, holes);
                    // When triangulation fails, the error is logged and the group is skipped, so
                    // no part is created for it.
                    if (triangleNetMesh == null)
                    {
                        GARBEZO.D.I?.ErrorFormat("generate triangleNetMesh failed for unionID={0}", UnionID);
                        continue;
                    }

                    var go = new GameObject("part")
                    {
                        layer = (int)UnityLayers.ExpdMapSurface
                    };
                    var trans = go.transform;
                    trans.SetParent(mRoot, false);
                    trans.localPosition = Vector3.zero;
                    trans.localRotation = Quaternion.identity;
                    trans.localScale = Vector3.one;

                    var meshFilter = go.AddComponent<MeshFilter>();
                    // The mesh is made fresh for each part and is stored in planeMesh so it can be
                    // freed explicitly later.
                    var mesh = ExpdTileHelper.CreateMesh(triangleNetMesh);
                    meshFilter.mesh = mesh;
                    var planeRenderer = go.AddComponent<MeshRenderer>();
                    planeRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    planeRenderer.receiveShadows = false;
                    planeRenderer.sharedMaterial = GARBEZO.ResourceMgr
                            .LoadMaterial(go, "DK_ExpdTerritory".ToDisplayKeyAssetPath());

                    // The first tile decides the colour variant. Valid and invalid tiles are
                    // grouped in separate scans, so one group is built from only one of the two
                    // lists.
                    var tileInfo = sys.GetTileInfo(adjoinTiles[0]);
                    var part = new Part
                    {
                        go = go,
                        planeRenderer = planeRenderer,
                        planeMesh = mesh,
                        outlineRenderers = new(outer.Count + holes.Sum(h => h.Count)),
                        cts = new()
                    };
                    mParts.Add(part);
                    // The success flag is not checked, so whatever colour comes out is used for
                    // the plane, the outlines and the fades.
                    Context.TryGetColor(UnionID, tileInfo.IsValid(), out var color);
                    Context.SetColor(planeRenderer, color);
                    // This runs fire-and-forget. The fade root is created before the first await,
                    // and the pieces arrive as the pool loads finish.
                    _ = GenerateOuterFadeAsync(part, outer, color, part.cts.Token);
                    GenerateOutline(trans, false, outer, Context.OutlineMaterial, color, part);
                    if (holes.Count > 0)
                    {
                        foreach (var hole in holes)
                        {
                            _ = GenerateHoleFadeAsync(part, hole, color, part.cts.Token);
                            GenerateOutline(trans, true, hole, Context.OutlineMaterial, color, part);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates the per-union root once, named after the union id, and places it at the identity
        /// pose under Context.Root.
        /// </summary>
        void EnsureRoot()
        {
            if (mRoot != null) return;
            var obj = new GameObject($"{UnionID}")
            {
                layer = (int)UnityLayers.ExpdMapSurface
            };
            mRoot = obj.transform;
            mRoot.SetParent(Context.Root, false);
            mRoot.localPosition = Vector3.zero;
            mRoot.localRotation = Quaternion.identity;
            mRoot.localScale = Vector3.one;
        }
        /// <summary>
        /// Splits the tiles by IsValid and scans each list on its own into adjoining groups; all
        /// groups go into one result list, valid groups first. For example, with tiles 10 and 11
        /// valid and tile 12 invalid, tile 12 is scanned apart from 10 and 11 and never shares
        /// their group.
        /// </summary>
        static List<List<int>> ScanAdjoinTiles(
            IReadOnlyDictionary<int, ExpdTileInfo> tileInfos, ExpdTileConfig config)
        {
            var unionTiles = new List<int>();
            var normalTiles = new List<int>();
            foreach (var (pk, tileInfo) in tileInfos)
            {
                var hexIndex = pk;
                if (tileInfo.IsValid()) unionTiles.Add(hexIndex);
                else normalTiles.Add(hexIndex);
            }
            var res = new List<List<int>>();
            ExpdTileHelper.ScanAdjoinTiles(unionTiles, config, res);
            ExpdTileHelper.ScanAdjoinTiles(normalTiles, config, res);
            return res;
        }

        /// <summary>
        /// Builds a Triangle.NET polygon whose first contour is the outer ring and whose other
        /// contours are added with the hole flag, so the triangulation leaves those regions empty.
        /// 2D x and y become the vertex coordinates.
        /// </summary>
        static TriangleNet.Mesh GenerateTriangleNetMesh(
            List<Vector2> outer, List<List<Vector2>> holes)
        {
            var polygon = new Polygon();
            var outerContour = new Contour(outer
                .Select(p => new TriangleNet.Geometry.Vertex(p.x, p.y)));
            polygon.Add(outerContour);
            foreach (var hole in holes)
            {
                var holeContour = new Contour(hole
                    .Select(p => new TriangleNet.Geometry.Vertex(p.x, p.y)));
                polygon.Add(holeContour, true);
            }
            return (TriangleNet.Mesh)polygon.Triangulate();
        }

        /// <summary>
        /// Outer outline rotations, indexed by the integer value of an edge's EdgeType.
        /// </summary>
        readonly static Quaternion[] OuterOutlineRotations = new Quaternion[]
        {
            Quaternion.identity,
            Quaternion.Euler(0f, 180f, 0f),
            Quaternion.Euler(0f, 270f, 0f),
            Quaternion.Euler(0f, 90f, 0f)
        };
        /// <summary>
        /// Each entry is 180 degrees off the outer entry at the same index, so a hole line faces
        /// the opposite way from an outer line on an edge of the same type.
        /// </summary>
        readonly static Quaternion[] HoleOutlineRotations = new Quaternion[]
        {
            Quaternion.Euler(0f, 180f, 0f),
            Quaternion.identity,
            Quaternion.Euler(0f, 90f, 0f),
            Quaternion.Euler(0f, 270f, 0f)
        };

        /// <summary>
        /// Adds one line object per polygon edge under a new "outer" or "hole" child. Each line
        /// shares Context.OutlineMesh, sits at the edge midpoint, is stretched along local x to the
        /// edge length, and is registered in the part for LOD toggling.
        /// </summary>
        void GenerateOutline(
            Transform parent, bool isHole, IReadOnlyList<Vector2> polygon,
            Material material, Color color, Part part)
        {
            var root = new GameObject(isHole ? "hole" : "outer")
            {
                layer = (int)UnityLayers.ExpdMapSurface
            }.transform;
            root.SetParent(parent, false);
            root.localPosition = Vector3.zero;
            root.localRotation = Quaternion.identity;
            root.localScale = Vector3.one;
            var rotations = isHole ? HoleOutlineRotations : OuterOutlineRotations;
            for (int i = 0; i < polygon.Count; i++)
            {
                var start = polygon[i];
                // The modulo closes the ring. With 4 vertices, i = 3 pairs polygon[3] with
                // polygon[0].
                var end = polygon[(i + 1) % polygon.Count];
                ExpdTileHelper.GetEdgeInfo(start, end, out var type, out var position, out var length);
                var go = new GameObject("line")
                {
                    layer = (int)UnityLayers.ExpdMapSurface
                };
                var trans = go.transform;
                trans.SetParent(root, false);
                // The 2D point's y becomes local z, so the lines lie flat at local height 0.
                trans.localPosition = new Vector3(position.x, 0f, position.y);
                trans.localRotation = rotations[(int)type];
                trans.localScale = new Vector3(length, 1, 1);
                var filter = go.AddComponent<MeshFilter>();
                filter.sharedMesh = Context.OutlineMesh;
                var renderer = go.AddComponent<MeshRenderer>();
                renderer.sharedMaterial = material;
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                renderer.receiveShadows = false;
                part.outlineRenderers.Add(renderer);
                Context.SetColor(renderer, color);
            }
        }

        /// <summary>
        /// Creates the part's fade root on first use and returns the existing one after that, so
        /// the outer fade and every hole fade share one root.
        /// </summary>
        static Transform EnsureFadeRoot(Part part)
        {
            if (part.fadeRoot != null)
            {
                return part.fadeRoot.transform;
            }
            GameObject root = new GameObject("fade_root")
            {
                layer = (int)UnityLayers.ExpdMapSurface
            };
            part.fadeRoot = root;
            var trans = root.transform;
            trans.SetParent(part.go.transform, false);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            return trans;
        }
        /// <summary>
        /// Passed to GeneratePolygons for the outer ring.
        /// </summary>
        const int OUTER_SCALE_OFFSET = +1;
        /// <summary>
        /// Passed to GeneratePolygons for the holes.
        /// </summary>
        const int HOLE_SCALE_OFFSET = -1;
        /// <summary>
        /// Fade band width. Inner corners are scaled 4 x 4 and outer corners 8 x 8, and edge pieces
        /// are shortened by 8 so corners can fill both ends.
        /// </summary>
        const float FADE_WIDTH = 4f;
        /// <summary>
        /// Walks the outer ring once. At each vertex it classifies the corner from the incoming
        /// edge (prev to cur) and the outgoing edge (cur to next), places an inner or outer corner
        /// piece at cur, then places an edge piece at the midpoint of the outgoing edge. Each pool
        /// load is awaited in turn with the part's token.
        /// </summary>
        async UniTaskVoid GenerateOuterFadeAsync(
            Part part, IReadOnlyList<Vector2> polygon, Color color,
            CancellationToken cancellationToken)
        {
            var rootTrans = EnsureFadeRoot(part);
            // prev starts at the last vertex, so the first corner uses the closing edge into
            // polygon[0].
            var prev = polygon[^1];
            var cur = polygon[0];
            for (int i = 0; i < polygon.Count; i++)
            {
                var next = polygon[(i + 1) % polygon.Count];
                #region corner
                // prev cur next
                ExpdTileHelper.GetEdgeInfo(
                    prev, cur, out var prevCTYPE, out _, out _);
                // cur next
                ExpdTileHelper.GetEdgeInfo(
                    cur, next, out var cnType, out var mid, out var length);

                #region calc CURRENT_ANGLE
                // 判断该拐角是内凹的
                var innerCorner = true;
                // Pairs not listed in the switch, such as two edges of the same type, keep an
                // inner corner at angle 0. For example, an incoming LR edge followed by an
                // outgoing BT edge gives an inner corner turned 90 degrees.
                var cornerAngle = 0f;
                switch (prevCTYPE)
                {
                    case EdgeType.HORIZONTAL_LR:
                        {
                            if (cnType == EdgeType.VERTICAL_BT)
                            {
                                // LR >> BT
                                //  |
                                // ->
                                cornerAngle = 90f;
                            }
                            else if (cnType == EdgeType.VERTICAL_TB)
                            {
                                // LR >> TB
                                // ->
                                //  |
                                innerCorner = false;
                                cornerAngle = -90f;
                            }
                            break;
                        }
                    case EdgeType.HORIZONTAL_RL:
                        {
                            if (cnType == EdgeType.VERTICAL_BT)
                            {
                                // RL >> BT
                                // <-
                                //  |
                                innerCorner = false;
                                cornerAngle = 90f;
                            }
                            else if (cnType == EdgeType.VERTICAL_TB)
                            {
                                // RL >> TB
                                //  |
                                // <-
                                cornerAngle = -90f;
                            }
                            break;
                        }
                    case EdgeType.VERTICAL_BT:
                        {
                            if (cnType == EdgeType.HORIZONTAL_LR)
                            {
                                //  |
                                // ->
                                // BT >> LR
                                innerCorner = false;
                                cornerAngle = 180f;
                            }
                            else if (cnType == EdgeType.HORIZONTAL_RL)
                            {
                                // BT >> RL
                                //  |
                                // <-
                                cornerAngle = 0f;
                            }
                            break;
                        }
                    case EdgeType.VERTICAL_TB:
                        {
                            if (cnType == EdgeType.HORIZONTAL_LR)
                            {
                                // TB >> LR
                                // ->
                                //  |
                                cornerAngle = 180f;
                            }
                            else if (cnType == EdgeType.HORIZONTAL_RL)
                            {
                                //  |
                                // <-
                                // TB >> RL
                                innerCorner = false;
                                cornerAngle = 0f;
                            }
                            break;
                        }
                }
                #endregion
                var cornerDK = innerCorner ?
                    "DK_ExpdTerritoryFadeInnerCorner" : "DK_ExpdTerritoryFadeOuterCorner";
                var cornerObj = await Singleton<GameObjectPool>.Instance
                    .GetWithDisplayKeyAsync(cornerDK, cancellationToken: cancellationToken);
                var cornerTrans = cornerObj.transform;
                cornerTrans.SetParent(rootTrans, false);
                // World position is set directly from the 2D vertex, with x kept as x and y mapped
                // to z at height 0.
                cornerTrans.position = new Vector3(cur.x, 0, cur.y);
                cornerTrans.localRotation = Quaternion.Euler(0f, cornerAngle, 0f);
                // Outer corners cover twice the fade width on each side: 8 x 8 against 4 x 4 for
                // inner corners.
                cornerTrans.localScale = innerCorner ?
                    new Vector3(FADE_WIDTH, 1f, FADE_WIDTH) : new Vector3(FADE_WIDTH * 2, 1f, FADE_WIDTH * 2);
                cornerObj.SetLayer((int)UnityLayers.ExpdMapSurface, true);
                var renderer = cornerObj.GetComponentInChildren<MeshRenderer>();
                Context.SetColor(renderer, color);
                #endregion

                #region edge
                var edgeObj = await Singleton<GameObjectPool>.Instance
                    .GetWithDisplayKeyAsync("DK_ExpdTerritoryFadeEdge", cancellationToken: cancellationToken);
                var edgeTrans = edgeObj.transform;
                edgeTrans.SetParent(rootTrans, false);
                edgeTrans.position = new Vector3(mid.x, 0, mid.y);
                // The edge piece is turned by the outgoing edge's direction. Any other edge type
                // leaves it at identity.
                edgeTrans.localRotation = cnType switch
                {
                    EdgeType.HORIZONTAL_LR => Quaternion.Euler(0f, 180f, 0f),
                    EdgeType.HORIZONTAL_RL => Quaternion.Euler(0f, 0f, 0f),
                    EdgeType.VERTICAL_BT => Quaternion.Euler(0f, 90f, 0f),
                    EdgeType.VERTICAL_TB => Quaternion.Euler(0f, 270f, 0f),
                    _ => Quaternion.identity
                };
                // For example, an edge of length 20 becomes a piece 12 long and FADE_WIDTH (4)
                // deep.
                edgeTrans.localScale = new Vector3(length - FADE_WIDTH * 2f, 1f, FADE_WIDTH);
                edgeObj.SetLayer((int)UnityLayers.ExpdMapSurface, true);
                var edgeRenerers = edgeObj.GetComponentInChildren<MeshRenderer>();
                Context.SetColor(edgeRenerers, color);
                #endregion
                (prev, cur, mid) = (cur, next, default);
            }
        }
        /// <summary>
        /// Same walk as the outer fade, but for one hole ring, using its own corner angle table.
        /// Each edge rotation is turned 180 degrees from the outer case so the fade points the
        /// other way across the edge.
        /// </summary>
        async UniTaskVoid GenerateHoleFadeAsync(
            Part part, IReadOnlyList<Vector2> polygon, Color color,
            CancellationToken cancellationToken)
        {
            var rootTrans = EnsureFadeRoot(part);
            var prev = polygon[^1];
            var cur = polygon[0];
            for (int i = 0; i < polygon.Count; i++)
            {
                var next = polygon[(i + 1) % polygon.Count];
                #region corner
                // prev cur next
                ExpdTileHelper.GetEdgeInfo(prev, cur, out var prevCTYPE, out _, out _);
                // cur next
                ExpdTileHelper.GetEdgeInfo(cur, next, out var cnType, out var mid, out var length);

                #region 计算角度
                // 判断该拐角是内凹的
                var innerCorner = true;
                // Here an unlisted pair also keeps an inner corner at angle 0. For example, an
                // incoming TB edge followed by an outgoing LR edge gives an outer corner turned 90
                // degrees.
                var cornerAngle = 0f;
                switch (prevCTYPE)
                {
                    case EdgeType.HORIZONTAL_LR:
                        {
                            if (cnType == EdgeType.VERTICAL_BT)
                            {
                                // <- ->
                                //   |
                                innerCorner = false;
                                cornerAngle = 0;
                            }
                            else if (cnType == EdgeType.VERTICAL_TB)
                            {
                                //   |
                                // <- ->
                                cornerAngle = 0;
                            }
                            break;
                        }
                    case EdgeType.HORIZONTAL_RL:
                        {
                            if (cnType == EdgeType.VERTICAL_BT)
                            {
                                //   |
                                // <- ->;
                                cornerAngle = 180;
                            }
                            else if (cnType == EdgeType.VERTICAL_TB)
                            {
                                // <- ->
                                //   |
                                innerCorner = false;
                                cornerAngle = 180;
                            }
                            break;
                        }
                    case EdgeType.VERTICAL_BT:
                        {
                            if (cnType == EdgeType.HORIZONTAL_LR)
                            {
                                //  <-
                                //    |
                                cornerAngle = -90;
                            }
                            else if (cnType == EdgeType.HORIZONTAL_RL)
                            {
                                //    |
                                //  <-
                                innerCorner = false;
                                cornerAngle = -90;
                            }
                            break;
                        }
                    case EdgeType.VERTICAL_TB:
                        {
                            if (cnType == EdgeType.HORIZONTAL_LR)
                            {
                                // |
                                // ->
                                innerCorner = false;
                                cornerAngle = 90;
                            }
                            else if (cnType == EdgeType.HORIZONTAL_RL)
                            {
                                // ->
                                // |
                                cornerAngle = 90;
                            }
                            break;
                        }
                }
                #endregion

                var cornerDK = innerCorner ?
                    "DK_ExpdTerritoryFadeInnerCorner" : "DK_ExpdTerritoryFadeOuterCorner";
                var cornerObj = await Singleton<GameObjectPool>.Instance
                    .GetWithDisplayKeyAsync(cornerDK, cancellationToken: cancellationToken);
                var cornerTrans = cornerObj.transform;
                cornerTrans.SetParent(rootTrans, false);
                cornerTrans.position = new Vector3(cur.x, 0, cur.y);
                cornerTrans.localRotation = Quaternion.Euler(0, cornerAngle, 0);
                cornerTrans.localScale = innerCorner ?
                    new Vector3(FADE_WIDTH, 1f, FADE_WIDTH) : new Vector3(FADE_WIDTH * 2, 1f, FADE_WIDTH * 2);
                cornerObj.SetLayer((int)UnityLayers.ExpdMapSurface, true);
                var cornerRenderer = cornerObj.GetComponentInChildren<MeshRenderer>();
                Context.SetColor(cornerRenderer, color);
                #endregion

                #region edge
                var edgeObj = await Singleton<GameObjectPool>.Instance
                    .GetWithDisplayKeyAsync("DK_ExpdTerritoryFadeEdge", cancellationToken: cancellationToken);
                var edgeTrans = edgeObj.transform;
                edgeTrans.SetParent(rootTrans, false);
                edgeTrans.position = new Vector3(mid.x, 0, mid.y);
                // For an unlisted edge type, the piece keeps whatever rotation it came out of the
                // pool with.
                edgeTrans.localRotation = cnType switch
                {
                    EdgeType.HORIZONTAL_LR => Quaternion.Euler(0, 0, 0),
                    EdgeType.HORIZONTAL_RL => Quaternion.Euler(0, 180, 0),
                    EdgeType.VERTICAL_BT => Quaternion.Euler(0, 270, 0),
                    EdgeType.VERTICAL_TB => Quaternion.Euler(0, 90, 0),
                    _ => edgeTrans.localRotation
                };
                // The piece is shortened by twice FADE_WIDTH, the same as on the outer ring.
                edgeTrans.localScale = new Vector3(length - FADE_WIDTH * 2f, 1f, FADE_WIDTH);
                edgeObj.SetLayer((int)UnityLayers.ExpdMapSurface, true);
                var edgeRenerers = edgeObj.GetComponentInChildren<MeshRenderer>();
                Context.SetColor(edgeRenerers, color);
                #endregion
                (prev, cur, mid) = (cur, next, default);
            }
        }
    }
}
