/*
 * Manages UI windows through static state. Init builds a persistent UIRoot, a full-screen top
 * obstacle and one LayeredContainer per UILayer, and Show, Hide and Get reach the container chosen
 * by the UI type's layer. Each container holds live UIBase instances, drawn from and returned to a
 * shared Cache, plus a ShowSequence linked list that records every show as a node, so one UI may
 * hold several records, attach under a parent or join a focus stack. Showing and hiding run as
 * fire-and-forget async work checked with operation tokens, and a priority-sorted push queue shows
 * one entry at a time through an IPushEnvironment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// All members are static and share state, so Init must run before any Show, Hide or Preload
    /// can reach a container: before it, GetLayeredContainer scans an empty list and returns null.
    /// DeInit undoes Init in reverse order, clearing UIs and pushes first, then containers, the
    /// pool reference, the camera and the root.
    /// </summary>
    public static class WndMgr
    {
        /// <summary>
        /// 如果UI需要手动控制标记启动，可作为UIData的基类
        /// </summary>
        public interface IPushEnvironment
        {
            /// <summary>
            /// 初始化[UnityEngine.Application.InitDone]后必须调用[pop]委托推送队列的第一个元素
            /// </summary>
            /// <param name="pop">WndMgr的Pop</param>
            void Initialize(Action pop);
            /// <summary>
            /// 反初始化
            /// </summary>
            void Uninitialize();
            /// <summary>
            /// 检查是否可以加入推送队列，并返回优先级
            /// 通常优先级越低越应该先出现，例如引导UI应该会阻挡玩家点击除了本身之外的任何地方，那么该UI的优化级应该是最低的
            /// 不满足优先级条件的UI应该丢弃，例如合成UI点击合成时发现条件不满足，则应该返回false
            /// </summary>
            /// <param name="curCount">当前队列数</param>
            /// <param name="uiType">UI类型</param>
            /// <param name="uiData">UI数据</param>
            /// <param name="priority">优先级</param>
            /// <returns>是否可以添加</returns>
            bool CheckAdd(int curCount, Type uiType, UIData uiData, out int priority);
            /// <summary>
            /// 检查UI是否可以出现
            /// 虽然<see cref="CheckAdd"/>最终会调用该方法，但第一次弹出指定UI时执行该检查时会发现被进程标记，因此需要将[Entry]点击触发与该方法独立出来
            /// </summary>
            /// <param name="uiType">UI类型</param>
            /// <param name="uiData">UI数据</param>
            /// <returns>是否可以出现</returns>
            bool CheckShow(Type uiType, UIData uiData);

        }

        /// <summary>
        /// Full-screen blocking canvas built once by CreateTopObstacle as a child of UIRoot; it
        /// stays inactive until ShowTopObstacle, and is set to null in DeInit when UIRoot, and with
        /// it this child, is destroyed.
        /// </summary>
        private static GameObject sTopObstacle;

        /// <summary>
        /// Reference count for the top obstacle: each ShowTopObstacle adds one and each
        /// HideTopObstacle removes one, so after two shows the obstacle stays visible until the
        /// second hide; surplus hides clamp the count back to zero instead of letting it go
        /// negative.
        /// </summary>
        private static int sShowTopObstacleCount;

        /// <summary>
        /// Created lazily by GetCancellationToken, then cancelled and disposed by Clear and
        /// HideAll, so every token handed out before either call is cancelled and the next request
        /// gets a token from a new source.
        /// </summary>
        private static CancellationTokenSource sGlobalCts;
        
        /// <summary>
        /// Looked up in Init by the "UICamera" tag; the scene must contain such an object with a
        /// Camera, because FindWithTag returns null otherwise and the GetComponent call then
        /// throws.
        /// </summary>
        public static Camera UICamera { get; private set; }

        /// <summary>
        /// Persistent parent created by Init and kept across scene loads with DontDestroyOnLoad;
        /// UIs are moved back under it when hidden, cleared or released to the cache.
        /// </summary>
        public static Transform UIRoot { get; private set; }

        /// <summary>
        /// Any value other than Allow makes Preload, Show, Hide and ShowAsSub refuse to act. Clear
        /// and HideAll switch it to their own reject values for their whole run, so Show or Hide
        /// requests made from callbacks fired during those passes are dropped.
        /// </summary>
        private static UIOperateAuthority sOperateAuthority = UIOperateAuthority.Allow;
        public static UIOperateAuthority OperateAuthority
        {
            get => sOperateAuthority;
            private set
            {
                // The change event fires only on a real change and carries the old value, then the
                // new one; assigning the current value again fires nothing.
                if (sOperateAuthority != value)
                {
                    var oldValue = sOperateAuthority;
                    sOperateAuthority = value;
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.UIOperateAuthorityChanged, oldValue, sOperateAuthority);
                }
            }
        }

        /// <summary>
        /// Types listed here keep their newest show record during the next HideAll only; HideAll
        /// sets this back to null when it finishes, so it must be filled again before each HideAll
        /// that should spare them.
        /// </summary>
        public static ICollection<Type> HideAllSkipOnceTypes { get; set; } = null;

        /// <summary>
        /// Holds the result of NameToLayer("UI"), evaluated once when the class is first used; it
        /// is assigned to GameObject.layer through LayerMask's implicit conversion to int.
        /// </summary>
        public static LayerMask UIMask { get; } = LayerMask.NameToLayer("UI");

#region Internals

        /// <summary>
        /// Receives per-frame ticks only through Update(deltaTime); other internal code registers
        /// work with it through the IUpdatesCollection view below.
        /// </summary>
        private static readonly Updater Updater = new Updater(); 

        internal static IUpdatesCollection UpdatesCollection => Updater;

        /// <summary>
        /// Stored by Init and reset to null by DeInit.
        /// </summary>
        internal static IGameObjectPool GameObjectPool {get; private set;}

        /// <summary>
        /// One container per UILayer, sorted by ascending layer once in Init. Clear and HideAll
        /// walk it from the end, so higher layers are emptied first, while Hide(string) and
        /// GetByTypeName walk it from the start and stop at the first match.
        /// </summary>
        private static readonly List<LayeredContainer> LayeredContainers = new List<LayeredContainer>();

        /// <summary>
        /// Shared cache of idle UI instances across all layers; once about six are held, Release
        /// starts evicting through DestroyUI.
        /// </summary>
        private static readonly Cache Pool = new Cache(6, DestroyUI);

#endregion

        /// <summary>
        /// 初始化
        /// <para>在由程序控制UI播放表现(Show/Hide)的过程中, 策划(或者说仅UI编辑器)操作该UI有可能导致UI表现行为与程序预期不符(完全可能产生很难演绎的场景)</para>
        /// <para>因此UI编辑器中可以设计相应的限制，不过需要十分谨慎的评估，避免将限制的条件变得太严格(导致不必要的工作量)</para>
        /// </summary>
        public static void Init(IGameObjectPool gameObjectPool, IPushEnvironment pushEnvironment)
        {
            // Order matters: UIRoot and UICamera must be set before CreateTopObstacle, which
            // parents the obstacle under UIRoot and points its canvas at UICamera. The push
            // environment receives Pop first, so if it ran Pop synchronously inside Initialize
            // with an entry queued, ShowImpl would find no container yet.
            GameObjectPool = gameObjectPool;
            SetPushEnvironment(pushEnvironment);
            GameObject obj = new GameObject("UIRoot");
            UnityEngine.Object.DontDestroyOnLoad(obj);
            UIRoot = obj.transform;
            UIRoot.localPosition = Vector3.zero;
            UICamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            UICamera.enabled = true;
            CreateTopObstacle();
            InitLayeredContainers();
        }

        public static void DeInit()
        {
            // Clear(true) runs while the containers still exist, so every UI is released and
            // cached instances are destroyed before the lists are dropped. Destroying UIRoot also
            // destroys the obstacle beneath it, which is why sTopObstacle only needs nulling here.
            Clear(true);
            SetPushEnvironment(null);
            LayeredContainers.Clear();
            GameObjectPool = null;
            UICamera = null;
            sShowTopObstacleCount = 0;
            if (UIRoot != null)
            {
                GameObject.Destroy(UIRoot.gameObject);
                UIRoot = null;
                sTopObstacle = null;
            }
        }

        /// <summary>
        /// Must be called by the host every frame; all registered per-frame work runs through
        /// Updater.
        /// </summary>
        public static void Update(float deltaTime)
        {
            Updater.Update(deltaTime);
        }

        public static void Preload<T>()
            where T : UIBase
        {
            Preload(typeof(T));
        }

        /// <summary>
        /// Loads a UI's resources ahead of its first show. Nothing happens when authority is not
        /// Allow, when an instance of the type is already live in its container, or when an idle
        /// one already sits in the cache.
        /// </summary>
        public static void Preload(Type uiType)
        {
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.WarnFormat("WndMgr preload {0} rejected {1}", uiType, sOperateAuthority);
                return;
            }
            GetLayeredContainer(uiType)?.PreloadUI(uiType);
        }

        /// <summary>
        /// 显示 [T] UI
        /// </summary>
        /// <param name="data">UI数据</param>
        /// <param name="forceNewRecord">强制为UI创建一个新的显示记录(多次的显示节点就涉及``显示顺序``, 而该接口会创建一个独立的``显示顺序``, 即不受其他显示顺序的影响， 其他显示顺序也不会被该顺序的行为影响)</param>
        /// <param name="onFinish">完成回调函数.<paramref name="UIBase"/>: ui实例, 若显示未成功则为null, 而不是停留在显示或被强制隐藏的</param>
        /// <param name="state">可被委托在回调时使用(主要用于避免显示时使用lambda或闭包,造成GC)</param>
        /// <returns>UI实例(无论调用后是否成功均返回, 即便是强制隐藏的也会返回)</returns>
        public static T Show<T>(UIData data = null, bool forceNewRecord = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0) 
            where T : UIBase, new()
        {
            // Returns null when the call is rejected or no container exists. Otherwise the
            // instance comes back at once while loading and showing continue asynchronously, so at
            // return it is usually not yet shown.
            return ShowImpl(typeof(T), data, forceNewRecord, null, onFinish, state, callerMemberName, callerFilepath, callerLineNumber) as T;
        }
        
        public static UIBase Show(Type uiType, UIData data = null, bool forceNewRecord = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0) 
        {
            return ShowImpl(uiType, data, forceNewRecord, null, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }

        /// <summary>
        /// 显示 [uiType] UI，并且确保在其[TAfter]后被显示
        /// </summary>
        public static UIBase ShowAfter<TAfter>(Type uiType, UIData data = null, bool forceNewRecord = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0) 
            where TAfter : UIBase, new()
        {
            // TAfter must already have a live instance with a show record, or nothing is shown and
            // null is returned. Its newest record becomes the reference, so the new or reused
            // record is placed directly after it in the show order, which in turn drives depth
            // sorting.
            if(!TryGetLatestShowSequenceNode(typeof(TAfter), out var node))
                return null;
            return ShowImpl(uiType, data, forceNewRecord, node, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }

        /// <summary>
        /// 显示 [T] UI，并且确保在其[TAfter]后被显示
        /// </summary>
        /// <param name="data">UI数据</param>
        /// <param name="forceNewRecord">强制为UI创建一个新的显示记录(多次的显示节点就涉及``显示顺序``, 而该接口会创建一个独立的``显示顺序``, 即不受其他显示顺序的影响， 其他显示顺序也不会被该顺序的行为影响)</param>
        /// <param name="onFinish">完成回调函数.<paramref name="UIBase"/>: ui实例, 若显示未成功则为null, 而不是停留在显示或被强制隐藏的</param>
        /// <param name="state">可被委托在回调时使用(主要用于避免显示时使用lambda或闭包,造成GC)</param>
        /// <returns>UI实例, 若未成功确保在[TAfter]被显示, 则返回null</returns>
        public static T ShowAfter<T, TAfter>(UIData data = null, bool forceNewRecord = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0) 
            where T : UIBase, new()
            where TAfter : UIBase, new()
        {
            // Same lookup as the non-generic ShowAfter; the result is also cast to T, and a failed
            // lookup of TAfter's record returns null without showing T.
            if(!TryGetLatestShowSequenceNode(typeof(TAfter), out var node))
                return null;
            return ShowImpl(typeof(T), data, forceNewRecord, node, onFinish, state, callerMemberName, callerFilepath, callerLineNumber) as T;
        }

        public static void Hide<T>(bool instant = false)
            where T : UIBase
        {
            Hide(typeof(T), instant);
        }

        /// <summary>
        /// Hides only the UI's newest show record; if the same UI still has an older record,
        /// DoHideAsync re-shows it with that record's data instead of closing the window.
        /// </summary>
        public static void Hide(Type uiType, bool instant = false)
        {
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.WarnFormat("WndMgr hide {0} rejected {1}", uiType, sOperateAuthority);
                return;
            }
            var containter = GetLayeredContainer(uiType);
            containter?.HideUI(uiType, instant);
        }

        /// <summary>
        /// Matches the short type Name, not the full name, and hides the first match in ascending
        /// layer order, so two types sharing a Name in different namespaces resolve to whichever
        /// lives in the lower layer.
        /// </summary>
        public static void Hide(string uiTypeName, bool instant = false)
        {
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.WarnFormat("WndMgr hide {0} rejected {1}", uiTypeName, sOperateAuthority);
                return;
            }
            foreach(var container in LayeredContainers)
            {
                var ui = container.GetUI(uiTypeName);
                if(ui != null)
                {
                    container.HideUI(ui.GetType(), instant);
                    return;
                }
            }
        }

        /// <summary>
        /// 清理所有UI(无论当前显示与否)(用于需要释放所有资源时，比如切换场景等)
        /// </summary>
        /// <param name="clearPushes">是否清理队列中的界面</param>
        public static void Clear(bool clearPushes = false)
        {
            // A Clear that starts while authority is not Allow is passed to ErrorFormat but still
            // proceeds.
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr clear exception {0}", sOperateAuthority);
            }

            // Sequence: block re-entry, cancel outstanding global tokens, optionally drop queued
            // pushes, empty containers from the top layer down, then destroy everything cached,
            // including instances ClearAllUI has just released; authority returns to Allow at the
            // end.
            OperateAuthority = UIOperateAuthority.Reject_In_Clear;
            CancelGlobalCts();
            if (clearPushes)
                ClearPushes();
            for (int i = LayeredContainers.Count - 1; i >= 0; i--)
                LayeredContainers[i].ClearAllUI();
            Pool.DestroyAll();
            OperateAuthority = UIOperateAuthority.Allow;
        }

        public static void HideAll()
        {
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr hide all exception {0}", sOperateAuthority);
            }
            
            // Unlike Clear, HideAll keeps cached instances alive and keeps queued pushes, only
            // trimming them first so shown entries stop listening for hide events before their
            // windows close. Pop is not called afterwards, so the queue resumes only on the next
            // push or the next Pop call from the environment.
            OperateAuthority = UIOperateAuthority.Reject_In_HideAll;
            CancelGlobalCts();
            TrimPushes();
            for (int i = LayeredContainers.Count - 1; i >= 0; i--)
                LayeredContainers[i].HideAllUI();
            HideAllSkipOnceTypes = null;
            OperateAuthority = UIOperateAuthority.Allow;
        }

        /// <summary>
        /// 获取除[excepts]中类容的且当前显示的最上层UI
        /// </summary>
        /// <param name="layer">UI层级</param>
        /// <returns>UI实例</returns>
        public static UIBase GetLayerTop(UILayer layer, HashSet<Type> excepts = null)
        {
            // Returns the last UI in the layer's drawing order that is active, not flagged
            // IgnoreAsTop and whose type is not in excepts; null when none qualifies or the layer
            // has no container.
            return GetLayeredContainer(layer)?.GetTop(excepts);
        }

        /// <summary>
        /// 获取制定层级的UI
        /// </summary>
        /// <param name="layer">UI层级</param>
        /// <returns>该层级中显示的所有UI，若未获得层级则返回空，该数据不可被修改且不可持有！！！</returns>
        public static IReadOnlyList<UIBase> GetLayerUIs(UILayer layer)
        {
            // When the layer has no container an empty array comes back instead of null, so
            // callers can iterate without a null check; the list also includes UIs that are still
            // loading.
            return GetLayeredContainer(layer)?.AllUIs ?? Array.Empty<UIBase>();
        }

        public static T Get<T>()
            where T : UIBase
        {
            return Get(typeof(T)) as T;
        }

        public static UIBase Get(Type type)
        {
            // Looks only in the container of the type's layer and matches the exact runtime type,
            // so a subclass instance is not returned for its base type.
            return GetLayeredContainer(type)?.GetUI(type);
        }
        
        public static UIBase GetByTypeName(string typeName)
        {
            // Same first-match-by-Name rule as Hide(string): containers are searched in ascending
            // layer order.
            foreach(var container in LayeredContainers)
            {
                var ui = container.GetUI(typeName);
                if(ui != null)
                    return ui;
            }
            return null;
        }

#region Lic
        internal static CancellationToken GetCancellationToken()
        {
            // Reuses the current source until Clear or HideAll cancels and disposes it; the next
            // call after that builds a new source.
            if(sGlobalCts == null)
                sGlobalCts = new CancellationTokenSource();
            return sGlobalCts.Token;
        }

        internal static void ShowTopObstacle()
        {
            // Does nothing before Init or after DeInit, when no obstacle exists, so such calls are
            // not counted and need no matching hide.
            if (sTopObstacle)
            {
                ++sShowTopObstacleCount;
                sTopObstacle.SetActive(true);
            }
        }

        internal static void HideTopObstacle()
        {
            if (sTopObstacle)
            {
                --sShowTopObstacleCount;
                // Example: with a count of 2, one hide leaves 1 and the obstacle stays active; the
                // next hide reaches 0 and deactivates it; a third hide would give -1, which is
                // reset to 0.
                if (sShowTopObstacleCount <= 0)
                {
                    sTopObstacle.SetActive(false);
                    sShowTopObstacleCount = 0;
                }
            }
        }

        /// <summary>
        /// 该UI是否是独立显示的(而非被[ShowAsSub]显示的)
        /// </summary>
        internal static bool IsIndependentShown(Type uiType)
        {
            // A UI counts as independently shown only when its newest record has no AttachData,
            // meaning it came from Show rather than ShowAsSub; a missing UI, or one with no
            // record, gives false.
            var container = GetLayeredContainer(uiType);
            if(container ==  null)
                return false;
            var ui = container.GetUI(uiType);
            if(ui == null)
                return false;
            return container.IsIndependentShown(ui);
        }

        private static bool TryGetLatestShowSequenceNode(Type uiType, out ShowSequenceNode node, bool logError = true)
        {
            // Fails at three points, each leaving node null: no container for the type's layer, no
            // live instance of the type, or a live instance with no record left. DestroyUI passes
            // logError false because a miss is the expected case there.
            var containter = GetLayeredContainer(uiType);
            if(containter == null)
            {
                if(logError)
                    GARBEZO.D.I?.ErrorFormat("WndMgr show {0} not found container", uiType);
                node = null;
                return false;
            }

            var ui = containter.GetUI(uiType);
            if(ui == null)
            {
                if(logError)
                    GARBEZO.D.I?.ErrorFormat("WndMgr show {0} not found ui", uiType);
                node = null;
                return false;
            }

            node = containter.GetLatestShowSequenceNode(ui);
            if(node == null)
            {
                if(logError)
                    GARBEZO.D.I?.ErrorFormat("WndMgr show {0} not found node", uiType);
                return false;
            }
            return true;
        }

        private static UIBase ShowImpl(Type uiType, UIData data, bool forceNewRecord, ShowSequenceNode previousNode, Action<object, UIBase> onFinish, object state, string callerMemberName, string callerFilepath, int callerLineNumber)
        {
            // Every plain show funnels here with null AttachData, so the record is independent
            // and, when the UI's Stack flag is set, joins the focus stack.
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.WarnFormat("WndMgr show {0} rejected {1}", uiType, sOperateAuthority);
                return null;
            }
            var containter = GetLayeredContainer(uiType);
            if(containter == null)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr show {0} not found container", uiType);
                return null;
            }

            return containter.ShowUI(uiType, data, null, previousNode, forceNewRecord, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }

        private static void CreateTopObstacle()
        {
            // Builds a camera-space canvas rendered by UICamera, with a screen-size scaler and its
            // own GraphicRaycaster, so it takes raycasts independently of the window canvases; the
            // stopwatch only times this for a debug message.
            ValueStopwatch sw = ValueStopwatch.StartNew();
            sTopObstacle = new GameObject("TopObstacle", typeof(RectTransform));
            sTopObstacle.layer = UIMask;
            sTopObstacle.transform.SetParent(UIRoot, false);
            var canvas = sTopObstacle.AddComponent<Canvas>();
            canvas.sortingOrder = 32767;
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = UICamera;
            var scaler = sTopObstacle.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(1080f, 1920f);
            scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            scaler.referencePixelsPerUnit = 100f;
            sTopObstacle.AddComponent<GraphicRaycaster>();

            // The child is anchored from (0,0) to (1,1) with zero offsets, so it stretches over
            // the whole obstacle canvas, and raycastTarget is switched on so the raycaster can hit
            // it anywhere on screen.
            GameObject raycastGO = new GameObject("Raycast", typeof(RectTransform), typeof(CanvasRenderer));
            raycastGO.layer = UIMask;
            var raycastRect = raycastGO.GetComponent<RectTransform>();
            raycastRect.SetParent(sTopObstacle.transform, false);
            raycastRect.anchoredPosition = Vector2.zero;
            raycastRect.anchorMin = Vector2.zero;
            raycastRect.anchorMax = Vector2.one;
            raycastRect.offsetMin = Vector2.zero;
            raycastRect.offsetMax = Vector2.zero;
            var raycast = raycastGO.AddComponent<GARBEZOEmpty4Raycast>();
            raycast.raycastTarget = true;

            // Created inactive; only ShowTopObstacle activates it.
            sTopObstacle.SetActive(false);
            sw.Stop();
            GARBEZO.D.I?.DebugFormat("WndMgr CreateTopObstacle task {0}", sw.Elapsed);
        }

        /// <summary>
        /// UI层级从底部往上开始创建
        /// </summary>
        private static void InitLayeredContainers()
        {
            // Each layer.Value becomes one container; the sort then orders containers by UILayer
            // comparison, so index zero holds the lowest layer whatever order GetAllLayers yields.
            foreach(var layer  in UILayer.GetAllLayers())
            {
                LayeredContainers.Add(new LayeredContainer(layer.Value));
            }
            // 顺序排序(layer越大画面的内容越靠前
            LayeredContainers.Sort((LayeredContainer a, LayeredContainer b) => a.Layer.CompareTo(b.Layer));
        }

        private static LayeredContainer GetLayeredContainer(Type uiType)
        {
            // The layer comes from UIBase.GetLayer, so a type's container is fixed by that lookup,
            // not by where an instance currently sits.
            return GetLayeredContainer(UIBase.GetLayer(uiType));
        }

        private static LayeredContainer GetLayeredContainer(UILayer layer)
        {
            // Linear scan over the containers; when none matches it returns null after an
            // ErrorFormat call, which is also what happens before Init and after DeInit since the
            // list is empty then.
            foreach(var container in LayeredContainers)
            {
                if(container.Layer == layer)
                    return container;
            }
            GARBEZO.D.I?.ErrorFormat("WndMgr GetLayeredContainer failed {0}", layer);
            return null;
        }

        private static void CancelGlobalCts()
        {
            // Cancelling before disposing lets awaiting code observe cancellation, and nulling the
            // field makes GetCancellationToken build a fresh source next time.
            if(sGlobalCts == null)
                return;
            sGlobalCts.Cancel();
            sGlobalCts.Dispose();
            sGlobalCts = null;
        }

        /// <summary>
        /// Destroy handler for the cache; returning false keeps the instance cached. The check goes
        /// by type: while a live instance of the same type still has a show record in its
        /// container, for example one shown again or still parenting sub UIs, destruction is
        /// postponed.
        /// </summary>
        private static bool DestroyUI(UIBase ui)
        {
            // 仍有显示记录(例如子UI还存活)时延迟销毁
            if (TryGetLatestShowSequenceNode(ui.GetType(), out _, false))
            {
                GARBEZO.D.I?.DebugFormat("WndMgr delay destroy ui {0}, because subs still live", ui.GetType().Name);
                return false;
            }
            // A UI that can still hide is hidden instantly and its OnHiddenAction cleared before
            // Destroy runs; this case is reported through ErrorFormat with the UI's current State.
            if (ui.CanHide)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr销毁界面[{0}:{1}]时，其尚未关闭!", ui.GetType().Name, ui.State);
                ui.HideAsync(true).Forget();
                ui.OnHiddenAction = null;
            }
            ui.Destroy();
            GARBEZO.D.I?.DebugFormat("WndMgr destroy ui {0}", ui.GetType().Name);
            return true;
        }
#endregion

        /// <summary>
        /// Idle-instance cache kept in release order, oldest at the head, plus a per-type
        /// descriptor map so descriptors are fetched once per type. Instances enter through
        /// Preallocate or Release and leave through Acquire, eviction or DestroyAll.
        /// </summary>
        private class Cache
        {
            public Cache(int destroyCacheThresholdCount, Func<UIBase, bool> destroyHandler)
            {
                this.DestroyCacheThresholdCount = destroyCacheThresholdCount;
                this.DestroyHandler = destroyHandler;
            }

            private readonly int DestroyCacheThresholdCount;
            private readonly Func<UIBase, bool> DestroyHandler;
            private readonly LinkedList<UIBase> Instances = new LinkedList<UIBase>();
            private readonly Dictionary<Type, UIDescriptors> Descriptors = new Dictionary<Type, UIDescriptors>();

            /// <summary>
            /// Returns true only when it had to create a new instance, which the caller must then
            /// load; when an idle instance of the type already exists it is handed back with false.
            /// Either way the instance stays cached until Acquire takes it.
            /// </summary>
            public bool Preallocate(Type type, out UIBase ui)
            {
                ui = null;
                for(var node = Instances.First; node != null; node = node.Next)
                {
                    if(node.Value.GetType() == type)
                    {
                        ui = node.Value;
                        break;
                    }
                }
                if(ui != null)
                    return false;
                ui = CreateInstance(type);
                Instances.AddLast(ui);
                return true;
            }

            public UIBase Acquire(Type type)
            {
                // Takes the oldest idle instance of exactly this type out of the cache, or creates
                // one if none exists; the caller owns the result until it passes it to Release.
                UIBase ui = null;
                for(var node = Instances.First; node != null; node = node.Next)
                {
                    if(node.Value.GetType() == type)
                    {
                        ui = node.Value;
                        Instances.Remove(node);
                        break;
                    }
                }
                if(ui == null)
                    ui = CreateInstance(type);
                return ui;
            }

            public void Release(UIBase ui)
            {
                // Releasing an instance that is already cached sends it to the destroy handler
                // instead of adding it a second time.
                if (Instances.Contains(ui))
                {
                    GARBEZO.D.I?.ErrorFormat("UI {0} is already in cache", ui.GetType().Name);
                    DestroyHandler(ui);
                    return;
                }
                // Eviction makes room before adding. Example with a threshold of 6: six cached
                // gives count 1, so the oldest instance the handler agrees to destroy is removed,
                // leaving five plus the new one; eight cached, possible after earlier refusals,
                // gives count 3. Refused instances stay, so the cache can exceed the threshold.
                var count = Instances.Count - DestroyCacheThresholdCount + 1;
                if (count > 0)
                {
                    for (var node = Instances.First; node != null;)
                    {
                        if (DestroyHandler(node.Value))
                        {
                            var cur = node;
                            node = node.Next;
                            Instances.Remove(cur);
                            --count;
                            if (count <= 0)
                                break;
                        }
                        else
                            node = node.Next;
                    }
                }
                Instances.AddLast(ui);
            }

            public void DestroyAll()
            {
                // Every instance is offered to the handler and the list is emptied whatever the
                // handler returns.
                foreach(var ui in Instances)
                    DestroyHandler(ui);
                Instances.Clear();
            }

            private UIBase CreateInstance(Type type)
            {
                // Activator.CreateInstance(Type) needs a public parameterless constructor and
                // throws otherwise; the generic Show overloads enforce this with their new()
                // constraint.
                var ui = (UIBase)Activator.CreateInstance(type);
                ui.Descriptors = GetDescriptors(type);
                return ui;
            }

            private UIDescriptors GetDescriptors(Type type)
            {
                // A type without descriptors gets a fallback entry named "unknown" on the Window
                // layer with no label; the fallback is stored too, so the ErrorFormat call happens
                // once per type.
                if (!Descriptors.TryGetValue(type, out var value))
                {
                    value = UIBase.GetDescriptors(type);
                    if (value == null)
                    {
                        GARBEZO.D.I?.ErrorFormat("{0} has no descriptors", type.Name);
                        value = new UIDescriptors("unknown", UILayer.Window, UILabel.None);
                    }
                    Descriptors.Add(type, value);
                }
                return value;
            }
        }

        /// <summary>
        /// Holds one layer's live instances, kept in drawing order by SortUIs, and the ShowSequence
        /// of their records. An instance joins UIs when first shown, before loading finishes, and
        /// leaves only when fully hidden, cleared or swept by HideAll.
        /// </summary>
        private class LayeredContainer
        {
            public UILayer Layer {get;}
            private readonly List<UIBase> UIs = new List<UIBase>();
            private readonly ShowSequence ShowSequence = new ShowSequence();

            public LayeredContainer(UILayer layer)
            {
                Layer = layer;
            }

            public void PreloadUI(Type uiType)
            {
                // Preloads only when no live instance exists and the cache had to create one;
                // DoPreloadAsync then loads it without showing, leaving it idle in the cache for a
                // later Acquire.
                if (GetUI(uiType) == null && Pool.Preallocate(uiType, out var ui))
                {
                    DoPreloadAsync(ui).Forget();
                }
            }

            public UIBase ShowUI(Type uiType, UIData uiData, AttachData attachData, ShowSequenceNode previousNode, bool forceNewRecord, Action<object, UIBase> onFinish, object state, string callerMemberName, string callerFilepath, int callerLineNumber)
            {
                ShowSequenceNode uiNode = null;
                // An instance already live in this container is reused, and its newest record
                // becomes the candidate for reuse; otherwise an instance is acquired from the
                // cache and added to UIs before loading starts.
                var ui = GetUI(uiType);
                if (ui != null)
                {
                    // 查找最近的一个节点
                    uiNode = ShowSequence.FindLatestNode(ui);
                }
                else
                {
                    ui = Pool.Acquire(uiType);
                    UIs.Add(ui);
                }
                // isStacked只对独立显示的UI有效(可被[ShowAsSub]显示的UI不能被栈化)
                bool isStacked = attachData == null && ui.Stack;
                // force -> 创建(或节点已经不可用)全新的显示节点
                // uiNode == null -> 该UI没显示过(为什么要创建而不重复使用其他已存在的UI：因为虽然未显示过，但如果其他节点旧的附着被摧毁后，则会调用Hide移除UI，请注意这种情况发生也不会做节点的判空处理，因为ShowSequenceNode.UI非空，只是ui并不是存在状态)
                // (uiNode.AttachData != attachData) -> 该UI显示过的节点不能重复使用(因为附着实例发生改变)
                if (forceNewRecord || uiNode == null || uiNode.AttachData != attachData)
                {
                    // A new record is made when forced, when the UI has none, or when the
                    // attachment differs, with AttachData equality comparing parent record and
                    // mount point. InsertToNextOf returns null when previousNode is null or gone
                    // from the sequence, so the record is then appended at the tail as the newest.
                    uiNode = ShowSequence.InsertToNextOf(ui, uiData, attachData, isStacked, previousNode) ??
                        ShowSequence.Add(ui, uiData, attachData, isStacked);
                }
                else
                {
                    // 重复使用同一个显示节点
                    uiNode.Data = uiData;
                    // Reuse overwrites the record's data and moves it after previousNode when that
                    // still exists, otherwise to the tail, so re-showing an open UI brings its
                    // record forward without creating another.
                    if(!ShowSequence.MoveToNextOf(uiNode, previousNode))
                    {
                        ShowSequence.MoveToTail(uiNode);
                    }
                }
                // Returns immediately; loading, parenting, depth and Show all happen in
                // DoShowAsync, and the caller learns the outcome only through onFinish.
                DoShowAsync(uiNode, onFinish, state, callerMemberName, callerFilepath, callerLineNumber).Forget();
                return ui;
            }

            public void HideUI(Type uiType, bool instant)
            {
                var ui = GetUI(uiType);
                if (ui != null)
                {
                    // Only the newest record is hidden; a UI with no record left is ignored.
                    var uiNode = ShowSequence.FindLatestNode(ui);
                    if (uiNode != null)
                        DoHideAsync(uiNode, instant).Forget();
                }
            }

            /// <summary>
            /// 隐藏子UI
            /// </summary>
            /// <param name="uiNode"></param>
            /// <param name="instant"></param>
            /// <param name="excepts">不隐藏的UI实例，若为null则隐藏所有附着UI</param>
            public void HideChildren(ShowSequenceNode uiNode, bool instant, HashSet<UIBase> excepts)
            {
                // ChildrenCount is maintained by ShowSequenceNode, so a parent with no attached
                // records returns without scanning. Children are gathered into a pooled list
                // first, returned at the end of the scope, because each hide removes nodes from
                // the sequence synchronously before its first await.
                if (uiNode.ChildrenCount == 0)
                    return;
                using var nodesLC = ListPool<ShowSequenceNode>.Get(out var nodes);
                ShowSequence.FindChildren(uiNode, nodes);
                foreach (var child in nodes)
                {
                    // excepts matches by instance, not type; ShowAsSubImpl uses it to spare the
                    // sub UI it is about to show again.
                    if (excepts == null || !excepts.Contains(child.UI))
                        DoHideAsync(child, instant).Forget();
                }
            }

            public UIBase GetUI(Type uiType)
            {
                // Exact runtime type match; ShowUI never adds a second instance of a type it
                // already holds, so at most one can be found.
                foreach(var ui in UIs)
                {
                    if(ui.GetType() == uiType)
                        return ui;
                }
                return null;
            }

            public UIBase GetUI(string typeName)
            {
                foreach(var ui in UIs)
                {
                    if(ui.GetType().Name == typeName)
                        return ui;
                }
                return null;
            }

            public UIBase GetTop(HashSet<Type> excepts)
            {
                // Walks from the end because SortUIs puts the most recently shown UI last;
                // inactive UIs, such as ones still loading, and those flagged IgnoreAsTop are
                // skipped.
                for (int i = UIs.Count - 1; i >= 0; i--)
                {
                    var ui = UIs[i];
                    // 不可被获取的或者非显示的都不会被找到
                    if (ui.IsActive && !ui.IgnoreAsTop && (excepts == null || !excepts.Contains(ui.GetType())))
                    {
                        return ui;
                    }
                }

                return null;
            }

            public IReadOnlyList<UIBase> AllUIs => UIs;

            public void HideAllUI()
            {
                for (int i = UIs.Count - 1; i >= 0; i--)
                {
                    var ui = UIs[i];
                    var uiType = ui.GetType();
                    // 隐藏会导致UI从[UIs]中删除，采用迭代器方式遍历会报错，采用[ToList]的方式开销比较大，转而采用反向索引遍历
                    if (HideAllSkipOnceTypes?.Contains(uiType) ?? false)
                    {
                        // Skip-once types keep only their newest record and remain in UIs and on
                        // screen; every older record of that UI is removed.
                        ShowSequence.Remove(ui, true);
                    }
                    else
                    {
                        // Other UIs leave UIs and lose every record before hiding, then a new
                        // operation is requested on them, the same token step DoShowAsync and
                        // DoHideAsync take before checking CheckOperation.
                        UIs.RemoveAt(i);
                        ShowSequence.Remove(ui, false);
                        GARBEZO.D.I?.InfoFormat("WndMgr hide all [{0}:{1}]", uiType.Name, ui.State);
                        ui.RequestOperation();
                        var notImm = ui.CanHide;
                        Action callback = null;
                        // Only UIs that can still hide are hidden instantly; their OnHiddenAction
                        // is taken out first and invoked only after the instance is reparented and
                        // released to the cache, followed by the HideUI event. UIs that could not
                        // hide get neither.
                        if (notImm)
                        {
                            ui.HideAsync(true).Forget();
                            callback = ui.OnHiddenAction;
                            ui.OnHiddenAction = null;
                        }
                        // 隐藏后回到UI根结点
                        ui.RectTransform.SetPanelParent(UIRoot);
                        // 释放到缓存
                        Pool.Release(ui);
                        if (notImm)
                        {
                            callback?.Invoke();
                            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.HideUI, uiType);
                        }
                    }
                }
            }
            public void ClearAllUI()
            {
                // The whole sequence is cleared up front, so no record survives and
                // HideAllSkipOnceTypes is not consulted here.
                ShowSequence.Clear();
                for (int i = UIs.Count - 1; i >= 0; i--)
                {
                    var ui = UIs[i];
                    UIs.RemoveAt(i);
                    var uiType = ui.GetType();
                    GARBEZO.D.I?.InfoFormat("WndMgr clear [{0}:{1}]", uiType.Name, ui.State);
                    ui.RequestOperation();
                    // 非立即隐藏的，不触发回调(就是未显示出来的用这个接口去掉，则不触发对应的回调)
                    var notImm = ui.CanHide;
                    // Unlike HideAllUI, OnHiddenAction is dropped without being called, although
                    // the HideUI event still fires for UIs that were able to hide.
                    if (notImm)
                    {
                        ui.HideAsync(true).Forget();
                        ui.OnHiddenAction = null;
                    }
                    ui.RectTransform.SetPanelParent(UIRoot);
                    // Released instances go into the cache, and Clear then destroys the whole
                    // cache through DestroyAll.
                    Pool.Release(ui);
                    if(notImm)
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.HideUI, uiType);
                }
            }

            public ShowSequenceNode GetLatestShowSequenceNode(UIBase ui)
            {
                return ShowSequence.FindLatestNode(ui);
            }

            public bool IsIndependentShown(UIBase ui)
            {
                // False when the UI has no record, or when its newest record is attached to a
                // parent.
                var node = ShowSequence.FindLatestNode(ui);
                return node != null && node.AttachData == null;
            }

            public UIBase GetChild(Type parentType, Type childType)
            {
                // Parent and child must both live in this container; the result is the childType
                // instance that has a record attached to the parent's newest record, or null.
                var parentUI = GetUI(parentType);
                if(parentUI == null)
                    return null;
                var node = GetLatestShowSequenceNode(parentUI);
                if(node == null || node.ChildrenCount <= 0)
                    return null;
                UIBase child = null;
                using var nodesLC = ListPool<ShowSequenceNode>.Get(out var nodes);
                ShowSequence.FindChildren(node, nodes);
                foreach(var n in nodes)
                {
                    if(n.UI.GetType() == childType)
                    {
                        child = n.UI;
                        break;
                    }
                }
                return child;
            }

            private async UniTaskVoid DoPreloadAsync(UIBase ui)
            {
                // Only loads; the result and elapsed time go into a debug message, and the
                // instance stays wherever Preallocate put it.
                ValueStopwatch sw = ValueStopwatch.StartNew();
                var loadResult = await ui.LoadAsync();
                GARBEZO.D.I?.DebugFormat("WndMgr preload ui {0} res:{1} cost:{2}", ui.GetType().Name, loadResult, sw.Elapsed);
            }

            private async UniTaskVoid DoShowAsync(ShowSequenceNode uiNode, Action<object, UIBase> onFinish, object state, string callerMemberName, string callerFilepath, int callerLineNumber)
            {
                Type uiType = null;
                try
                {
                    var ui = uiNode.UI;

                    // 通用：播放UI显示动画期间也不允许操作UI，直至显示完成(记录第一次操作的类型)
                    uiType = ui.GetType();
                    // 调整[Depth]要先于显示显示(虽然在UI[Show]的地方也会调整[Depth])
                    {
                        // Reorders UIs by record recency before anything else, so a newly added
                        // instance takes its place before its load completes.
                        SortUIs();

                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.ShowUIBefore, uiType);
                    }

                    ValueStopwatch loadSW = ValueStopwatch.StartNew();

                    // The token is taken before awaiting the load and checked after it and again
                    // after Show, so an operation requested on the UI in between makes this show
                    // give up.
                    var operateToken = ui.RequestOperation();

                    var loadResult = await ui.LoadAsync();
                    var validOperation = ui.CheckOperation(operateToken);
                    var lulToken = loadSW.Elapsed;
                    // On load failure or a superseded operation, onFinish still runs with the
                    // instance, no ShowUI event fires and the record is left in the sequence.
                    if (!loadResult || !validOperation)
                    {
                        // 加载/初始化未完成时打断操作会发生
                        GARBEZO.D.I?.DebugFormat("WndMgr load ui {0} failed, load_result:{1}, valid_operation:{2}, load_cost:{3}", ui.GetType().Name, loadResult, validOperation, lulToken);
                        onFinish?.Invoke(state, ui);
                        return;
                    }

                    ValueStopwatch showSW = ValueStopwatch.StartNew();

                    // 令界面附着到正确的父物体(从而参与被正确父物体管理的动画播放器)
                    ui.RectTransform.SetPanelParent(uiNode.AttachData?.MountPoint);

                    // 调整深度在附着父物体界面之后
                    RefreshDepth();

                    // Show receives the record's data as it is now, which a reuse of the same
                    // record may have overwritten while the load was pending.
                    var showResult = ui.Show(uiNode.Data);
                    var show_validOperation = ui.CheckOperation(operateToken);
                    // On success: onFinish, then the ShowUI event, then focus. For a stacked
                    // record, the stacked record below loses focus, and this one loses its own
                    // focus at once when a stacked record already sits above it; an attached
                    // record loses focus when its parent has none.
                    if (showResult & show_validOperation)
                    {
                        onFinish?.Invoke(state, ui);

                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.ShowUI, uiType);
                        if (uiNode.IsStacked)
                        {
                            var prevNode = ShowSequence.GetPreviousStackedNode(uiNode);
                            if(prevNode != null)
                                HandleFocus(prevNode, false);
                            if(ShowSequence.GetNextStackedNode(uiNode) != null)
                                HandleFocus(uiNode, false);
                        }
                        else
                        {
                            var parentNode = uiNode.AttachData?.Parent;
                            if (parentNode != null)
                            {
                                var parentUI = parentNode.UI;
                                if (parentUI != null && !parentUI.HasFocus)
                                    HandleFocus(uiNode, false);
                            }
                        }
                    }
                    else
                    {
                        //  显示过程发生了强制隐藏（因为不再让UI被激活了，因此要显示隐藏调用以做资源释放收尾）
                        if(ShowSequence.Exists(uiNode))
                            DoHideAsync(uiNode, false).Forget();
                        onFinish?.Invoke(state, ui);
                    }
                    GARBEZO.D.I?.DebugFormat("WndMgr show ui {0} res:{1}, valid_operation:{2}, load_cost:{3}, show_cost:{4}", uiType.Name, showResult, show_validOperation, lulToken, showSW.Elapsed);
                }
                catch(Exception e)
                {
                    // Exceptions go to ErrorFormat and TraceWithException with the caller member,
                    // file and line captured by the public overload; onFinish is not called on
                    // this path.
                    var uiName = uiType?.Name ?? "unknown";
                    GARBEZO.D.I?.ErrorFormat("WndMgr show {0} by {1} at {2} line {3} exception:{4}", uiName, callerMemberName, callerFilepath, callerLineNumber, e);
                    var parameters = new Dictionary<string, string>();
                    parameters.Add("uiName", uiName);
                    parameters.Add("callerMemberName", callerMemberName);
                    parameters.Add("callerFilepath", callerFilepath);
                    parameters.Add("callerLineNumber", callerLineNumber.ToString());
                    TraceExceptionUtils.TraceWithException($"WndMgr_Show_{uiName}", e, parameters);
                }
            }

            /// <summary>
            /// 播放的显示/隐藏动画期间，不能操作UI(显示类型为[ShowAsSub]的UI，不允许操作显示类型为[独立显示]的父UI，因为还没考虑清楚具体创建时机等问题)
            /// <para>不操作UI，自然就不需要触发ScrollView的Update，这样才不会导致ScrollView的Item构造与UISystem.Refresh时间对不上</para>
            /// </summary>
            /// <param name="uiNode"></param>
            /// <param name="instant"></param>
            private async UniTaskVoid DoHideAsync(ShowSequenceNode uiNode, bool instant)
            {
                ValueStopwatch sw = ValueStopwatch.StartNew();

                // A null node, or one already cleared so its UI is null, is reported and ignored.
                var ui = uiNode?.UI;
                if(ui == null)
                {
                    GARBEZO.D.I?.Error("WndMgr hide ui failed, uiNode is null or ui is null");
                    return;
                }
                var uiType = ui.GetType();

                // 先处理子UI，再处理父UI，因为子UI可能需要父UI在非激活之前处理点事情
                HideChildren(uiNode, instant, null);

                // 先移除记录，以避免后续动画操作结果可能会导致其它界面显示在该界面上层时点击发生问题
                if (!ShowSequence.Remove(uiNode, out var isLatestForUI, out var isTopStack))
                {
                    GARBEZO.D.I?.ErrorFormat("WndMgr hide ui {0} failed, remove node failed, isLatestForUI:{1}, isTopStack:{2}", uiType.Name, isLatestForUI, isTopStack);
                    return;
                }
                // isLatestForUI is false when a newer record of the same UI exists; that newer
                // record governs the window, so only this record is dropped.
                if (!isLatestForUI)
                {
                    // 多次显示隐藏执行顺序不能保证的情况下：隐藏前任可能刚好导致持有和该回调发生退出后再一次显示，则该任务会将刚显示的UI隐藏
                    GARBEZO.D.I?.DebugFormat("WndMgr hide ui {0} skip, because is not latest for ui", uiType.Name);
                    return;
                }
                // When the removed record was the newest stacked one, the stacked record now on
                // top regains focus through HandleFocus.
                if (isTopStack)
                {
                    var prevNode = ShowSequence.GetTopStackedNode();
                    if(prevNode != null)
                        HandleFocus(prevNode, true);
                }

                // 若 此时还持有显示顺序节点说明后面再次显示时候会导致第二个参数被改写会发生竞态
                // 【因此若需要隐藏时刷新数据，可作为第二个参数被创建，最好不要存在后续的显示请求去更改其第二个参数】虽然也可以处理 isLatestForUI 为true的情况(isLatestForUI 为true则说明不存在该UI的其它调用哦)

                // 由于动画播放等原因，不能在隐藏时就将[UIBase]对象删除，因此缓存起来，析构(Destroy)统一在某个时机处理

                // 隐藏时采用最新数据方式更新界面(数据也可以不缓存，而直接用最新的,但会多消耗内存，而不缓存则可能会导致新界面隐藏旧界面的一些状态时导致表现问题)
                var latestNode = ShowSequence.FindLatestNode(ui);
                // Example: A shown with data d1, then again with forceNewRecord and d2; hiding the
                // d2 record finds the d1 record and re-runs DoShowAsync with d1, leaving A open.
                if(latestNode != null)
                {
                    DoShowAsync(latestNode, null, null, nameof(DoHideAsync), nameof(LayeredContainer), 0).Forget();
                    return;
                }

                // From here the UI has no record left and is really being hidden; requesting an
                // operation makes a show of the same UI that is still loading give up at its token
                // check.
                var operateToken = ui.RequestOperation();

                // 令界面回归UI根结点
                ui.RectTransform.SetPanelParent(UIRoot);

                // A UI that cannot hide counts as hidden at once; otherwise the awaited HideAsync
                // result decides.
                var hideResult = (!ui.CanHide) || await ui.HideAsync(instant);
                var valid = ui.CheckOperation(operateToken);
                // If the hide failed or another operation took over, the instance stays in UIs, is
                // not released, and no callback or event fires.
                if (!hideResult || !valid)
                {
                    // 被强制删除
                    GARBEZO.D.I?.DebugFormat("WndMgr hide ui {0} failed, succeed:{1}, valid_operation:{2}, cost:{3}", ui.GetType().Name, hideResult, valid, sw.Elapsed);

                    return;
                }

                // 隐藏该界面的操作不再触发界面隐藏回调，因为该接口是被打断调用的(否则例如PopWindow切换会导致顶层界面被强行打开，因为隐藏发生在切换UI流程之后)
                var callback = ui.OnHiddenAction;
                ui.OnHiddenAction = null;

                // The UI is removed, released to the cache, then the callback runs: the callback
                // already sees it gone from UIs, so a Show made inside it acquires the cached
                // instance again with a fresh record.
                UIs.Remove(ui);
                Pool.Release(ui);
                
                callback?.Invoke();
                GARBEZO.D.I?.DebugFormat("WndMgr hide ui {0} cost:{1}", uiType.Name, sw.Elapsed);
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.HideUI, uiType);
            }

            private void HandleFocus(ShowSequenceNode uiNode, bool isGetFocus)
            {
                // Only a record that is its UI's newest changes that UI's focus, so an older
                // record never toggles a window a newer record controls; children are still
                // visited either way.
                if (ShowSequence.IsLatestNode(uiNode))
                {
                    var ui = uiNode.UI;
                    if (isGetFocus)
                        ui.GetFocus();
                    else
                        ui.LostFocus();
                }

                // 获得/失去焦点，处理子节点事件
                if (uiNode.ChildrenCount == 0)
                    return;
                // 处理附着子节点的焦点事件
                using var nodesLC = ListPool<ShowSequenceNode>.Get(out var nodes);
                // Children are taken from each UI's newest record, and those whose parent is this
                // record are handled recursively, so focus changes flow down nested sub UIs.
                ShowSequence.GetEveryLatestNodes(nodes);
                foreach(var n in nodes)
                {
                    if(n.AttachData?.Parent == uiNode)
                        HandleFocus(n, isGetFocus);
                }
            }

            private void SortUIs()
            {
                // Priorities map each UI to its recency rank. Example: records A, B, then A again
                // give A rank 0 and B rank 1, and the descending sort yields [B, A]. A UI with no
                // record defaults to 0 and sorts with the newest. The static comparer is shared by
                // all containers and emptied after each sort.
                Comparer.Priorities.EnsureCapacity(UIs.Count);
                ShowSequence.GetPriorities(Comparer.Priorities);
                UIs.Sort(Comparer);
                Comparer.Priorities.Clear();
            }

            private void RefreshDepth()
            {
                // Depths rise along UIs, so later entries draw above earlier ones: with UIs [B,
                // A], B gets StartDepth and A gets StartDepth + PanelDeep, and a third UI would
                // get StartDepth + 2 × PanelDeep.
                var startDepth = Layer.StartDepth;
                foreach(var ui in UIs)
                {
                    ui.SortingOrder = startDepth;
                    startDepth += Layer.PanelDeep;
                }
            }

            private class UIComparer : IComparer<UIBase>
            {
                public readonly Dictionary<UIBase, int> Priorities = new Dictionary<UIBase, int>();

                /// <summary>
                /// Missing entries read as 0 through TryGetValue; comparing yy to xx puts larger
                /// ranks, the older UIs, first. List.Sort is unstable, so equal ranks keep no
                /// guaranteed order.
                /// </summary>
                public int Compare(UIBase x, UIBase y)
                {
                    Priorities.TryGetValue(x, out var xx);
                    Priorities.TryGetValue(y, out var yy);
                    return yy.CompareTo(xx);
                }
            }

            private static readonly UIComparer Comparer = new UIComparer();
        }

        /// <summary>
        /// Describes where a sub UI hangs: the parent's show record and an optional custom mount
        /// transform. Equality on both is what lets ShowUI reuse a sub record when ShowAsSub
        /// repeats with the same parent record and mount point.
        /// </summary>
        internal class AttachData :  IEquatable<AttachData>
        {
            public ShowSequenceNode Parent { get; }
            public Transform MountPoint { get; }

            public AttachData(ShowSequenceNode parent, Transform mountPoint)
            {
                Parent = parent;
                MountPoint = mountPoint;
            }

            public bool Equals(AttachData other)
            {
                if(other == null)
                    return false;
                // Parent is compared by reference; MountPoint through Unity's Object equality.
                return Parent == other.Parent && MountPoint == other.MountPoint;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as AttachData);
            }

            public override int GetHashCode()
            {
                // Parent.GetHashCode is called directly, so hashing requires a non-null Parent; a
                // null MountPoint contributes 0.
                return Parent.GetHashCode() ^ (MountPoint == null ? 0 : MountPoint.GetHashCode());
            }

            public static bool operator ==(AttachData left, AttachData right)
            {
                // Two nulls or the same instance are equal; a null left with a non-null right is
                // unequal through the null-conditional, and a non-null left defers to Equals,
                // which handles a null right.
                if(ReferenceEquals(left, right))
                    return true;
                return left?.Equals(right) ?? false;
            }

            public static bool operator !=(AttachData left, AttachData right)
            {
                return !(left == right);
            }
        }

        /// <summary>
        /// One show record in a container's sequence. UI becomes null after Clear, marking the node
        /// as removed; ChildrenCount counts records attached to this one and is what HideChildren
        /// and HandleFocus check before scanning.
        /// </summary>
        internal class ShowSequenceNode
        {
            /// <summary>
            /// 状态
            /// <para>若为空则标记为移除</para>
            /// </summary>
            public UIBase UI {get; private set;}
            /// <summary>
            /// UI的数据
            /// </summary>
            public UIData Data {get; set;}
            /// <summary>
            /// 是否参与栈
            /// </summary>
            public bool IsStacked {get;}
            /// <summary>
            /// 附着UI
            /// </summary>
            public AttachData AttachData
            {
                get;
                private set;
            }
            /// <summary>
            /// 以自身为父节点的子节点的数量
            /// </summary>
            public int ChildrenCount {get; private set;}

            public ShowSequenceNode Previous { get; set;} = null;
            public ShowSequenceNode Next {get; set;} = null;

            /// <summary>
            /// Creating a node attached to a parent increments the parent's ChildrenCount and Clear
            /// decrements it, so the count covers only uncleared nodes; nodes merely unlinked by a
            /// move keep counting.
            /// </summary>
            public ShowSequenceNode(UIBase ui, UIData data, AttachData attachData, bool isStacked)
            {
                UI = ui;
                Data = data;
                AttachData = attachData;
                IsStacked = isStacked;
                // 统计父节点数量
                var parent = attachData?.Parent;
                if(parent != null)
                    ++parent.ChildrenCount;
            }

            /// <summary>
            /// 清除状态(用于被从队列类移除，此时应该避免调用方使用该节点了，所以不放在移除方法内部)
            /// </summary>
            public void Clear()
            {
                // 减少父节点数量统计
                var parent = AttachData?.Parent;
                if(parent != null)
                    --parent.ChildrenCount;
                // After Clear the node is detached from everything; code still holding it, such as
                // a pending DoShowAsync, sees Exists return false and UI as null.
                UI = null;
                Data = null;
                AttachData = null;
                Previous = null;
                Next = null;
            }
        }

        /// <summary>
        /// Doubly linked list of show records, head oldest and tail newest. Most queries walk from
        /// the tail so the first hit is the newest, while Exists and GetNextStackedNode walk from
        /// the head; every lookup is linear in the record count.
        /// </summary>
        private class ShowSequence
        {
            ShowSequenceNode mHead;
            ShowSequenceNode mTail;
            public int Count {get; private set;}

            public ShowSequenceNode Add(UIBase ui, UIData data, AttachData attachData, bool isStacked)
            {
                var node = new ShowSequenceNode(ui, data, attachData, isStacked);
                // The first node becomes both head and tail; later ones are linked after the tail.
                if (mHead == null)
                {
                    mHead = node;
                    mTail = node;
                    ++Count;
                }
                else
                    InsertNode(node, mTail/*放在最后， 记录的就是 按UI显示 顺序的节点*/, true);
                return node;
            }

            public ShowSequenceNode InsertToNextOf(UIBase ui, UIData data, AttachData attachData, bool isStacked, ShowSequenceNode referNode)
            {
                // Returns null when referNode is null or not in this sequence, which lets ShowUI
                // fall back to Add.
                if (!Exists(referNode))
                    return null;
                var node = new ShowSequenceNode(ui, data, attachData, isStacked);
                InsertNode(node, referNode, true);
                return node;
            }

            public bool MoveToNextOf(ShowSequenceNode node, ShowSequenceNode referNode)
            {
                if (!Exists(referNode))
                    return false;
                // Fails when either node is missing or both are the same; otherwise the node is
                // unlinked without clearing, so its data and parent count survive, then relinked
                // directly after referNode.
                if (!Exists(node))
                    return false;
                if (node == referNode)
                    return false;
                RemoveNode(node, false);
                InsertNode(node, referNode, true);
                return true;
            }

            public ShowSequenceNode InsertToPreviousOf(UIBase ui, UIData data, AttachData attachData, bool isStacked, ShowSequenceNode previousNode)
            {
                // Mirror of InsertToNextOf that links the new node directly before previousNode;
                // returns null when previousNode is not in the sequence.
                if (!Exists(previousNode))
                    return null;
                var node = new ShowSequenceNode(ui, data, attachData, isStacked);
                InsertNode(node, previousNode, false);
                return node;
            }

            public bool MoveToPreviousOf(ShowSequenceNode node, ShowSequenceNode referNode)
            {
                // Mirror of MoveToNextOf that relinks the node directly before referNode under the
                // same three checks.
                if (!Exists(referNode))
                    return false;
                if (!Exists(node))
                    return false;
                if (node == referNode)
                    return false;
                RemoveNode(node, false);
                InsertNode(node, referNode, false);
                return true;
            }

            public bool MoveToTail(ShowSequenceNode node)
            {
                // Returns false only for a node not in the sequence; a node already at the tail
                // stays put and true is returned.
                if (!Exists(node))
                    return false;
                if(node != mTail)
                {
                    RemoveNode(node, false);
                    InsertNode(node, mTail, true);
                }
                return true;
            }

            public bool MoveToHead(ShowSequenceNode node)
            {
                // Same rules as MoveToTail, moving towards the head instead.
                if (!Exists(node))
                    return false;
                if(node != mHead)
                {
                    RemoveNode(node, false);
                    InsertNode(node, mHead, false);
                }
                return true;
            }

            /// <summary>
            /// 移除并清除节点状态
            /// </summary>
            /// <param name="node"></param>
            /// <param name="isLatestForUI">移除的节点在ui层级而言是否是最新的</param>
            /// <param name="isTopStack"></param>
            /// <returns></returns>
            public bool Remove(ShowSequenceNode node, out bool isLatestForUI, out bool isTopStack)
            {
                // Single pass from the tail: isLatestForUI turns false once a newer node of the
                // same UI is passed, and isTopStack is true only for a stacked node with no newer
                // stacked node. Example: [A stacked, B stacked, A again]; removing the first A
                // passes the newer A and stacked B, so both flags are false. A missing node
                // returns false with both flags false.
                if (node != null)
                {
                    var cur = mTail;
                    if(cur != null)
                    {
                        // 寻找操作的节点, 标记其是否是该UI的最新节点, 是否是最新的栈节点(最新是通过上面链表顺序节点决定的, 因为节点并不代表已经显示出来的, 可能被隐藏了)
                        var topStackNodeFound = false;
                        isLatestForUI = true;
                        for(;cur != null; cur = cur.Previous)
                        {
                            if(cur == node)
                            {
                                isTopStack = cur.IsStacked && !topStackNodeFound;
                                RemoveNode(cur, true);
                                return true;
                            }
                            if(cur.IsStacked && !topStackNodeFound)
                                topStackNodeFound = true;
                            if(cur.UI == node.UI)
                                isLatestForUI = false;
                        }
                    }
                }
                isTopStack = false;
                isLatestForUI = false;
                return false;
            }

            /// <summary>
            /// Removes and clears every node of the UI; with skipLatest the newest one, the first
            /// met from the tail, survives.
            /// </summary>
            public void Remove(UIBase ui, bool skipLatest)
            {
                var cur = mTail;
                if(cur == null)
                    return;
                var skip = skipLatest;
                while(cur != null)
                {
                    if(cur.UI != ui)
                        cur = cur.Previous;
                    else
                    {
                        if(skip)
                        {
                            skip = false;
                            cur = cur.Previous;
                        }
                        else
                        {
                            var prev = cur.Previous;
                            RemoveNode(cur, true);
                            cur = prev;
                        }
                    }
                }
            }

            public bool Exists(ShowSequenceNode node)
            {
                // Walks from the head comparing references; a removed node has been unlinked, so
                // it is never found.
                if(node != null)
                {
                    var cur = mHead;
                    if(cur != null)
                    {
                        for(;cur != null; cur = cur.Next)
                        {
                            if(cur == node)
                                return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// 获取UI最后一个使用的显示顺序节点(每个UI都会有这么一个节点，除非系统已将其隐藏或摧毁)
            /// </summary>
            /// <param name="ui">UI基类</param>
            /// <returns>显示顺序节点</returns>
            public ShowSequenceNode FindLatestNode(UIBase ui)
            {
                // Newest node whose UI is this instance, or null.
                if(ui != null)
                {
                    var cur = mTail;
                    if(cur != null)
                    {
                        for(;cur != null; cur = cur.Previous)
                        {
                            if(cur.UI == ui)
                                return cur;
                        }
                    }
                }
                return null;
            }

            public bool IsLatestNode(ShowSequenceNode node)
            {
                // True when no newer node of the same UI follows this one; false for null, and for
                // a cleared node, since no linked node has a null UI.
                if(node != null)
                {
                    var cur = mTail;
                    if(cur != null)
                    {
                        for(;cur != null; cur = cur.Previous)
                        {
                            if(cur.UI == node.UI)
                                return cur == node;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// 是否是栈里最上层的UI了
            /// </summary>
            public bool IsTopStackedNode(ShowSequenceNode node)
            {
                // True only when the node is the newest stacked node; non-stacked nodes after it
                // do not matter.
                var ret = false;
                if(node != null)
                {
                    var cur = mTail;
                    if(cur != null)
                    {
                        for(;cur != null; cur = cur.Previous)
                        {
                            if(cur.IsStacked)
                            {
                                ret = cur == node;
                                break;
                            }
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// 获取栈里最后一个显示了的UI节点(有的UI虽然显示过，但被隐藏(不是关闭)了就无法获取)
            /// </summary>
            /// <returns>显示顺序节点</returns>
            public ShowSequenceNode GetTopStackedNode()
            {
                // Newest stacked node, or null when no stacked node exists.
                ShowSequenceNode node = null;
                var cur = mTail;
                if(cur != null)
                {
                    for(;cur != null; cur = cur.Previous)
                    {
                        if(cur.IsStacked)
                        {
                            node = cur;
                            break;
                        }
                    }
                }
                return node;
            }

            /// <summary>
            /// 获取当前节点的 ``上一个栈元素``，这不是上一个使用的那个，可能没有这个节点 或者 该节点未被再次使用
            /// </summary>
            /// <param name="node">找一个参考节点(必须指定一个节点元素对象</param>
            /// <returns></returns>
            public ShowSequenceNode GetPreviousStackedNode(ShowSequenceNode node)
            {
                // Scans from the tail down to the node, then keeps going older until the first
                // stacked node; null when the node is absent or nothing stacked lies below it.
                ShowSequenceNode ret = null;
                if (node != null)
                {
                    var cur = mTail;
                    if (cur != null)
                    {
                        var found = false;
                        for(;cur != null; cur = cur.Previous)
                        {
                            if(found)
                            {
                                if(cur.IsStacked)
                                {
                                    ret = cur;
                                    break;
                                }
                            }
                            else if(cur == node)
                            {
                                found = true;
                            }
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// 获取当前节点的 ``下一个栈元素``
            /// </summary>
            /// <param name="node">找一个参考节点(必须指定一个节点元素对象</param>
            /// <returns>null or empty</returns>
            public ShowSequenceNode GetNextStackedNode(ShowSequenceNode node)
            {
                // Scans from the head up to the node, then keeps going newer until the first
                // stacked node; a non-null result means a stacked record sits above this one.
                ShowSequenceNode ret = null;
                if (node != null)
                {
                    var cur = mHead;
                    if (cur != null)
                    {
                        var found = false;
                        for(;cur != null; cur = cur.Next)
                        {
                            if(found)
                            {
                                if(cur.IsStacked)
                                {
                                    ret = cur;
                                    break;
                                }
                            }
                            else if(cur == node)
                            {
                                found = true;
                            }
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// 获取指定节点的子UI节点(无论其是否显示)
            /// </summary>
            /// <param name="node">父节点</param>
            /// <param name="children">子节点(结果集中节点会产生重复的，因为显示顺序)</param>
            public void FindChildren(ShowSequenceNode node, ICollection<ShowSequenceNode> children)
            {
                // Collects, newest first, every node directly attached to the given node;
                // grandchildren are not included, and one UI can appear several times.
                if (node != null)
                {
                    var cur = mTail;
                    if (cur != null)
                    {
                        for(;cur != null; cur = cur.Previous)
                        {
                            if(cur.AttachData?.Parent == node)
                                children.Add(cur);
                        }
                    }
                }
            }

            /// <summary>
            /// 获取显示顺序队列中每一个元素的最新节点
            /// 与显示顺序队列的每一个节点都做关联：
            /// UI的修改只会通过调用自身的[WndMgr.Show/WndMgr.Hide]方法，而【每一个UI绝对不可能会有几个独立的显示流程
            /// ，如果需要显示可选项，则是数据在一个显示流程上更新】，因此，显示顺序队列中每个UI只能同时处于一个显示流程上，因此可以通过其进一步推到显示顺序队列的更新
            /// </summary>
            /// <param name="nodes">每个UI的最新节点</param>
            public void GetEveryLatestNodes(ICollection<ShowSequenceNode> nodes)
            {
                // A pooled set keeps the first node met for each UI; walking from the tail, that
                // is each UI's newest node.
                var node = mTail;
                if(node == null)
                    return;
                using var objsLC = HashSetPool<UIBase>.Get(out var objs);
                for(;node != null; node = node.Previous)
                {
                    if(objs.Add(node.UI))
                    {
                        nodes.Add(node);
                    }
                }
            }

            public void GetPriorities(IDictionary<UIBase, int> priorities)
            {
                var node = mTail;
                if(node == null)
                    return;
                // The rank grows only when a new UI is met, so repeated records of one UI share
                // the rank of its newest. Example: tail to head C, A, C, B gives C 0, A 1, B 2;
                // entries already present in the dictionary are kept.
                var index = 0;
                for(;node != null; node = node.Previous)
                {
                    if(!priorities.ContainsKey(node.UI))
                        priorities.Add(node.UI, index++);
                }
            }

            public void Clear()
            {
                // Every node is cleared, not just unlinked, so parent child counts and data
                // references are dropped along with the links.
                var node = mHead;
                while(node != null)
                {
                    var next = node.Next;
                    node.Clear();
                    node = next;
                }
                mHead = null;
                mTail = null;
                Count = 0;
            }

            private void InsertNode(ShowSequenceNode node, ShowSequenceNode referNode, bool toNext)
            {
                if(toNext)
                {
                    // After-insert: the node takes referNode's old successor, and becomes the new
                    // tail when referNode had none.
                    node.Previous = referNode;
                    node.Next = referNode.Next;
                    if(referNode.Next != null)
                        referNode.Next.Previous = node;
                    else
                        mTail = node;
                    referNode.Next = node;
                }
                else
                {
                    // Before-insert: the node takes referNode's old predecessor, and becomes the
                    // new head when referNode had none.
                    node.Previous = referNode.Previous;
                    node.Next = referNode;
                    if(referNode.Previous != null)
                        referNode.Previous.Next = node;
                    else
                        mHead = node;
                    referNode.Previous = node;
                }
                ++Count;
            }

            private void RemoveNode(ShowSequenceNode node, bool clear)
            {
                // Unlinks and repairs head or tail; with clear the node's data and parent count
                // are reset too, otherwise only its links are reset so a move can relink it.
                if(node.Previous != null)
                    node.Previous.Next = node.Next;
                else
                    mHead = node.Next;
                if(node.Next != null)
                    node.Next.Previous = node.Previous;
                else
                    mTail = node.Previous;
                if(clear)
                    node.Clear();
                else
                {
                    node.Previous = null;
                    node.Next = null;
                }
                --Count;
            }
        }

        /// <summary>
        /// One queued push request: the UI to show, its priority from CheckAdd, its progress state,
        /// and the callbacks and caller information later passed to ShowImpl.
        /// </summary>
        private class PushData : IComparable<PushData>
        {
            public Type uiType;
            public UIData uiData;
            public int priority;
            public PushState state;
            public Action shownCallback;
            public Action hiddenCallback;
            public string callerMemberName;
            public string callerFilepath;
            public int callerLineNumber;

            /// <summary>
            /// Subscribed to the UI's OnHiddenCallback once the push is shown; finishing removes
            /// the entry from the queue and pops the next one.
            /// </summary>
            public void OnHidden()
            {
                FinishPop(this);
            }

            public int CompareTo(PushData other)
            {
                // Smaller priority sorts first; ties go to the further-advanced state, SHOWN
                // before WAIT before IDLE, so a new IDLE entry of equal priority waits behind the
                // one on screen. A new entry with a smaller priority still moves to the head, and
                // Pop shows it while the earlier one stays open.
                var ret = priority.CompareTo(other.priority);
                if(ret != 0)
                    return ret;
                return ((int)other.state).CompareTo((int)state);
            }
        }
        
        /// <summary>
        /// CompareTo uses these integer values, so their order matters.
        /// </summary>
        private enum PushState
        {
            IDLE,
            WAIT,
            SHOWN
        }

        /// <summary>
        /// Reverse of sID2Types, rebuilt by SetUITypes.
        /// </summary>
        private static IReadOnlyDictionary<Type, int> sType2IDs;

        private static IReadOnlyDictionary<int, Type> sID2Types;

        /// <summary>
        /// 设置UI的类型到编号映射表
        /// </summary>
        public static void SetUITypes(IReadOnlyDictionary<int, Type> id2Types)
        {
            // ToDictionary throws when two ids map to the same type, because the reverse map needs
            // unique keys. Until this is called, every id-based lookup returns null or 0 after an
            // ErrorFormat call.
            sID2Types = id2Types;
            sType2IDs = sID2Types.ToDictionary(x => x.Value, x => x.Key);
        }

        public static UIBase Show(int id, UIData data = null, bool forceNewRecord = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0)
        {
            // An unknown id and an unset map both return null without showing.
            if(sID2Types?.TryGetValue(id, out var uiType) ?? false)
            {
                return ShowImpl(uiType, data, forceNewRecord, null, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
            }
            GARBEZO.D.I?.ErrorFormat("not exist ui type by id {0}", id);
            return null;
        }

        public static void Hide(int id, bool instant = false)
        {
            if(sID2Types?.TryGetValue(id, out var uiType) ?? false)
            {
                Hide(uiType, instant);
            }
            else
                GARBEZO.D.I?.ErrorFormat("not exist ui type by id {0}", id);
        }

        public static UIBase Get(int id)
        {
            if(sID2Types?.TryGetValue(id, out var uiType) ?? false)
            {
                return Get(uiType);
            }
            GARBEZO.D.I?.ErrorFormat("not exist ui type by id {0}", id);
            return null;
        }

        public static Type GetTypeByID(int id)
        {
            if(sID2Types?.TryGetValue(id, out var uiType) ?? false)
            {
                return uiType;
            }
            GARBEZO.D.I?.ErrorFormat("not exist ui type by id {0}", id);
            return null;
       }

        public static int GetIDByType<T>()
            where T : UIBase
        {
            return GetIDByType(typeof(T));
        }

        /// <summary>
        /// Returns 0 for an unmapped type or when no map has been set.
        /// </summary>
        public static int GetIDByType(Type type)
        {
            if(sType2IDs?.TryGetValue(type, out var uiID) ?? false)
            {
                return uiID;
            }
            GARBEZO.D.I?.ErrorFormat("not exist ui id by type {0}", type);
            return 0;
        }

#region Push

        /// <summary>
        /// Pending pushes, kept sorted so index 0 is the only entry Pop may show; an entry stays
        /// here while its UI is on screen and leaves through FinishPop or TrimPushes.
        /// </summary>
        private static readonly List<PushData> Pushes = new List<PushData>(8);

        /// <summary>
        /// Queues a UI to be shown in priority order instead of at once; onShown runs when it
        /// becomes active and onHidden when it closes or fails to become active.
        /// </summary>
        public static void Push<T>(UIData uiData, Action onShown = null, Action onHidden = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0) 
            where T : UIBase
        {
            PushImpl(typeof(T), uiData, onShown, onHidden, callerMemberName, callerFilepath, callerLineNumber);
        }

        public static void Push(Type uiType, UIData uiData, Action onShown = null, Action onHidden = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0) 
        {
            PushImpl(uiType, uiData, onShown, onHidden, callerMemberName, callerFilepath, callerLineNumber);
        }
        
        public static void ClearPushes()
        {
            // Drops entries without calling their hidden callbacks or unsubscribing them; a later
            // hide of such a UI reaches FinishPop, finds nothing and pops nothing.
            Pushes.Clear();
        }

        private static IPushEnvironment sPushEnvironment;

        private static void PushImpl(Type uiType, UIData uiData, Action onShown, Action onHidden, string callerMemberName, string callerFilepath, int callerLineNumber)
        {
            // The environment sees the queue size before the add; a refused push is dropped
            // without calling either callback.
            if(!sPushEnvironment.CheckAdd(Pushes.Count, uiType, uiData, out var priority))
                return;
            var pushData = new PushData()
            {
                uiType = uiType,
                uiData = uiData,
                priority = priority,
                state = PushState.IDLE,
                shownCallback = onShown,
                hiddenCallback = onHidden,
                callerMemberName = callerMemberName,
                callerFilepath = callerFilepath,
                callerLineNumber = callerLineNumber
            };
            // After sorting, Pop looks only at the head, so a push with a larger priority number
            // simply waits.
            Pushes.Add(pushData);
            // 自动优先级
            Pushes.Sort();
            Pop();
        }

        private static void Pop()
        {
            if(Pushes.Count > 0)
            {
                // Nothing happens unless the head is IDLE and the environment allows it now; a
                // WAIT or SHOWN head holds back the rest of the queue until FinishPop.
                var pushData = Pushes[0];
                if((pushData != null) && (pushData.state == PushState.IDLE) && sPushEnvironment.CheckShow(pushData.uiType, pushData.uiData))
                {
                    // 标记队列的头元素
                    pushData.state = PushState.WAIT;
                    GARBEZO.D.I?.DebugFormat("WndMgr Pop name:{0} priority:{1}", pushData.uiType.Name, pushData.priority);
                    // The entry itself is the callback state, so HandlePopResult can update it
                    // without a closure.
                    ShowImpl(pushData.uiType, pushData.uiData, false, null, HandlePopResult, pushData, pushData.callerMemberName, pushData.callerFilepath, pushData.callerLineNumber);
                }
            }
        }

        private static void HandlePopResult(object state, UIBase ui)
        {
            var pushData = (PushData)state;
            // An entry reset to IDLE by TrimPushes during HideAll is also ignored here when its
            // show result arrives afterwards.
            if(pushData.state == PushState.IDLE)
            {
                // 完成回调处理很快执行或UI是同步加载完的，当第一个UI弹出时结果就是这样的(此回调会在[ShowImpl]上下文中被同步调用)
                return;
            }
            // An active UI marks the entry SHOWN, runs its shown callback and waits for the UI's
            // hide event; a UI that did not end up active finishes the entry at once, running
            // hiddenCallback and popping the next.
            if(ui.IsActive)
            {
                pushData.state = PushState.SHOWN;
                pushData.shownCallback?.Invoke();
                ui.OnHiddenCallback += pushData.OnHidden;
            }
            else
                FinishPop(pushData);
        }

        private static void FinishPop(PushData pushData)
        {
            // Only an entry still in the queue runs its hidden callback and pops the next, so a
            // repeated finish, or one for an entry removed by ClearPushes or TrimPushes, does
            // nothing.
            if(Pushes.Remove(pushData))
            {
                pushData.hiddenCallback?.Invoke();
                Pop();
            }
        }

        private static void TrimPushes()
        {
            // Walks backwards because entries are removed by index. Shown entries are unsubscribed
            // from their UI's hide event; those whose UI is gone or inactive are removed without
            // callbacks, while every other entry, including still-active shown ones, goes back to
            // IDLE for a later Pop.
            for(int i = Pushes.Count - 1; i >= 0; --i)
            {
                var pushData = Pushes[i];
                var dirty = true;
                if(pushData.state == PushState.SHOWN)
                {
                    var ui = WndMgr.Get(pushData.uiType);
                    if(ui != null)
                    {
                        ui.OnHiddenCallback -= pushData.OnHidden;
                        dirty = ui.IsActive;
                    }
                    else
                        dirty = false;
                }
                if(dirty)
                    pushData.state = PushState.IDLE;
                else
                    Pushes.RemoveAt(i);
            }
        }
        
        /// <summary>
        /// 建议设置[WndMgr]UI推送队列时采用的环境
        /// </summary>
        private static void SetPushEnvironment(IPushEnvironment pushEnvironment)
        {
            // The previous environment is uninitialized before the new one receives Pop; passing
            // null, as DeInit does, only uninitializes the old one.
            sPushEnvironment?.Uninitialize();
            sPushEnvironment = pushEnvironment;
            sPushEnvironment?.Initialize(Pop);
        }
#endregion
#region SubUI
        public static TSub GetSub<TParent, TSub>()
            where TParent : UIBase
            where TSub : UIBase
        {
            // The container comes from the parent's layer and GetChild searches both types there,
            // so a sub living in another layer is not found.
            var parentType = typeof(TParent);
            var layeredContainer = GetLayeredContainer(parentType);
            if(layeredContainer == null)
                return null;
            return layeredContainer.GetChild(parentType, typeof(TSub)) as TSub;
        }
        
        /// <summary>
        /// 以子界面的方式 显示 ``指定的界面``，该界面会挂载到指定父界面上
        /// </summary>
        /// <typeparam name="TParent">父界面类型(显示之间比传入为其他界面对该子界面有影响)</typeparam>
        /// <typeparam name="TSub">子界面</typeparam>
        /// <param name="subData">子界面数据</param>
        /// <param name="hideOtherSub">是否隐藏父界面的其它子界面</param>
        /// <param name="afterParent">只显示在父界面之后(若发生错误则不会显示该子UI)</param>
        /// <param name="onFinish">完成回调函数</param>
        /// <param name="state">附带数据，主要用于避免显示时使用lambda或闭包,造成GC</param>
        public static UIBase ShowAsSub<TParent, TSub>(UIData subData = null, bool hideOtherSub = true, bool afterParent = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0)
            where TParent : UIBase
            where TSub : UIBase, new()
        {
            ShowSequenceNode lastNode = null;
            // With afterParent the sub's record goes right after the parent's newest record, and a
            // missing parent record cancels the show; without it, a new record goes to the tail
            // and a reused one moves there.
            if(afterParent && !TryGetLatestShowSequenceNode(typeof(TParent), out lastNode))
                return null;
            return ShowAsSubImpl(typeof(TParent), null, typeof(TSub), subData, hideOtherSub, lastNode, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }
        
        /// <summary>
        /// 等同于[ShowAsSub<,>]
        /// </summary>
        /// <param name="afterParent">只显示在父界面之后(若发生错误则不会显示该子UI)</param>
        public static UIBase ShowAsSub(Type parentType, Type subType, UIData subData = null, bool hideOtherSub = true, bool afterParent = false, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0)
        {
            ShowSequenceNode lastNode = null;
            if(afterParent && !TryGetLatestShowSequenceNode(parentType, out lastNode))
                return null;
            return ShowAsSubImpl(parentType, null, subType, subData, hideOtherSub, lastNode, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }
        
        /// <summary>
        /// TGS特殊接口
        /// </summary>
        /// <param name="mountTransform">自定义挂载点</param>
        internal static UIBase ShowAsSub(Type parentType, Type subType, Transform mountTransform, UIData subData = null, bool hideOtherSub = true, Action<object, UIBase> onFinish = null, object state = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilepath = "", [CallerLineNumber]int callerLineNumber = 0)
        {
            // A mount transform is required; this overload never places the sub after its parent,
            // so its record goes to the tail.
            if(mountTransform == null)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr ShowAsSub mountTransform is null. parent:{0} sub:{1}", parentType, subType);
                return null;
            }
            return ShowAsSubImpl(parentType, mountTransform, subType, subData, hideOtherSub, null, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }

        private static UIBase ShowAsSubImpl(Type parentType, Transform mountTransform, Type subType, UIData subData, bool hideOtherSub, ShowSequenceNode previousNode, Action<object, UIBase> onFinish, object state, string callerMemberName, string callerFilepath, int callerLineNumber)
        {
            if (sOperateAuthority != UIOperateAuthority.Allow)
            {
                GARBEZO.D.I?.WarnFormat("WndMgr ShowAsSub {0} -> {1} rejected {2}", parentType, subType, sOperateAuthority);
                return null;
            }
            // A UI cannot be its own parent; this is checked before any lookup.
            if (parentType == subType)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr ShowAsSub parentUI is same as subUI. parent:{0} sub:{1}", parentType, subType);
                return null;
            }
            // The container is chosen by the sub type and the parent is looked up only in that
            // container, so a parent in a different layer is reported as invalid.
            var containter = GetLayeredContainer(subType);
            if(containter == null)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr ShowAsSub {0} not found container", subType);
                return null;
            }

            var parentUI = containter.GetUI(parentType);
            // The parent must be live and active, so a parent that is still loading is rejected.
            if(parentUI == null || !parentUI.IsActive)
            {
                GARBEZO.D.I?.ErrorFormat("WndMgr ShowAsSub parentUI is invalid. parent:{0} sub:{1}", parentType, subType);
                return null;
            }
            var parentNode = containter.GetLatestShowSequenceNode(parentUI);
            if (parentNode == null)
            {
                GARBEZO.D.I?.WarnFormat("WndMgr ShowAsSub parentUI has no last show record. parent:{0} sub:{1}", parentUI.GetType(), subType);
                return null;
            }
            if(hideOtherSub)
            {
                // The sub's existing instance is excluded so it is not hidden just before being
                // shown again; every other child of the parent's newest record is hidden
                // non-instantly.
                using var hashLC = HashSetPool<UIBase>.Get(out var excepts);
                var subUI = containter.GetUI(subType);
                if(subUI != null)
                    excepts.Add(subUI);
                containter.HideChildren(parentNode, false, excepts);
            }

            // A new AttachData equal to one on an existing record, with the same parent record and
            // mount point, lets ShowUI reuse that record; sub shows always pass false for
            // forceNewRecord.
            var attachData = new AttachData(parentNode, mountTransform);
            // 可作为UI无论[ShowAsSub]显示几次,在UI Stack中都只有一个状态
            return containter.ShowUI(subType, subData, attachData, previousNode, false, onFinish, state, callerMemberName, callerFilepath, callerLineNumber);
        }
#endregion
    }
}
