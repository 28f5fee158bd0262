/*
 * Loads protobuf-encoded config tables from text assets and turns them into typed config objects.
 * ConstBase and ConfigBase give subclasses a protected CreateInstance that forwards to
 * CfgHelper.CreateCfgType. CreateCfgType reads the asset into a pooled memory stream via
 * GetFileStream and wraps it in a per-thread reused CodedInputStream. It then builds T through a
 * constructor taking that stream and returns the memory stream to the pool. YieldStartPreloadData
 * touches the Instance property of a fixed list of config types, one per frame, and slow-load
 * warnings are enabled only after it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using GARBEZO;
using GARBEZO.ResourceManagement;
using Debug = GARBEZO.D;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Base for single-value config types; CfgType must implement ICfgBase so
    /// CfgHelper.CreateCfgType accepts it.
    /// </summary>
    public abstract class ConstBase<CfgType>
        where CfgType : ICfgBase
    {
        protected static CfgType CreateInstance(string assetPath)
        {
            return CfgHelper.CreateCfgType<CfgType>(assetPath);
        }
    }

    /// <summary>
    /// Base for keyed tables; the constraints tie the table type to its element and key types,
    /// while loading follows the same path as ConstBase.
    /// </summary>
    public abstract class ConfigBase<CfgType, CfgElementType, KeyType>
        where CfgType : IConfig<CfgElementType, KeyType>
        where CfgElementType : class
    {
        protected static CfgType CreateInstance(string assetPath)
        {
            return CfgHelper.CreateCfgType<CfgType>(assetPath);
        }
    }

    public static class CfgHelper
    {
        // 通过线程静态变量减少Gc
        private static readonly ThreadLocal<CodedInputStream> mCodedInputStream = new ThreadLocal<CodedInputStream>();
        
        /// <summary>
        /// Each type built by CreateCfgType is added here; being a set, it holds one entry per type
        /// however often that type is loaded.
        /// </summary>
        private static HashSet<System.Type> sLoadedCfgTypes = new HashSet<System.Type>();
        /// <summary>
        /// Stays false until YieldStartPreloadData finishes, so loads during preloading never emit
        /// the slow-load warning.
        /// </summary>
        private static bool sNeedPrintError = false;

        /// <summary>
        /// Shared timer, restarted at the start of each CreateCfgType call and stopped after
        /// construction, so one reading covers reading, decoding and constructing one table.
        /// </summary>
        private static Stopwatch sStopwatch = new Stopwatch();

        // 绑定AssetBundle到内存里，不允许释放
        private static bool sBindAssetBundle = false;

        /// <summary>
        /// Returns default (null for reference types) when the asset or the input stream cannot be
        /// obtained. T needs a public constructor taking a CodedInputStream, because
        /// Activator.CreateInstance passes the stream as its only argument.
        /// </summary>
        public static T CreateCfgType<T>(string assetPath) where T : ICfgBase
        {
            sStopwatch.Restart();
            var memoryStream = GetFileStream(assetPath);
            if (memoryStream is null)
            {
                Debug.I?.Error("Load Table Data: " + assetPath + " failed");
                return default;
            }

            System.Type type = typeof(T);
            var codedInputStream = GetCodedInputStream(memoryStream);
            if (codedInputStream == null)
            {
                Debug.I?.Error($"Load Table Data: {assetPath} failed, CodedInputStream is null");
                return default;
            }
            // Pool statistics alerts are disabled for as long as this using block runs, which
            // includes the table's constructor.
            using(ObjectPoolStats.DisableAlert())
            {
                T t = (T)System.Activator.CreateInstance(type, codedInputStream);
                // The memory stream is released only after construction, because the constructor
                // reads it through the coded stream.
                MemoryStreamPool.Release(memoryStream);

                sStopwatch.Stop();
                long time = sStopwatch.ElapsedMilliseconds;
                sLoadedCfgTypes.Add(type);

                // Example: after preloading, a table taking 12 ms logs a warning, while one taking
                // exactly 10 ms does not, since the check is strictly greater.
                if (time > 10 && sNeedPrintError)
                {
                    Debug.I?.WarnFormat($"Load Table Data: {assetPath} cost {time} ms");
                }

                return t;
            }
           
        }

        /// <summary>
        /// The key comes back unchanged whether or not the lookup finds text; only the warning
        /// depends on the lookup.
        /// </summary>
        public static string CheckAndConvertCfgTxt(string key)
        {
            // The editor keeps the key even without a localized text, so the missing text shows
            // as its key and is reported.
            if (string.IsNullOrEmpty(GARBEZO.Localization.LocalizationMgr.Get(key)))
                Debug.I?.WarnFormat($"Cfg text {key} has no localized text");
            return key;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string CheckAndConvertCfgTxtToEmpty(string key)
        {
            // Returns the key when it has localized text and an empty string otherwise, so a
            // missing text shows as blank rather than as the key.
            if (!string.IsNullOrEmpty(GARBEZO.Localization.LocalizationMgr.Get(key)))
                return key;
            return string.Empty;
        }

        /// <summary>
        /// Each thread keeps one CodedInputStream: the first call creates it, and later calls Reset
        /// it onto the new stream with the same flag. Two loads on one thread therefore must not
        /// overlap.
        /// </summary>
        private static CodedInputStream GetCodedInputStream(Stream stream)
        {
            var input = mCodedInputStream.Value;
            if(input == null)
            {
                input = new CodedInputStream(stream, true);
                mCodedInputStream.Value = input;
            }
            else
            {
                input.Reset(stream, true);
            }
            return input;
        }

        /// <summary>
        /// Coroutine that forces each listed config to load, yielding after each so the work
        /// spreads over frames. A type without a public static Instance property is skipped by the
        /// null-conditional.
        /// </summary>
        public static IEnumerator YieldStartPreloadData()
        {
            // 使用set来获取静态构造，会稍微优雅，但代码会变复杂，为了少进行反射操作，还是挂load方法
            
            List<System.Type> preLoadTypes = new List<System.Type>() { typeof(CConstCfg), typeof(CActvOnline),
                typeof(CBuffTemplate), typeof(CBuilding), typeof(CFurnitureDecorate), typeof(CItem),
                typeof(CResearch), typeof(CReward), typeof(CRouteLevels),
                typeof(CMainMonster), typeof(CPack), typeof(CUnitConfigMonster), typeof(CShipPartsLevelUp),
                typeof(CIntelligenceTask), typeof(CActvIntelligence), typeof(CBlueprints), typeof(CHeroSkill),
                typeof(CHeroStar), typeof(CIdleLevel)};

            foreach (var type in preLoadTypes)
            {
                // 这里直接调用了静态构造，为了在加载界面就读完，而不是进入游戏闪一下再照进入游戏
                type.GetProperty("Instance")?.GetValue(null);
                yield return null;
            }

            sNeedPrintError = true;
        }

        /// <summary>
        /// Copies the asset into a pooled stream rewound to position 0; the caller owns that stream
        /// and must release it to MemoryStreamPool. On failure it sends the asset path and error
        /// info to the SDK log and returns null.
        /// </summary>
        public static PooledMemoryStream GetFileStream(string assetPath)
        {
            // The using declaration disposes the unmanaged stream when the method returns, after
            // its bytes have been copied.
            using var textStream = ResourceMgr.LoadTextUnmanagedStream(assetPath);
            if (textStream is null)
            {
                var getAssetErrorInfo = ResourceExceptionUtils.GetUObjectLoadExceptionInfo(typeof(UnityEngine.TextAsset), assetPath, null);
                var exceptionParams = new Dictionary<string, string>()
                {
                    {"assetPath", assetPath},
                    {"errorCode", getAssetErrorInfo.Item2.ToString()},
                    {"info", getAssetErrorInfo.Item1}
                };
                SdkManager.Instance.TraceApplicationLog("CfgHelper_LoadTextException", exceptionParams);
                Debug.I?.Error("Load Table Data: " + assetPath + " failed");
                return null;
            }
            // Only the first successful load also calls LoadAsset with the third argument true,
            // which per the field comment keeps its bundle bound in memory.
            if (!sBindAssetBundle)
            {
                sBindAssetBundle = true;
                ResourceMgr.LoadAsset<UnityEngine.TextAsset>(assetPath, null, true);
            }

            PooledMemoryStream stream = MemoryStreamPool.Get();
            textStream.CopyTo(stream);
            stream.Position = 0;
            return stream;
        }
    }
}
