/*
 * Builds a flat fog sheet over the scene and places decorative effects along the fog's edges.
 * UpdateFog makes a square around the scene grid, widened by extendSize, and cuts the open sea
 * areas out of it as holes. Triangle.NET triangulates the result, and the mesh goes on a
 * "HorizonFog" child raised by fogHeight. Separately, FillEdgeVertexDict walks every sea-area
 * contour and drops evenly spaced effect vertices, and AssignVertexToChunk then sorts them into
 * square chunks. Both lists are serialized fields. At runtime, LateUpdate finds the chunk the
 * camera looks at and spawns effects only for chunks within showChunkRange of it, releasing the
 * others.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using DebugUtility;
using Extend;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using Services.Effect;
using GARBEZO;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Utils;
using TriangleNet.Topology;
using UnityEngine;
using UnityEngine.Assertions;
using Contour = TriangleNet.Geometry.Contour;
using Mesh = UnityEngine.Mesh;
using Random = GameCommon.Random.RandomUtils;
using Vertex = TriangleNet.Geometry.Vertex;
using Vector3 = UnityEngine.Vector3;
using System;
using Transform = UnityEngine.Transform;

/// <summary>
/// 迷雾生成器
/// </summary>
namespace Render.Effect
{
    /// <summary>
    /// ExecuteAlways makes Unity run Start, LateUpdate and OnDisable in edit mode too, so the fog
    /// and edge effects also react in the editor.
    /// </summary>
    [ExecuteAlways]
    public class MapFogGenerator : MonoBehaviour
    {
        /// <summary>
        /// 开启的海域
        /// </summary>
        public SeaAreaFlag openSeaArea;
        /// <summary>
        /// 迷雾扩大尺寸
        /// </summary>
        public float extendSize = 100;
        /// <summary>
        /// uv平铺
        /// </summary>
        public float uvTiling = 1;
        /// <summary>
        /// 迷雾材质球
        /// </summary>
        public Material fogMaterial;
        /// <summary>
        /// 迷雾高度
        /// </summary>
        public float fogHeight = 5;
        /// <summary>
        /// 迷雾空间
        /// </summary>
        private Transform mHorizonFog;

        /// <summary>
        /// 场景数据
        /// </summary>
        public SceneConfiguration SceneConfig { get; set; }

        /// <summary>
        /// Looks the child up by name before creating one, so repeated calls reuse a single
        /// "HorizonFog" object instead of stacking duplicates.
        /// </summary>
        private void EnsureHorizonFog()
        {
            mHorizonFog = transform.Find("HorizonFog");
            if (mHorizonFog == null)
            {
                mHorizonFog = new GameObject("HorizonFog").transform;
                mHorizonFog.SetParent(transform);
                mHorizonFog.localPosition = Vector3.zero;
                mHorizonFog.localRotation = Quaternion.identity;
                mHorizonFog.localScale = Vector3.one;
                mHorizonFog.gameObject.AddComponent<MeshFilter>();
                mHorizonFog.gameObject.AddComponent<MeshRenderer>();
            }

            // Runs whether the child was found or created, so a changed fogHeight takes effect on
            // the next UpdateFog.
            mHorizonFog.localPosition = new Vector3(0, fogHeight, 0);
        }
        
        /// <summary>
        /// SceneConfig must be assigned before calling; the whole mesh is rebuilt from scratch on
        /// every call.
        /// </summary>
        public void UpdateFog()
        {
            var sw = ValueStopwatch.StartNew();

            if (SceneConfig is null)
            {
                D.I?.Error("SceneConfig is null");

                return;
            }
            
            var mesh = GenerateTriangleNetMesh();
            // A null result returns before EnsureHorizonFog, so the child object and its current
            // mesh stay untouched.
            if (mesh is null)
            {
                return;
            }

            EnsureHorizonFog();

            if (mHorizonFog.TryGetComponent(out MeshFilter meshFilter))
            {
                // The previous generated mesh is destroyed before the new one is assigned, so each
                // rebuild does not leave an orphaned Mesh asset behind.
                UObjectUtils.DestroyObject(meshFilter.sharedMesh);
                var unityMesh = GenUnityMesh(mesh);
                unityMesh.name = "HorizonFogMesh";
                meshFilter.sharedMesh = unityMesh;
            }

            if (mHorizonFog.TryGetComponent(out MeshRenderer meshRenderer))
            {
                // The material is reassigned on every call, so changes to fogMaterial are picked
                // up by the next rebuild.
                meshRenderer.sharedMaterial = fogMaterial;
            }

            D.I?.DebugFormat("UpdateFog: {0}", sw.Elapsed.ToString());
        }

        /// <summary>
        /// Polygon X/Y stand for world X/Z. Example: gridSize 1000 and extendSize 100 give a square
        /// from -600 to 600 on both axes.
        /// </summary>
        private TriangleNet.Mesh GenerateTriangleNetMesh()
        {
            var x0 = SceneConfig.gridSize * -0.5f - extendSize;
            var x1 = SceneConfig.gridSize * 0.5f + extendSize;
            var z0 = SceneConfig.gridSize * -0.5f - extendSize;
            var z1 = SceneConfig.gridSize * 0.5f + extendSize;

            var polygon = new Polygon();
            // The false flag makes this square the outer boundary; the contours added later with
            // true become holes, so open areas get no triangles.
            polygon.Add(new Contour(new[]
            {
                new Vertex(x0, z0),
                new Vertex(x1, z0),
                new Vertex(x1, z1),
                new Vertex(x0, z1),
            }), false);
            
            // 只开启当前海域，会先挖开当前海域
            if (SeaAreaConst.IsMatchedAll(openSeaArea))
            {
                // The pooled list is returned when the using scope ends, so the contour is copied
                // into Vertex objects before that.
                using var _ = ListPool<Vector3>.Get(out var openPositions);
                SceneConfig.GetOpenAllPositions(openPositions);
                var openExternalContour = new Contour(openPositions.Select(p => new Vertex(p.x, p.z)));
                
                polygon.Add(openExternalContour, true);
            }
            else
            {
                // Each region whose flag matches openSeaArea is cut out as its own hole; a region
                // whose contour lookup fails is skipped.
                for (int i = 0, count = SceneConfig.seaAreaRegions.Count; i < count; i++)
                {
                    var region = SceneConfig.seaAreaRegions[i];
                    if (!SeaAreaConst.IsMatched(openSeaArea, region.seaAreaFlag))
                    {
                        continue;
                    }
                
                    using var _ = ListPool<Vector3>.Get(out var externalPositions);
                    if (!SceneConfig.GetSeaAreaContourPositions(region, externalPositions))
                    {
                        continue;
                    }

                    var externalContour = new Contour(externalPositions.Select(p => new Vertex(p.x, p.z)));
                    
                    polygon.Add(externalContour, true);
                }
            }

            // The cast assumes Triangulate hands back Triangle.NET's concrete Mesh type, which
            // GenUnityMesh needs for Triangles and Bounds.
            return (TriangleNet.Mesh)polygon.Triangulate();
        }

        /// <summary>
        /// Refine runs only when options are passed. Every triangle gets three vertices of its own,
        /// so no vertex is shared between triangles.
        /// </summary>
        private Mesh GenUnityMesh(TriangleNet.Mesh triangleNetMesh, QualityOptions options = null)
        {
            if (options != null)
            {
                triangleNetMesh.Refine(options);
            }

            // The bounds normalise UVs across the whole mesh. Example: X=-600 and Width=1200 put a
            // vertex at x=0 at u=0.5×uvTiling.
            var bounds = triangleNetMesh.Bounds;
            var vertices = new Vector3[triangleNetMesh.Triangles.Count * 3];
            var triangles = new int[triangleNetMesh.Triangles.Count * 3];
            var uv = new Vector2[triangleNetMesh.Triangles.Count * 3];

            int i = 0;
            foreach (var tri in triangleNetMesh.Triangles)
            {
                var v0 = tri.GetVertex(0);
                var v1 = tri.GetVertex(1);
                var v2 = tri.GetVertex(2);

                // Triangle.NET's Y becomes world Z and height is 0, so the sheet's height comes
                // only from the child's local position.
                vertices[i] = new Vector3((float)v0.X, 0, (float)v0.Y);
                vertices[i + 1] = new Vector3((float)v1.X, 0, (float)v1.Y);
                vertices[i + 2] = new Vector3((float)v2.X, 0, (float)v2.Y);

                uv[i] = new Vector2((float)((v0.X - bounds.X) / bounds.Width * uvTiling),
                    (float)((v0.Y - bounds.Y) / bounds.Height) * uvTiling);
                uv[i + 1] = new Vector2((float)((v1.X - bounds.X) / bounds.Width * uvTiling),
                    (float)((v1.Y - bounds.Y) / bounds.Height) * uvTiling);
                uv[i + 2] = new Vector2((float)((v2.X - bounds.X) / bounds.Width * uvTiling),
                    (float)((v2.Y - bounds.Y) / bounds.Height) * uvTiling);

                // The indices run in reverse of the vertex order written above, which decides the
                // side Unity treats as the triangle's front face.
                triangles[i] = i + 2;
                triangles[i + 1] = i + 1;
                triangles[i + 2] = i;

                i += 3;
            }

            var unityMesh = new Mesh
            {
                vertices = vertices,
                triangles = triangles,
                uv = uv
            };
            // Keeps the mesh bounds matching the new vertices so renderer culling uses the correct
            // extent.
            unityMesh.RecalculateBounds();
            return unityMesh;
        }
        
        // 边缘特效
        public List<DisplayKeyRef> edgeEffectDisplayKeys = new();
        /// <summary>
        /// Serialized so the computed placements are saved with the scene and need not be
        /// regenerated at runtime.
        /// </summary>
        [SerializeField] private List<EffectVertex> edgeEffectVertices = new();
        
        /// <summary>
        /// 特效顶点在边缘轮廓上的偏移量
        /// </summary>
        public float contourOffset = -20f;
        /// <summary>
        /// 特效顶点相距距离
        /// </summary>
        public float edgeEffectDistance = 10f;
        /// <summary>
        /// 生成迷雾边缘特效
        /// </summary>
        private void FillEdgeVertexDict()
        {
            // Chunks are cleared here too, because they hold indices into this list and would
            // point at the wrong vertices once it changes.
            edgeEffectVertices.Clear();
            chunks.Clear();
            
            // Reads the scene's configuration through the import tool by scene name, independently
            // of the SceneConfig property; only the first entry is used.
            var config = DataImportTool.GetSceneData<SceneConfiguration>(gameObject.scene.name, !Application.isPlaying);
            if (config is null || config.Count <= 0)
            {
                return;
            }
            
            var sceneConfiguration = config[0];
            // Walks every SeaAreaFlag value, ALL included, which produces the outer open-area
            // contour alongside each region.
            var seaAreaFlags = (SeaAreaFlag[])System.Enum.GetValues(typeof(SeaAreaFlag));
            foreach (var seaArea in seaAreaFlags)
            {
                using var _ = ListPool<Vector2>.Get(out var scaledContour);
                
                ScaleSeaAreaContour(sceneConfiguration, seaArea, scaledContour);

                // The list is empty when the orientation was Unknown, so those contours produce no
                // vertices.
                if (scaledContour.Count == 0)
                {
                    continue;
                }

                // The modulo closes the loop: with 4 points the edges are 0-1, 1-2, 2-3 and 3-0.
                for (int i = 0; i < scaledContour.Count; i++)
                {
                    var p0 = scaledContour[i];
                    var p1 = scaledContour[(i + 1) % scaledContour.Count];
                    
                    SplitEdge(seaArea, p0, p1);
                }
            }
        }

        /// <summary>
        /// ALL uses the open-area outline with the offset negated, while single regions use
        /// contourOffset as is. With the default -20, ALL is scaled by +20 and each region by -20.
        /// </summary>
        private void ScaleSeaAreaContour(SceneConfiguration config, SeaAreaFlag seaArea, List<Vector2> scaledContour)
        {
            using var _ = ListPool<Vector3>.Get(out var positions);

            float offset;
            
            // 获取海域点位并向内收缩一定距离
            if (seaArea == SeaAreaConst.ALL)
            {
                config.GetOpenAllPositions(positions);
                offset = -contourOffset;
            }
            else
            {
                config.GetSeaAreaContourPositions(seaArea, positions);
                offset = contourOffset;
            }

            using var _2 = ListPool<Vector2>.Get(out var scaledOriginContour);
            scaledOriginContour.AddRange(positions.Select(c => new Vector2(c.x, c.z)));
                        
            // 确保顶点顺时针排序
            var polygonOrientation = PolygonUtility.GetPolygonOrientation(scaledOriginContour);
            // An Unknown orientation leaves scaledContour empty, which the caller treats as "no
            // contour".
            if (polygonOrientation == PolygonOrientation.Unknown)
            {
                return;
            }

            // Every contour is made clockwise before scaling, so the offset sign means the same
            // direction for every area.
            if (polygonOrientation == PolygonOrientation.AntiClockwise)
            {
                scaledOriginContour.Reverse();
            }

            PolygonUtility.ScalePolygon(scaledOriginContour, offset, scaledContour);
        }

        // 沿着边缘生成贴片
        private void SplitEdge(SeaAreaFlag seaArea, Vector2 bp, Vector2 ep)
        {
            // A zero or negative spacing would keep d from ever growing in the loop below, so the
            // edge is skipped instead.
            if (edgeEffectDistance <= 0)
            {
                return;
            }
            
            // 相邻顶点相连线
            var direction = ep - bp;

            // 顶点连线距离
            var distance = direction.magnitude;

            // ALL and regular areas take the perpendicular on opposite sides of the edge, since
            // the offsets above scale them in opposite directions.
            var sign = Vector3.up;
            var np = new Vector3(direction.x, 0, direction.y);
            var normal = seaArea == SeaAreaConst.ALL ? Vector3.Cross(np.normalized, sign) : Vector3.Cross(sign, np.normalized);

            // Angle in degrees around Y, from world forward to the normal, in the range -180..180;
            // ShowChunk uses it as the effect's yaw.
            var angle = Vector3.SignedAngle(Vector3.forward, normal, Vector3.up);
            
            // 起始点
            var ev = new EffectVertex
            {
                seaArea = seaArea,
                position = bp,
                angle = angle,
                effectIndex = RandomEffectIndex(),
            };
            
            // The start point is added even for a zero-length edge; the end point is not, because
            // it is the next edge's start.
            edgeEffectVertices.Add(ev);

            // 沿着每条边进行特效贴片
            direction.Normalize();
            // Points sit at multiples of the spacing, strictly below the edge length. Example:
            // length 35 and spacing 10 add points at 10, 20 and 30 after the start.
            for (var d = edgeEffectDistance; d < distance; d += edgeEffectDistance)
            {
                var position = bp + direction * d;

                ev = new EffectVertex
                {
                    seaArea = seaArea,
                    position = position,
                    angle = angle,
                    effectIndex = RandomEffectIndex(),
                };
                
                edgeEffectVertices.Add(ev);
            }
        }
        
        /// <summary>
        /// Side length of a square chunk in grid units; showChunkRange is how many chunk rings
        /// around the looked-at chunk are shown.
        /// </summary>
        [SerializeField] private Int32 chunkSize = 100;
        [SerializeField, Range(1, 5)] private Int32 showChunkRange = 1;
        /// <summary>
        /// Maps chunk index to the indices of edgeEffectVertices it holds; serialized together with
        /// the vertex list.
        /// </summary>
        [SerializeField] private ChunkDict chunks = new();

        /// <summary>
        /// 随机特效索引
        /// </summary>
        /// <returns></returns>
        private int RandomEffectIndex()
        {
            // Returns 0 when no keys exist. The index is stored on the vertex when it is
            // generated, so each spot keeps the same effect every time its chunk is shown.
            int effectIndex = 0;
            if (edgeEffectDisplayKeys != null && edgeEffectDisplayKeys.Count > 0)
            {
                effectIndex = Random.Range(0, edgeEffectDisplayKeys.Count);
            }

            return effectIndex;
        }

        /// <summary>
        /// 根据点位获取分块索引
        /// </summary>
        /// <param name="config"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private int GetChunkIndex(SceneConfiguration config, Vector2 position)
        {
            // The grid is centred on the origin, so its corner sits at -gridSize/2. Example:
            // gridSize 1000, chunkSize 100 and position (-450, 120) give relative (50, 620), x=0,
            // z=6, index 60.
            var gridOrigin = new Vector2(config.gridSize * -0.5f, config.gridSize * -0.5f);
            var relativePosition = position - gridOrigin;
            var z = (int)(relativePosition.y / chunkSize);
            var x = (int)(relativePosition.x / chunkSize);
            
            // Integer division, so a partial strip left over when gridSize is not a multiple of
            // chunkSize gets no column or row of its own.
            int numChunksPerRow = config.gridSize / chunkSize;
            int resultIndex = z * numChunksPerRow + x;
            
            return resultIndex;
        }

        /// <summary>
        /// Must run after FillEdgeVertexDict, because chunks only store positions in
        /// edgeEffectVertices.
        /// </summary>
        private void AssignVertexToChunk()
        {
            chunks.Clear();
            
            var config = DataImportTool.GetSceneData<SceneConfiguration>(this.gameObject.scene.name, !Application.isPlaying);
            if (config is null || config.Count <= 0)
            {
                return;
            }
            
            var sceneConfiguration = config[0];

            var countPerRow = sceneConfiguration.gridSize / chunkSize;
            var count = countPerRow * countPerRow;
            for (int i = 0; i < edgeEffectVertices.Count; i++)
            {
                var ev = edgeEffectVertices[i];
                var index = GetChunkIndex(sceneConfiguration, ev.position);
                
                // Vertices whose index falls outside the grid are logged and left in no chunk, so
                // they are never shown.
                if (index < 0 || index >= count)
                {
                    D.I?.ErrorFormat("AssignVertexToChunk: index out of range {0}, vertex {1}, pos {2}", index, i, ev.position);
                    continue;
                }
                
                // Chunks are created only when a vertex lands in them; ShowChunk and HideChunk
                // simply return for indices with no chunk.
                if (!chunks.TryGetValue(index, out var chunk))
                {
                    chunk = new Chunk();
                    chunks[index] = chunk;
                }
                
                chunk.vertexIndices.Add(i);
            }
        }
        
        /// <summary>
        /// Without rayCamera, mRayCameraTransform stays null and LateUpdate returns immediately, so
        /// no edge effects are ever shown.
        /// </summary>
        private void Start()
        {
            if (rayCamera != null)
            {
                mRayCameraTransform = rayCamera.transform;
            }
            else
            {
                D.I?.Error("rayCamera is null");
            }
            
            // Every edge effect is parented under this root, so their local positions share this
            // component's space.
            mEdgeEffectRoot = new GameObject("EdgeEffectRoot").transform;
            mEdgeEffectRoot.SetParent(this.transform);
            mEdgeEffectRoot.localPosition = Vector3.zero;
            mEdgeEffectRoot.localRotation = Quaternion.identity;
            mEdgeEffectRoot.localScale = Vector3.one;
        }
        
        // ================= 迷雾区域显示与隐藏 =================
        public Camera rayCamera;
        private Transform mRayCameraTransform;
        private Transform mEdgeEffectRoot;
        /// <summary>
        /// Holds the camera position of the last evaluation; an unmoved camera skips all work.
        /// </summary>
        private Vector3? mLastLocatePosition;
        private int? mLookAtChunkIndex;
        /// <summary>
        /// Chunks whose effects are currently spawned; RefreshShowChunks compares new sets against
        /// it.
        /// </summary>
        private readonly HashSet<int> mShowChunkIndices = new();
        
        private void LateUpdate()
        {
            if (mRayCameraTransform == null || SceneConfig == null)
            {
                return;
            }

            // The null check lets the first frame through, because nothing has been cached yet.
            if (mLastLocatePosition != null &&
                mLastLocatePosition == mRayCameraTransform.position)
            {
                return;
            }
            
            mLastLocatePosition = mRayCameraTransform.position;
            
            // A ground plane at world y=0; enter is the distance along the camera's forward ray to
            // it, and the hit point picks the focus chunk.
            var plane = new Plane(Vector3.up, Vector3.zero);
            var ray = new Ray(mRayCameraTransform.position, mRayCameraTransform.forward);
            plane.Raycast(ray, out var enter);
            var lookAtPos = ray.GetPoint(enter);

            var chunkIndex = GetChunkIndex(SceneConfig, new Vector2(lookAtPos.x, lookAtPos.z));
            
            // 如果视线注视点没有变化，不需要刷新
            if (mLookAtChunkIndex == chunkIndex)
            {
                return;
            }
            
            using var _ = HashSetPool<int>.Get(out var showIndices);

            int range = showChunkRange;
            // Collects the focus chunk and its neighbours into the pooled set, which is returned
            // when this method ends.
            GetSurroundingChunkIndices(chunkIndex, range, showIndices);
            
            RefreshShowChunks(showIndices);
        }

        /// <summary>
        /// Releases every spawned effect and clears both caches, so the first LateUpdate after
        /// re-enabling recomputes and respawns everything.
        /// </summary>
        private void OnDisable()
        {
            foreach (var index in mShowChunkIndices)
            {
                HideChunk(index);
            }
            
            mShowChunkIndices.Clear();
            
            mLastLocatePosition = null;
            mLookAtChunkIndex = null;
        }

        /// <summary>
        /// 获取周围范围内的区域索引，不包含自己
        /// </summary>
        /// <param name="index"></param>
        /// <param name="range"></param>
        /// <param name="indices"></param>
        private void GetSurroundingChunkIndices(int index, int range, HashSet<int> indices)
        {
            // 每一行的区域数量
            int numChunksPerRow = SceneConfig.gridSize / chunkSize;

            // 计算当前索引在二维数组中的行和列
            int currentRow = index / numChunksPerRow;
            // Example: 10 chunks per row and index 60 give row 6, column 0.
            int currentCol = index % numChunksPerRow;

            // 遍历范围内的行和列
            for (int r = -range; r <= range; r++)
            {
                for (int c = -range; c <= range; c++)
                {
                    // 计算新的行和列
                    int newRow = currentRow + r;
                    int newCol = currentCol + c;

                    // 检查新的行和列是否在有效范围内
                    if (newRow >= 0 && newRow < numChunksPerRow && newCol >= 0 && newCol < numChunksPerRow)
                    {
                        // 将二维索引转换回一维索引
                        int surroundingIndex = newRow * numChunksPerRow + newCol;
                        // 添加周围区域的索引
                        indices.Add(surroundingIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Only differences cause work: chunks that leave the set are hidden, new ones are shown,
        /// and chunks present in both keep their existing effects.
        /// </summary>
        private void RefreshShowChunks(HashSet<int> showIndices)
        {
            foreach (var index in mShowChunkIndices)
            {
                if (!showIndices.Contains(index))
                {
                    HideChunk(index);
                }
            }

            foreach (var index in showIndices)
            {
                if (!mShowChunkIndices.Contains(index))
                {
                    ShowChunk(index);
                }
            }
            
            // Replaces the tracked set with the new one after both passes, so the loops above
            // compared against the old state.
            mShowChunkIndices.Clear();
            mShowChunkIndices.UnionWith(showIndices);
        }

        private void ShowChunk(int index)
        {
            if (!chunks.TryGetValue(index, out var chunk))
            {
                return;
            }

            // With no display keys nothing is spawned, but the chunk still counts as shown in
            // mShowChunkIndices.
            if (edgeEffectDisplayKeys == null || edgeEffectDisplayKeys.Count <= 0)
            {
                return;
            }

            // The handle list is not serialized, so it is null after loading and is created on
            // first show.
            chunk.effectHandles ??= new List<EffectManager.EffectHandler>();
            
            foreach (var vertexIndex in chunk.vertexIndices)
            {
                var ev = this.edgeEffectVertices[vertexIndex];
                
                // Vertices of a specific sea area are skipped once that area is open; vertices of
                // the ALL contour are always shown.
                if (ev.seaArea != SeaAreaConst.ALL && SeaAreaConst.IsMatched(openSeaArea, ev.seaArea))
                {
                    continue;
                }
                
                // The stored index is checked again because edgeEffectDisplayKeys may have been
                // shortened after the vertices were generated.
                if (ev.effectIndex < 0 || ev.effectIndex >= edgeEffectDisplayKeys.Count)
                {
                    D.I?.ErrorFormat("ShowChunk: vertex {0} effect index out of range {1}", vertexIndex, ev.effectIndex);
                    continue;
                }

                var displayKey = edgeEffectDisplayKeys[ev.effectIndex].DisplayKey;
                if (string.IsNullOrEmpty(displayKey))
                {
                    D.I?.ErrorFormat("ShowChunk: display key is empty {0}", ev.effectIndex);
                    continue;
                }
                
                var handle = Singleton<EffectManager>.Instance.CreateEffect(displayKey, mEdgeEffectRoot, Vector3.one);
                // Grid X/Y maps to local X/Z, at fogHeight so the effects sit at the fog sheet's
                // level.
                handle.LocalPosition = new Vector3(ev.position.x, fogHeight, ev.position.y);
                handle.LocalRotation = Quaternion.Euler(0f, ev.angle, 0f);
                
                chunk.effectHandles.Add(handle);
            }
        }

        /// <summary>
        /// Releases the chunk's effects and clears the list, so a later ShowChunk starts from an
        /// empty list.
        /// </summary>
        private void HideChunk(int index)
        {
            if (!chunks.TryGetValue(index, out var chunk))
            {
                return;
            }

            if (chunk.effectHandles == null || chunk.effectHandles.Count <= 0)
            {
                return;
            }

            foreach (var handle in chunk.effectHandles)
            {
                handle.Release();
            }
            
            chunk.effectHandles.Clear();
        }

        /// <summary>
        /// vertexIndices are saved with the scene; effectHandles exist only at runtime.
        /// </summary>
        [Serializable]
        class Chunk
        {
            public List<int> vertexIndices = new List<int>();

            [NonSerialized] public List<EffectManager.EffectHandler> effectHandles;
        }
        
        [Serializable] class ChunkDict : SerializableDictionary<int, Chunk> { }
        
        
        /// <summary>
        /// position is in grid X/Y (world X/Z), angle is a yaw in degrees, and effectIndex indexes
        /// edgeEffectDisplayKeys.
        /// </summary>
        [Serializable]
        struct EffectVertex
        {
            public SeaAreaFlag seaArea;
            
            public Vector2 position;

            public float angle;
            
            public int effectIndex;
        }

        /// <summary>
        /// Per vertex, draws a green circle of radius 10 and a red 10-unit line along its facing,
        /// then a yellow outline for each run of vertices.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            
            if (edgeEffectVertices.Count == 0)
            {
                return;
            }

            using var _ = ListPool<EffectVertex>.Get(out var contour);
            foreach (var vertex in edgeEffectVertices)
            {
                var v = vertex;

                var position = new Vector3(v.position.x, 0, v.position.y);
                
                DrawUtility.G.PushColor(Color.green);
                DrawUtility.G.DrawCircle(position, 10f);
                DrawUtility.G.PopColor();
                
                DrawUtility.G.PushColor(Color.red);
                
                var dir = Quaternion.Euler(0, v.angle, 0) * Vector3.forward;
                
                var end = position + dir * 10f;
                DrawUtility.G.DrawLine(position, end);
                
                DrawUtility.G.PopColor();

                // Vertices were appended one contour at a time, so a run of the same seaArea is
                // one contour; a change of area flushes the run.
                if (contour.Count == 0 || v.seaArea == contour[^1].seaArea)
                {
                    contour.Add(v);
                    continue;
                }
                
                DrawContour(contour);
                
                contour.Clear();
                contour.Add(v);
            }
            
            // Flushes the last run, which the loop never reaches because no later area change
            // follows it.
            DrawContour(contour);
            return;

            // The modulo joins the last point back to the first, closing each outline.
            void DrawContour(List<EffectVertex> contour)
            {
                // 画点首尾连线，最后一个点和第一个点连接。
                for (int i = 0; i < contour.Count; i++)
                {
                    var p0 = contour[i].position;
                    var p1 = contour[(i + 1) % contour.Count].position;
                    DrawUtility.G.PushColor(Color.yellow);
                    DrawUtility.G.DrawLine(new Vector3(p0.x, 0f, p0.y), new Vector3(p1.x, 0f, p1.y));
                    DrawUtility.G.PopColor();
                }
            }
        }
        
    }
}
