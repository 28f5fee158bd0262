/*
 * Holds the shared rendering state for expedition territory display, including a lazily created
 * root transform, a unit quad mesh, an outline material and a per-config colour cache. It also
 * keeps a per-union snapshot of tile occupancy and validity so callers can tell whether a union's
 * territory needs rebuilding. UpdateUnionRecord compares the current tile infos against that
 * snapshot. TryGetColor and SetColor tint renderers through one reused property block, and
 * GeneratePolygons turns tile IDs into an outer outline plus holes through scratch buffers that
 * are reused between calls.
 */
using alteria;
using GameCommon.Cfg;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using UnityEngine.Rendering;
using ExpdSystem = Map.ExpdSystem;
using ExpdTileHelper = Render.Expedition.Helper.ExpdTileHelper;
using MapSceneHandle = Map.MapSceneHandle;

namespace Render.Expedition.Territory
{
    public class TerritoryContext
    {
        private Transform mRoot;
        public Transform Root
        {
            get
            {
                // Created on first access at the world origin with identity rotation and unit
                // scale. After Destroy clears it, the next access builds a new root.
                if (mRoot == null)
                {
                    var go = new GameObject("TerritoryRoot")
                    { layer = (int)Global.UnityLayers.ExpdMapDefault };
                    mRoot = go.transform;
                    mRoot.position = Vector3.zero;
                    mRoot.localScale = Vector3.one;
                    mRoot.rotation = Quaternion.identity;
                }
                return mRoot;
            }
        }

        /// <summary>
        /// Scratch buffers passed by ref to ExpdTileHelper.UpdateMarkMatrix, which may reallocate
        /// them. They are kept across calls to avoid reallocation, so GeneratePolygons is not
        /// reentrant.
        /// </summary>
        private int[,] mMarkMatrix;
        private Vector2Int[] mMarkRowRanges;

        public TerritoryContext(MapSceneHandle sceneHandle)
        {
            this.SceneHandle = sceneHandle;
        }
        public MapSceneHandle SceneHandle { get; }

        private Mesh mOutlineMesh;
        public Mesh OutlineMesh
        {
            get
            {
                if (mOutlineMesh == null)
                {
                    // The quad lies on the y=0 plane, spanning x from -0.5 to 0.5 and z from 0 to
                    // 1. Its origin is the centre of the near edge, so scaling z lengthens it away
                    // from the pivot. With Unity's clockwise front faces, the triangles 0-1-2 and
                    // 0-2-3 face +y. Four vertices fit easily within 16-bit indices.
                    var mesh = new Mesh();
                    mesh.name = "ExpdTerritoryUnitMesh";
                    mesh.indexFormat = IndexFormat.UInt16;
                    mesh.vertices = new Vector3[]
                    {
                        new Vector3(-0.5f, 0, 0),
                        new Vector3(-0.5f, 0, 1f),
                        new Vector3(0.5f, 0, 1f),
                        new Vector3(0.5f, 0, 0)
                    };
                    mesh.triangles = new int[]
                    {
                        0, 1, 2,
                        0, 2, 3
                    };
                    mesh.uv = new Vector2[]
                    {
                        new Vector2(0, 0),
                        new Vector2(0, 1),
                        new Vector2(1, 1),
                        new Vector2(1, 0)
                    };
                    this.mOutlineMesh = mesh;
                }

                return mOutlineMesh;
            }
        }

        private Material mOutlineMaterial;
        public Material OutlineMaterial
        {
            get
            {
                if (mOutlineMaterial == null)
                {
                    mOutlineMaterial = ResourceMgr.LoadMaterial(Root, "DK_ExpdTerritoryOutLine".ToDisplayKeyAssetPath());
                }
                return mOutlineMaterial;
            }
        }

        private readonly MaterialPropertyBlock MaterialPropertyBlock = new();
        private readonly int ColorID = Shader.PropertyToID("_Color");
        /// <summary>
        /// Maps a colour config ID to a pair: index 0 is the normal colour and index 1 is the
        /// failure colour.
        /// </summary>
        private readonly Dictionary<int, Color[]> Colors = new();
        /// <summary>
        /// Maps a union ID to the last tile state seen by UpdateUnionRecord.
        /// </summary>
        private readonly Dictionary<long, UnionRecord> UnionRecords = new();

        /// <summary>
        /// Releases the root object and the generated mesh. The mesh is rebuilt lazily if
        /// OutlineMesh is read again.
        /// </summary>
        public void Destroy()
        {
            if (mRoot != null)
            {
                Object.Destroy(mRoot.gameObject);
                mRoot = null;
            }

            MaterialPropertyBlock.Clear();

            if (mOutlineMesh != null)
            {
                Object.Destroy(mOutlineMesh);
                mOutlineMesh = null;
            }
        }

        /// <summary>
        /// Returns false, with black as the colour, only when the scene has no ExpdSystem.
        /// Otherwise it picks the normal colour when isValid is true and the failure colour when it
        /// is false.
        /// </summary>
        public bool TryGetColor(long unionID, bool isValid, out Color color)
        {
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null)
            {
                color = Color.black;
                return false;
            }

