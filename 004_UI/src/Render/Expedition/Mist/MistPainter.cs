/*
 * Manages the mist object for an expedition scene. Activate subscribes to base-entered and
 * mist-unlocked events and, when no cancellation source exists, loads the mist prefab
 * asynchronously. Loading builds a mark matrix from the tiles the player's union base has unlocked
 * and initialises GridMistCtrl with it. Entering the base rebuilds the whole matrix and resets the
 * texture, while an unlock event clears only that tile's cells. OnExit cancels loading and
 * destroys the object, so a later Activate starts a fresh load.
 */
using Cysharp.Threading.Tasks;
using Extend;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Map;
using Render.Expedition.Helper;
using Render.LOD;
using Services.Pool.UObjectPool;
using UnityEngine;
using GARBEZO;

namespace Render.Expedition.Mist
{
    /// <summary>
    /// 制海薄雾
    /// </summary>
    public class MistPainter : ILODElement
    {
        public IContext Context { get; set; }

        private readonly MapSceneHandle SceneHandle;
        private System.Threading.CancellationTokenSource mCts;
        /// <summary>
        /// ExpdTileHelper rebuilds this through ref, and the same field is then handed to
        /// GridMistCtrl on each full update.
        /// </summary>
        private int[,] mMarkMatrix;
        private GameObject mGameObject;
        private GridMistCtrl mMistCtrl;

        public MistPainter(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
        }

        public void Activate()
        {
            EventMgr.I.RegisterEvent<Unit>(TEventType.ExpdMyUnionBaseEntered, OnExpdMyUnionBaseEntered, this);
            EventMgr.I.RegisterEvent<Unit, int>(TEventType.ExpdUnionMistUnlocked, OnExpdUnionMistUnlocked, this);

            // Loading starts only when no source exists, so repeated Activate calls without OnExit
            // register events but do not load twice.
            if (mCts == null)
            {
                mCts = new System.Threading.CancellationTokenSource();
                CreateAsync(mCts.Token).Forget();
            }
        }

        public void Deactivate()
        {
            // Removes only the event handlers. A pending load and the created object stay until
            // OnExit.
            EventMgr.I.UnregisterEvent(this);
        }
        
        public void UpdateLOD()
        {
        }

        public void OnExit()
        {
            var cancellationToken = mCts;
            if (cancellationToken != null)
            {
                // The field is cleared before cancelling, so a later Activate starts a new load
                // instead of reusing a cancelled token.
                mCts = null;
                cancellationToken.Cancel();
                cancellationToken.Dispose();
            }
            
            if (mGameObject != null)
            {
                Object.Destroy(mGameObject);
                mGameObject = null;
                mMistCtrl = null;
            }
        }

        private void OnExpdMyUnionBaseEntered(Unit unit)
        {
            // Events that arrive before the object is loaded are ignored, because CreateAsync
            // builds the matrix itself once loading completes.
            if (mMistCtrl != null)
            {
                UpdateMarkMatrix();
                mMistCtrl.Set(mMarkMatrix);
            }
        }

        private void OnExpdUnionMistUnlocked(Unit unit, int tileID)
        {
            var unionBaseComp = unit.GetComponent<ExpdUnionBaseComp>();
            if (unionBaseComp == null)
                return;
            var unionID = unionBaseComp.UnionID;
            // With no player the comparison is against null and fails, so the event is ignored;
            // only the player's own union reveals mist.
            if (unionID != Logic.G.Player?.GetMeta<UnionMeta>().UnionID)
                return;
            
            if (mMistCtrl == null)
                return;
            
            // tileID 指向的块覆盖 (GridX,GridY) 到 (GridX+GridSpan-1,GridY+GridSpan-1) 的格子
            var tileConfig = SceneHandle.GetSystem<ExpdSystem>().ExpdTileConfig;
            var tile = tileConfig.GetTile(tileID);
            using var _ = ListPool<TileCoord>.Get(out var coords);
            // Example: GridX 4, GridY 6 and GridSpan 2 yield (col 4, row 6), (5,6), (4,7) and
            // (5,7).
            for (int z = 0; z < tile.GridSpan; z++)
            {
                int row = tile.GridY + z;
                for (int x = 0; x < tile.GridSpan; x++)
                {
                    int col = tile.GridX + x;
                    var coord = new TileCoord { col = col, row = row };
                    coords.Add(coord);
                }
            }
            // Only the texture changes here; mMarkMatrix is rebuilt on the next base-entered
            // event.
            mMistCtrl.RevealGrids(coords);
        }

        private async UniTaskVoid CreateAsync(System.Threading.CancellationToken cancellationToken)
        {
            var go = await GameObjectPool.Instance.GetWithDisplayKeyAsync("DK_ExpdMist", 0, cancellationToken);
            var sys = SceneHandle.GetSystem<ExpdSystem>();
            // Without the expedition system there is no tile config, so the loaded object is
            // destroyed and the failure is logged with scene and context details.
            if (sys == null)
            {
                Object.Destroy(go);
                var ex = new System.Exception($"expd mist error. g_expd:{Logic.G.ExpdScene?.ID}-{Logic.G.ExpdScene?.State} i_expd:{SceneHandle.SceneID}-{SceneHandle.SceneMode} context:{Context}");
                GARBEZO.SdkManager.Instance.LogException(ex);
                return;
            }

            mGameObject = go;
            mMistCtrl = go.GetComponent<GridMistCtrl>();
            
            UpdateMarkMatrix();
            var tileConfig = sys.ExpdTileConfig;
            mMistCtrl.Init(tileConfig, mMarkMatrix);
        }
        
        /// <summary>
        /// 更新标记矩阵
        /// </summary>
        private void UpdateMarkMatrix()
        {
            var sys = SceneHandle.GetSystem<ExpdSystem>();
            var tileConfig = sys.ExpdTileConfig;
            // With no union base or component the list stays empty, and the helper still runs with
            // no unlocked tiles.
            using var _ = ListPool<int>.Get(out var tileIDs);
            
            var me = sys.GetMyUnionBase();
            if (me != null)
            {
                var unionBaseComp = me.GetComponent<ExpdUnionBaseComp>();
                if (unionBaseComp != null)
                {
                    foreach (var tile in tileConfig.IterAllTiles())
                    {
                        if (unionBaseComp.IsTileMistUnlocked(tile.ID))
                        {
                            tileIDs.Add(tile.ID);
                        }
                    }
                }
            }
            
            ExpdTileHelper.UpdateMarkMatrix(ref mMarkMatrix, tileIDs, tileConfig, 0, 0);
        }
    }
}
