/*
 * Chooses one of four rendering tiers for the device and applies it to shaders, screen resolution,
 * Unity's quality level and the URP asset. It keeps the tier and a target frame rate in
 * PlayerPrefs. Init must run once with a tier-to-asset-path map: it restores a saved tier or
 * derives one from CPU, memory and GPU checks, then sets the frame rate from the saved value or
 * from the tier. Every real tier change goes through SetQuality, which updates the shared current
 * tier, reapplies all settings, optionally saves, and then calls the QualityChanged event and the
 * registered handlers. A bundle variant name is also kept in PlayerPrefs and can be picked from
 * QualityConfig for the current tier.
 */
using System.Collections.Generic;
using GARBEZO.Settings;
using GARBEZO.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UQ = UnityEngine.QualitySettings;

namespace GARBEZO
{
    public static class GameQuality
    {
        /// <summary>
        /// 游戏渲染质量（与Unity3d定义的QualitySettings等级相同）
        /// </summary>
        public enum RenderQuality
        {
            Undefined = -1,
            LowQuality = 0,
            MediumQuality = 1,
            HighQuality = 2,
            VeryHighQuality = 3
        }
        
        /// <summary>
        /// Equality comparer for the tier enum that compares values directly and hashes to the
        /// underlying int, e.g. HighQuality hashes to 2; it backs the resolution table below.
        /// </summary>
        public class RenderQualityComparer : IEqualityComparer<RenderQuality>
        {
            public static RenderQualityComparer Instance { get; } = new RenderQualityComparer();
            public bool Equals(RenderQuality x, RenderQuality y)
            {
                return x == y;
            }

            public int GetHashCode(RenderQuality obj)
            {
                return (int)obj;
            }
        }
        
        /// <summary>
        /// Set only at the end of Init, after the first SetQuality. Until then the Quality and
        /// LockFps getters log a not-initialised error but still return their values. This includes
        /// handlers that read Quality during Init's own change notification.
        /// </summary>
        private static bool m_IsInit;

        /// <summary>
        /// Captured once when the class is first used, before any SetResolution here, so every
        /// resolution change is computed from the device's original size rather than from an
        /// already reduced one.
        /// </summary>
        public static readonly int RawScreenWidth = Screen.width;
        public static readonly int RawScreenHeight = Screen.height;

        public static int LockFps
        {
            get 
            {
                CheckInit();
                return Application.targetFrameRate;
            }
            set
            {
                // Skips the call when the value equals the last rate set through
                // SetTargetFrameRate; otherwise it applies, caches and saves the new rate.
                if (m_defaultTargetRate != value)
                {
                    SetTargetFrameRate(value);
                }
            }
        }
        public static RenderQuality Quality
        {
            get
            {
                CheckInit();
                return m_CurrentQuality;
            }
        }