            var cvcfg = CKVKTerritoryColor.I(expdSystem.GetUnionBaseCreateIdx(unionID)) ??
                CKVKTerritoryColor.I(1);
            // Both strings are parsed once per config ID. The pair is cached even when a parse
            // fails, so the error is logged only once.
            if (!Colors.TryGetValue(cvcfg.ID, out var colors))
            {
                colors = new Color[2];
                if (!ColorUtility.TryParseHtmlString(cvcfg.Color, out var c))
                {
                    D.I?.ErrorFormat("parse color failed for cfgID={0} colorStr={1}", cvcfg.ID, cvcfg.Color);
                }
                colors[0] = c;
                if (!ColorUtility.TryParseHtmlString(cvcfg.FailureColor, out var c2))
                {
                    D.I?.ErrorFormat("parse color failed for cfgID={0} failureColorStr={1}", cvcfg.ID, cvcfg.FailureColor);
                }
                colors[1] = c2;

                Colors[cvcfg.ID] = colors;
            }
            color = isValid ? colors[0] : colors[1];
            return true;
        }

        public void SetColor(Renderer renderer, Color color)
        {
            // Clearing the block and then reading the renderer's own block keeps that renderer's
            // other overrides intact. Without this, stale values from the previous renderer would
            // carry over, because the block is shared.
            MaterialPropertyBlock.Clear();
            renderer.GetPropertyBlock(MaterialPropertyBlock);
            MaterialPropertyBlock.SetColor(ColorID, color);
            renderer.SetPropertyBlock(MaterialPropertyBlock);
        }

        private class UnionRecord
        {
            public Dictionary<int, TileRecord> tiles = new();
        }
        private struct TileRecord
        {
            public bool occupied;
            public bool isValid;

            public TileRecord(bool occupied, bool isValid)
            {
                this.occupied = occupied;
                this.isValid = isValid;
            }
        }

        /// <summary>
        /// Returns true when the union's tile state differs from the stored snapshot, and always
        /// returns true the first time a union is seen. The snapshot is refreshed as part of the
        /// comparison.
        /// </summary>
        public bool UpdateUnionRecord(long unionID, out IReadOnlyDictionary<int, ExpdTileInfo> tileInfos)
        {
            var sceneHandle = SceneHandle;
            var tileSystem = sceneHandle.GetSystem<Map.ExpdTileSystem>();
            tileInfos = tileSystem.GetUnionTileInfos(unionID);
            if (!UnionRecords.TryGetValue(unionID, out var record))
            {
                record = new UnionRecord();
                UnionRecords.Add(unionID, record);

                foreach (var (tileID, info) in tileInfos)
                {
                    record.tiles.Add(tileID, new TileRecord(info.IsOccupied, info.IsValid()));
                }

                return true;
            }

            bool change = false;
            foreach (var (id, info) in tileInfos)
            {
                if (!record.tiles.TryGetValue(id, out var record2))
                {
                    record.tiles[info.tileID] = new TileRecord(info.IsOccupied, info.IsValid());
                    change = true;
                    continue;
                }

                if (record2.occupied != info.IsOccupied || record2.isValid != info.IsValid())
                {
                    record.tiles[info.tileID] = new TileRecord(info.IsOccupied, info.IsValid());
                    change = true;
                    continue;
                }
            }

            // New tiles were added above, so a count mismatch here can only mean the record holds
            // stale IDs. Example: the record holds {1,2,3} and the infos hold {1,2}. The loop
            // above changes nothing, the counts are 3 and 2, so tile 3 is removed and the method
            // returns true.
            if (record.tiles.Count != tileInfos.Count)
            {
                // IDs are collected first because a dictionary cannot be modified while it is
                // being enumerated.
                List<int> removeList = new ();
                foreach (var (id, info) in record.tiles)
                {
                    if (!tileInfos.ContainsKey(id))
                    {
                        removeList.Add(id);
                    }
                }

                foreach (var id in removeList)
                {
                    record.tiles.Remove(id);
                }

                change = true;
            }

            return change;
        }

        /// <summary>
        /// After removal, the next UpdateUnionRecord for this union rebuilds the record and reports
        /// a change.
        /// </summary>
        public void RemoveUnionRecord(long unionID)
        {
            UnionRecords.Remove(unionID);
        }

        public void GeneratePolygons(IEnumerable<int> tileIDs, float outerScaleOffset,
            float holeScaleOffset, out List<Vector2> outer, out List<List<Vector2>> holes)
        {
            // Allocates fresh lists and then delegates to the overload that fills caller-supplied
            // lists.
            outer = new();
            holes = new();
            GeneratePolygons(tileIDs, outer, outerScaleOffset,
                holes, holeScaleOffset);
        }

        public void GeneratePolygons(IEnumerable<int> tileIDs, List<Vector2> outer, float outerScaleOffset,
            List<List<Vector2>> holes, float holeScaleOffset)
        {
            var tileConfig = SceneHandle.GetSystem<ExpdSystem>().ExpdTileConfig;
            // Marks the tiles in the shared matrix and returns the range that was used. The
            // polygon pass then reads only that range together with the per-row ranges.
            var range = ExpdTileHelper.UpdateMarkMatrix(ref mMarkMatrix, ref mMarkRowRanges, tileIDs, tileConfig);
            ExpdTileHelper.GeneratePolygons(mMarkMatrix, range, mMarkRowRanges,
                tileConfig, outer, outerScaleOffset, holes, holeScaleOffset);
        }
    }
}
