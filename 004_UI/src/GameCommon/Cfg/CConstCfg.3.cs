using System.Collections.Concurrent;
using Framework;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// ConstCfg.cs
    /// 对应 CConstCfg
    /// </summary>
    public sealed partial class CConstCfg : ConstBase<CConstCfg>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 配置实例
        /// </summary>
        public static CConstCfg Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 重新加载配置实例
        /// </summary>
        public static void Reload()
        {
            // Replaces the cached instance outright; a reference taken from an earlier read of
            // Instance keeps the old tables.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
