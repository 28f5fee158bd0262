/*
 * Draws an in-game developer overlay with IMGUI. A colour-coded FPS button opens a panel of build,
 * server, device and network details, along with switches for environment, render quality, Unity
 * quality level and shader LOD. Update recomputes FPS about once a second. While StatSwitch is on,
 * it also turns render and memory counters from ProfilerRecorder handles into a text block for
 * OnGUI; OnEnable starts those handles and OnDisable disposes them. Awake builds the GUI styles
 * before any OnGUI pass, Start resolves the IP after the first frame, and other code can add
 * labelled buttons through a static list drawn at the bottom of the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GARBEZO.Optimization;
using Unity.Profiling;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using Profiler = UnityEngine.Profiling.Profiler;

namespace GARBEZO
{
    /// <summary>
    /// Several fields are static, so the two base styles, the FPS alarm section state and the
    /// button item list are shared by every instance. When more than one instance wakes, the last
    /// Awake's styles are the ones in use.
    /// </summary>
    public class DevelopTools : MonoBehaviour
    {
        #region 性能相关
        /// <summary>
        /// (只读) 获取上一帧的渲染FPS，该值按照指定的时间内对游戏已经渲染的帧进行计数
        /// </summary>
        private int m_LastFrameCount;
        /// <summary>
        /// (只读) 最后一次间隔的绝对时间，该值按照指定的间隔计数一次
        /// </summary>
        private float m_LastCalcTime;
        /// <summary>
        /// 值计算的延迟时间
        /// </summary>
        private const float m_RecalculateDelta = 1.0f;

        /// <summary>
        /// (只读) 游戏最后一次渲染时累积的FPS值
        /// </summary>
        private float m_Fps;

        public static string Server { get; set; }

        // 客户端服务器版本信息
        public static string ServerInfoStr { get; set; }
        public static string ClientInfoStr { get; set; }

        /// <summary>
        /// Each flag controls one collapsible section of the detail panel. Its header button flips
        /// the flag, and the section is drawn on every GUI pass while the flag stays true.
        /// </summary>
        private bool m_SettingQuality;
        private bool m_SettingEnv;
        private bool m_SettingQualityLevel;
        private bool m_SettingShaderLod;
        private bool m_ShowDetail;
        private bool m_ShowDeviceInfo;

        /// <summary>
        /// These are static because the static ProcessButtonItem draws with m_NormalFont. Both stay
        /// null until some instance's Awake has run.
        /// </summary>
        private static GUIStyle m_NormalFont;
        private static GUIStyle m_ButtonFont;
        private GUIStyle m_ItemFont;
        /// <summary>
        /// These three colour styles are what GetFpsStyle picks from for the FPS readout.
        /// </summary>
        private GUIStyle m_GreenFont;
        private GUIStyle m_YellowFont;
        private GUIStyle m_RedFont;

        /// <summary>
        /// Static, so the FPS alarm section's open state is shared across all instances instead of
        /// being kept per component.
        /// </summary>
        private static bool m_ShowFPSAlarmDetail;

        /// <summary>
        /// Holds buttons registered from anywhere through AddButtonItem. Nothing in this class
        /// removes items, so they stay for as long as the static list lives.
        /// </summary>
        private static List<DTButtonItem> m_ButtonItem = new List<DTButtonItem>();

        private void Awake()
        {
            // All styles are created here, before any OnGUI call. Every draw call in OnGUI and
            // ProcessButtonItem passes one of them.
            m_NormalFont = new GUIStyle
            {
                normal = { textColor = Color.white },
                fontSize = 30,
                padding = new RectOffset(30, 0, 0, 0),
            };
            // The built-in gray texture gives section header buttons a visible background, unlike
            // the plain labels.
            m_ButtonFont = new GUIStyle
            {
                normal = { textColor = Color.white, background = Texture2D.grayTexture },
                fontSize = 30,
                padding = new RectOffset(30, 0, 0, 0),
            };
            // Copies m_NormalFont and widens the left pad from 30 to 120 pixels, so sub-items
            // under a section button appear indented.
            m_ItemFont = new GUIStyle(m_NormalFont)
            {
                padding = new RectOffset(120, 0, 0, 0),
            };
            m_GreenFont = new GUIStyle
            {
                normal = { textColor = Color.green },
                fontSize = 30,
                fontStyle = FontStyle.Bold,
            };
            m_YellowFont = new GUIStyle
            {
                normal = { textColor = Color.yellow },
                fontSize = 30,
                fontStyle = FontStyle.Bold,
            };
            m_RedFont = new GUIStyle
            {
                normal = { textColor = Color.red },
                fontSize = 30,
                fontStyle = FontStyle.Bold,
            };

            SetCustomParam();
        }

        private void SetCustomParam()
        {
        }

        private void Start()
        {
            // Init runs as a coroutine so the DNS lookup waits until the end of the first frame
            // instead of running inside Start.
            StartCoroutine(Init());
        }

        private void OnEnable()
        {
            // Each recorder keeps a single sample (capacity 1) and sums all samples within a
            // frame, so LastValue is that counter's per-frame total. The counter name strings must
            // match the profiler's counter names for a recorder to be valid.
            setPassCallsRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "SetPass Calls Count", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            drawCallsRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Draw Calls Count", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            verticesRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Vertices Count", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            triangleRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Triangles Count", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            batchRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Batches Count", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);

            // These memory counters report bytes; Update converts them to megabytes before
            // display.
            totalReservedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Total Reserved Memory", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            gcReservedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "GC Reserved Memory", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            systemUsedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "System Used Memory", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
            objCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Object Count", 1,
                ProfilerRecorderOptions.WrapAroundWhenCapacityReached | ProfilerRecorderOptions.SumAllSamplesInFrame);
        }

        private void OnDisable()
        {
            // Releases every recorder started in OnEnable. Each enable/disable pair therefore
            // starts and frees a fresh set of handles.
            setPassCallsRecorder.Dispose();
            drawCallsRecorder.Dispose();
            verticesRecorder.Dispose();
            triangleRecorder.Dispose();
            batchRecorder.Dispose();
            totalReservedMemoryRecorder.Dispose();
            gcReservedMemoryRecorder.Dispose();
            systemUsedMemoryRecorder.Dispose();
            objCountRecorder.Dispose();
        }

        private void Update()
        {
            // Uses unscaled real time, so changing Time.timeScale does not distort the measured
            // rate.
            float delta = Time.realtimeSinceStartup - m_LastCalcTime;

            // Nothing is recomputed until more than one second has passed since the last
            // calculation. At startup m_LastCalcTime is 0, so the first value appears once real
            // time passes one second.
            if (delta <= m_RecalculateDelta)
            {
                return;
            }

            // Divides the frames rendered since the last sample by the real seconds elapsed; e.g.
            // 66 frames over 1.1 s gives 60. Delta is above one second here, so it is never zero.
            m_Fps = (Time.frameCount - m_LastFrameCount) / delta;
            m_LastFrameCount = Time.frameCount;
            m_LastCalcTime = Time.realtimeSinceStartup;

            // Counter text is rebuilt only while StatSwitch is on and only on the same
            // once-per-second tick. The stats box can therefore lag the live counters by up to a
            // second.
            if (StatSwitch)
            {
                // The same builder is reused on every tick instead of allocating a new one per
                // refresh.
                mStatsStringBuilder.Clear();

                // When a recorder is not valid, its line is left out instead of printing a value.
                if (setPassCallsRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"SetPass Calls: {setPassCallsRecorder.LastValue}");
                }

                if (drawCallsRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"Draw Calls: {drawCallsRecorder.LastValue}");
                }

                if (verticesRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"Verts: {verticesRecorder.LastValue}");
                }

                if (triangleRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"Tris: {triangleRecorder.LastValue}");
                }

                if (batchRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"Batches: {batchRecorder.LastValue}");
                }

                if (totalReservedMemoryRecorder.Valid)
                {
                    // Converts bytes to whole megabytes by integer division; e.g. 536,870,912 /
                    // 1024 / 1024 = 512, and any remainder is dropped.
                    mStatsStringBuilder.AppendLine($"Total Mem: {totalReservedMemoryRecorder.LastValue / 1024 / 1024}");
                }

                if (gcReservedMemoryRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"GC Mem: {gcReservedMemoryRecorder.LastValue / 1024 / 1024}");
                }

                if (systemUsedMemoryRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"System Mem: {systemUsedMemoryRecorder.LastValue / 1024 / 1024}");
                }

                // The Mono figures come straight from the Profiler API on each tick rather than
                // from a recorder, so they are printed without a validity check.
                long monoUsedSizeLong = Profiler.GetMonoUsedSizeLong();
                mStatsStringBuilder.AppendLine($"Mono Mem: {monoUsedSizeLong / 1024 / 1024}");

                long monoHeapSizeLong = Profiler.GetMonoHeapSizeLong();
                mStatsStringBuilder.AppendLine($"Mono Heap: {monoHeapSizeLong / 1024 / 1024}");

                if (objCountRecorder.Valid)
                {
                    mStatsStringBuilder.AppendLine($"Object Count: {objCountRecorder.LastValue}");
                }

                // OnGUI reads this snapshot; it only changes on the next tick that has StatSwitch
                // on.
                statsText = mStatsStringBuilder.ToString();
            }
        }

        IEnumerator Init()
        {
            yield return new WaitForEndOfFrame();
            // GetIpAddress blocks on a DNS lookup. m_Ip stays empty until it returns, so the IP
            // row shows nothing before then.
            m_Ip = GetIpAddress();
        }

        /// <summary>
        /// Values of 45 and above are green, values above 25 and below 45 are yellow, and 25 or
        /// less is red. For example, 44.9 gives yellow and exactly 25 gives red.
        /// </summary>
        private GUIStyle GetFpsStyle(float fps)
        {
            if (fps >= 45f)
            {
                return m_GreenFont;
            }

            if (fps > 25)
            {
                return m_YellowFont;
            }

            return m_RedFont;
        }

        /// <summary>
        /// Public static flag read by both Update and OnGUI. After it is switched on, the counter
        /// box stays empty until the next one-second tick fills statsText.
        /// </summary>
        public static bool StatSwitch = false;


        /// <summary>
        /// Null until the first tick that runs with StatSwitch on.
        /// </summary>
        string statsText;

        ProfilerRecorder setPassCallsRecorder;
        ProfilerRecorder drawCallsRecorder;
        ProfilerRecorder verticesRecorder;
        ProfilerRecorder triangleRecorder;
        ProfilerRecorder batchRecorder;
        ProfilerRecorder totalReservedMemoryRecorder;
        ProfilerRecorder gcReservedMemoryRecorder;
        ProfilerRecorder systemUsedMemoryRecorder;
        ProfilerRecorder objCountRecorder;

        /// <summary>
        /// Starts empty and is set once by Init.
        /// </summary>
        private string m_Ip = "";

        /// <summary>
        /// The initial capacity of 500 characters covers the roughly eleven counter lines without
        /// regrowing in the usual case.
        /// </summary>
        readonly StringBuilder mStatsStringBuilder = new StringBuilder(500);
        #endregion

        private void OnGUI()
        {
            if (StatSwitch)
            {
                // Draws a fixed 160x140 box whose left edge is at the horizontal centre of the
                // screen.
                GUI.TextArea(new Rect(Screen.width / 2, 10, 160, 140), statsText);
            }

            var style = m_NormalFont;
            // The FPS readout doubles as the toggle for the whole detail panel. Its colour comes
            // from GetFpsStyle, and the number is the value Update last computed, so it changes at
            // most once a second.
            if (GUI.Button(new Rect(Screen.width / 4, 10, 250, 60), $"Fps: {m_Fps:F1}", GetFpsStyle(m_Fps)))
            {
                m_ShowDetail = !m_ShowDetail;
            }

            // While the panel is collapsed, only the FPS button and the optional stats box are
            // drawn; none of the GUILayout calls below run.
            if (!m_ShowDetail)
            {
                return;
            }

            // Opens a layout group that EndVertical closes at the end of the method. The early
            // return sits before this line, so the collapsed path never opens the group.
            GUILayout.BeginVertical("box");

            // The header shows whether the alarm is running, while the detail section separately
            // shows its Enable flag, cooldown state and thresholds.
            string alarmStatus = FPSAlarm.IsRunning ? "On" : "Off";
            GUILayout.Space(20);
            if (GUILayout.Button("FPS Alarm: " + alarmStatus, m_ButtonFont))
            {
                m_ShowFPSAlarmDetail = !m_ShowFPSAlarmDetail;
            }

            if (m_ShowFPSAlarmDetail)
            {
                GUILayout.Space(20);
                GUILayout.Label(string.Format("Enable: {0}", FPSAlarm.Enable), m_ItemFont);

                GUILayout.Label(string.Format("Quality: {0}, LockFps: {1}", GameQuality.Quality, GameQuality.LockFps), m_ItemFont);
                GUILayout.Label(string.Format("CD: {0}, {1}", FPSAlarm.IsInAlarmCD(), FPSAlarm.GetRemainAlarmCD()), m_ItemFont);
                GUILayout.Label(string.Format("WarningFPS: {0}, CheckTimes: {1}", FPSAlarm.WarningFPS, FPSAlarm.CheckTimes), m_ItemFont);
            }

            GUILayout.Space(20);
            if (GUILayout.Button($"Env: {AppInfos.EnvType}", m_ButtonFont))
            {
                m_SettingEnv = !m_SettingEnv;
            }
            if (m_SettingEnv)
            {
                GUILayout.Space(20);
                // Every choice goes through ChangeEnv. It ignores a click on the current
                // environment and otherwise saves the choice and restarts the game.
                if (GUILayout.Button("Dev", m_ItemFont))
                {
                    ChangeEnv(EnvironmentType.DEV);
                }
                if (GUILayout.Button("Beta", m_ItemFont))
                {
                    ChangeEnv(EnvironmentType.BETA);
                }
                if (GUILayout.Button("Gold", m_ItemFont))
                {
                    ChangeEnv(EnvironmentType.GOLD);
                }
            }

            GUILayout.Space(20);
            GUILayout.Label($"BuildVersion: {AppInfos.BuildVersion:F1},Branch: {AppInfos.GitBranch},PatchVersion:{AppInfos.PatchVersion}", style);

            GUILayout.Space(20);
            GUILayout.Label($"GitCommitID: {AppInfos.GitCommitID:F1}", style);

            GUILayout.Space(20);
            GUILayout.Label("ClientVerInfo: " + ClientInfoStr, style);

            GUILayout.Space(20);
            GUILayout.Label("ServerInfo: " + ServerInfoStr, style);

            GUILayout.Space(20);
            if (GUILayout.Button("DeviceInfo", m_ButtonFont))
            {
                m_ShowDeviceInfo = !m_ShowDeviceInfo;
            }
            if (m_ShowDeviceInfo)
            {
                GUILayout.Space(20);
                GUILayout.Label($"Screen Resolution: {GameQuality.ScreenWidth} * {GameQuality.ScreenHeight}", m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label($"Raw Screen Resolution: {GameQuality.RawScreenWidth} * {GameQuality.RawScreenHeight}", m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label("Device: " + SystemInfo.deviceModel, m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label("System Name: " + SystemInfo.operatingSystem, m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label($"System Family: {SystemInfo.operatingSystemFamily}", m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label("CPU: " + SystemInfo.processorType, m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label($"CPU Count: {SystemInfo.processorCount}", m_ItemFont);
                GUILayout.Space(20);
                // FormatNumber inserts thousands separators; e.g. a frequency of 2400 is shown as
                // 2,400.
                GUILayout.Label("CPU Frequency: " + FormatNumber(SystemInfo.processorFrequency) + " MHZ", m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label("Memory: " + FormatNumber(SystemInfo.systemMemorySize) + " M", m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label("Graphics: " + SystemInfo.graphicsDeviceName, m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label("Graphics Memory: " + FormatNumber(SystemInfo.graphicsMemorySize) + " M", m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label($"Graphics Shader Level: {SystemInfo.graphicsShaderLevel}", m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label("Graphics Device Version: " + SystemInfo.graphicsDeviceVersion, m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label($"Graphics Device Type: {SystemInfo.graphicsDeviceType}", m_ItemFont);

                GUILayout.Space(20);
                GUILayout.Label($"Battery Level: {SystemInfo.batteryLevel}", m_ItemFont);
                GUILayout.Space(20);
                GUILayout.Label($"Battery Status: {SystemInfo.batteryStatus}", m_ItemFont);
            }

            GUILayout.Space(20);
            GUILayout.Label("IP: " + m_Ip, style);

            GUILayout.Space(20);
            // Shows GameQuality's default tier next to the current one, so the two can be compared
            // after a manual change.
            GUILayout.Label($"Default Quality: {GameQuality.GetDefaultQuality()}", style);
            GUILayout.Space(20);
            if (GUILayout.Button($"Current Quality: {GameQuality.Quality}", m_ButtonFont))
            {
                m_SettingQuality = !m_SettingQuality;
            }
            if (m_SettingQuality)
            {
                // The loop relies on RenderQuality values from LowQuality to VeryHighQuality being contiguous,
                // since every value in that range gets a button.
                for (GameQuality.RenderQuality i = GameQuality.RenderQuality.LowQuality; i <= GameQuality.RenderQuality.VeryHighQuality; i++)
                {
                    var index = i;
                    GUILayout.Space(20);
                    if (GUILayout.Button($"{index}", m_ItemFont))
                    {
                        // Applies the chosen tier through GameQuality, passing true as the second
                        // argument.
                        GameQuality.SetQuality(index, true);
                    }
                }
            }

            GUILayout.Space(20);
            // This is Unity's own quality level index, separate from GameQuality.Quality above.
            // The buttons below set indices 0, 1 and 2 directly, which address the first three
            // entries in the project's quality settings.
            if (GUILayout.Button($"Quality Level:{QualitySettings.GetQualityLevel()}", m_ButtonFont))
            {
                m_SettingQualityLevel = !m_SettingQualityLevel;
            }
            if (m_SettingQualityLevel)
            {
                GUILayout.Space(20);
                if (GUILayout.Button("Low", m_ItemFont))
                {
                    QualitySettings.SetQualityLevel(0);
                }
                if (GUILayout.Button("Medium", m_ItemFont))
                {
                    QualitySettings.SetQualityLevel(1);
                }
                if (GUILayout.Button("High", m_ItemFont))
                {
                    QualitySettings.SetQualityLevel(2);
                }
            }

            GUILayout.Space(20);
            // Each LOD choice also sets the global _Quality shader float (300 gives 0, 400 gives
            // 1, 500 gives 2). Shaders reading that property then follow the same tier as the LOD
            // cap.
            if (GUILayout.Button($"Shader LOD:{Shader.globalMaximumLOD}", m_ButtonFont))
            {
                m_SettingShaderLod = !m_SettingShaderLod;
            }
            if (m_SettingShaderLod)
            {
                GUILayout.Space(20);
                if (GUILayout.Button("300", m_ItemFont))
                {
                    Shader.globalMaximumLOD = 300;
                    Shader.SetGlobalFloat(Quality, 0);
                }
                if (GUILayout.Button("400", m_ItemFont))
                {
                    Shader.globalMaximumLOD = 400;
                    Shader.SetGlobalFloat(Quality, 1);
                }
                if (GUILayout.Button("500", m_ItemFont))
                {
                    Shader.globalMaximumLOD = 500;
                    Shader.SetGlobalFloat(Quality, 2);
                }
            }

            // Externally registered buttons are drawn last, inside the same vertical group, so
            // they only appear while the panel is open.
            ProcessButtonItem();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Null items are ignored. Adding the same item twice draws it twice, since the list does
        /// not check for duplicates.
        /// </summary>
        public static void AddButtonItem<TCaller>(DTButtonItem item)
        {
            if (item != null)
            {
                m_ButtonItem.Add(item);
            }
        }

        /// <summary>
        /// Uses GUILayout, so it only works during an OnGUI pass; OnGUI calls it inside the open
        /// vertical group.
        /// </summary>
        public static void ProcessButtonItem()
        {
            foreach (var item in m_ButtonItem)
            {
                GUILayout.Space(20);
                // When a value function is present, it is evaluated on every GUI pass so the label
                // stays live; otherwise the stored Value is shown.
                var value = item.valueFunc is null ? item.Value : item.valueFunc();
                if (GUILayout.Button($"{item.Description}: {value}", m_NormalFont))
                {
                    // The callback receives the item itself, so it can change the item's own
                    // fields.
                    item.Callback?.Invoke(item);
                }
            }
        }

        /// <summary>
        /// Resolves the host's own name through DNS and returns the first IPv4 address whose text
        /// starts with either prefix; IPv6 entries are skipped. If none match, every IPv4 address
        /// found is returned joined by spaces with a leading space, e.g. " A B". With no IPv4
        /// address at all, the result is empty.
        /// </summary>
        private string GetIpAddress()
        {
            string result = string.Empty;
            System.Net.IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            if (ipEntry != null && ipEntry.AddressList.Length > 0)
            {
                foreach (var address in ipEntry.AddressList)
                {
                    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        string addrStr = address.ToString();
                        if (addrStr.StartsWith("172.") || addrStr.StartsWith("192."))
                        {
                            return addrStr;
                        }
                        result = $"{result} {addrStr}";
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts a comma every three digits, counting from the right, by walking the decimal
        /// string backwards. For 1234567, digits 7, 6 and 5 are prepended, a comma is added at
        /// count 3, then 4, 3 and 2, a comma at count 6, then 1, giving 1,234,567.
        /// </summary>
        public static string FormatNumber(int num)
        {
            string str = num.ToString();
            int len = str.Length;
            // Strings of three characters or fewer need no separator and are returned as they are.
            if (len <= 3)
            {
                return str;
            }

            string result = string.Empty;
            int digitCount = 0;
            while (len > 0)
            {
                // A comma goes in before each digit whose count from the right is a nonzero
                // multiple of three, so no separator ever trails the last digit.
                if (digitCount > 0 && digitCount % 3 == 0)
                {
                    result = "," + result;
                }
                result = $"{str[len - 1]}{result}";
                --len;
                ++digitCount;
            }

            return result;
        }

        private void ChangeEnv(EnvironmentType envType)
        {
            // Choosing the environment already in use returns here, so it never triggers a
            // restart.
            if (AppInfos.EnvType == envType)
            {
                return;
            }

            string envStr;
            switch (envType)
            {
                case EnvironmentType.BETA:
                    envStr = "beta";
                    break;
                case EnvironmentType.DEV:
                    envStr = "dev";
                    break;
                case EnvironmentType.GOLD:
                    envStr = "gold";
                    break;
                // Any other enum value falls back to the dev string.
                default:
                    envStr = "dev";
                    break;
            }

            // The choice is written before the restart is requested.
            AppInfos.SaveTrickConfig(envStr);
            PlatformUtil.RestartGame();
        }

        /// <summary>
        /// The property ID for the global _Quality float is looked up once when the class is
        /// initialised, instead of on each button press.
        /// </summary>
        private static readonly int Quality = Shader.PropertyToID("_Quality");
    }
}
