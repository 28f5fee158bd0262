/*
 * Reads binary config records from ".bytes" resources and keeps them in static caches, either one
 * list per scene and record type or one list per unit id and record type. Each record type reads
 * its own fields from the stream, so a record's Write and Read must keep the same field order.
 * ExpdTileConfig is one such record. After reading its grid size and special tiles, it builds a
 * tile map in which a multi-cell tile answers for all its cells, raises tile priorities near
 * special tiles, and splits the grid into square rings of regions. StaticExpdTile holds one tile's
 * fixed grid data and looks up its game values in the cell template config on each access.
 */
namespace Extend
{
    using alteria;
    using Game;
using Game.Extensions;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Pool;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using GARBEZO;
    using UnityEngine;
    using UnityEngine.Rendering;

    /// <summary>
    /// Static loader; every public entry point goes through one of the two caches below.
    /// </summary>
    public class DataImportTool
    {
        /// <summary>
        /// Scene name, then record type, maps to the records read for that pair. GetSceneData fills
        /// it lazily and nothing in this class clears it, so callers that do not ask for deepCopy
        /// share the same record instances.
        /// </summary>
        private static Dictionary<string, Dictionary<Type, List<DataImportComp>>> sSceneData;
        /// <summary>
        /// Record type, then unit id, maps to that unit's records. GetUnitData reads each type's
        /// whole file on the first request for that type.
        /// </summary>
        private static Dictionary<Type, Dictionary<int, List<DataImportComp>>> sUnitData;
        /// <summary>
        /// Scene files sit in this folder, then a subfolder named after the scene, and are named
        /// after the record type with ".bytes".
        /// </summary>
        public const string SceneConfigFolder = "Assets/Res/MapCommon/Scene/";
        /// <summary>
        /// Unit files are one per record type, named after the type, directly in this folder.
        /// </summary>
        public const string UnitConfigFolder = "Assets/Res/MapCommon/Unit/";

        /// <summary>
        /// Reads a fresh set of T records for one scene. The stream holds an int count followed by
        /// that many records, each read by T.Read. A missing resource yields an empty list rather
        /// than an error.
        /// </summary>
        private static List<DataImportComp> ImportSceneData<T>(string sceneName) where T : DataImportComp, new()
        {
            long fastTime = TimeUtility.FastTime;
            List<DataImportComp> tempList = new List<DataImportComp>();
            // Backslashes that Path.Combine may produce are turned into forward slashes, so the
            // resource path always uses one separator form.
            string text = Path.Combine(SceneConfigFolder, sceneName, typeof(T).Name + ".bytes").Replace("\\", "/");
            Stream stream = ResourceMgr.LoadTextUnmanagedStream(text);
            if (stream == null)
            {
                return new List<DataImportComp>();
            }
            int count = stream.ReadInt();
            for (int i = 0; i < count; i++)
            {
                T item = new T();
                item.Read(stream);
                tempList.Add(item);
            }
            stream.Close();
            // The cost is the time elapsed since fastTime was taken at entry.
            D.I?.InfoFormat("ImportSceneData {0} for scene {1} finished, cost:{2} ms", new object[]
            {
                typeof(T).Name,
                sceneName,
                TimeUtility.FastTime - fastTime
            });
            return tempList;
        }

        /// <summary>
        /// Reads every unit's T records from one file. The layout is an int group count, then for
        /// each group an int unit id, an int record count and that many records. Example: count 2,
        /// then uid 7 with 1 record and uid 9 with 3 records, gives keys 7 and 9 holding 1 and 3
        /// records.
        /// </summary>
        private static Dictionary<int, List<DataImportComp>> ImportUnitData<T>() where T : DataImportComp, new()
        {
            long fastTime = TimeUtility.FastTime;
            string text = Path.Combine(UnitConfigFolder, typeof(T).Name + ".bytes").Replace("\\", "/");
            Stream stream = ResourceMgr.LoadTextUnmanagedStream(text);
            if (stream == null)
            {
                return new Dictionary<int, List<DataImportComp>>();
            }
            int count = stream.ReadInt();
            // The capacity is sized to the group count read from the stream.
            Dictionary<int, List<DataImportComp>> tempDict = new Dictionary<int, List<DataImportComp>>(count);
            for (int i = 0; i < count; i++)
            {
                int tempKey = stream.ReadInt();
                int tempCount = stream.ReadInt();
                try
                {
                    List<DataImportComp> tempConfigList = new List<DataImportComp>();
                    for (int j = 0; j < tempCount; j++)
                    {
                        T item = new T();
                        item.Read(stream);
                        tempConfigList.Add(item);
                    }
                    // A repeated uid replaces the earlier group, so the last one read wins.
                    tempDict[tempKey] = tempConfigList;
                }
                catch (Exception e)
                {
                    // A failing record is logged with its type and uid and then rethrown. One bad
                    // group therefore aborts the whole import, and GetUnitData stores nothing for
                    // T.
                    D.I?.Error(string.Format(
                        "Error to ImportUnitData<{0}> uid:{1} exception:{2}", typeof(T).Name, tempKey, e.Message),
                        true);
                    throw;
                }
            }
            stream.Close();
            D.I?.InfoFormat("ImportUnitData {0} finished, cost:{1} ms", new object[]
            {
                typeof(T).Name,
                TimeUtility.FastTime - fastTime
            });
            return tempDict;
        }

