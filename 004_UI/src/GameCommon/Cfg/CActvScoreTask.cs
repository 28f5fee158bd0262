/*
 * Loads the score task table from a protobuf-encoded stream into rows keyed by int, plus a
 * separate int-to-int map. The constructor reads an optional count (field 1), row entries (field
 * 2), each holding a key and a nested row that the row type's constructor decodes, and map entries
 * (field 3) made of two varints. Static members create one cached instance from the asset path on
 * first use and serve key lookups, and Reload replaces that instance.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GameCommon;
using TAttrStar = System.ValueTuple<bool, System.Collections.Generic.IReadOnlyList<int>>;
using TInt32 = System.Int32;
using GameCommon.Cfg;

#pragma warning disable 1591
namespace GameCommon.Cfg
{
    /// <summary>
    /// 积分任务
    /// </summary>
    public sealed class CActvScoreTask : ConfigBase<CActvScoreTask, CActvScoreTaskCfg, int>, IConfig<CActvScoreTaskCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreTask.bytes";
        public const string FileName = "ActvScoreTask.bytes";

        private static CActvScoreTask sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvScoreTaskCfg> Configs { get; }

        /// <summary> 精灵卫士计算 <基础战力, 积分> </summary>
        public IReadOnlyDictionary<int, int> SoldierRecruitScoreMap { get; }

        #region Generate Code

        /// <summary>
        /// Reads tags until ReadTag returns 0; unknown fields are skipped so the reader stays
        /// aligned.
        /// </summary>
        public CActvScoreTask(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs = new System.Collections.Generic.Dictionary<int, CActvScoreTaskCfg>();
            var __SoldierRecruitScoreMap = new System.Collections.Generic.Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Presizes Configs only before the first row is added; SoldierRecruitScoreMap
                    // keeps the default capacity.
                    if (CfgCount > 0 && __configs.Count == 0)
                        __configs = new System.Collections.Generic.Dictionary<int, CActvScoreTaskCfg>(CfgCount);
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        // An entry that omits field 1 or 2 yields key 0 or a null row, and a
                        // repeated key throws.
                        var __key = 0;
                        CActvScoreTaskCfg __config = null;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart())
                                {
                                    __config = new CActvScoreTaskCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                        __configs.Add(__key, __config);
                        reader.ReadMessageEnd();
                    }
                    break;
                case 26:
                    if (reader.ReadMessageStart())
                    {
                        // Each entry adds one pair from tag 8 (key) and tag 16 (value), so an
                        // entry with 100 and 20 adds 100 -> 20. A missing value stores 0, and a
                        // repeated key throws.
                        var __key = 0;
                        int __value = 0;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 16:
                                __value = reader.ReadInt32();
                                break;

                            default:
                                reader.SkipLastField();
                                break;
                        }
                        __SoldierRecruitScoreMap.Add(__key, __value);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
            Configs = __configs;
            SoldierRecruitScoreMap = __SoldierRecruitScoreMap;
        }

        #endregion

        /// <summary>
        /// Created through CreateInstance on first access, then reused.
        /// </summary>
        public static CActvScoreTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Null when the key is missing or its entry carried no row.
        /// </summary>
        public static CActvScoreTaskCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Replaces the cached instance; references taken earlier keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
