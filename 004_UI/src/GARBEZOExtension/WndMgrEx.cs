/*
 * Wires the window manager into the game at startup and removes that wiring at shutdown. Init
 * hooks blur-background callbacks to the main camera, installs a lazily cached material supplier
 * for GARBEZOImage, registers a pre-show check, and hands WndMgr an object pool and a popup push
 * environment. InitUITypes and ScanUITypes both build an ID-to-type table of UI windows. The
 * pre-show check logs any window opened without a player or network connection unless its type is
 * on an allow-list. DeInit undoes the registrations Init made, so the two are meant to be called
 * as a pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using HotFix;
using Logic;
using Network;
using Render.Scene;
using Services.Pool.UObjectPool;
using GARBEZO;
using GARBEZO.Settings;
using GARBEZO.UI;
using UI;
using UnityEngine;
using Utils.Camera;

namespace GARBEZOExtension
{
    /// <summary>
    /// WndMgr的相关扩展
    /// </summary>
    public static class WndMgrEx
    {
        /// <summary>
        /// One lazily created material per image effect, shared by every image that asks for that
        /// effect.
        /// </summary>
        private static Material sGreyMaterial;
        private static Material sOverlayMaterial;
        private static Material sMultiplyMaterial;

        /// <summary>
        /// Reads CConstCfg.Instance.UIMaskClickTime, so the constant config must already be loaded;
        /// the blur callbacks and the ShowUIBefore event registered here are removed again in
        /// DeInit.
        /// </summary>
        public static void Init()
        {
            UICommonBluredBackground.ShowCallback += OnBlurBackgroundShown;
            UICommonBluredBackground.HideCallback += OnBlurBackgroundHidden;
            GARBEZOImage.AssignMaterialPipeline(GetMaterial);
            UIConfig.DisableInteractWhenShowDuration = CConstCfg.Instance.UIMaskClickTime;
            EventMgr.I.RegisterEvent<Type>(TEventTypeCCommon.ShowUIBefore, OnShowUIBefore, typeof(WndMgrEx));
            WndMgr.Init(Singleton<GameObjectPool>.Instance, new PushEnvironment());
        }

        public static void InitUITypes()
        {
            // Times the generated registration so its cost shows in the log next to the number of
            // types found.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            AutoScan.UITypeAutoRegisterGen.AutoRegister();
            var uiTypeDic = AutoScan.UITypeAutoRegisterGen.ID2Types;
            WndMgr.SetUITypes(uiTypeDic);
            sw.Stop();
            D.I?.InfoFormat("WndMgr ScanUITypes {0} types, task {1}ms", uiTypeDic.Count, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Builds the same ID-to-type table by reflection over the assembly that holds Main, taking
        /// every concrete UIBase subclass; the first duplicate ID or missing IdentifierAttribute
        /// stops the scan with an exception naming the types involved.
        /// </summary>
        public static IReadOnlyDictionary<int, Type> ScanUITypes()
        {
            var uiTypeDic = new Dictionary<int, Type>();
            var types = typeof(Main).Assembly.GetTypes();
            foreach (var t in types)
            {
                if (typeof(UIBase).IsAssignableFrom(t) && !t.IsAbstract)
                {
                    var idAttribute = t.GetCustomAttribute<IdentifierAttribute>();
                    if (idAttribute != null)
                    {
                        // TryAdd keeps the first type for an ID, so the error can name both the
                        // existing type and the new one.
                        if (!uiTypeDic.TryAdd(idAttribute.ID, t))
                        {
                            var existedType = uiTypeDic[idAttribute.ID];
                            throw new Exception($"Error: type {t} has same id {idAttribute.ID} as {existedType}");
                        }
                    }
                    else
                    {
                        throw new Exception($"Error: type {t} has no {nameof(IdentifierAttribute)}");
                    }
                }
            }

            return uiTypeDic;
        }

        public static void DeInit()
        {
            WndMgr.DeInit();
            UICommonBluredBackground.ShowCallback -= OnBlurBackgroundShown;
            UICommonBluredBackground.HideCallback -= OnBlurBackgroundHidden;
            EventMgr.I.UnregisterEvent(TEventTypeCCommon.ShowUIBefore, typeof(WndMgrEx));
        }

        /// <summary>
        /// While a blurred background is shown, the main camera is switched off, and it is switched
        /// back on when that background hides.
        /// </summary>
        private static void OnBlurBackgroundShown(UICommonBluredBackground cbb)
        {
            CameraRegister.DisableMainCamera(cbb);
        }

        private static void OnBlurBackgroundHidden(UICommonBluredBackground cbb)
        {
            CameraRegister.EnableMainCamera(cbb);
        }

        /// <summary>
        /// Builds each material on first request and returns the cached instance afterwards;
        /// unknown material types yield null.
        /// </summary>
        private static Material GetMaterial(GARBEZOImage.MaterialType materialType)
        {
            switch (materialType)
            {
                case GARBEZOImage.MaterialType.Grey:
                    if (sGreyMaterial == null)
                        sGreyMaterial = new Material(DisplayKeyExtension.ToDisplayKeyAssetPath("DK_UIImageGrayShader").LoadShader());
                    return sGreyMaterial;
                case GARBEZOImage.MaterialType.Multiply:
                    // Multiply and Overlay use the same shader but separate Material instances, so
                    // each keeps its own keyword state.
                    if (sMultiplyMaterial == null)
                        sMultiplyMaterial = new Material(DisplayKeyExtension.ToDisplayKeyAssetPath("DK_UIImageNormalShader").LoadShader());
                    // Keywords are set again on every call so the returned material is always in
                    // the requested mode, whether it is new or cached.
                    sMultiplyMaterial.EnableKeyword("MULTIPLY");
                    sMultiplyMaterial.DisableKeyword("OVERLAY");
                    return sMultiplyMaterial;
                case GARBEZOImage.MaterialType.Overlay:
                    if (sOverlayMaterial == null)
                        sOverlayMaterial = new Material(DisplayKeyExtension.ToDisplayKeyAssetPath("DK_UIImageNormalShader").LoadShader());
                    sOverlayMaterial.EnableKeyword("OVERLAY");
                    sOverlayMaterial.DisableKeyword("MULTIPLY");
                    return sOverlayMaterial;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Window types that may open without a player or a live connection, such as loading,
        /// reconnect, role and confirm screens; OnShowUIBefore stays silent for them.
        /// </summary>
        private static readonly HashSet<Type> CanOpenUITypesAnyTime = new HashSet<Type>()
        {
            typeof(UILoading),
            typeof(UIReconnect),
            typeof(UICreateRole),
            typeof(UICreateRoleTips),
            typeof(UIRoleSwitch),
            typeof(UIRoleSwitchTips),
            typeof(UITimeOutPopup),
            typeof(UIAppleReviewLogin),
            typeof(UIFloatTips),
            typeof(UIBulletinBoard),
            typeof(UIBulletinBoardPop),
            typeof(UITopResourcePanel),
            typeof(UIConfirmPopup),
            typeof(UIPayFailed),
        };

        /// <summary>
        /// Returns quietly when the type is allowed or a player exists and the network is
        /// connected; otherwise it reports the stack trace and the state of player, network and
        /// reconnect window, but does not block the show.
        /// </summary>
        private static void OnShowUIBefore(Type uiType)
        {
            if (CanOpenUITypesAnyTime.Contains(uiType) || (G.Player != null && Singleton<NetManager>.Instance.IsConnected))
            {
                return;
            }

            var uiReconnect = WndMgr.Get<UIReconnect>();
            // Skips the top five frames so the trace starts nearer the caller that asked to show
            // the window.
            var st = new StackTrace(5, true);
            var uiReconnectStatus = $"exist_{uiReconnect != null}, active_{uiReconnect?.IsActive == true}";
            var playerStatus = G.Player == null ? "null" : "not_null";
            var networkStatus = Singleton<NetManager>.Instance.IsConnected ? "connected" : "not_connected";
            var tags = new Dictionary<string, string>
            {
                ["ui_reconnect"] = uiReconnectStatus,
                ["player"] = playerStatus,
                ["network"] = networkStatus,
            };
            TraceExceptionUtils.TraceWithStacktrace("Show_UI_Warn_" + uiType.Name, st.ToString(), tags);
            D.I?.ErrorFormat("Unexpected show ui {0}, player:[{1}] network:[{2}] ui_reconnect:[{3}]", uiType.Name, playerStatus, networkStatus, uiReconnectStatus);
        }

        /// <summary>
        /// Lets WndMgr ask whether a popup may be queued, with what priority, and whether it may be
        /// shown now, and gives WndMgr a chance to drain its queue whenever the game state changes.
        /// </summary>
        private class PushEnvironment : WndMgr.IPushEnvironment
        {
            private Action mPop;

            /// <summary>
            /// The pop callback comes from WndMgr and is called on every game state change until
            /// Uninitialize clears it and drops the event registration.
            /// </summary>
            public void Initialize(Action pop)
            {
                mPop = pop;
                EventMgr.I.RegisterEvent<int?, int>(TEventType.GameStateChanged, OnGameStateChanged, this);
            }

            public void Uninitialize()
            {
                mPop = null;
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Outside debug builds this always accepts; in debug builds a queue already at
            /// maxCountInDebugMode rejects the popup.
            /// </summary>
            public bool CheckAdd(int curCount, Type uiType, UIData uiData, out int priority)
            {
                if (AppInfos.IsDebug)
                {
                    D.I?.DebugFormat("Popup queue count:{0}, push:{1}", curCount, uiType.Name);
                    if (curCount >= PopupConfig.Instance.maxCountInDebugMode)
                    {
                        D.I?.WarnFormat("Popup queue is full, ignore {0}", uiType.Name);
                        priority = int.MaxValue;
                        return false;
                    }
                }

                // Priority is looked up by the window class name; a window missing from
                // PopupConfig, such as one named only in code, gets int.MaxValue.
                if (!PopupConfig.Instance.TryGetPriority(uiType.Name, out priority))
                {
                    priority = int.MaxValue;
                }

                return true;
            }

            /// <summary>
            /// Allows showing only when a game state is active or pending and that state has
            /// already been entered, so popups wait through a state transition.
            /// </summary>
            public bool CheckShow(Type uiType, UIData uiData)
            {
                var gameStateModule = GameApp.I.GetModule<GameStateModule>();
                if (gameStateModule == null) return false;
                if (gameStateModule.AlreadyOrWillEnterStateID() is not { } curGameStateID) return false;
                return gameStateModule.IsEnteredState(curGameStateID);
            }

            private void OnGameStateChanged(int? from, int to)
            {
                mPop();
            }
        }
    }
}