        /// <summary>
        /// 获取场景配置
        /// </summary>
        /// <param name="sceneName"></param>
        /// <param name="deepCopy">是否深拷贝</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> GetSceneData<T>(string sceneName, bool deepCopy = false) where T : DataImportComp, new()
        {
            // With deepCopy the scene file is read again and new instances are returned without
            // touching the cache. Otherwise the cached records come back in a new list whose
            // elements are the same shared instances on every call.
            List<T> outData = new List<T>();
            if (deepCopy)
            {
                List<DataImportComp> tempCfg = ImportSceneData<T>(sceneName);
                for (int i = 0; i < tempCfg.Count; i++)
                {
                    // The cast holds because ImportSceneData<T> creates only T instances.
                    outData.Add((T) tempCfg[i]);
                }
            }
            else
            {
                if (sSceneData == null)
                {
                    sSceneData = new();
                }

                if (!sSceneData.ContainsKey(sceneName))
                {
                    sSceneData.Add(sceneName, new());
                }

                // A missing scene file caches an empty list, so later calls return empty without
                // reading the file again.
                if (!sSceneData[sceneName].TryGetValue(typeof(T), out var dataList))
                {
                    dataList = ImportSceneData<T>(sceneName);
                    sSceneData[sceneName][typeof(T)] = dataList;
                }
                
                foreach (var data in dataList)
                {
                    outData.Add((T)data);
                }
            }
            
            return outData;
        }

        /// <summary>
        /// Returns the records stored for uid in T's unit file, or an empty list when the uid is
        /// absent. A missing file caches an empty dictionary for T.
        /// </summary>
        public static List<T> GetUnitData<T>(int uid) where T : DataImportComp, new()
        {
            if (sUnitData == null)
            {
                sUnitData = new();
            }

            // If the import throws, nothing is stored, so the next call tries the file again.
            if (!sUnitData.ContainsKey(typeof(T)))
            {
                sUnitData[typeof(T)] = ImportUnitData<T>();
            }

            List<T> outData = new List<T>();

            if (sUnitData[typeof(T)].TryGetValue(uid, out var dataList))
            {
                foreach (var data in dataList)
                {
                    outData.Add((T) data);
                }
            }

            return outData;
        }
    }

    /// <summary>
    /// Born point record. Write and Read use the same order: position, id, sea area flag as int,
    /// radius, isOuter, then the two incrementParameter ints.
    /// </summary>
    [Serializable]
    public class BornPointConfig : DataImportComp
    {
        public int radius = 100;
        public int id;
        public SeaAreaFlag seaAreaFlag;
        public bool isOuter;
        public SpirallyPlaceCircleIncrementParameter incrementParameter;

        public override void Write(Stream stream)
        {
            stream.WriteVector3(transform.position);
            stream.WriteInt(this.id);
            stream.WriteInt((int)this.seaAreaFlag);
            stream.WriteInt(this.radius);
            stream.WriteBool(this.isOuter);
            stream.WriteInt(this.incrementParameter.ringIntervalIncrement);
            stream.WriteInt(this.incrementParameter.space);
        }

        public override void Read(Stream stream)
        {
            // Read must consume exactly what Write emitted, because records are read back to back
            // from one stream and any shift misreads every record that follows.
            transform.position = stream.ReadVector3();
            this.id = stream.ReadInt();
            this.seaAreaFlag = (SeaAreaFlag) stream.ReadInt();
            this.radius = stream.ReadInt();
            this.isOuter = stream.ReadBool();
            this.incrementParameter.ringIntervalIncrement = stream.ReadInt();
            this.incrementParameter.space = stream.ReadInt();
        }
    }

    /// <summary>
    /// A square block of size by size cells whose smallest-coordinate cell is (x, y). tileID is not
    /// serialized; InitSpecialTiles sets it.
    /// </summary>
    [Serializable]
    public class SpecialTile
    {
        public int x;
        public int y;
        public int size;
        public int wonderID;
        public int bornPointIdx;
        public int tileID;

        public int dataCfgId = 1;
    }

    /// <summary>
    /// Grid layout record for one scene: cell counts and cell size, the special tiles, and the
    /// tile, neighbour, ring and region lookups that Read builds from them.
    /// </summary>
    [Serializable]
    public class ExpdTileConfig : DataImportComp
    {
        /// <summary>
        /// 当tile data配置找不到时，默认使用的dataCfgId
        /// </summary>
        const int DEFAULT_DATA_CFG_ID = 1;
        
        #region 可序列化内容

        /// <summary>
        /// gridSize is world units per cell edge, and gridWidth and gridHeight are cell counts.
        /// With the defaults, MapWidth is 30 × 30 = 900 units.
        /// </summary>
        public int gridSize = 30;
        public int gridWidth = 30;
        public int gridHeight = 30;
        /// <summary>
        /// regionSize (cells per region edge) and layerSize are not in the stream, so a loaded
        /// record keeps these initializer values.
        /// </summary>
        public int regionSize = 5;

