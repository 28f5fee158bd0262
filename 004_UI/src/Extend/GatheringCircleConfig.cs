using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Cysharp.Text;
using Game.Extensions;
using GameCommon.Cfg;
using GameCommon.Pool;
using MapCommon;
using GARBEZO;
using UnityEngine;
using Utils;

namespace Extend
{
    /// <summary>
    /// 采集圈配置数据
    /// </summary>
    [Serializable]
    public class GatheringCircleConfig : DataImportComp, GameCommon.Cfg.IUnitConfigBase
    {
        public int typeID;
        public alteria.SeaAreaFlag seaAreaFlag;
        public int rotateAngle;
        public int resId;
        public bool initialUnlock; // 初始解锁

        public int ID => typeID;
        public string Name => GatheringCfg?.Name ?? string.Empty;
        public int UnitType => (int)UnitTypeDef.Circle;
        public string DKPrefab => GatheringCfg?.DKPrefab ?? string.Empty;
        public int CollideRadius => 0;
        /// <summary>
        /// With no prefab info for resId the occupy radius falls back to 20, and the point count to
        /// 0.
        /// </summary>
        public int OccupyRadius => GatherUtils.GetGatheringPrefabInfo(resId)?.circleRadius ?? 20;
        public int PointCount => GatherUtils.GetGatheringPrefabInfo(resId)?.pointCount ?? 0;
        public string DKHead => GatheringCfg?.DKHead ?? string.Empty;
        public string Desc => GatheringCfg?.Desc ?? string.Empty;
        public bool Protect => GatheringCfg?.Protect ?? false;
        public int PlayerNum => GatheringCfg?.PlayerNum ?? 1;
        /// <summary>
        /// Every property that reads GatheringCfg looks the row up again through CGathering.I on
        /// each access.
        /// </summary>
        public CGatheringCfg GatheringCfg => CGathering.I(resId);

        /// <summary>
        /// Field order here must match Read: position, typeID, flag as int, rotateAngle, resId,
        /// initialUnlock.
        /// </summary>
        public override void Write(Stream stream)
        {
            stream.WriteVector3(transform.position);
            stream.WriteInt(typeID);
            stream.WriteInt(Convert.ToInt32(seaAreaFlag));
            stream.WriteInt(rotateAngle);
            stream.WriteInt(resId);
            stream.WriteBool(initialUnlock);
        }

        public override void Read(Stream stream)
        {
            transform.position = stream.ReadVector3();
            typeID = stream.ReadInt();
            seaAreaFlag = (alteria.SeaAreaFlag)stream.ReadInt();
            rotateAngle = stream.ReadInt();
            resId = stream.ReadInt();
            initialUnlock = stream.ReadBool();
        }
        
        private static Dictionary<int, ConfigInfo> sConfigDict = null;
        private class ConfigInfo
        {
            public int gameSceneCfgID;
            public GatheringCircleConfig config;
        }

        public static GatheringCircleConfig I(int cfgID)
        {
            sConfigDict ??= Load();
            // Unknown cfgID yields null through the null-conditional on the missing entry.
            return sConfigDict.GetValueOrDefault(cfgID)?.config;
        }
        /// <summary>
        /// 检测配置（会加载场景的配置数据）
        /// </summary>
        public static void Check(StringBuilder error)
        {
            // Maps each typeID to the first scene id it was seen in, so a later duplicate can name
            // both scenes in its error line.
            var cfgDict = new Dictionary<int, int>();
            var canGatherGameSceneCfgIDs = MapConst.CanGatherGameSceneCfgIDs;
            foreach (var gameSceneCfgID in canGatherGameSceneCfgIDs)
            {
                var gameSceneCfg = CGameScenes.I(gameSceneCfgID);
                if (gameSceneCfg == null)
                {
                    D.I?.ErrorFormat("not found scene cfg, id: {0}", gameSceneCfgID);
                    continue;
                }
                var configs = DataImportTool.GetSceneData<GatheringCircleConfig>(gameSceneCfg.SceneName, false);
                foreach (var config in configs)
                {
                    if (!cfgDict.TryAdd(config.typeID, gameSceneCfgID))
                    {
                        var lastSceneCfgID = cfgDict[config.typeID];
                        error.AppendLine(string.Format("scene {0} and {1} has same typeID={2}", lastSceneCfgID, gameSceneCfgID, config.typeID));
                    }
                }
            }
        }

        /// <summary>
        /// 计算所有采集点的世界位置
        /// </summary>
        public void GetPointWorldCenters(List<Vector3> centers)
        {
            // Every entry in centers, including any already present before the call, gets the
            // transform position added, so callers pass an empty list.
            GetPointLocalCenters(centers);
            var pos = transform.position;
            for (var i = 0; i < centers.Count; i++)
            {
                var temp = pos + centers[i];
                centers[i] = temp;
            }
        }

