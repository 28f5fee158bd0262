// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.V3SDKManager. Init asks the name service at the
// addresses it is given (GET <NameAddress>/batchlocate) where the SDK's entrance service is, trying the next
// address when one fails, and calls back with the answer; GetEntrance then fetches the entrance from there.
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

namespace TGS
{
    public class V3SDKManager
    {
        const string ENTRANCE_SERVICE = "entrance";

        public static V3SDKManager Instance { get; } = new V3SDKManager();

        /// <summary>The signed-in account and character (set by SDKAuth's sign-in; empty before it).</summary>
        public string AccountId { get; internal set; } = string.Empty;
        public string AccountToken { get; internal set; } = string.Empty;
        public string CharacterIdToken { get; internal set; } = string.Empty;

        SDKAppInfo mInfo;

        internal SDKAppInfo Info => mInfo;
        string mEntranceUrl;
        int mTimeoutSeconds = 15;

        public void SetNetworkTimeout(int seconds)
        {
            mTimeoutSeconds = seconds;
        }

        /// <summary>
        /// callback(success, message, data) once the name service has answered (data is its answer);
        /// foundationCallback(success) once the device layer is ready.
        /// </summary>
        public void Init(SDKAppInfo info, Action<bool, string, string> callback, Action<bool> foundationCallback)
        {
            mInfo = info;
            InitAsync(info, callback, foundationCallback).Forget();
        }

        async UniTaskVoid InitAsync(SDKAppInfo info, Action<bool, string, string> callback, Action<bool> foundationCallback)
        {
            await UniTask.Yield();
            foundationCallback?.Invoke(true);
            var error = "no name service address";
            foreach (var address in new[] { info.NameAddress, info.NameAddress2, info.NameAddress3 })
            {
                if (string.IsNullOrEmpty(address))
                {
                    continue;
                }
                var url = address.TrimEnd('/') + "/batchlocate?client_id=" + Uri.EscapeDataString(info.GameId + ":" + info.GameVersion) +
                          "&services=" + ENTRANCE_SERVICE;
                var (ok, text, err) = await GetAsync(url, (int)Math.Max(1, info.InitTimeOut.TotalSeconds));
                Utils.BITraceUtil.Trace("tgs_names_batchlocate", new Dictionary<string, string> { { "url", url }, { "success", ok.ToString() } });
                if (!ok)
                {
                    error = err;
                    continue;
                }
                try
                {
                    var service = JObject.Parse(text)["servers"]?[ENTRANCE_SERVICE];
                    if (service == null)
                    {
                        error = "name service does not know " + ENTRANCE_SERVICE;
                        continue;
                    }
                    mEntranceUrl = $"{service["schema"]}://{service["host"]}{service["path"]}/entrance";
                }
                catch (Newtonsoft.Json.JsonException e)
                {
                    error = "bad name service answer: " + e.Message;
                    continue;
                }
                Utils.LogUtil.Log("name service at " + address + ", entrance at " + mEntranceUrl);
                callback?.Invoke(true, "ok", text);
                return;
            }
            callback?.Invoke(false, error, string.Empty);
        }

        /// <summary>
        /// callback(success, message, data) with the entrance's answer as data; extraQuery, where given, is added to
        /// the entrance request's query.
        /// </summary>
        public void GetEntrance(Action<bool, string, string> callback, string extraQuery = null)
        {
            GetEntranceAsync(callback, extraQuery).Forget();
        }

        async UniTaskVoid GetEntranceAsync(Action<bool, string, string> callback, string extraQuery)
        {
            if (mInfo == null || mEntranceUrl == null)
            {
                await UniTask.Yield();
                callback?.Invoke(false, "V3SDKManager is not initialized", string.Empty);
                return;
            }
            var url = mEntranceUrl + "?client_id=" + Uri.EscapeDataString(mInfo.GameId + ":" + mInfo.GameVersion) +
                      "&bundle_id=" + Uri.EscapeDataString(mInfo.WindowsBundleId ?? string.Empty) +
                      (string.IsNullOrEmpty(extraQuery) ? string.Empty : "&" + extraQuery);
            var (ok, text, err) = await GetAsync(url, mTimeoutSeconds);
            callback?.Invoke(ok, ok ? "ok" : err, ok ? text : string.Empty);
        }

        static async UniTask<(bool ok, string text, string error)> GetAsync(string url, int timeoutSeconds)
        {
            using var www = UnityWebRequest.Get(url);
            www.timeout = timeoutSeconds;
            try
            {
                await www.SendWebRequest();
            }
            catch (Exception)
            {
                // The failure is read from the request's result below.
            }
            if (www.result != UnityWebRequest.Result.Success)
            {
                return (false, null, $"{url}: {www.result} {www.error}");
            }
            return (true, www.downloadHandler.text, null);
        }
    }
}
