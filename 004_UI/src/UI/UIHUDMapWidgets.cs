/*
 * Hosts the map HUD: one UI instance owns a static HUDMapManager, through which any caller can
 * show, hide, focus or enable widgets by id. OnLoad binds every template node, pairs each template
 * with its element type in a pool manager, and starts loading a separate world-space prefab.
 * OnLoadComplete then moves the world-following templates onto that prefab. Updating begins only
 * once the world panel exists and the UI is shown, whichever happens last. Until the manager
 * exists and is active, ShowUnit requests wait in a static queue keyed by id and are replayed when
 * updating starts or all widgets are re-enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;
using Logic;
using GameEvent;
using Object = UnityEngine.Object;
using System.Linq;
using Services.Pool.UObjectPool;
using Cysharp.Threading.Tasks;
using GARBEZO.Localization;

namespace UI
{
    [IdentifierAttribute(199644113)]
    [UIDescribe("Assets/Res/UI/Prefab/HUD/UIHUDMapWidgets.prefab")]
    public class UIHUDMapWidgets : UIBase, IUpdate
    {
        /// <summary>
        /// Pending show requests, one per widget id: a later ShowUnit for the same id replaces the
        /// earlier closure, and HideUnit drops it. The queue is static, so requests made while no
        /// manager exists are kept.
        /// </summary>
        private static readonly Dictionary<long, Action> sDelayAction = new Dictionary<long, Action>() { };
        protected GameObject mGoUILevelUpTime = null;
        protected GameObject mGoUIHUDVisitor = null;
        protected GameObject mGoTemplates = null;
        protected GameObject mGoUIHUDGuideBubble = null;
        protected GameObject mGoUIHUDShopSell = null;
        protected GameObject mGoUIMapLevelInfo = null;
        protected GameObject mGoUITroopPopup = null;
        protected GameObject mGoUIMapLevelName = null;
        protected GameObject mGoUIHQName = null;
        protected GameObject mGoUIHUDVisitorReward = null;
        protected GameObject mGoUIHUDSelect = null;
        protected GameObject mGoUIHUDMonsterInfo = null;
        protected GameObject mGoUIHUDWonderInfo = null;
        protected GameObject mGoUIHUDWonderOwner = null;
        protected GameObject mGoUIIntelligenceTask = null;
        protected GameObject mGoUIHUDToDo = null;
        protected GameObject mGoUIHUDFurnitureReward = null;
        protected GameObject mGoUIHUDStarfish = null;
        protected GameObject mGoUIHUDFunctionFurniture = null;
        protected GameObject mGoUIHUDGuildBuilding = null;
        protected GameObject mGoUIHUDBuildingInfo = null;
        protected GameObject mGoUIHUDGuildMarker = null;
        protected GameObject mGoUIHUDUnionPirate = null;
        protected GameObject mGoUIHUDStall = null;
        protected GameObject mGoUIHUDKVKTower = null;
        protected GameObject mGoUIHUDKVKBuilding = null;
        protected GameObject mGoUIServerBubbleInfo = null;
        protected GameObject mGoUIHUDServerMapKvkSculptureHead = null;
        protected GameObject mGoUIHUDServerMapKvkSculptureName = null;
        protected GameObject mGoUIHUDKVKEchoMonster = null;
        protected GameObject mGoUIHUDDiamondRebate = null;
        protected GameObject mGoUIHUDUpHeroBubble = null;
        protected GameObject mGoUIHUDMonumentInfo = null;
        protected GameObject mGoUIHUDMonumentOwner = null;
        protected GameObject mGoUIHUDBattleVictory = null;
        protected GameObject mGoUIHUDIncome = null;
        protected GameObject mGoUIMapActvIcon = null;
        protected GameObject mGoUIHUDHeroChampionRoad = null;
        protected GameObject mGoUIHUDMonumentStorm = null;
        protected GameObject mGoUIHUDWonderMessage = null;
        protected GameObject mGoUIHUDTalentTrail = null;
        /// <summary>
        /// Set once StartUpdate has run for the current showing; it gates the per-frame update.
        /// </summary>
        bool mIsUpdate = false;
        /// <summary>
        /// Static so the static show/hide API can reach it. It is null before OnLoad and after
        /// OnDestroyed, which is why every static call checks it.
        /// </summary>
        static HUDMapManager sManager = null;

        /// <summary>
        /// Root of the world-space prefab, set only in OnLoadComplete; StartUpdate waits for it.
        /// </summary>
        GameObject mWorldPanel = null;
        Canvas mWorldCanvas = null;

        /// <summary>
        /// Paths are relative to this UI's prefab. The fields feed RegisterHUD, and mGoTemplates is
        /// searched again in OnLoadComplete.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUILevelUpTime = GameObject.FindByFullPath("Templates/UIHUDLevelUpTime");
            mGoUIHUDVisitor = GameObject.FindByFullPath("Templates/UIHUDBubble");
            mGoTemplates = GameObject.FindByFullPath("Templates");
            mGoUIHUDGuideBubble = GameObject.FindByFullPath("Templates/UIHUDGuideBubble");
            mGoUIHUDShopSell = GameObject.FindByFullPath("Templates/UIHUDShopSell");
            mGoUIMapLevelInfo = GameObject.FindByFullPath("Templates/UIMapLevelHead");
            mGoUITroopPopup = GameObject.FindByFullPath("Templates/UITroopPopup");
            mGoUIMapLevelName = GameObject.FindByFullPath("Templates/UIMapLevelName");
            mGoUIHQName = GameObject.FindByFullPath("Templates/UIHUDHQ");
            mGoUIHUDVisitorReward = GameObject.FindByFullPath("Templates/UIHUDVisitorReward");
            mGoUIHUDSelect = GameObject.FindByFullPath("Templates/UIHUDSelect");
            mGoUIHUDMonsterInfo = GameObject.FindByFullPath("Templates/UIHUDMonsterInfo");
            mGoUIHUDWonderInfo = GameObject.FindByFullPath("Templates/UIHUDWonderInfo");
            mGoUIHUDWonderOwner = GameObject.FindByFullPath("Templates/UIHUDWonderOwner");
            mGoUIIntelligenceTask = GameObject.FindByFullPath("Templates/UIIntelligenceTask");
            mGoUIHUDToDo = GameObject.FindByFullPath("Templates/UIHUDToDo");
            mGoUIHUDFurnitureReward = GameObject.FindByFullPath("Templates/UIHUDFurnitureReward");
            mGoUIHUDStarfish = GameObject.FindByFullPath("Templates/UIHUDStarfish");
            mGoUIHUDFunctionFurniture = GameObject.FindByFullPath("Templates/UIHUDFunctionFurniture");
            mGoUIHUDGuildBuilding = GameObject.FindByFullPath("Templates/UIHUDGuildBuilding");
            mGoUIHUDBuildingInfo = GameObject.FindByFullPath("Templates/UIHUDBuildingInfo");
            mGoUIHUDGuildMarker = GameObject.FindByFullPath("Templates/UIHUDGuildMarker");
            mGoUIHUDUnionPirate = GameObject.FindByFullPath("Templates/UIHUDUnionPirate");
            mGoUIHUDStall = GameObject.FindByFullPath("Templates/UIHUDStall");
            mGoUIHUDKVKTower = GameObject.FindByFullPath("Templates/UIHUDKVKTower");
            mGoUIHUDKVKBuilding = GameObject.FindByFullPath("Templates/UIHUDKVKBuilding");
            mGoUIServerBubbleInfo = GameObject.FindByFullPath("Templates/UIServerInfoLable");
            mGoUIHUDServerMapKvkSculptureHead = GameObject.FindByFullPath("Templates/UIHUDServerMapKvkSculptureHead");
            mGoUIHUDServerMapKvkSculptureName = GameObject.FindByFullPath("Templates/UIHUDServerMapKvkSculptureName");
            mGoUIHUDKVKEchoMonster = GameObject.FindByFullPath("Templates/UIHUDKVKEchoMonster");
            mGoUIHUDDiamondRebate =
               GameObject.FindByFullPath("Templates/UIHUDDiamondRebate");
            mGoUIHUDUpHeroBubble =
                GameObject.FindByFullPath("Templates/UIHUDUpHeroBubble");
            mGoUIHUDMonumentInfo =
               GameObject.FindByFullPath("Templates/UIHUDMonumentInfo");
            mGoUIHUDMonumentOwner =
                GameObject.FindByFullPath("Templates/UIHUDMonumentOwner");
            mGoUIHUDBattleVictory =
                GameObject.FindByFullPath("Templates/UIHUDBattleVictory");
            mGoUIHUDIncome =
               GameObject.FindByFullPath("Templates/UIHUDIncome");
            mGoUIMapActvIcon =
               GameObject.FindByFullPath("Templates/UIMapActvIcon");
            mGoUIHUDHeroChampionRoad =
               GameObject.FindByFullPath("Templates/UIHUDHeroChampionRoad");
            mGoUIHUDMonumentStorm =
               GameObject.FindByFullPath("Templates/UIHUDMonumentStorm");
            mGoUIHUDWonderMessage = 
                GameObject.FindByFullPath("Templates/UIHUDWonderMessage");
            mGoUIHUDTalentTrail = GameObject.FindByFullPath("Templates/UIHUDTalentTrail");
        }

        /// <summary>
        /// Pairs each HUD element type with its template object in the pool manager. It runs once
        /// per load, with the pool manager created in OnLoad.
        /// </summary>
        void RegisterHUD(HUDUIElementPoolManager poolManager)
        {
            poolManager.Add<UIHUDLevelUpTime>(mGoUILevelUpTime);
            poolManager.Add<UIHUDVisitor>(mGoUIHUDVisitor);
            poolManager.Add<UIHUDGuideBubble>(mGoUIHUDGuideBubble);
            poolManager.Add<UIHUDShopSell>(mGoUIHUDShopSell);
            poolManager.Add<UIHUDMapLevelInfo>(mGoUIMapLevelInfo);
            poolManager.Add<UIHUDTroopPopup>(mGoUITroopPopup);
            poolManager.Add<UIHUDLevelName>(mGoUIMapLevelName);
            poolManager.Add<UIHUDHQ>(mGoUIHQName);
            poolManager.Add<UIHUDVisitorReward>(mGoUIHUDVisitorReward);
            poolManager.Add<UIHUDSelect>(mGoUIHUDSelect);
            poolManager.Add<UIHUDMonsterInfo>(mGoUIHUDMonsterInfo);
            poolManager.Add<UIHUDWonderInfo>(mGoUIHUDWonderInfo);
            poolManager.Add<UIHUDWonderOwner>(mGoUIHUDWonderOwner);
            poolManager.Add<UIHUDIntelligenceTask>(mGoUIIntelligenceTask);
            poolManager.Add<UIHUDToDo>(mGoUIHUDToDo);
            poolManager.Add<UIHUDFurnitureReward>(mGoUIHUDFurnitureReward);
            poolManager.Add<UIHUDStarfish>(mGoUIHUDStarfish);
            poolManager.Add<UIHUDFunctionFurniture>(mGoUIHUDFunctionFurniture);
            poolManager.Add<UIHUDGuildBuilding>(mGoUIHUDGuildBuilding);
            poolManager.Add<UIHUDBuildingInfo>(mGoUIHUDBuildingInfo);
            poolManager.Add<UIHUDGuildMarker>(mGoUIHUDGuildMarker);
            poolManager.Add<UIHUDUnionPirate>(mGoUIHUDUnionPirate);
            poolManager.Add<UIHUDStall>(mGoUIHUDStall);
            poolManager.Add<UIHUDKVKTower>(mGoUIHUDKVKTower);
            poolManager.Add<UIHUDKVKBuilding>(mGoUIHUDKVKBuilding);
            poolManager.Add<UIServerBubbleInfo>(mGoUIServerBubbleInfo);
            poolManager.Add<UIHUDServerMapKvkSculptureHead>(mGoUIHUDServerMapKvkSculptureHead);
            poolManager.Add<UIHUDServerMapKvkSculptureName>(mGoUIHUDServerMapKvkSculptureName);
            poolManager.Add<UIHUDKVKEchoMonster>(mGoUIHUDKVKEchoMonster);
            poolManager.Add<UIHUDDiamondRebate>(mGoUIHUDDiamondRebate);
            poolManager.Add<UIHUDUpHeroBubble>(mGoUIHUDUpHeroBubble);
            poolManager.Add<UIHUDMonumentInfo>(mGoUIHUDMonumentInfo);
            poolManager.Add<UIHUDMonumentOwner>(mGoUIHUDMonumentOwner);
            poolManager.Add<UIHUDBattleVictory>(mGoUIHUDBattleVictory);
            poolManager.Add<UIHUDIncome>(mGoUIHUDIncome);
            poolManager.Add<UIHUDActvIcon>(mGoUIMapActvIcon);
            poolManager.Add<UIHUDHeroChampionRoad>(mGoUIHUDHeroChampionRoad);
            poolManager.Add<UIHUDMonumentStorm>(mGoUIHUDMonumentStorm);
            poolManager.Add<UIHUDWonderMessage>(mGoUIHUDWonderMessage);
            poolManager.Add<UIHUDTalentTrail>(mGoUIHUDTalentTrail);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The pool manager is parented to this UI's transform and shared with a new static
            // manager, which replaces any previous sManager.
            var poolManager = new HUDUIElementPoolManager(GameObject.transform);
            sManager = new HUDMapManager() { RefPoolManagers = poolManager };
            RegisterHUD(poolManager);

            // The world prefab arrives asynchronously in OnLoadComplete, possibly after OnShown
            // has already run, so StartUpdate is tried from both places.
            GameObjectPool.Instance.GetWithDisplayKeyAsync("DK_UIHUDMapWorldWidgets").ContinueWith(OnLoadComplete).Forget();
        }

        /// <summary>
        /// Returns early until the world panel has loaded, and after the first successful call in
        /// each showing. Active is set before InvokeDelayAction so that replayed ShowUnit calls
        /// reach AddWidget instead of queuing again into the dictionary being iterated.
        /// </summary>
        void StartUpdate()
        {
            if (mWorldPanel == null || mIsUpdate)
                return;
            ResetCanvas();
            sManager.Active = true;
            mIsUpdate = true;
            InvokeDelayAction();
        }

        #region [UI Prefab Event]

        protected override void OnShown()
        {
            base.OnShown();
            // Clearing the flag lets StartUpdate run again for this showing. HUDEventMonitor is
            // initialized here and de-initialized in OnHidden.
            mIsUpdate = false;
            HUDEventMonitor.Instance.Init();
            StartUpdate();
		}

        void IUpdate.Update(float deltaTime)
        {
            if (!mIsUpdate)
                return;
            // ResetCanvas runs every frame, so the canvas gets the main camera again whenever its
            // worldCamera reference reads null.
            ResetCanvas();
            sManager.Update(deltaTime);
        }

        protected override void OnHidden()
        {
            // Deactivating makes later ShowUnit calls queue instead of adding widgets.
            sManager.Active = false;
            HUDEventMonitor.Instance.DeInit();
            base.OnHidden();
        }

        protected override void OnDestroyed()
        {
            // Pending requests are dropped and the static manager is cleared, so afterwards static
            // calls do nothing except queue shows.
            sDelayAction.Clear();
            sManager.OnDestroyed();
            sManager = null;
            if (mWorldPanel != null)
            {
                Object.Destroy(mWorldPanel);
                mWorldPanel = null;
            }
        }

        #endregion

        #region [Event Register]

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            LocalizationMgr.OnLanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// A language change redraws every widget so that localized text updates; it is ignored
        /// when no manager exists.
        /// </summary>
        void OnLanguageChanged(string obj)
        {
            if (sManager != null)
                sManager.RefreshAll();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            LocalizationMgr.OnLanguageChanged -= OnLanguageChanged;
        }

        #endregion

        static void InvokeDelayAction()
        {
            foreach (var v in sDelayAction)
                v.Value?.Invoke();
            sDelayAction.Clear();
        }

        /// <summary>
        /// Adds or queues the widget for id. With no manager or an inactive one, the request is
        /// stored and later replayed with the same arguments: ShowUnit(7, t, d1) then ShowUnit(7,
        /// t, d2) while inactive replays only d2. OnShowBubble fires only when a widget is actually
        /// added.
        /// </summary>
        public static void ShowUnit<TData>(long id, HudType<TData> type, TData data, int? layer = null)
        {
            if (sManager == null || !sManager.Active)
            {
                sDelayAction[id] = () => ShowUnit(id, type, data, layer);
                return;
            }
            sManager.AddWidget<TData>(id, type, data, layer);
            EventMgr.I.FireEvent(TEventType.OnShowBubble);
        }

        /// <summary>
        /// While inactive, a pending show for this id is cancelled, and the removal still reaches a
        /// manager that exists but is inactive.
        /// </summary>
        public static void HideUnit(long id, int? layer = null)
        {
            if (sManager == null || !sManager.Active)
            {
                sDelayAction.Remove(id);
            }
            sManager?.RemoveWidget(id, layer);
        }

        /// <summary>
        /// This and the forwarding calls below do nothing when no manager exists.
        /// </summary>
        public static void SetOrderOffset(long id, int offset)
        {
            sManager?.SetOrderOffset(id, offset);
        }

        /// <summary>
        /// Returns null when no manager exists.
        /// </summary>
        public static T Get<T>(long id) where T : MapWidgetBase
        {
            return sManager?.GetWidget<T>(id);
        }

        public static void SetFocusWithType(float alphaFactor, HudType type, params HudType[] filterTypes)
        {
            sManager?.SetFocusWithType(alphaFactor, type, filterTypes);
        }

        public static void CancelFocus()
        {
            sManager?.CancelFocus();
        }

        public static void EnableWidget(bool enable, params HudType[] filterTypes)
        {
            sManager?.EnableWidget(enable, filterTypes);
        }

        /// <summary>
        /// A null layer means layer 0, here and in ShowLayer.
        /// </summary>
        public static void HideLayer(int? layer = null)
        {
            sManager?.HideLayer(layer??0);
        }

        public static void ShowLayer(int? layer = null)
        {
            sManager?.ShowLayer(layer ?? 0);
        }

        /// <summary>
        /// Acts only when the requested state differs from the current one. Re-enabling replays
        /// queued shows; disabling makes new shows queue.
        /// </summary>
        public static void EnableAllWidget(bool enable)
        {
            if (sManager != null && sManager.Active != enable)
            {
                sManager.Active = enable;
                if (enable)
                    InvokeDelayAction();
            }
        }

        /// <summary>
        /// Does nothing until the world canvas has loaded or while it has a camera, so the setup
        /// repeats only when worldCamera reads null again.
        /// </summary>
        private void ResetCanvas()
        {
            if (mWorldCanvas == null || mWorldCanvas.worldCamera != null)
                return;
            mWorldCanvas.renderMode = RenderMode.WorldSpace;
            mWorldCanvas.worldCamera = G.MainCamera;
            mWorldCanvas.sortingOrder = 10;
        }

        void OnLoadComplete(GameObject root)
        {
            // The UI may have been destroyed while the prefab loaded; in that case the loaded root
            // is destroyed and nothing else happens.
            if (GameObject == null)
            {
                Object.Destroy(root);
                return;
            }
            // The world panel survives scene loads, gets a tag and sits beside this UI under the
            // same parent.
            Object.DontDestroyOnLoad(root);
            root.tag = "UIHUDMapWorldWidgets";
            mWorldPanel = root;
            mWorldCanvas = root.GetComponent<Canvas>();
            root.transform.SetParent(GameObject.transform.parent);
            root.transform.localScale = Vector3.one;
            ResetCanvas();
            // Only templates marked to follow the world are moved. Inactive children are searched
            // too, so hidden templates also move.
            var list = mGoTemplates.GetComponentsInChildren<FollowUnitPosition>(true)
                .Where(follow => follow.followWorld)
                .Select(follow => follow.gameObject)
                .ToList();

            var mGoTemplateParent = root.transform.Find("Templates");
            foreach (var child in list)
            {
                // Each moved template gets a reset transform under the world prefab's Templates
                // node and is given ChangeMaterialDepth through UIHelper.
                FollowUnitPosition.Get(child).followWorld = true;
                Transform trans = child.transform;
                trans.SetParent(mGoTemplateParent);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                trans.rotation = Quaternion.identity;
                UIHelper.GetAddComponent<ChangeMaterialDepth>(child);
            }
            // Called only after every template has been reparented.
            sManager.RefPoolManagers.ResetChildParentManager();
            // The whole world panel goes to the Default Unity layer before updating is attempted.
            UIHelper.SetLayerRecursively(root, Global.UnityLayers.Default);
            StartUpdate();
        }
    }
}