        public static int QualityToFrameRate(RenderQuality quality)
        {
            // Only VeryHighQuality maps to 60 fps; Low, Medium, High and Undefined all map to 30.
            return quality == RenderQuality.VeryHighQuality ? GameQuality.FpsOptions.FPS_60 : GameQuality.FpsOptions.FPS_30;
        }
        public static string UsingVariant
        {
            get{
                var qualityConfig = ProjectSettings.Get<QualityConfig>();
                // Without a QualityConfig project setting the getter returns string.Empty and
                // never reads PlayerPrefs; otherwise a saved name wins over the config's
                // defaultVariant.
                if(!qualityConfig)
                    return string.Empty;
                return PlayerPrefs.GetString(VariantPrefKey, qualityConfig.defaultVariant);
            }
            set{
                // The setter writes the key but does not call PlayerPrefs.Save.
                PlayerPrefs.SetString(VariantPrefKey, value);
            }
        }
        public static bool ChangeVariantByQuality()
        {
            var qualityConfig  = ProjectSettings.Get<QualityConfig>();
            // Returns false and leaves the variant unchanged when the config or its map is
            // missing, or when the map has no entry for the current tier.
            if(!qualityConfig || qualityConfig.VariantMap == null)
                return false;
            if(qualityConfig.VariantMap.TryGetValue(m_CurrentQuality, out var variant))
            {
                UsingVariant = variant;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 游戏渲染质量改变时的回调
        /// </summary>
        public static event UnityAction<RenderQuality/*oldQuality*/, RenderQuality/*newQuality*/> QualityChanged;

        /// <summary>
        /// GameQuality检查代码
        /// </summary>
        /// <remarks>
        /// 可用于判定用户实际的机器等级分布
        /// </remarks>
        public static uint DefaultQualityCheckCode { get; private set; }

        /// <summary>
        /// PlayerPrefs keys for the saved tier (int), the saved frame rate (int) and the chosen
        /// variant name (string).
        /// </summary>
        private const string GameQualityPrefKey = "GameQualityCacheVal";
        private const string TargetFrameRatePrefKey = "GameFpsCacheVal";
        private const string VariantPrefKey = "CurrentQualityVariant";
        
        /// <summary>
        /// Resolution last passed to Screen.SetResolution by ApplyQualityScreen; before any tier is
        /// applied these hold the screen size read at static initialisation.
        /// </summary>
        public static int ScreenWidth => m_ScreenWidth;
        public static int ScreenHeight => m_ScreenHeight;
        
        private static int m_ScreenWidth = Screen.width;
        private static int m_ScreenHeight = Screen.height;

        /// <summary>
        /// Last rate passed to SetTargetFrameRate, starting at 60; LockFps uses it to skip
        /// redundant sets and GetDefaultTargetRate returns it.
        /// </summary>
        static int m_defaultTargetRate = GameQuality.FpsOptions.FPS_60;
        
        /// <summary>
        /// Width cap per tier used by ApplyQualityScreen; only the four defined tiers have entries.
        /// </summary>
        static readonly Dictionary<RenderQuality, int> m_QualityResolutionDict = new Dictionary<RenderQuality, int>(RenderQualityComparer.Instance)
        {
            { RenderQuality.VeryHighQuality , 1920 },
            { RenderQuality.HighQuality ,    1920 },
            { RenderQuality.MediumQuality , 1280 },
            { RenderQuality.LowQuality ,    800 },
        };
        /// <summary>
        /// Stays Undefined until the first SetQuality. Init always replaces it, because Init only
        /// passes a tier from Low to VeryHigh, which differs from Undefined and so is never skipped
        /// as unchanged.
        /// </summary>
        static RenderQuality m_CurrentQuality = RenderQuality.Undefined;
        
        /// <summary>
        /// Handlers notified after the event on every tier change; AddUnique keeps a handler from
        /// being registered twice.
        /// </summary>
        private static IndexedSet<IGameQualityChangeHandler> m_QualityChangeHandlers = new IndexedSet<IGameQualityChangeHandler>();

        /// <summary>
        /// GPU name to tier table used by GetDefaultQualityEnum, matched exactly against
        /// SystemInfo.graphicsDeviceName. A hit replaces the CPU-based tier, so it can raise it as
        /// well as lower it; names not listed leave the tier alone.
        /// </summary>
        private static Dictionary<string, int> m_LowGpuDict = new Dictionary<string, int>()
        {
            // SM8350
            { "Mali-G76 MP14", (int)RenderQuality.HighQuality },
            // SM7350 SM7325 SM7325-AC
            { "Mali-G76 MP12", (int)RenderQuality.HighQuality },
            // Exynos990 SM7225
            { "Mali-G76 MP10", (int)RenderQuality.HighQuality },
            // Exynos850
            { "Mali-G76 MP5", (int)RenderQuality.HighQuality },
            // Exynos1380
            { "Mali-G76 MC4", (int)RenderQuality.HighQuality },
            // SDM845 SDM845-AB
            { "Mali-G72 MP18", (int)RenderQuality.HighQuality },
            // Exynos9810
            { "Mali-G72 MP12", (int)RenderQuality.HighQuality },
            // Exynos7880
            { "Mali-G72", (int)RenderQuality.HighQuality },
            // SDM710
            { "Mali-G71 MP20", (int)RenderQuality.HighQuality },

            // Exynos1330
            { "Mali-G68 MC5", (int)RenderQuality.HighQuality },
            // SM6375
            { "Mali-G68 MC4", (int)RenderQuality.HighQuality },
            // SM6115
            { "Mali-G68 MC2", (int)RenderQuality.HighQuality },
            { "Mali-G68", (int)RenderQuality.HighQuality },

            // Exynos850 
            { "Mali-G57 MC6", (int)RenderQuality.HighQuality },
            // Exynos1280
            { "Mali-G57 MC5", (int)RenderQuality.HighQuality },
            // Exynos1330
            { "Mali-G57 MC4", (int)RenderQuality.HighQuality },
            { "Mali-G57 MC3", (int)RenderQuality.HighQuality },
            { "Mali-G57 MC2", (int)RenderQuality.HighQuality },
            { "Mali-G57", (int)RenderQuality.HighQuality },
            
            // SM6375 SM6350
            { "Mali-G52 MP6", (int)RenderQuality.HighQuality },
            // SM6115
            { "Mali-G52 MP4", (int)RenderQuality.HighQuality },
            
            { "Adreno (TM) 644", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 642", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 642L", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 630", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 620", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 619", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 618", (int)RenderQuality.HighQuality },
            { "Adreno (TM) 530", (int)RenderQuality.HighQuality },
            
            { "Adreno (TM) 619L", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 616", (int)RenderQuality.MediumQuality },

            { "Adreno (TM) 418", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 420", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 430", (int)RenderQuality.MediumQuality },

            { "Adreno (TM) 508", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 509", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 510", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 512", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 610", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 612", (int)RenderQuality.MediumQuality },
            { "Adreno (TM) 615", (int)RenderQuality.MediumQuality },
            
            { "PowerVR Rogue GM9446", (int)RenderQuality.MediumQuality },
            
            { "Mali-G52", (int)RenderQuality.MediumQuality },
            // SDM730
            { "Mali-G52 MC2", (int)RenderQuality.MediumQuality },
            // SM6115
            { "Mali-G52 MP1", (int)RenderQuality.MediumQuality },
            // SDM665 SDM712
            { "Mali-G52 MP2", (int)RenderQuality.MediumQuality },
            
            // Exynos8895 Exynos8890 Exynos850
            { "Mali-G51 MP4", (int)RenderQuality.MediumQuality },
            { "Mali-G51", (int)RenderQuality.MediumQuality },

            { "Mali-G71 MP8", (int)RenderQuality.MediumQuality },
            { "Mali-G71", (int)RenderQuality.MediumQuality },

            { "Mali-G72 MP3", (int)RenderQuality.MediumQuality },
            { "Mali-T760 MP8", (int)RenderQuality.MediumQuality },
            { "Mali-T830 MP3", (int)RenderQuality.MediumQuality },
            { "Mali-T860 MP4", (int)RenderQuality.MediumQuality },
            { "Mali-T880 MP12", (int)RenderQuality.MediumQuality },
   
            // SDM450
            { "Adreno (TM) 306", (int)RenderQuality.LowQuality },
            // SDM429 SM4250
            { "Adreno (TM) 308", (int)RenderQuality.LowQuality },
            // SDM435 SDM439
            { "Adreno (TM) 505", (int)RenderQuality.LowQuality },
            // SM4350 SDM460
            { "Adreno (TM) 506", (int)RenderQuality.LowQuality },
            // SDM429 SDM430
            { "Adreno (TM) 504", (int)RenderQuality.LowQuality },
            // MSM8937 MSM8953
            { "Adreno (TM) 405", (int)RenderQuality.LowQuality },

            // GX6250  Exynos7885
            { "Mali-G71 MP2", (int)RenderQuality.LowQuality },
            // SDM630
            { "Mali-G71 MP1", (int)RenderQuality.LowQuality },
            { "Mali-T628 MP6", (int)RenderQuality.LowQuality },
            // Exynos7580
            { "Mali-T720 MP2", (int)RenderQuality.LowQuality },
            // Exynos7570
            { "Mali-T720 MP1", (int)RenderQuality.LowQuality },

            { "Mali-450 MP4", (int)RenderQuality.LowQuality },
            { "Mali-T604 MP4", (int)RenderQuality.LowQuality },
            { "Mali-T628 MP4", (int)RenderQuality.LowQuality },
            { "Mali-T760 MP2", (int)RenderQuality.LowQuality },
            { "Mali-T760 MP4", (int)RenderQuality.LowQuality },
            { "Mali-T760 MP6", (int)RenderQuality.LowQuality },
            { "Mali-T830 MP1", (int)RenderQuality.LowQuality },
            { "Mali-T830 MP2", (int)RenderQuality.LowQuality },
            { "Mali-T860 MP2", (int)RenderQuality.LowQuality },
            { "Mali-T880 MP2", (int)RenderQuality.LowQuality },
            { "Mali-T880 MP4", (int)RenderQuality.LowQuality },

            { "PowerVR Rogue G6200", (int)RenderQuality.LowQuality },
            { "PowerVR Rogue GE8100", (int)RenderQuality.LowQuality },
            { "PowerVR Rogue GE8320", (int)RenderQuality.LowQuality },
            { "PowerVR Rogue GE8322", (int)RenderQuality.LowQuality },
            { "PowerVR Rogue GE8300", (int)RenderQuality.LowQuality },
        };
        
        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init(Dictionary<RenderQuality, string> universalRenderPipelineAssets)
        {
            // A second call only logs and returns, so the asset map and settings from the first
            // call stay in effect.
            if (m_IsInit)
            {
                D.I?.Error("GameQuality already init!", forceLog: true);
                return;
            }

            // Stored before SetQuality because ApplyQuality reads this map to pick the pipeline
            // asset.
            sUniversalRenderPipelineAssets = universalRenderPipelineAssets;

            // A missing key yields -1, and any stored number outside 0..3 is treated the same way,
            // falling back to the hardware-based default.
            var savedQuality = (RenderQuality)PlayerPrefs.GetInt(GameQualityPrefKey, -1);
            if (savedQuality < RenderQuality.LowQuality || savedQuality > RenderQuality.VeryHighQuality)
            {
                savedQuality = GetDefaultQualityEnum();
            }
            // Saves to PlayerPrefs by default, so a first-run hardware default is persisted and
            // reused on the next launch.
            SetQuality(savedQuality);
            // The saved frame rate wins; only without one does the tier decide, e.g.
            // VeryHighQuality gives 60 and the other tiers 30. SetTargetFrameRate then saves
            // whichever value was used.
            var defaultFrameRate = QualityToFrameRate(m_CurrentQuality);
            SetTargetFrameRate(PlayerPrefs.GetInt(TargetFrameRatePrefKey, defaultFrameRate));
            m_IsInit = true;
        }

        /// <summary>
        /// Recomputes the hardware estimate on each call and overwrites DefaultQualityCheckCode; it
        /// does not read the saved tier.
        /// </summary>
        public static RenderQuality GetDefaultQuality()
        {
            return GetDefaultQualityEnum();
        }

        /// <summary>
        /// 设置当前的渲染质量
        /// </summary>
        /// <param name="quality">目标渲染质量</param>
        /// <param name="saveToPrefs">是否需要保存至本地存储。保存字段为const string GameQualityPrefKey。</param>
        public static void SetQuality(RenderQuality quality, bool saveToPrefs = true)
        {
            // Setting the current tier again does nothing: no apply, no save and no notification.
            if (m_CurrentQuality == quality)
                return;
            // The field is updated before ApplyQuality because every apply step reads
            // m_CurrentQuality rather than taking a parameter.
            var oldQuality = m_CurrentQuality;
            m_CurrentQuality = quality;
            ApplyQuality();

            if (saveToPrefs)
            {
                PlayerPrefs.SetInt(GameQualityPrefKey, (int)m_CurrentQuality);
                PlayerPrefs.Save();
            }
            // Listeners run after settings are applied and saved, so they observe the new shader
            // LOD, resolution and pipeline.
            NotifyQualityChanged(oldQuality, m_CurrentQuality);
        }

        /// <summary>
        /// 设置目标帧率
        /// </summary>
        public static void SetTargetFrameRate(int targetFrameRate, bool saveToPrefs = true)
        {
            // No duplicate check here, unlike the LockFps setter; each call applies the rate and
            // updates the cached value.
            Application.targetFrameRate = targetFrameRate;
            m_defaultTargetRate = targetFrameRate;
            if (saveToPrefs)
            {
                PlayerPrefs.SetInt(TargetFrameRatePrefKey, targetFrameRate);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 获取默认的目标帧率
        /// </summary>
        /// <returns>目标帧率</returns>
        public static int GetDefaultTargetRate()
        {
            // Returns the last rate set through SetTargetFrameRate (60 before any call), not a
            // value derived from the tier.
            return m_defaultTargetRate;
        }

        /// <summary>
        /// 把[0, 1]值域的值映射到游戏渲染质量的等级
        /// </summary>
        /// <returns>游戏渲染质量</returns>
        public static RenderQuality NormalizedValueToGameQuality(float normalizedValue)
        {
            normalizedValue = Mathf.Clamp01(normalizedValue);
            // Scales [0,1] onto 0..3 and rounds, e.g. 0.4 gives 1.2 and MediumQuality, 0.9 gives
            // 2.7 and VeryHighQuality; the clamp means Undefined is never returned.
            return (RenderQuality)Mathf.RoundToInt(normalizedValue * 3);
        }

        /// <summary>
        /// 把游戏渲染质量的等级映射到[0, 1]值域
        /// </summary>
        /// <returns>[0, 1]值域的值</returns>
        public static float GameQualityToNormalizedValue(RenderQuality quality)
        {
            // Inverse mapping in steps of one third, e.g. HighQuality gives 0.667; Undefined (-1)
            // clamps to 0, the same as LowQuality.
            return Mathf.Clamp01((int)quality / 3f);
        }

        /// <summary>
        /// 注册质量等级变更的回调
        /// </summary>
        public static void RegisterQualityChangeHandler(IGameQualityChangeHandler handler)
        {
            m_QualityChangeHandlers.AddUnique(handler);
        }

        /// <summary>
        /// 注销质量等级变更的回调
        /// </summary>
        public static void UnregisterQualityChangeHandler(IGameQualityChangeHandler handler)
        {
            m_QualityChangeHandlers.Remove(handler);
        }

        /// <summary>
        /// 是否为当前是否为最低质量
        /// </summary>
        public static bool IsLowestQuality()
        {
            return m_CurrentQuality == RenderQuality.LowQuality;
        }

        public static void ShowRenderQuality()
        {
            // Reads Unity's active quality level rather than m_CurrentQuality, so it reports the
            // level actually in effect; levels above 3 fall to the default branch.
            RenderQuality renderQuality = (RenderQuality)UQ.GetQualityLevel();
            switch (renderQuality)
            {
                case RenderQuality.LowQuality:
                    Debug.Log("In low Quality");
                    break;
                case RenderQuality.HighQuality:
                    Debug.Log("In high Quality");
                    break;
                case RenderQuality.MediumQuality:
                    Debug.Log("In medium Quality");
                    break;
                case RenderQuality.Undefined:
                    Debug.Log("In undefined Quality");
                    break;
                case RenderQuality.VeryHighQuality:
                    Debug.Log("In very high Quality");
                    break;
                default:
                    Debug.Log("In unknown Quality");
                    break;
            }
        }

        /// <summary>
        /// Tier-to-asset-path map given to Init; it is null before Init, in which case pipeline
        /// switching is skipped.
        /// </summary>
        private static Dictionary<RenderQuality, string> sUniversalRenderPipelineAssets;

        public static class FpsOptions
        {
            public const int FPS_30 = 30;
            public const int FPS_60 = 60;
        }

        /// <summary>
        /// Only logs; it neither throws nor initialises, so callers continue with whatever state
        /// exists.
        /// </summary>
        static void CheckInit()
        {
            if (!m_IsInit)
            {
                D.I?.Error("GameQuality not init yet!", forceLog: true);
            }
        }

        /// <summary>
        /// The UnityAction event fires first, then each registered handler in set order, both
        /// receiving the old and new tier.
        /// </summary>
        static void NotifyQualityChanged(RenderQuality from, RenderQuality to)
        {
            QualityChanged?.Invoke(from, to);
            foreach (var receiver in m_QualityChangeHandlers)
            {
                receiver.OnQualityChanged(from, to);
            }
        }

        static RenderQuality GetDefaultQualityEnum()
        {
            // Reset first so the code reflects only this run. Its bits record which checks decided
            // the tier: bit 25 for PC, values 1 to 4 for the CPU path, bit 8 for unknown memory,
            // bit 9 for low memory, bits 16 and up for a GPU table tier, and bits 20 and 21 for
            // low graphics memory. Example: 8 cores at 2400 MHz, memory above 4000, a GPU listed
            // as MediumQuality and 2048 MB of graphics memory give 4 | (1 << 16) = 65540 and
            // MediumQuality. A table hit at LowQuality (value 0) sets no table bits.
            DefaultQualityCheckCode = 0;

            // PC builds skip every hardware check and always get VeryHighQuality.
            if (PlatformUtil.IsPC)
            {
                DefaultQualityCheckCode = 1u << 25;
                return RenderQuality.VeryHighQuality;
            }

            // 先进行基于非gpu参数进行初始评级
            if (SystemInfo.processorCount <= 4)
            {
                // Four or fewer logical processors end the checks at LowQuality.
                DefaultQualityCheckCode = 1u;
                return RenderQuality.LowQuality;
            }

            var quality = RenderQuality.VeryHighQuality;

            var cpuFreq = SystemInfo.processorFrequency;

            // SystemInfo.processorFrequency is in MHz. A value of 1800 or below returns LowQuality
            // at once; 1801 to 2200 starts at MediumQuality, and anything above 2200 starts at
            // VeryHighQuality.
            if (cpuFreq <= 1800)
            {
                DefaultQualityCheckCode = 2u;
                return RenderQuality.LowQuality;
            }
            
            if (cpuFreq <= 2200)
            {
                DefaultQualityCheckCode = 3u;
                quality = RenderQuality.MediumQuality;
            }
            else
            {
                DefaultQualityCheckCode = 4u;
                quality = RenderQuality.VeryHighQuality;
            }
            

            // 物理内存容量则用来做降级
            var totalMemorySize = GetTotalMemorySize();

            // A size of 0 or less is treated as unknown: it is flagged but does not lower the
            // tier. A size of 4000 or less returns LowQuality; the unit is whatever
            // GetTotalMemorySize reports.
            if (totalMemorySize <= 0)
            {
                DefaultQualityCheckCode |= 1u << 8;
            }
            else if (totalMemorySize <= 4000)
            {
                DefaultQualityCheckCode |= 1u << 9;
                return RenderQuality.LowQuality;
            }

            // 根据Gpu兼容完整性进行降级
            // 不建议信任其准确性，请联系发行负责人更新Android端的机型数据库列表
            if (quality > RenderQuality.Undefined)
            {
                // The enclosing condition always holds here, since the tier is MediumQuality or
                // VeryHighQuality at this point, so the GPU checks always run. A table hit
                // replaces the tier, e.g. 2000 MHz gives MediumQuality, but a GPU listed as
                // HighQuality then raises it to HighQuality.
                if (m_LowGpuDict.TryGetValue(SystemInfo.graphicsDeviceName, out var lowQuality))
                {
                    quality = (RenderQuality)lowQuality;
                    DefaultQualityCheckCode |= (uint)(lowQuality << 16);
                }

                // 显存容量不足则再降级
                var gpuMemValue = SystemInfo.graphicsMemorySize;
                // SystemInfo.graphicsMemorySize is in MB; 512 or less forces LowQuality regardless
                // of the table.
                if (gpuMemValue <= 512)
                {
                    DefaultQualityCheckCode |= 1u << 20;
                    return RenderQuality.LowQuality;
                }
                else if (gpuMemValue <= 1024)
                {
                    // Between 513 and 1024 MB the tier is capped at MediumQuality and returned,
                    // e.g. VeryHighQuality or HighQuality becomes MediumQuality while LowQuality
                    // stays.
                    quality = (RenderQuality)Mathf.Min((int)quality, (int)RenderQuality.MediumQuality);
                    DefaultQualityCheckCode |= 1u << 21;
                    return quality;
                }
            }
            
            // Every path reaching here already holds a tier from Low to VeryHigh, so the clamp
            // leaves the value unchanged.
            return (RenderQuality)Mathf.Clamp((int)quality, (int)RenderQuality.LowQuality, (int)RenderQuality.VeryHighQuality);
        }

        /// <summary>
        /// QualitySettings.renderPipeline applies to the active quality level, so the pipeline
        /// asset is assigned only after SetQualityLevel has switched to the new level. The true
        /// argument makes expensive changes such as anti-aliasing take effect immediately.
        /// </summary>
        static void ApplyQuality()
        {
            ApplyQualityShader();
            ApplyQualityScreen();
            QualitySettings.SetQualityLevel((int)m_CurrentQuality,true);
            SetUniversalRenderPipelineAsset(m_CurrentQuality);
        }

        /// <summary>
        /// Maximum shader LOD is 300 plus 100 per tier: Low 300, Medium 400, High 500, VeryHigh
        /// 600, so subshaders with a higher LOD are skipped. The same tier number, 0 to 3, is
        /// published as the global _Quality float.
        /// </summary>
        static void ApplyQualityShader()
        {
            // 前提条件:
            // Shader在编写时可以根据_Quality变量的值控制shader模块的 开启/精度 来匹配指定的渲染质量
            Shader.globalMaximumLOD = ((int)m_CurrentQuality) * 100 + 300;
            Shader.SetGlobalFloat(m_QualityShaderProperty, (int)m_CurrentQuality);
        }

        static void ApplyQualityScreen()
        {
            // Width is capped per tier, and height keeps the original aspect ratio, rounded up.
            // For example, an original 2400x1080 screen at MediumQuality gives 1280 and ceil(1280
            // * 1080 / 2400) = 576. Widths below the cap are kept, and the resolution is set
            // full-screen.
            m_ScreenWidth = Mathf.Min(RawScreenWidth, m_QualityResolutionDict[m_CurrentQuality]);
            m_ScreenHeight = Mathf.CeilToInt(m_ScreenWidth * RawScreenHeight * 1f/ RawScreenWidth);
            Screen.SetResolution(m_ScreenWidth, m_ScreenHeight, true);
        }

        /// <summary>
        /// The property ID is resolved once at class initialisation and reused for every
        /// SetGlobalFloat.
        /// </summary>
        static readonly int m_QualityShaderProperty = Shader.PropertyToID("_Quality");
        
        static void SetUniversalRenderPipelineAsset(RenderQuality quality)
        {
            string assetPath = null;
            // A missing map (before Init) or no entry for this tier returns silently and leaves
            // the current pipeline asset in place.
            if (sUniversalRenderPipelineAssets?.TryGetValue(quality, out assetPath) != true)
            {
                return;
            }
            // A path that does not load is logged as an error and leaves the pipeline unchanged.
            var renderPipelineAsset = ResourceMgr.LoadScriptableObject<UniversalRenderPipelineAsset>(assetPath);
            if (renderPipelineAsset == null)
            {
                D.I?.ErrorFormat("SetUniversalRenderPipelineAsset: {0} {1} not found", quality, assetPath);
                return;
            }
            // Sets both the project-wide default and the active quality level's pipeline to the
            // same asset.
            GraphicsSettings.defaultRenderPipeline = renderPipelineAsset;
            QualitySettings.renderPipeline = renderPipelineAsset;
            D.I?.DebugFormat("SetUniversalRenderPipelineAsset: {0} {1}", quality, renderPipelineAsset);
        }

        /// <summary>
        /// Delegates to TGS.Foundation; GetDefaultQualityEnum treats results of 0 or less as
        /// unknown.
        /// </summary>
        public static float GetTotalMemorySize()
        {
            return TGS.Foundation.GetMemorySize();
        }
    
    }
}