        /// <summary>
        /// 计算采集点的局部坐标
        /// </summary>
        public void GetPointLocalCenters(List<Vector3> centers)
        {
            var info = GatherUtils.GetGatheringPrefabInfo(resId);
            // No prefab info or a non-positive point count appends nothing, leaving centers
            // unchanged.
            if (info == null || info.pointCount <= 0)
            {
                return;
            }
            // Rotation about the Y axis in degrees; with rotateAngle 90 a local offset (1, 0, 0)
            // becomes (0, 0, -1).
            var rotate = Quaternion.Euler(0, rotateAngle, 0);
            for (var i = 0; i < info.pointCount; i++)
            {
                // The X and Z arrays are read at the same index, so both must hold at least
                // pointCount entries.
                var pos = new Vector3(info.pointLocalPosXs[i], 0f, info.pointLocalPosZs[i]);
                pos = rotate * pos;
                centers.Add(pos);
            }
        }
        
        /// <summary>
        /// 计算采集点的世界坐标
        /// </summary>
        public Vector3 GetPointWorldCenter(int index)
        {
            var pos = GetPointLocalCenter(index);
            return transform.position + pos;
        }

        /// <summary>
        /// 计算采集点的局部坐标
        /// </summary>
        public Vector3 GetPointLocalCenter(int index)
        {
            // All points are rebuilt into a pooled list on each call and one is picked, so the
            // cost grows with pointCount per lookup.
            using var _ = ListPool<Vector3>.Get(out var tempCenters);
            GetPointLocalCenters(tempCenters);
            if (index >= 0 && index < tempCenters.Count)
            {
                var center = tempCenters[index];
                return center;
            }
            // An index outside the built points logs an error and returns the zero vector instead
            // of throwing.
            D.I?.ErrorFormat("采集圈{0}没有第{1}个采集点", ID, index);
            return Vector3.zero;
        }
        
        /// <summary>
        /// 计算采集点的半径
        /// </summary>
        public float GetPointRadius(int index)
        {
            // The radius comes from the prefab info list; missing info or an out-of-range index
            // logs and falls back to 3.
            var info = GatherUtils.GetGatheringPrefabInfo(resId);
            if (info != null)
            {
                if (index >= 0 && index < info.pointRadius.Count)
                {
                    return info.pointRadius[index];
                }
            }
            D.I?.ErrorFormat("采集圈{0}没有第{1}个采集点半径", this.ID, index);
            return 3f;
        }

        /// <summary>
        /// 大圆内随机分布n个小圆(以黄金分割的方式规则分布)
        /// 分布规律参考: http://blog.wolfram.com/2011/03/28/how-to-arrange-the-seeds-in-a-sunflower-using-the-golden-ratio
        /// </summary>
        /// <param name="bigRadius">大圆半径</param>
        /// <param name="smallRadius">小圆半径</param>
        /// <param name="num">分布数量</param>
        /// <param name="centers">分布的圆心</param>
        public static void GoldenSectionDistributeCircle(float bigRadius, float smallRadius, int num, ICollection<Vector3> centers)
        {
            var pai = Mathf.PI;
            // Golden angle π(3 − √5), about 2.39996 rad or 137.5°; stepping each point by it
            // spreads them evenly around the centre.
            var goldCircleRate = pai * (3 - Mathf.Sqrt(5));
            // Centres are placed within bigRadius − smallRadius so a small circle at the outermost
            // centre still fits inside the big one.
            var r = bigRadius - smallRadius;
            // num of 0 skips the loop and adds nothing.
            var k = Mathf.Sqrt(num);
            for (var i = 1; i <= num; i++)
            {
                var theta = goldCircleRate * i;
                // Distance grows with √i, giving even area density; with num 15, big 20, small 3,
                // r is 17, point 1 sits about 4.39 out and point 15 exactly at 17.
                var temp = Mathf.Sqrt(i) / k;
                var x = Mathf.Cos(theta) * temp * r;
                var z = Mathf.Sin(theta) * temp * r;
                var center = new Vector3(x, 0, z);
                centers.Add(center);
            }
        }
        
        /// <summary>
        /// Builds the lookup behind I: scene rows that are missing are logged and skipped, and on a
        /// duplicate typeID the first scene's config is kept and the later one logged.
        /// </summary>
        private static Dictionary<int, ConfigInfo> Load()
        {
            var dict = new Dictionary<int, ConfigInfo>();
            var canGatherGameSceneCfgIDs = MapConst.CanGatherGameSceneCfgIDs;
            foreach (var gameSceneCfgID in canGatherGameSceneCfgIDs)
            {
                var gameSceneCfg = CGameScenes.I(gameSceneCfgID);
                if (gameSceneCfg == null)
                {
                    D.I?.ErrorFormat("not found scene cfg, id: {0}", gameSceneCfgID);
                    continue;
                }
                var configs = DataImportTool.GetSceneData<GatheringCircleConfig>(gameSceneCfg.SceneName, false);
                foreach (var config in configs)
                {
                    if (dict.TryGetValue(config.typeID, out var configInfo))
                    {
                        D.I?.ErrorFormat("scene {0} and {1} has same typeID={2}", configInfo.gameSceneCfgID, gameSceneCfgID, config.typeID);
                        continue;
                    }

                    configInfo = new ConfigInfo()
                    {
                        gameSceneCfgID = gameSceneCfgID,
                        config = config,
                    };
                    dict.Add(config.typeID, configInfo);
                }
            }
            return dict;
        }
    }
}