        /// <summary>
        /// Number of region rings that share each level, consumed in order by LayerToLevel.
        /// </summary>
        public List<int> layerSize = new() { 1, 1, 1 };
        
        public List<SpecialTile> specialTiles = new List<SpecialTile>();
        
        // 联盟出生点
        public List<int> unionBornPoints = new List<int>();

        #endregion
        #region 序列化/反序列化
        
        /// <summary>
        /// Follows CKvkTemplate to its map id, then CGameScenes to the scene name. Returns null
        /// when either config is absent; otherwise returns the first cached record of that scene,
        /// so the scene file must hold at least one.
        /// </summary>
        public static ExpdTileConfig GetExpdTileConfig(int kvkTemplateID)
        {
            var templateCfg = CKvkTemplate.I(kvkTemplateID);
            if (templateCfg == null)
                return null;
            var mapCfg = CGameScenes.I(templateCfg.ExpdMap);
            
            if (mapCfg != null)
                return DataImportTool.GetSceneData<ExpdTileConfig>(mapCfg.SceneName)[0];
            return null;
        }

        public static ExpdTileConfig GetExpdTileConfig(string expdSceneName)
        {
            // Returns the shared cached instance, so changes to it are seen by every other caller
            // for that scene.
            return DataImportTool.GetSceneData<ExpdTileConfig>(expdSceneName)[0];
        }

        public override void Write(Stream stream)
        {
            // Stream layout is position, gridSize, gridWidth, gridHeight and the special tile
            // count, then six ints per tile: x, y, size, dataCfgId, wonderID, bornPointIdx. Read
            // takes them in the same order.
            stream.WriteVector3(transform.position);
            stream.WriteInt(gridSize);
            stream.WriteInt(gridWidth);
            stream.WriteInt(gridHeight);
            stream.WriteInt(specialTiles.Count);
            foreach (var special in specialTiles)
            {
                stream.WriteInt(special.x);
                stream.WriteInt(special.y);
                stream.WriteInt(special.size);
                stream.WriteInt(special.dataCfgId);
                stream.WriteInt(special.wonderID);
                stream.WriteInt(special.bornPointIdx);
            }
        }

        public override void Read(Stream stream)
        {
            transform.position = stream.ReadVector3();
            gridSize = stream.ReadInt();
            gridWidth = stream.ReadInt();
            gridHeight = stream.ReadInt();
            int count;
            {
                count = stream.ReadInt();
                for (int i = 0; i < count; i++)
                {
                    // Object initializer assignments run in written order, which matches Write's
                    // field order.
                    var special = new SpecialTile()
                    {
                        x = stream.ReadInt(), y = stream.ReadInt(), size = stream.ReadInt(),
                        dataCfgId = stream.ReadInt(), wonderID = stream.ReadInt(), bornPointIdx = stream.ReadInt()
                    };
                    // Appends to the field-initialized list, which is empty on a newly constructed
                    // record.
                    specialTiles.Add(special);
                }
            }
            
            var tStart = TimeUtility.FastTime;
            
            // Derived lookups are built right after reading, so a record from GetSceneData is
            // ready to use. The log below times only this build.
            OnLoaded();
            
            D.I?.InfoFormat("ExpdTileConfig loaded finished, cost: {0} ms", TimeUtility.FastTime - tStart);
        }
        #endregion

        #region 计算逻辑
        /// <summary>
        /// 将Tile坐标转换成Tile ID
        /// </summary>
        /// <param name="tileX"></param>
        /// <param name="tileY"></param>
        /// <returns></returns>
        private int EncodeTileID(int tileX, int tileY)
        {
            // Row-major id: with gridWidth 30, cell (4, 2) becomes 4 + 2 × 30 = 64. ParseTileID
            // reverses it.
            return tileX + tileY * gridWidth;
        }

        /// <summary>
        /// 加载配置完成
        /// </summary>
        private void OnLoaded()
        {
            // Tiles are built first, then regions. Each ExpdRegion receives this record and calls
            // CollectTiles as it is added.
            InitTiles();
            InitRegions();
        }

        /// <summary>
        /// 加载网格配置
        /// </summary>
        public void InitTiles()
        {
            // Clears the derived tables so this can run again after specialTiles change.
            mTiles.Clear();
            mBigTiles.Clear();
            mNeighborTiles.Clear();
            mOuterTiles.Clear();
            mSpecialTileIDMap.Clear();
            WonderID2MonumentID.Clear();
            
            // Special tiles go first because they fill mSpecialTileIDMap, which lets
            // InitNormalTiles see covered cells as already present. Priority runs last because it
            // walks the neighbours of finished tiles.
            this.InitSpecialTiles();
            this.InitNormalTiles();
            
            this.InitTilePriority();
        }

