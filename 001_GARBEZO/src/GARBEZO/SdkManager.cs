/*
 * Keeps the player's session values and turns each trace into one debug log line. Each public
 * Trace method builds its own attributes and passes a kind, an event name and those attributes to
 * the private Trace. Trace copies them, adds the session values, lets AddBiAttributes change the
 * result and logs it. Pause and resume share a flag, so a resume is logged only after a pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// The game's front for its analytics and attribution SDKs. Each trace carries the common
    /// attributes (user, server, session, client IP, quality, and those AddBiAttributes adds) and
    /// is written to the log, where the SDKs would send it on.
    /// </summary>
    public class SdkManager : Singleton<SdkManager>
    {
        /// <summary>
        /// Adds device attributes to every trace.
        /// </summary>
        public Action<Dictionary<string, string>> AddBiAttributes;

        public string DevicePushToken { get; private set; }
        public string DevicePushType { get; private set; }
        public string FirebaseInstanceID { get; private set; } = string.Empty;

        /// <summary>
        /// Trace adds these to each line. The setters turn null into empty, and mServerID stays 0
        /// until SetServerID.
        /// </summary>
        string mUserID = string.Empty;
        string mUserName = string.Empty;
        int mServerID;
        string mSessionID = string.Empty;
        string mClientIP = string.Empty;
        string mGameQuality = string.Empty;
        string mAdid;
        bool mPaused;

        public void SetUserID(string userID) => mUserID = userID ?? string.Empty;
        public void SetUserName(string userName) => mUserName = userName ?? string.Empty;
        public void SetServerID(int serverID) => mServerID = serverID;
        public void SetSessionID(string sessionID) => mSessionID = sessionID ?? string.Empty;
        public void SetClientIP(string clientIP) => mClientIP = clientIP ?? string.Empty;
        public void SetGameQuality(string quality) => mGameQuality = quality ?? string.Empty;

        /// <summary>
        /// The attribution id, known once InitAdjust has run.
        /// </summary>
        public string GetAdid() => mAdid;

        /// <summary>
        /// Starts attribution with the device's UDID.
        /// </summary>
        public void InitAdjust(string udid)
        {
            // GetAdid returns the udid itself, and null before the first InitAdjust.
            mAdid = udid;
            TraceApplicationLog("InitAdjust", new Dictionary<string, string> { { "udid", udid ?? string.Empty } });
        }

        public void OnAppPause()
        {
            mPaused = true;
            // Logged on each call, even when already paused.
            TraceApplicationLog("AppPause");
        }

        public void OnAppResume()
        {
            // A resume with no pause before it, such as a second resume in a row, is dropped.
            if (!mPaused)
            {
                return;
            }
            mPaused = false;
            TraceApplicationLog("AppResume");
        }

        public void TraceApplicationLog(string eventName, Dictionary<string, string> attrs = null)
        {
            Trace("app_log", eventName, attrs);
        }

        public void TraceBIEvent(object eventInfo, object msg, Dictionary<string, string> attrs = null)
        {
            // Copied so the caller's dictionary is left unchanged; a caller key "msg" is replaced.
            var data = attrs != null ? new Dictionary<string, string>(attrs) : new Dictionary<string, string>();
            data["msg"] = msg?.ToString() ?? string.Empty;
            Trace("bi_event", eventInfo?.ToString(), data);
        }

        public void TraceUserFte(string taskId, string taskType, string eventId = "", Dictionary<string, string> attrs = null)
        {
            // taskId is both the event name and the task_id attribute; null task values pass
            // through.
            var data = attrs != null ? new Dictionary<string, string>(attrs) : new Dictionary<string, string>();
            data["task_id"] = taskId;
            data["task_type"] = taskType;
            data["event_id"] = eventId ?? string.Empty;
            Trace("user_fte", taskId, data);
        }

        public void TraceUserClientSetting(string item, string beforeValue, string afterValue, string eventId = "",
            Dictionary<string, string> attrs = null)
        {
            var data = attrs != null ? new Dictionary<string, string>(attrs) : new Dictionary<string, string>();
            data["before"] = beforeValue ?? string.Empty;
            data["after"] = afterValue ?? string.Empty;
            data["event_id"] = eventId ?? string.Empty;
            Trace("user_client_setting", item, data);
        }

        public void TraceClientHttpRequest(string version, string scheme, string host, int port, string path,
            string method, int code, string errorMessage, string remoteAddress, int timeTotal)
        {
            Trace("client_http_request", $"{method} {scheme}://{host}:{port}{path}", new Dictionary<string, string>
            {
                { "version", version }, { "code", code.ToString() }, { "error", errorMessage ?? string.Empty },
                { "remote", remoteAddress ?? string.Empty }, { "time_total", timeTotal.ToString() },
            });
        }

        public void TraceAnalyticsEvent(string eventName, string paramName, double value)
        {
            // The "R" format round-trips the double, so 0.1 is written as "0.1".
            Trace("analytics", eventName, new Dictionary<string, string> { { paramName, value.ToString("R") } });
        }

        public void TracePurchase(string currency, string amount, Dictionary<string, object> customData)
        {
            // Null custom values become empty text; currency and amount then replace custom keys
            // of the same names.
            var data = customData?.ToDictionary(p => p.Key, p => p.Value?.ToString() ?? string.Empty)
                       ?? new Dictionary<string, string>();
            data["currency"] = currency ?? string.Empty;
            data["amount"] = amount ?? string.Empty;
            Trace("purchase", "purchase", data);
        }

        public void TraceRegister()
        {
            Trace("register", "register", null);
        }

        public void LogException(Exception exception)
        {
            // Unlike the traces, no session attributes are added.
            D.I?.Error("[SDK] exception", exception);
        }

        void Trace(string kind, string eventName, Dictionary<string, string> attrs)
        {
            // Without a logger every trace is dropped, and the AddBiAttributes handler is not
            // called either.
            if (D.I == null)
            {
                return;
            }
            // Caller attributes go in first, so the common keys below replace any caller key of
            // the same name. user_id, server_id and session_id are written even when empty; the
            // other three are written only when set.
            var data = attrs != null ? new Dictionary<string, string>(attrs) : new Dictionary<string, string>();
            data["user_id"] = mUserID;
            data["server_id"] = mServerID.ToString();
            data["session_id"] = mSessionID;
            if (!string.IsNullOrEmpty(mUserName)) data["user_name"] = mUserName;
            if (!string.IsNullOrEmpty(mClientIP)) data["client_ip"] = mClientIP;
            if (!string.IsNullOrEmpty(mGameQuality)) data["quality"] = mGameQuality;
            // Runs last, so the handler sees every attribute and can add, change or remove any of
            // them before the line is written.
            AddBiAttributes?.Invoke(data);
            D.I?.DebugFormat("[SDK] {0} {1} {2}", kind, eventName,
                string.Join(",", data.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
