/*
 * Draws the tile grid as thin quads. On first activation it builds edge lists on the thread pool,
 * returns to the main thread, loads the line material, and places one object per edge under a
 * shared root, all using one shared mesh. The LOD level sets every line's z scale, so lines
 * thicken as the LOD rises. Deactivate only hides the root, whereas OnExit cancels pending work
 * and destroys the root and mesh, so the next activation starts over. When the IsDebug flag is on,
 * it also drives a TileCoordPainter alongside.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using Global;
using Map;
using Render.Expedition.Tile;
using Render.LOD;
using Render.Expedition.Helper;
using UnityEngine;
using Extend;
using Debug = UnityEngine.Debug;
using Transform = UnityEngine.Transform;

namespace Render.Expedition.Tile
{
    public class TilePainter : ILODElement
    {
        private readonly MapSceneHandle SceneHandle;
        private CancellationTokenSource mCts;
        
        private Mesh mMesh;
        
        private GameObject mLineRoot;
        private List<Transform> mLineTransforms;
        
        private readonly TileCoordPainter TileCoordPainter;

        public TilePainter(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
            
            // Otherwise TileCoordPainter stays null, and the ?. calls below skip the coordinate
            // labels.
            if (GARBEZO.AppInfos.IsDebug)
            {
                TileCoordPainter = new TileCoordPainter(sceneHandle);
            }
        }
        
        public IContext Context { private get; set; }

        void ILODElement.Activate()
        {
            EnsureLineRoot();
            
            mLineRoot.SetActive(true);
            
            // Generation starts only once. Deactivate leaves the source in place, so a later
            // Activate just reshows the existing lines; OnExit nulls it, so the next Activate
            // builds them again.
            if (mCts == null)
            {
                mCts = new CancellationTokenSource();
                GenerateLinesAsync(mCts.Token).Forget();
            }
            
            TileCoordPainter?.Show();
        }

        void ILODElement.Deactivate()
        {
            if (mLineRoot != null)
            {
                mLineRoot.SetActive(false);
            }
            
            TileCoordPainter?.Hide();
        }

        void ILODElement.UpdateLOD()
        {
            var list = mLineTransforms;
            // Also covers the period before GenerateLinesAsync has filled the list, while it is
            // still null.
            if (list is not { Count: > 0 })
                return;
            
            var lineZScale = GetLineZScale();
            foreach (var lineTransform in mLineTransforms)
            {
                var scale = lineTransform.localScale;
                scale.z = lineZScale;
                lineTransform.localScale = scale;
            }
        }

        void ILODElement.OnExit()
        {
            if (mCts != null)
            {
                // Cancelling makes the next ThrowIfCancellationRequested in GenerateLinesAsync
                // throw, so the generation stops instead of building lines after the teardown
                // below.
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
            
            if (mLineRoot != null)
            {
                // Destroying the root also removes every line object under it.
                Object.Destroy(mLineRoot);
                mLineRoot = null;
            }
            mLineTransforms?.Clear();
            
            if (mMesh != null)
            {
                Object.Destroy(mMesh);
                mMesh = null;
            }
            
            TileCoordPainter?.Destroy();
        }

        private void EnsureLineRoot()
        {
            if (mLineRoot != null)
                return;
            
            mLineRoot = new GameObject("TileLines")
            {
                layer = (int)Global.UnityLayers.ExpdMapSurface
            };
            var lineRootTransform = mLineRoot.transform;
            lineRootTransform.position = Vector3.zero;
            lineRootTransform.rotation = Quaternion.identity;
            lineRootTransform.localScale = Vector3.one;
        }

        private async UniTask GenerateLinesAsync(CancellationToken cancellationToken)
        {
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null)
                return;
            var expdTileConfig = expdSystem.ExpdTileConfig;
            
            // Edge building runs off the main thread, and the method returns to the main thread
            // before creating any Unity objects or loading assets.
            await UniTask.SwitchToThreadPool();
            cancellationToken.ThrowIfCancellationRequested();
            
            var horizontalEdges = new List<Edge>();
            var verticalEdges = new List<Edge>();
            ExpdTileHelper.GenerateGrid(expdTileConfig, horizontalEdges, verticalEdges);
            
            await UniTask.SwitchToMainThread();
            // Each await is followed by a cancellation check, so an OnExit during the wait stops
            // the remaining steps.
            cancellationToken.ThrowIfCancellationRequested();
            
            var material = await GARBEZO.ResourceMgr.LoadMaterialAsync(mLineRoot, GARBEZO.DisplayKeyExtension.ToDisplayKeyAssetPath("DK_ExpdTileLine"));
            cancellationToken.ThrowIfCancellationRequested();
            
            if (mMesh == null)
            {
                // One mesh, created with arguments 1 and 1, is shared by every line, and each
                // line's scale stretches it.
                mMesh = ExpdTileHelper.CreateMesh(1, 1);
            }
            
            mLineTransforms = new List<Transform>(horizontalEdges.Count + verticalEdges.Count);
            var lineZScale = GetLineZScale();
            
            GenerateLines(horizontalEdges, "HL", material, Quaternion.identity, lineZScale);
            // Vertical edges reuse the same mesh turned 90° about y, so their length scale on
            // local x runs along world z.
            GenerateLines(verticalEdges, "VL", material, Quaternion.Euler(0, 90, 0), lineZScale);
        }

        private void GenerateLines(IReadOnlyList<Edge> edges, string name, Material material, Quaternion rotation, float zScale)
        {
            var lineRootTransform = mLineRoot.transform;
            
            foreach (var edge in edges)
            {
                var lineObj = new GameObject(name)
                {
                    layer = (int)Global.UnityLayers.ExpdMapSurface
                };
                var lineTransform = lineObj.transform;
                lineTransform.SetParent(lineRootTransform, false);
                
                // The 2D midpoint maps to world x and z at ground height, and the edge length
                // becomes the x scale. For example, an edge of length 10 at LOD 3 gets scale (10,
                // 1, 8).
                ExpdTileHelper.GetEdgeInfo(edge, out _, out var midPosition, out var length);
                lineTransform.position = new Vector3(midPosition.x, 0, midPosition.y);
                lineTransform.rotation = rotation;
                lineTransform.localScale = new Vector3(length, 1, zScale);
                
                var meshFilter = lineObj.AddComponent<MeshFilter>();
                meshFilter.sharedMesh = mMesh;
                
                var meshRenderer = lineObj.AddComponent<MeshRenderer>();
                meshRenderer.sharedMaterial = material;
                meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                meshRenderer.receiveShadows = false;
                
                mLineTransforms.Add(lineTransform);
            }
        }

        private float GetLineZScale()
        {
            // LOD values 1, 2 and 3 give 2, 4 and 8; any other value, including 0, gives 1.
            // Context must be assigned before UpdateLOD or line generation runs.
            int scale = Context.LOD switch
            {
                1 => 2,
                2 => 4,
                3 => 8,
                _ => 1
            };
            return scale;
        }
    }
}