        private void InitSpecialTiles()
        {
            // Pairs of tile id and born index, later sorted into unionBornPoints.
            var tmpTileList = new List<(int tileID, int bornIdx)>();

            this.GetCoordOffset(out var xOffset, out var yOffset);

            foreach (var special in specialTiles)
            {
                int _tileID = this.EncodeTileID(special.x, special.y);
                special.tileID = _tileID;

                // World rect is the cell index times gridSize plus the centring offset. With
                // gridSize 30 and gridWidth 30 the offset is −450, so a size-2 tile at x = 10
                // starts at 300 − 450 = −150 and is 60 wide.
                var _rect = new Rect(special.x * this.gridSize + xOffset,
                    special.y * this.gridSize + yOffset,
                    special.size * gridSize,
                    special.size * gridSize);

                var _staticTile = new StaticExpdTile(_tileID, special.x, special.y, special.size,
                    special.dataCfgId, _rect, special.wonderID);

                if (_staticTile.IsBigTile)
                {
                    mBigTiles.Add(_staticTile.ID);
                }

                if (_staticTile.WonderID > 0)
                {
                    // Type 3 tiles are listed per wonder in WonderID2MonumentID and type 4 tiles
                    // in WonderID2ThroneID. A repeated wonder id keeps the first tile and logs an
                    // error.
                    if (_staticTile.Type == 3 &&
                        !WonderID2MonumentID.TryAdd(_staticTile.WonderID, _staticTile.ID))
                    {
                        D.I?.ErrorFormat("WonderID {0} already exists in WonderID2MonumentID, tileID: {1}",
                            _staticTile.WonderID, _staticTile.ID);
                    }

                    if (_staticTile.Type == 4 &&
                        !WonderID2ThroneID.TryAdd(_staticTile.WonderID, _staticTile.ID))
                    {
                        D.I?.ErrorFormat("WonderID {0} already exists in WonderID2ThroneID, tileID: {1}",
                            _staticTile.WonderID, _staticTile.ID);
                    }
                }

                // Only positive born indexes count; 0 marks no born point.
                if (special.bornPointIdx > 0)
                    tmpTileList.Add((_staticTile.ID, special.bornPointIdx));

                // Only the anchor cell gets an entry in mTiles, and the other cells map to it.
                // Example: for size 2 at (10, 5), cells (11, 5), (10, 6) and (11, 6) map to the id
                // of (10, 5).
                mTiles[_tileID] = _staticTile;
                for (int _x = 0; _x < special.size; _x++)
                {
                    for (int _y = 0; _y < special.size; _y++)
                    {
                        if (_x != 0 || _y != 0) // 仅主Tile对外服务
                        {
                            var _subTileID = EncodeTileID(special.x + _x, special.y + _y);
                            this.mSpecialTileIDMap[_subTileID] = _tileID;
                        }
                    }
                }
            }
            
            // Born points are ordered by bornPointIdx, not by tile id. List.Sort is not stable, so
            // equal indexes have no fixed order.
            tmpTileList.Sort((x, y) => { return x.bornIdx.CompareTo(y.bornIdx); });
            unionBornPoints.Clear();
            foreach (var t in tmpTileList)
            {
                unionBornPoints.Add(t.tileID);
            }
        }

        /// <summary>
        /// Fills every cell not covered by a special tile with a 1×1 tile that uses template 1 and
        /// no wonder.
        /// </summary>
        private void InitNormalTiles()
        {
            this.GetCoordOffset(out var xOffset, out var yOffset);
            // 创建普通块
            for (var i = 0; i < gridWidth; i++)
            {
                for (var j = 0; j < gridHeight; j++)
                {
                    // For a covered cell GetTileID returns the anchor id, which is already in
                    // mTiles, so the cell is skipped.
                    int _tileID = this.GetTileID(i, j);
                    if (!this.mTiles.ContainsKey(_tileID))
                    {
                        var _rect = new Rect(i * this.gridSize + xOffset,
                            j * gridSize + yOffset,
                            gridSize, gridSize);
                        mTiles[_tileID] = new StaticExpdTile(_tileID, i, j,
                            1, 1, _rect);
                    }
                }
            }
        }

        /// <summary>
        /// Skips special tiles whose cell template is missing or of type 1. A type 2 tile raises
        /// its own Priority by one; any other type raises each neighbour's Priority by one.
        /// Increments add up, so a tile beside two such tiles ends at 2. This also fills the
        /// neighbour cache for those tiles.
        /// </summary>
        private void InitTilePriority()
        {
            foreach (var special in specialTiles)
            {
                var dataCfg = CKVKCellTemplate.I(special.dataCfgId);
                if (dataCfg == null || dataCfg.Type == 1)
                    continue;
                
                var tileID = EncodeTileID(special.x, special.y);
                var tile = this.GetTile(tileID);

                if (dataCfg.Type == 2)
                {
                    tile.Priority++;
                }
                else
                {
                    foreach (var nid in this.IterNeighborTiles(tileID))
                    {
                        this.GetTile(nid).Priority++;
                    }
                }
            }
        }

