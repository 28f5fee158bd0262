/*
 * Starts loading the Home scene early during login for a returning player, and preloads the UIMain
 * window once the scene has loaded. It runs only when no preload has started, the game state ID is
 * 0, a last player ID is stored and the login player level is above 1.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using Services.Scene;
using System.Collections.Generic;
using GARBEZO;
using UI;
using UnityEngine;

namespace Logic
{
    public static class Preload
    {
        private static bool sPreloading;

        public static void PreloadForLogin()
        {
            if (sPreloading)
            {
                return;
            }
            if (GameApp.I.GetModule<GameStateModule>().CurStateID != 0)
            {
                return;
            }
            string lastPlayerId = PlayerPrefs.GetString("last_player_id", "");
            // Skips when no last player ID is stored or the login player level is 1 or lower.
            if (string.IsNullOrEmpty(lastPlayerId) || Singleton<TgsHelper>.Instance.GetLoginPlayerLevel() <= 1)
            {
                return;
            }
            var traceData = new Dictionary<string, string>
            {
                ["playerID"] = lastPlayerId ?? string.Empty,
                ["playerLevel"] = Singleton<TgsHelper>.Instance.GetLoginPlayerLevel().ToString()
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("PreloadHome", traceData);
            D.I?.DebugFormat("preload home for last player {0} level {1}", lastPlayerId, Singleton<TgsHelper>.Instance.GetLoginPlayerLevel());
            // Set before the load starts and never reset here, so at most one preload runs per
            // process.
            sPreloading = true;
            // UIMain is preloaded only after the Home scene load completes.
            Singleton<UnitySceneService>.Instance.LoadSceneAsync(new LoadSceneData("Home", true), null).ContinueWith(_ =>
            {
                WndMgr.Preload<UIMain>();
            });
        }
    }
}
