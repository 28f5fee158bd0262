using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARBEZO
{
    /// <summary>
    /// One entry of the bundle_source array. Version is kept as raw text and is not parsed here.
    /// </summary>
    public class BundleResource
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
        [JsonProperty(PropertyName = "update_type")]
        public int UpdateType { get; set; }
    }
    
    /// <summary>
    /// Parsed from EntranceInfo.SDKConfigStr during OnInit. Fields absent from that JSON keep their
    /// C# defaults of 0, false or null.
    /// </summary>
    public class EntranceSDKConfig
    {
        /// <summary>
        /// Server id forced during debugging, normally 0
        /// </summary>
        [JsonProperty(PropertyName = "force_server_id")]
        public int ForceServerId { get; set; }
    
        /// <summary>
        /// App version the player is suggested to update to
        /// </summary>
        [JsonProperty(PropertyName = "suggest_update_app_version")]
        public string SuggestUpdateAppVersion { get; set; }

        /// <summary>
        /// Patch size in MB of the suggested app update
        /// </summary>
        [JsonProperty(PropertyName = "suggest_update_app_patch_size_mb")]
        public int SuggestUpdateAppPatchSizeMb { get; set; }

        /// <summary>
        /// Patch size in MB above which the player is notified before downloading
        /// </summary>
        [JsonProperty(PropertyName = "patch_download_notify_size_mb")]
        public int PatchDownloadNotifySizeMb { get; set; }
    
        /// <summary>
        /// Whether this is a store review package
        /// </summary>
        [JsonProperty(PropertyName = "apple_review")]
        public bool AppleReview { get; set; }

        /// <summary>
        /// Download resource additional addresses
        /// </summary>
        [JsonProperty(PropertyName = "additional_cdn_url")]
        public string AdditionalCdnUrl { get; set; }


        /// <summary>
        /// Time used to determine the preferred CDN address
        /// </summary>
        [JsonProperty(PropertyName = "quick_determine_cdn_time")]
        public float QuickDetermineCdnTime { get; set; }
        
        /// <summary>
        /// Whether to skip the patch version comparison
        /// </summary>
        [JsonProperty(PropertyName = "ignore_patch_version_compare")]
        public bool IgnorePatchVersionCompare { get; set; }
        
        /// <summary>
        /// Disk space reserved when downloading patches (unit: bytes)
        /// </summary>
        [JsonProperty(PropertyName = "download_patch_reserved_bytes")]
        public int DownloadPatchReservedSpace { get; set; }
    }

    /// <summary>
    /// Various version-related information
    /// </summary>
    public class EntranceInfo
    {
        /// <summary>
        /// Version number of app
        /// </summary>
        [JsonProperty(PropertyName = "client_version")]
        public string ClientVersion { get; set; }
        /// <summary>
        /// Package Name
        /// </summary>
        [JsonProperty(PropertyName = "bundle_id")]
        public string BundleID { get; set; }
        /// <summary>
        /// Gateway
        /// </summary>
        [JsonProperty(PropertyName = "gate_addr")]
        public string GateAddress { get; set; }
        /// <summary>
        /// Resource version
        /// </summary>
        [JsonProperty(PropertyName = "res_version")]
        public string ResVersion { get; set; }
        /// <summary>
        /// CDN address
        /// </summary>
        [JsonProperty(PropertyName = "cdn_url")]
        public string CdnUrl { get; set; }
        /// <summary>
        /// SDK configuration information
        /// </summary>
        [JsonProperty(PropertyName = "sdk_config")]
        public string SDKConfigStr { get; set; }
        /// <summary>
        /// is it a debug package, 0 ~ 1
        /// </summary>
        [JsonProperty(PropertyName = "flag_debug")]
        public string FlagDebug { get; set; }
        /// <summary>
        /// Maintenance reason
        /// </summary>
        [JsonProperty(PropertyName = "mt_reason")]
        public string MTReason { get; set; }
        /// <summary>
        /// Opening time
        /// </summary>
        [JsonProperty(PropertyName = "open_ts")]
        public long OpenTS { get; set; }
        /// <summary>
        /// Current time
        /// </summary>
        [JsonProperty(PropertyName = "now_ts")]
        public long NowTS { get; set; }
        /// <summary>
        /// Zone number
        /// </summary>
        [JsonProperty(PropertyName = "iso_code")]
        public string IsoCode { get; set; }
        /// <summary>
        /// Hotfix
        /// </summary>
        [JsonProperty(PropertyName = "hotfix")]
        public int Hotfix { get; set; }
        /// <summary>
        /// Client IP
        /// </summary>
        [JsonProperty(PropertyName = "client_ip")]
        public string ClientIP { get; set; }
        /// <summary>
        /// Network authentication string
        /// </summary>
        [JsonProperty(PropertyName = "sign")]
        public string Sign { get; set; }
        /// <summary>
        /// Download URL
        /// </summary>
        [JsonProperty(PropertyName = "download_url")]
        public string DownloadURL { get; set; }
        /// <summary>
        /// Release channel
        /// </summary>
        [JsonProperty(PropertyName = "channel")]
        public string Channel { get; set; }
        /// <summary>
        /// Maintenance start time
        /// </summary>
        [JsonProperty(PropertyName = "mt_start_at_ts")]
        public long MTStartAtTS { get; set; }
        /// <summary>
        /// Maintenance end time
        /// </summary>
        [JsonProperty(PropertyName = "mt_end_at_ts")]
        public long MTEndAtTS { get; set; }
        /// <summary>
        /// Current server time in milliseconds
        /// </summary>
        [JsonProperty(PropertyName = "server_now_ts_millisecond")]
        public long ServerNowTSMillisecond { get; set; }
        /// <summary>
        /// Minimum compatible version
        /// </summary>
        [JsonProperty(PropertyName = "min_compatible_version")]
        public string MinCompatibleVersion { get; set; }
        /// <summary>
        /// Dynamic Resource Version
        /// </summary>
        [JsonProperty(PropertyName = "remote_dyn_res_version")]
        public string RemoteDynResVersion { get; set; }
        /// <summary>
        /// Battle report CDN addresses
        /// </summary>
        [JsonProperty(PropertyName = "battle_report_cdn_url")]
        public string BattleReportCdnUrl { get; set; }
        
        /// <summary>
        /// Bundle resource versions
        /// </summary>
        [JsonProperty(PropertyName = "bundle_source")]
        public BundleResource[] BundleSources { get; set; }
        
        #region on json
        /// <summary>
        /// Decompose GateAddress into a list
        /// </summary>
        [JsonIgnore]
        public List<string> GateAddressList { get; private set; }
        /// <summary>
        /// Remaining maintenance time in milliseconds
        /// </summary>
        [JsonIgnore]
        public long MaintainTime { get; private set; }
        /// <summary>
        /// Lowest support Version
        /// </summary>
        [JsonIgnore]
        public Version MinimumCompatibleVersion { get; private set; }
           
        /// <summary>
        /// Parsed SDK configuration
        /// </summary>
        [JsonIgnore]
        public EntranceSDKConfig SDKConfig { get; private set; }
        /// <summary>
        /// Forced server id
        /// </summary>
        [JsonIgnore]
        public int ForceServerId => null != SDKConfig ? SDKConfig.ForceServerId : 0;
        /// <summary>
        /// Whether it is a review package
        /// </summary>
        [JsonIgnore]
        public bool AppleReview => null != SDKConfig && SDKConfig.AppleReview;
        /// <summary>
        /// Resource additional address
        /// </summary>
        [JsonIgnore]
        public string AdditionalCdnUrl => null != SDKConfig ? SDKConfig.AdditionalCdnUrl ?? string.Empty : string.Empty;
        /// <summary>
        /// Time used to determine the preferred CDN
        /// </summary>
        [JsonIgnore]
        public float QuickDetermineCdnTime => null != SDKConfig ? SDKConfig.QuickDetermineCdnTime : 3f;
        
        /// <summary>
        /// This is false when no SDK config is present, so the patch version comparison is done by
        /// default.
        /// </summary>
        [JsonIgnore]
        public bool IgnorePatchVersionCompare => null != SDKConfig && SDKConfig.IgnorePatchVersionCompare;
        
        /// <summary>
        /// Download Disk Space
        /// </summary>
        [JsonIgnore]
        public int DownloadPatchReservedSpace => null != SDKConfig ? SDKConfig.DownloadPatchReservedSpace : (1 << 20) * 2;
        #endregion
        
        /// <summary>
        /// Call this after the JSON has been deserialized, because it reads the deserialized
        /// fields. Until it runs, GateAddressList and MinimumCompatibleVersion are null and
        /// SDKConfig is null. The SDK-derived properties therefore return their defaults before
        /// this call.
        /// </summary>
        public void OnInit()
        {
            HandleGateAddress();         
            // A missing minimum version falls back to the app's own version, so the client always
            // counts as compatible with itself.
            if (string.IsNullOrEmpty(MinCompatibleVersion))
            {
                MinimumCompatibleVersion = new Version(AppInfos.Version);
            }
            else
            {
                // System.Version throws on strings it cannot parse, such as a single number with
                // no minor part or non-numeric text. A malformed server value therefore stops
                // OnInit before SDKConfig and MaintainTime are set.
                MinimumCompatibleVersion = new Version(MinCompatibleVersion);
            }
            // sdk_config arrives as a JSON string nested inside the outer JSON, so it is parsed a
            // second time here. Malformed text throws from JsonConvert.
            SDKConfig = string.IsNullOrEmpty(SDKConfigStr) ? null : JsonConvert.DeserializeObject<EntranceSDKConfig>(SDKConfigStr);
            // Time is taken from the local device clock, not from NowTS or ServerNowTSMillisecond,
            // so a wrong device clock shifts the remaining time.
            var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var timeStamp = (long)(DateTime.UtcNow - start).TotalMilliseconds;
            var now = timeStamp / 1000;
            // OpenTS is compared in seconds but MTEndAtTS in milliseconds. Both branches give
            // MaintainTime in milliseconds. For example, OpenTS 120 seconds ahead gives (120) *
            // 1000 = 120000 ms. Opening time is checked first, so a pending open wins over a
            // maintenance end time.
            if (now < OpenTS)
            {
                MaintainTime = (OpenTS - now) * 1000;
            }
            else if (timeStamp < MTEndAtTS)
            {
                // When neither branch matches, MaintainTime keeps its earlier value, which is 0 on
                // a freshly deserialized object. It is not reset on a second call.
                MaintainTime = MTEndAtTS - timeStamp;
            }
        }
        private void HandleGateAddress()
        {
            // For an empty or null address, GateAddressList stays null rather than becoming an
            // empty list, so callers must check for null.
            if (string.IsNullOrEmpty(GateAddress))
            {
                return;
            }
            // Empty entries are kept. For example, "a;b;" yields three items, the last being an
            // empty string.
            GateAddressList = new List<string>(GateAddress.Split(';'));
        }
    }
}