        /// <summary>
        /// Debug helper that logs each outer ring's sorted tile ids, for rings 0 through
        /// min(gridWidth, gridHeight) / 2 − 1.
        /// </summary>
        private void TestOuterTiles()
        {
            var maxLayer = Math.Min(this.gridWidth / 2, this.gridHeight / 2);
            for (int i = 0; i < maxLayer; i++)
            {
                // The pooled list and the builder are returned when each iteration's using scope
                // ends.
                using var _ = ListPool<int>.Get(out var outerTiles);
                this.GetOuterTiles(i, outerTiles);
                outerTiles.Sort();
                using var __ = StringBuilderCache.Acquire(out var builder);
                foreach (int tileID in outerTiles)
                {
                    builder.Append(tileID);
                    builder.Append(",");
                }
                D.I?.InfoFormat("OuterTiles: {0} -> {1}", i, builder.ToString());
            }
        }

        /// <summary>
        /// Splits the grid into square rings of regions around the centre. Ring 0 is one regionSize
        /// square, and ring i ≥ 1 has 2i + 1 regions per side, 8i in all. The ring count is the
        /// smaller of the two axes' counts, and the last ring is widened to reach the grid edges.
        /// Example for 30 × 30 with regionSize 5: (30 − 5) / 2 / 5 + 1 = 3 rings.
        /// </summary>
        public void InitRegions()
        {
            mRegions.Clear();
            // 交叉区域数量
            var intersectNum = (this.gridWidth - this.regionSize) / 2 / regionSize + 1;
            var intersectNum2 = (this.gridHeight - this.regionSize) / 2 / regionSize + 1;
            var minIntersectNum = Math.Min(intersectNum, intersectNum2);

            // Cells left over once the rings are laid side by side, split into two margins for the
            // outermost ring. For 30 wide the rest is 30 − 5 × 5 = 5, giving 3 on the low-x side
            // and 2 on the high-x side.
            var widthRest = gridWidth - regionSize * (2 * minIntersectNum - 1);
            int xAdditionalRight = widthRest / 2, xAdditionalLeft = widthRest - xAdditionalRight;
            // For an odd width the margins swap, which moves the larger one to the high side.
            if (gridWidth % 2 == 1)
            {
                (xAdditionalLeft, xAdditionalRight) = (xAdditionalRight, xAdditionalLeft);
            }

            var heightRest = gridHeight - regionSize * (2 * minIntersectNum - 1);
            // Here the Left value holds the high-y margin and the Right value the low-y one, as
            // their use below shows. With rest 5 the low-y side gets 3.
            int yAdditionalLeft = heightRest / 2, yAdditionalRight = heightRest - yAdditionalLeft;
            if (gridHeight % 2 == 1)
            {
                (yAdditionalLeft, yAdditionalRight) = (yAdditionalRight, yAdditionalLeft);
            }
            
            for (int i = 0; i < minIntersectNum; i++)
            {
                // Lowest corner of ring i relative to the centre, in cells. With regionSize 5,
                // ring 1 starts at −7 and ring 2 at −12.
                var minPos = -i * regionSize - regionSize / 2;
                if (i == 0)
                {
                    AddRegion(i, minPos, minPos, regionSize, regionSize);
                    continue;
                }

                var length = 2 * i + 1; // 该层区域边长
                // Only the outermost ring gets margins; inner rings use zero.
                var xAddLeft = i == minIntersectNum - 1 ? xAdditionalLeft : 0;
                var xAddRight = i == minIntersectNum - 1 ? xAdditionalRight : 0;
                var yAddLeft = i == minIntersectNum - 1 ? yAdditionalLeft : 0;
                var yAddRight = i == minIntersectNum - 1 ? yAdditionalRight : 0;

                // Edge regions without the corners: the bottom and top rows, then the left and
                // right columns. Each one is widened outward by its margin.
                for (int j = 1; j < length - 1; j++)
                {
                    var realPos = minPos + j * regionSize;
                    AddRegion(i, realPos, minPos - yAddRight, regionSize, regionSize + yAddRight);
                    AddRegion(i, realPos, minPos + (length - 1) * regionSize, regionSize, regionSize + yAddLeft);

                    var realPos2 = minPos + j * regionSize;
                    AddRegion(i, minPos - xAddLeft, realPos2, regionSize + xAddLeft, regionSize);
                    AddRegion(i, minPos + (length - 1) * regionSize, realPos2, regionSize + xAddRight, regionSize);
                }

                // The four corners, each widened on both of its outer sides. For 30 × 30 ring 2,
                // the low corner starts at −15 with 8 × 8 cells, which AddRegion shifts to cell 0.
                AddRegion(i, minPos - xAddLeft, minPos - yAddRight, regionSize + xAddLeft, regionSize + yAddRight);
                AddRegion(i, minPos - xAddLeft, minPos + (length - 1) * regionSize, regionSize + xAddLeft, regionSize + yAddLeft);
                AddRegion(i, minPos + (length - 1) * regionSize, minPos - yAddRight, regionSize + xAddRight, regionSize + yAddRight);
                AddRegion(i, minPos + (length - 1) * regionSize, minPos + (length - 1) * regionSize, regionSize + xAddRight, regionSize + yAddLeft);
            }
        }

        /// <summary>
        /// Shifts centre-relative coordinates to grid indexes by adding half the grid size, so the
        /// centre region of a 30-wide grid moves from −2 to 13. The region is then filed under its
        /// level.
        /// </summary>
        private void AddRegion(int layer, int x, int y, int width, int height)
        {
            var level = LayerToLevel(layer);
            var region = new ExpdRegion(this, x + gridWidth / 2, y + gridHeight / 2, width, height, level);
            region.CollectTiles();
            
            
            if (!mRegions.TryGetValue(level, out var regions))
            {
                regions = new List<ExpdRegion>();
                mRegions[level] = regions;
            }

            regions.Add(region);
        }

        /// <summary>
        /// Maps a ring index to a level by spending layerSize entries in order. With {1, 1, 1},
        /// ring 0 gives 1, ring 1 gives 2, ring 2 gives 3, and any ring beyond the total gives 4.
        /// With {2, 1}, rings 0 and 1 give 1 and ring 2 gives 2.
        /// </summary>
        private int LayerToLevel(int layer)
        {
            var level = 1;
            layer += 1;
            foreach (var size in layerSize)
            {
                if (layer <= size)
                    break;

                level++;
                layer -= size;
            }

            return level;
        }

        /// <summary>
        /// Debug helper that logs each region's tile count for levels 1 to 9.
        /// </summary>
        private void TestRegions()
        {
            for (int level = 1; level < 10; level++)
            {
                var regions = this.GetRegions(level);
                foreach (var region in regions)
                {
                    var tiles = region.Tiles;
                    D.I?.DebugFormat("Region: {0}-{1}", level, tiles.Count);
                }
            }
        }
        #endregion

        #region 接口
        /// <summary>
        /// Returns −1 outside the grid. A cell covered by a special tile gives the anchor's id.
        /// </summary>
        private int GetTileID(int tileX, int tileY)
        {
            if (tileX < 0 || tileX >= gridWidth || tileY < 0 || tileY >= gridHeight)
            {
                return -1;
            }
            var tileID = EncodeTileID(tileX, tileY);
            return mSpecialTileIDMap.GetValueOrDefault(tileID, tileID);
        }

        /// <summary>
        /// Converts world position (x, z) to a tile id. The offset is undone, the value is rounded
        /// to hundredths, then integer division by gridSize gives the cell. Example: with gridSize
        /// 30 on a 900-unit map, x = 0 becomes 450, then 45000 / 100 = 450, then 450 / 30 = 15.
        /// </summary>
        private int GetTileID(Vector3 pos)
        {
            this.GetCoordOffset(out var xOffset, out var yOffset);
            pos.x -= xOffset;
            pos.z -= yOffset;
            // A point exactly on the far edge passes this test. It then yields index gridWidth or
            // gridHeight, and the int overload returns −1.
            if (pos.x < 0 || pos.x > MapWidth || pos.z < 0 || pos.z > MapHeight)
            {
                return -1;
            }

            // 位置转换成坐标
            var gridX = (int) Math.Round(pos.x * 100) / 100 / gridSize;
            var gridY = (int) Math.Round(pos.z * 100) / 100 / gridSize; 
            return GetTileID(gridX, gridY);
        }

        /// <summary>
        /// Inverse of EncodeTileID: 64 with width 30 gives (4, 2).
        /// </summary>
        private (int tilex, int tiley) ParseTileID(int tileID)
        {
            var tilex = tileID % this.gridWidth;
            var tiley = tileID / this.gridWidth;
            return (tilex, tiley);
        }
        
        /// <summary>
        /// World width in units. GetCoordOffset uses half of it to centre the map on the origin.
        /// </summary>
        public int MapWidth => this.gridWidth * this.gridSize;

        public int MapHeight => this.gridHeight * this.gridSize;

        /// <summary>
        /// 构建邻居缓存，这个接口会非常耗时与内存
        /// </summary>
        /// <param name="staticExpdTile"></param>
        /// <returns></returns>
        private HashSet<int> InitNeighborTiles(StaticExpdTile staticExpdTile)
        {
            // Holds the four-way neighbours (no diagonals): the cells just below and above each
            // column of the span and just left and right of each row. They resolve through
            // GetTileID, so a bordering big tile counts once. Example: a 1×1 tile at (0, 0) gets
            // only (0, 1) and (1, 0).
            var neighborTiles = new HashSet<int>();
            // The set is cached before it is filled, so the cache holds this same set.
            this.mNeighborTiles[staticExpdTile.ID] = neighborTiles;
            
            var x = staticExpdTile.GridX;
            var y = staticExpdTile.GridY;
            for (var i = 0; i < staticExpdTile.GridSpan; i++)
            {
                if (y > 0)
                {
                    neighborTiles.Add(GetTileID(x + i, y - 1));
                }

                // y + GridSpan is the first row past the tile, and that row must still be inside
                // the grid.
                if (y + staticExpdTile.GridSpan <= this.gridHeight - 1)
                {
                    neighborTiles.Add(GetTileID(x + i, y + staticExpdTile.GridSpan));
                }

                if (x > 0) //还有空间
                {
                    neighborTiles.Add(GetTileID(x - 1, y + i));
                }

                if (x + staticExpdTile.GridSpan <= this.gridWidth - 1)
                {
                    neighborTiles.Add(GetTileID(x + staticExpdTile.GridSpan, y + i));
                }
            }

            // Removing the tile's own id means it is never listed as its own neighbour.
            neighborTiles.Remove(staticExpdTile.ID);
            return neighborTiles;
        }

        public bool HasTile(int tileID)
        {
            return this.mTiles.ContainsKey(tileID);
        }

        public bool TryGetTile(int tileX, int tileY, out StaticExpdTile staticExpdTile)
        {
            return this.TryGetTile(GetTileID(tileX, tileY), out staticExpdTile);
        }

        public StaticExpdTile GetTile(int tileX, int tileY)
        {
            return this.GetTile(GetTileID(tileX, tileY));
        }

        /// <summary>
        /// Only anchor ids are keys, so a covered cell's id finds nothing here. The coordinate
        /// overloads resolve such cells to their anchor.
        /// </summary>
        public bool TryGetTile(int tileID, out StaticExpdTile staticExpdTile)
        {
            return this.mTiles.TryGetValue(tileID, out staticExpdTile);
        }

        public StaticExpdTile GetTile(int tileID)
        {
            if (this.TryGetTile(tileID, out var staticTile))
                return staticTile;

            return null;
        }

        /// <summary>
        /// Exceptions from the position lookup are logged and reported as no tile.
        /// </summary>
        public bool TryGetTile(Vector3 pos, out StaticExpdTile staticExpdTile)
        {
            try
            {
                return this.mTiles.TryGetValue(GetTileID(pos), out staticExpdTile);
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("GetTile Error: {0}", e.ToString());
                staticExpdTile = null;
                return false;
            }
        }

        public StaticExpdTile GetTile(Vector3 pos)
        {
            if (this.TryGetTile(pos, out var staticTile))
                return staticTile;

            return null;
        }

        /// <summary>
        /// Returns null, not an empty sequence, for an unknown id. Otherwise returns the cached set
        /// itself.
        /// </summary>
        public IEnumerable<int> IterNeighborTiles(int tileID)
        {
            if (!this.TryGetTile(tileID, out var staticTile))
                return null;

            if (!this.mNeighborTiles.TryGetValue(tileID, out var neighborTiles))
            {
                neighborTiles = this.InitNeighborTiles(staticTile);
            }

            return neighborTiles;
        }

        /// <summary>
        /// Shares the lazily built cache with IterNeighborTiles.
        /// </summary>
        public bool IsNeighborTile(int tileID, int otherTileID)
        {
            if (!this.TryGetTile(tileID, out var staticTile))
                return false;

            if (!this.mNeighborTiles.TryGetValue(tileID, out var neighborTiles))
            {
                neighborTiles = this.InitNeighborTiles(staticTile);
            }

            return neighborTiles.Contains(otherTileID);
        }

        public IEnumerable<StaticExpdTile> IterAllTiles()
        {
            return this.mTiles.Values;
        }
        
        /// <summary>
        /// 获取所有的大地块
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<int> GetAllBigTiles()
        {
            // The list built by InitSpecialTiles, holding type 3 and 4 tiles in specialTiles
            // order.
            return mBigTiles;
        }

        /// <summary>
        /// Half-map offsets that put the grid centre at the world origin; 900 × 900 gives (−450,
        /// −450).
        /// </summary>
        public void GetCoordOffset(out float xOffset, out float yOffset)
        {
            xOffset = -(this.MapWidth / 2f);
            yOffset = -(this.MapHeight / 2f);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, in born index order.
        /// </summary>
        public void GetUnionBaseBornPoint(in List<int> tileIDs)
        {
            tileIDs.AddRange(unionBornPoints);
        }

        /// <summary>
        /// Appends ring outerIdx: the full rows minY and maxY and the columns minX and maxX between
        /// them. Valid rings run from 0 to (gridWidth − 1) / 2 and (gridHeight − 1) / 2; any other
        /// index adds nothing. Each ring is cached as a set, so a big tile crossing it appears
        /// once. Example for 30 × 30 ring 0: rows 0 and 29 plus columns 0 and 29 for rows 1 to 28.
        /// </summary>
        public void GetOuterTiles(int outerIdx, in List<int> tileIDs)
        {
            if (outerIdx < 0 || outerIdx > (this.gridWidth - 1) / 2 || outerIdx > (this.gridHeight - 1) / 2)
                return;

            if (mOuterTiles.TryGetValue(outerIdx, out var outerTiles))
            {
                tileIDs.AddRange(outerTiles);
                return;
            }

            // 贴着边缘往内走N格
            outerTiles = new HashSet<int>();
            mOuterTiles[outerIdx] = outerTiles;

            var minX = outerIdx;
            var maxX = this.gridWidth - outerIdx - 1;

            var minY = outerIdx;
            var maxY = this.gridHeight - outerIdx - 1;
            
            for (int i = minX; i <= maxX; i++)
            {
                outerTiles.Add(GetTileID(i, minY));
                outerTiles.Add(GetTileID(i, maxY));
            }

            for (int i = minY + 1; i < maxY; i++)
            {
                outerTiles.Add(GetTileID(minX, i));
                outerTiles.Add(GetTileID(maxX, i));
            }
            
            tileIDs.AddRange(outerTiles);
        }

        /// <summary>
        /// An unknown level gives a new empty list that is not stored.
        /// </summary>
        public IReadOnlyList<ExpdRegion> GetRegions(int level)
        {
            if (!this.mRegions.TryGetValue(level, out var regions))
            {
                return new List<ExpdRegion>();
            }

            return regions;
        }
        
        #endregion

        /// <summary>
        /// Anchor id to tile: one entry per special tile plus one per uncovered cell.
        /// </summary>
        private Dictionary<int, StaticExpdTile> mTiles = new Dictionary<int, StaticExpdTile>();
        private Dictionary<int, HashSet<int>> mNeighborTiles = new Dictionary<int, HashSet<int>>();
        private Dictionary<int, HashSet<int>> mOuterTiles = new Dictionary<int, HashSet<int>>();
        private Dictionary<int, List<ExpdRegion>> mRegions = new Dictionary<int, List<ExpdRegion>>();
        /// <summary>
        /// Maps a covered, non-anchor cell id to its anchor id; anchors themselves have no entry.
        /// </summary>
        private Dictionary<int, int> mSpecialTileIDMap = new Dictionary<int, int>();
        public Dictionary<int, int> WonderID2MonumentID { get; private set; } = new Dictionary<int, int>();
        public Dictionary<int, int> WonderID2ThroneID { get; private set; } = new Dictionary<int, int>();
        private List<int> mBigTiles = new List<int>();
    }

    /// <summary>
    /// One tile's fixed grid data. Most values are looked up in CKVKCellTemplate by DataCfgID on
    /// every access, with a default when the template is absent.
    /// </summary>
    public class StaticExpdTile
    {
        public int ID { get; }
        public int GridX { get; }
        public int GridY { get; }
        public int GridSpan { get; }
        public int DataCfgID { get; }
        public int WonderID { get; }

        /// <summary>
        /// 每日可被影响的最大阈值
        /// </summary>
        public int MaxInfluence => CKVKCellTemplate.I(DataCfgID)?.MaxInfluence ?? int.MaxValue;

        public int OccupyCost => CKVKCellTemplate.I(DataCfgID)?.Cost ?? 0;

        /// <summary>
        /// 支持的据点数量
        /// </summary>
        public int TerritoryValue => CKVKCellTemplate.I(DataCfgID)?.Value ?? 0;

        /// <summary>
        /// 1 资源（默认）; 2 出生点; 3 国都; 4 王座; 5 联盟据点; 6 箭塔
        /// </summary>
        public int Type => CKVKCellTemplate.I(DataCfgID)?.Type ?? 1;

        /// <summary>
        /// Types 3 and 4 are the ones InitSpecialTiles files into the two wonder tables.
        /// </summary>
        public bool IsBigTile => this.Type is 4 or 3;
        /// <summary>
        /// With a positive WonderID the name comes from CKVKWonder instead of the cell template.
        /// </summary>
        public string Name => this.WonderID <= 0
            ? CKVKCellTemplate.I(this.DataCfgID)?.Name ?? string.Empty
            : CKVKWonder.I(this.WonderID).Name ?? string.Empty;
        public int UnitCfgID => CKVKCellTemplate.I(DataCfgID)?.Model ?? 0;

        public IReadOnlyList<int> Rule => CKVKCellTemplate.I(DataCfgID)?.Rule;
        public int CaptureReward => CKVKCellTemplate.I(DataCfgID)?.CaptureReward ?? 0;
        public IReadOnlyDictionary<int, int> CaptureEffect => CKVKCellTemplate.I(DataCfgID)?.CaptureAffixInfos;
        public int DailyOutput => CKVKCellTemplate.I(DataCfgID)?.DailyOutput ?? 0;
        public int MistCost => CKVKCellTemplate.I(DataCfgID)?.MistCost ?? 0;
        public Rect Rect { get; }
        /// <summary>
        /// Half the rect width in world units; a size-2 tile with gridSize 30 gives 30.
        /// </summary>
        public float Radius => this.Rect.width / 2f;
        public int Priority {get; set; }

        public string ShowPos => string.Format("X:{0}, Y:{1}", GridX, GridY);
            
        public string ShowSimplePos => string.Format("({0}, {1})", GridX, GridY);
            
        public ExpdRegion Region { get; set;}
        /// <summary>
        /// Stays 0 until a region is assigned.
        /// </summary>
        public int RegionLevel => this.Region?.Level ?? 0;
        
        public StaticExpdTile(int id, int gridX, int gridY, int gridSpan, int dataCfgID, Rect rect, int wonderID = 0)
        {
            this.ID = id;
            this.GridX = gridX; 
            this.GridY = gridY;
            this.GridSpan = gridSpan;
            this.DataCfgID = dataCfgID;
            this.Rect = rect;
            this.WonderID = wonderID;
        }

        public Vector3 Center
        {
            get
            {
                // Rect lies in the world x–z plane, so its y becomes world z and the height is 0.
                var pos = this.Rect.center;
                return new Vector3(pos.x, 0, pos.y);
            }
        }
    }
}
