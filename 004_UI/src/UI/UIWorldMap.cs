/*
 * Builds the world map window: a scrollable map image with pooled icon items for the player's
 * city, the scene's wonders and other static units, union map marks, the union ship and allied
 * cities, plus optional wonder status panels. On show it asks for ally unit and wonder data, fills
 * the item pool in a fixed order, sorts the items into sibling order, scrolls to the player's city
 * and places the camera view marker. Server replies arrive as events that add ally items or attach
 * wonder panels to wonder items that are already active. World x/z and map-image x/y are linked by
 * the ratio of the image size to the scene grid size, in both directions. Hiding returns every
 * active item and panel to its pool and stops the union ship timer.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using Extend;
using GameEvent;
using GameState;
using Logic;
using Map;
using Network;
using Services.Effect;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using alteria;
using Debug = UnityEngine.Debug;
using Ease = DG.Tweening.Ease;
using Object = UnityEngine.Object;
using Random = System.Random;
using Transform = UnityEngine.Transform;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// Window class. Each pooled MapUnitItem is one icon on the map image, and each pooled
    /// WonderInfo is a status panel hung under a wonder icon.
    /// </summary>
    [Identifier(-1082764869)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIWorldMap.prefab", "Window", UILabel.Window)]
    public class UIWorldMap : UIBase
    {
        /// <summary>
        /// One reusable map icon. Each Refresh method first calls Release, then picks either the
        /// plain icon or the marker root and moves the item with UpdatePosition. A pooled item can
        /// therefore switch between kinds without keeping an old effect or ID.
        /// </summary>
        [UINodeDescribe(typeof(UIWorldMap), "Root/Scroll View/Viewport/Content/Map/BuildingItem")]
        private class MapUnitItem : UIWidget
        {
            /// <summary>
            /// Draw-layer key read by MapUnitItemComparer. The owner sets it to one of the ITEM_TAG
            /// constants before each refresh.
            /// </summary>
            public int Tag { get; set; }
            /// <summary>
            /// Bound unit, wonder or mark id, or -1 after Release. OnGetActivityWonderInfo looks up
            /// wonder items by this value.
            /// </summary>
            public long ID { get; private set; }
            public GameObject GoMarkerRoot => mGoMarkerRoot;
            public GameObject GoEffect => mGoEffect;
            public GameObject GoWonderInfoRoot => mGoWonderInfoRoot;
            public GameObject WonderInfoRoot => mGoWonderInfoRoot;
            public GARBEZOImage ImgIcon => mImgIcon;
            public GARBEZOImage GARBEZOImageMarkerIcon => mGARBEZOImageMarkerIcon;
            public GameObject BtnIcon => mBtnIcon;
            private GameObject mGoMarkerRoot;
            private GameObject mGoEffect;
            private GameObject mGoWonderInfoRoot;
            private GARBEZOImage mImgIcon;
            private GARBEZOImage mGARBEZOImageMarkerIcon;
            private GameObject mBtnIcon;
            public RectTransform RectTransform { get; private set; }
            /// <summary>
            /// Unscaled world position last passed to UpdatePosition. The click bubble uses it, and
            /// the comparer orders same-tag items by its y.
            /// </summary>
            public Vector3 WorldPosition { get; private set; }
            public Action<MapUnitItem> onClick;
            /// <summary>
            /// Effect created for a map mark. Release releases it so that a reused item does not
            /// keep an old mark's effect.
            /// </summary>
            private Services.Effect.EffectManager.EffectHandler mEffectHandler;

            public MapUnitItem() { }
            public MapUnitItem(GameObject go)
            {
                base.GameObject = go;
            }

            /// <summary>
            /// Finds the child nodes by path and routes clicks on the icon to onClick.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoMarkerRoot = mGo.FindByFullPath("MarkerRoot");
                mGoEffect = mGo.FindByFullPath("MarkerRoot/Effect");
                mGoWonderInfoRoot = mGo.FindByFullPath("WonderInfoRoot");
                mImgIcon = mGo.GetComponent<GARBEZOImage>("Icon");
                mGARBEZOImageMarkerIcon = mGo.GetComponent<GARBEZOImage>("MarkerRoot/MarkerIcon");
                mBtnIcon = mGo.FindByFullPath("Icon");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnIcon, OnBtnIconTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();

                RectTransform = mGo.GetComponent<RectTransform>();
            }

            public void SetActive(bool active)
            {
                base.GameObject.SetActive(active);
            }

            /// <summary>
            /// The player's own city uses the shared city icon, size and self colour, placed at the
            /// city's world position.
            /// </summary>
            public void RefreshSelfCity(UIWorldMapSetting setting, Vector2 uiMapSize)
            {
                Release();

                mImgIcon.gameObject.SetActive(true);
                mGoMarkerRoot.SetActive(false);
                UIHelper.SetImageWithDisplayKey(mImgIcon, setting.cityIconDisplayKey.DisplayKey);
                mImgIcon.rectTransform.sizeDelta = setting.citySize;
                mImgIcon.color = setting.selfCityColor;

                UpdatePosition(Logic.G.CityPosition, uiMapSize);
            }

            /// <summary>
            /// A map mark shows the marker root instead of the plain icon. If the mark config is
            /// missing, the marker keeps whatever sprite it had and no effect is created.
            /// </summary>
            public void RefreshMapMark(MapMarkData markData, Vector2 uiMapSize)
            {
                Release();
                ID = markData.id;
                mImgIcon.gameObject.SetActive(false);
                mGoMarkerRoot.SetActive(true);
                mGARBEZOImageMarkerIcon.gameObject.SetActive(true);
            
                // The mark config supplies both the marker sprite and a UI effect prefab, which is
                // spawned under the Effect node at unit scale.
                CMapMarkCfg cfg = CMapMark.I(markData.cfgId);
                if (null != cfg)
                {
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageMarkerIcon, cfg.MarkIcon);
                    mEffectHandler = Singleton<Services.Effect.EffectManager>.Instance.CreateEffect(cfg.DKUIprefab, mGoEffect.transform, Vector3.one);
                }
                UpdatePosition(markData.coord.Pos3, uiMapSize);
            }

            /// <summary>
            /// Ally units from the mini-map pull. Unit type 2 is drawn with the city icon, coloured
            /// by whether it belongs to the union leader. Any other type uses the head icon from
            /// its unit config, or an empty key if no config is found.
            /// </summary>
            public void RefreshUnit(MiniMapUnitInfo unitInfo, bool isUnionLeader, UIWorldMapSetting setting, Vector2 uiMapSize)
            {
                Release();

                ID = unitInfo.id;
                mImgIcon.gameObject.SetActive(true);
                mGoMarkerRoot.SetActive(false);

                if (unitInfo.unitType == 2)
                {
                    UIHelper.SetImageWithDisplayKey(mImgIcon, setting.cityIconDisplayKey.DisplayKey);
                    mImgIcon.rectTransform.sizeDelta = setting.citySize;
                    mImgIcon.color = isUnionLeader ? setting.unionLeaderCityColor : setting.allyCityColor;
                }
                else
                {
                    IUnitConfigBase unitCfg = UIHelper.GetUnitCfg(unitInfo.unitType, unitInfo.typeID);
                    UIHelper.SetImageWithDisplayKey(mImgIcon, unitCfg?.DKHead ?? "");
                    mImgIcon.rectTransform.sizeDelta = setting.unionBuildingSize;
                }

                UpdatePosition(unitInfo.position.Pos3, uiMapSize);
            }

            /// <summary>
            /// Wonder-like static units. The wonder config wins when present. Otherwise unit types
            /// 4 and 3 fall back to the KvK temple and tower icons and sizes.
            /// </summary>
            public void RefreshWonder(StaticUnitConfig wonderConfig, UIWorldMapSetting worldMapSetting, UIKvKMapSetting kvKMapSetting, Vector2 uiMapSize)
            {
                Release();

                ID = wonderConfig.ID;
                mImgIcon.gameObject.SetActive(true);
                mGoMarkerRoot.SetActive(false);

                var cfg = CUnitConfigWonder.I(wonderConfig.typeID);
                if (null != cfg)
                {
                    UIHelper.SetImageWithDisplayKey(mImgIcon, cfg.DKWorldMapHead);
                    // The size is picked by wonder level and clamped to the last entry. For
                    // example, with three sizes, Lv 2 uses index 1 and Lv 5 uses index 2.
                    mImgIcon.rectTransform.sizeDelta = (cfg.Lv - 1) < worldMapSetting.wonderSizes.Length
                        ? worldMapSetting.wonderSizes[cfg.Lv - 1]
                        : worldMapSetting.wonderSizes[worldMapSetting.wonderSizes.Length - 1];
                }
                else if (wonderConfig.unitType == 4)
                {
                    UIHelper.SetImageWithDisplayKey(mImgIcon, kvKMapSetting.dkTempleIcon.DisplayKey);
                    mImgIcon.rectTransform.sizeDelta = kvKMapSetting.templeSize;
                }
                else if (wonderConfig.unitType == 3)
                {
                    UIHelper.SetImageWithDisplayKey(mImgIcon, kvKMapSetting.dkTowerIcon.DisplayKey);
                    mImgIcon.rectTransform.sizeDelta = kvKMapSetting.towerSize;
                }

                // The colour is reset to white because a pooled item may still carry a city tint
                // from an earlier use.
                mImgIcon.color = Color.white;

                UpdatePosition(wonderConfig.transform.position, uiMapSize);
            }

            public void RefreshUnionShip(Vector3 worldPosition, UIWorldMapSetting setting, Vector2 uiMapSize)
            {
                Release();

                mImgIcon.gameObject.SetActive(true);
                mGoMarkerRoot.SetActive(false);
                UIHelper.SetImageWithDisplayKey(mImgIcon, setting.unionShipIconDisplayKey.DisplayKey);
                mImgIcon.rectTransform.sizeDelta = setting.unionShipSize;
                mImgIcon.color = Color.white;

                UpdatePosition(worldPosition, uiMapSize);
            }

            /// <summary>
            /// Clears the ID so a stale id cannot match a lookup, and releases any mark effect.
            /// Every Refresh method and the owner's hide path call this before reuse.
            /// </summary>
            public void Release()
            {
                ID = -1;
                mEffectHandler.Release();
            }

            /// <summary>
            /// Maps world x/z onto map-image x/y by scaling with image size over grid size. For
            /// example, grid 500 and image 1000×800 give factors (2, 1.6), so world (100, ?, 50)
            /// lands at local (200, 80). World y is ignored here.
            /// </summary>
            public void UpdatePosition(Vector3 worldPosition, Vector2 uiMapSize)
            {
                WorldPosition = worldPosition;

                int gridSize = G.CurScene.SceneConfigData.gridSize;
                Vector2 gridToUI = new Vector2(uiMapSize.x / gridSize, uiMapSize.y / gridSize);
                Vector3 uiPosition = new Vector3(worldPosition.x * gridToUI.x, worldPosition.z * gridToUI.y, 0f);
                mGo.transform.localPosition = uiPosition;
            }

            private void OnBtnIconTrigger(GameObject go, PointerEventData data)
            {
                onClick?.Invoke(this);
            }
        }

        /// <summary>
        /// Wonder status panel: the countdown and state text, plus the owning alliance's name and
        /// symbol. The text colour follows the union's sign-up state and is refreshed when the
        /// sign-up list changes.
        /// </summary>
        [UINodeDescribe(typeof(UIWorldMap), "Root/Scroll View/Viewport/Content/Map/WonderInfo")]
        private class WonderInfo : UIWidget
        {
            public GameObject GoAllianceSymbolUnit => mGoAllianceSymbolUnit;
            public GameObject GoAlliance => mGoAlliance;
            public GARBEZOText TextAllianceName => mTextAllianceName;
            public GARBEZOText TextState => mTextState;
            
            private GameObject mGoAllianceSymbolUnit;
            private GameObject mGoAlliance;
            private GARBEZOText mTextAllianceName;
            private GARBEZOText mTextState;
            private ActivityWonderInfo mWonderInfo;
            private UIAllianceSymbolUnit mAllianceSymbolUnit;

            public WonderInfo() { }
            public WonderInfo(GameObject go)
            {
                base.GameObject = go;
            }
            
            private void OnAutoLoad()
            {
                mGoAllianceSymbolUnit = mGo.FindByFullPath("Root/Name/UIAllianceSymbolUnit");
                mGoAlliance = mGo.FindByFullPath("Root/Name");
                mTextAllianceName = mGo.GetComponent<GARBEZOText>("Root/Name/Name");
                mTextState = mGo.GetComponent<GARBEZOText>("Root/StateText");
            }
            
            protected override void OnLoad()
            {
                OnAutoLoad();

                // The symbol widget is registered once, at load, and reused by every later
                // Refresh.
                mAllianceSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoAllianceSymbolUnit);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                
                // Keeps the state text colour in step when the union's signed-up wonder list
                // changes while the panel is shown.
                EventMgr.I.RegisterEvent(TEventType.OnUpdateUnionSignUpWonderIds, OnUpdateUnionSignUpWonderIds, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                
                EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// Stops the countdown on the state text and drops the info, so a pooled panel keeps no
            /// timer running.
            /// </summary>
            protected override void OnHide()
            {
                base.OnHide();
                UIHelper.StopTiming(mTextState);
                mWonderInfo = null;
            }
            
            public void SetActive(bool active)
            {
                base.GameObject.SetActive(active);
            }

            /// <summary>
            /// Reparents the panel under the given wonder icon's info root and resets its local
            /// offset and scale, because a pooled panel may come from another wonder. The call
            /// order matters: mWonderInfo must be set before ShowWonderTime and the sign-up check,
            /// since both read it.
            /// </summary>
            public void Refresh(UnityEngine.Transform parent, ActivityWonderInfo wonderInfo)
            {
                Transform tr = mGo.transform;
                tr.SetParent(parent, false);
                tr.localPosition = Vector3.zero;
                tr.localScale = Vector3.one;
                
                mWonderInfo = wonderInfo;
                
                ShowWonderTime();

                // An owner union id of 0 hides the alliance row. Otherwise the name and symbol are
                // filled from the cached union basics.
                if (wonderInfo.ownerUnionId == 0)
                {
                    mGoAlliance.SetActive(false);
                }
                else
                {
                    mGoAlliance.SetActive(true);
                    UIHelper.ShowUnionBasicCacheInfo<GARBEZOText>(wonderInfo.ownerUnionId, mTextAllianceName, mAllianceSymbolUnit);
                }
                
                OnUpdateUnionSignUpWonderIds();
            }
            
            /// <summary>
            /// Writes the union's current sign-up flag back into the shared info object, then picks
            /// the state text colour for signed-up or not.
            /// </summary>
            private void OnUpdateUnionSignUpWonderIds()
            {
                UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
                mWonderInfo.unionSignUp = unionMeta.IsWonderSignUp(mWonderInfo.wonderId);
                if (mWonderInfo.unionSignUp)
                {
                    ColorUtility.TryParseHtmlString("#FF0200", out Color color);
                    mTextState.color = color;
                }
                else
                {
                    ColorUtility.TryParseHtmlString("#785423", out Color color);
                    mTextState.color = color;
                }
            }

            /// <summary>
            /// Passes the wonder's phase and all of its phase timestamps to the helper, which
            /// writes the matching status and countdown into the state text.
            /// </summary>
            private void ShowWonderTime()
            {
                UIHelper.ShowWonderStatusTime(mTextState, mWonderInfo.typeId, (WonderState)mWonderInfo.wonderStatus,
                    mWonderInfo.signUpStartTime, mWonderInfo.signUpEndTime, mWonderInfo.battleStartTime,
                    mWonderInfo.battleEndTime, mWonderInfo.protectEndTime, mWonderInfo.signUpTimeCycle);
            }
        }
        
        protected GameObject mGoMapMask;
        protected GameObject mGoBubble;
        protected GameObject mGoImgMap;
        protected GameObject mGoBuildingItem;
        protected GameObject mGoViewField;
        protected GameObject mGoWonderInfo;
        protected GameObject mGoServerName;
        protected ScrollRect mScrollView;
        protected GARBEZOToggle mToggleWonderInfo;
        
        protected GameObject mBtnClose;
        protected GameObject mBtnImgMap;
        protected GameObject mBtnServerMap;

        /// <summary>
        /// Item pool. Indices below mActiveUnitCount are in use, and the entries after them are
        /// inactive and waiting for reuse by ActiveItem.
        /// </summary>
        private List<MapUnitItem> mUnitItems = new List<MapUnitItem>();
        private MapUnitItemComparer mUnitItemComparer = new MapUnitItemComparer();
        /// <summary>
        /// Sea-area flag to mask node, parsed from the numeric suffix of each MapMask child name in
        /// OnLoad.
        /// </summary>
        private Dictionary<SeaAreaFlag, GameObject> mAreaMasks;
        /// <summary>
        /// Size of the map image in UI units. Every world/UI conversion in this window divides or
        /// multiplies by it.
        /// </summary>
        private Vector2 mUIMapSize;
        private UIWorldMapConfig mConfig;
        private int mActiveUnitCount;
        /// <summary>
        /// Item currently showing the union ship. It stays null when the ship unit is not found,
        /// and it is cleared on hide.
        /// </summary>
        private MapUnitItem mUnionShipItem;
        /// <summary>
        /// Repeating timer id, where 0 means no timer. Create and Cancel check it so that at most
        /// one timer runs.
        /// </summary>
        private long mUpdateUnionShipPositionTimer;
        /// <summary>
        /// Panel pool, used the same way as mUnitItems, with mActiveWonderInfoCount as its in-use
        /// prefix.
        /// </summary>
        private List<WonderInfo> mWonderInfos = new List<WonderInfo>();
        private int mActiveWonderInfoCount;
        /// <summary>
        /// Whether wonder panels are visible. It is loaded per role from player prefs on show and
        /// saved on every toggle change.
        /// </summary>
        private bool mShowWonderInfo;
        private UIServerNameUnit mServerNameUnit;
        private UIMapBubble mMapBubble;

        /// <summary>
        /// Draw-layer tags. A lower tag sorts first, and after SortUnitItems that ends up drawn
        /// above higher tags, so the self city sits on top and wonders lie underneath.
        /// </summary>
        private const int ITEM_TAG_SELF_CITY = 1;
        private const int ITEM_TAG_UNION_LEADER_CITY = 2;
        private const int ITEM_TAG_UNION_SHIP = 3;
        private const int ITEM_TAG_MAP_MARK = 4;
        private const int ITEM_TAG_UNION_MEMBER_CITY = 5;
        private const int ITEM_TAG_WONDER = 6;

        /// <summary>
        /// Per-role player-prefs key for the wonder panel toggle. It defaults to shown.
        /// </summary>
        private const string SHOW_WONDER_INFO_KEY = "world_map_show_wonder_info";

        private void OnAutoLoad()
        {
            mGoMapMask = mGameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Map/MapMask");
            mGoBubble = mGameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Map/UIWorldMapBubble");
            mGoImgMap = mGameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Map/ImgMap");
            mGoBuildingItem = mGameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Map/BuildingItem");
            mGoViewField = mGameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Map/Icon_ViewField");
            mGoWonderInfo = mGameObject.FindByFullPath("Root/Scroll View/Viewport/Content/Map/WonderInfo");
            mGoServerName = mGameObject.FindByFullPath("Root/ServerName");
            mScrollView = mGameObject.GetComponent<ScrollRect>("Root/Scroll View");
            mToggleWonderInfo = mGameObject.GetComponent<GARBEZOToggle>("Root/Toggle");

            // The close button, the map image and the server-map button get click handlers. The
            // out parameters keep their GameObjects for later use.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Bottom/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Scroll View/Viewport/Content/Map/ImgMap", OnBtnImgMapTrigger, out mBtnImgMap);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/ServerMapBtn", OnBtnServerMapTrigger, out mBtnServerMap);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Builds the area-mask table from the MapMask children. For example, a child named
            // Mask_3 gives LastIndexOf 4, the substring "3" and the key (SeaAreaFlag)3. A name
            // with no underscore, or a suffix that is not an integer, is logged and skipped. A
            // repeated suffix overwrites the earlier child.
            Transform mapTr = mGoMapMask.transform;
            int maskCount = mapTr.childCount;
            mAreaMasks = new Dictionary<SeaAreaFlag, GameObject>(maskCount);
            for (int i = 0; i < maskCount; ++i)
            {
                Transform maskTr = mapTr.GetChild(i);
                int nameIndex = maskTr.name.LastIndexOf("_", StringComparison.Ordinal);
                if (nameIndex < 0)
                {
                    D.I?.ErrorFormat("UIWorldMap.OnLoad: mask name error: {0}", maskTr.name);
                    continue;
                }
                
                if (!int.TryParse(maskTr.name.Substring(nameIndex + 1,maskTr.name.Length - nameIndex - 1)
                    , out int area))
                {
                    D.I?.ErrorFormat("UIWorldMap.OnLoad: mask name error: {0}", maskTr.name);
                    continue;
                }

                mAreaMasks[(SeaAreaFlag)area] = maskTr.gameObject;
            }
            
            // The map image's sizeDelta is read once, at load. A later resize of the image is not
            // picked up by the coordinate conversions.
            mUIMapSize = mGoImgMap.GetComponent<RectTransform>().sizeDelta;
            
            mConfig = GetComponent<UIWorldMapConfig>();

            mToggleWonderInfo.onValueChanged.AddListener(OnWonderToggleValueChanged);
            
            mServerNameUnit = (UIServerNameUnit)WidgetContainer.AddSingle<UIServerNameUnit>(mGoServerName);
            mMapBubble = (UIMapBubble)WidgetContainer.AddSingle<UIMapBubble>(mGoBubble);
            // Clicking the bubble closes the whole window.
            mMapBubble.OnClick += CloseSelf;
        }

        /// <summary>
        /// The first two calls only send requests. Ally items and wonder panels are added later by
        /// the reply events. Everything after them builds the items known locally, sorts them, and
        /// then places the view.
        /// </summary>
        protected override void OnShown()
        {
            G.City?.GetComponent<CityComp>().RequestMiniMapUnitInfos();
            G.Player.GetMeta<UnionMeta>().ReqGetWonderInfo(true);
            
            LoadShowWonderInfo();
            // Updates the toggle graphic without firing OnWonderToggleValueChanged, so no save
            // happens just from opening the window.
            mToggleWonderInfo.SetIsOnWithoutNotify(mShowWonderInfo);
            bool isInKvK = G.Player.GetMeta<SceneMeta>().IsInKvK;
            // The wonder panel toggle is hidden while in KvK.
            mToggleWonderInfo.gameObject.SetActive(!isInKvK);
            
            RefreshAreaMask();
            ActiveSelfCity();
            ActiveWonders();
            ActiveMapMark();
            ActiveUnionShip();
            SortUnitItems();
            
            ScrollToPosition(G.CityPosition);
            RefreshViewField();

            // The server-map button is shown only while time cycle config 11000 is open. The start
            // and end handlers below keep it in step while the window stays open.
            bool isSeverMapOpen = G.Player.GetMeta<TimeCycleMeta>().IsTimeCycleOpen(11000, 0);
            mBtnServerMap.SetActive(isSeverMapOpen);

            mServerNameUnit?.Show();
            mServerNameUnit?.Refresh(G.Player.ServerID, true);
        }

        /// <summary>
        /// Returns the pools to empty by releasing and deactivating only the in-use prefixes. The
        /// pooled objects stay alive for the next show. The ship timer is cancelled first so that
        /// it does not move a released item.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            
            CancelUpdateUnionShipPosition();
            for (int i = 0; i < mActiveUnitCount; i++)
            {
                MapUnitItem item = mUnitItems[i];
                item.Release();
                item.SetActive(false);
            }
            mActiveUnitCount = 0;
            mUnionShipItem = null;

            for (int i = 0; i < mActiveWonderInfoCount; i++)
            {
                mWonderInfos[i].SetActive(false);
                mWonderInfos[i].Hide();
            }
            mActiveWonderInfoCount = 0;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            EventMgr.I.RegisterEvent<IReadOnlyList<MiniMapUnitInfo>, long>(TEventType.OnPullMiniMapUnitInfos, OnPullMiniMapUnitInfos, this);
            EventMgr.I.RegisterEvent<long, UnionShipState, UnionShipState>(TEventType.UnionShipStateChanged, UnionShipStateChanged, this);
            EventMgr.I.RegisterEvent<long, GetActivityWonderInfoAck>(TEventType.OnGetActivityWonderInfoAck, OnGetActivityWonderInfo, this);
            EventMgr.I.RegisterEvent<int, int, long, long>(TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
            EventMgr.I.RegisterEvent<int, int, long>(TEventType.OnTimeCycleEnd, OnTimeCycleEnd, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// When the current sea area matches all areas, the whole mask layer is hidden. Otherwise
        /// every area that is not current is masked and the current area is left clear.
        /// </summary>
        private void RefreshAreaMask()
        {
            if (SeaAreaConst.IsMatchedAll(Logic.G.CurSeaArea))
            {
                mGoMapMask.SetActive(false);
            }
            else
            {
                mGoMapMask.SetActive(true);
                foreach ((SeaAreaFlag area, GameObject go) in mAreaMasks)
                {
                    bool isCurArea = SeaAreaConst.IsMatched(Logic.G.CurSeaArea, area);
                    go.SetActive(!isCurArea);
                }
            }
        }

        /// <summary>
        /// On a day rollover, wonder info is requested again. The reply rebuilds the panels through
        /// OnGetActivityWonderInfo.
        /// </summary>
        private void OnDayUpdate()
        {
            G.Player.GetMeta<UnionMeta>().ReqGetWonderInfo(true);
        }

        /// <summary>
        /// The self city is always the first item activated on show.
        /// </summary>
        private void ActiveSelfCity()
        {
            MapUnitItem item = ActiveItem();
            item.Tag = ITEM_TAG_SELF_CITY;
            item.RefreshSelfCity(mConfig.setting, mUIMapSize);
        }

        /// <summary>
        /// Reads the static unit configs of the current scene. In KvK every entry gets an item.
        /// Otherwise only entries whose sea-area flag matches the current area get one.
        /// </summary>
        private void ActiveWonders()
        {
            bool isInKvK = G.Player.GetMeta<SceneMeta>().IsInKvK;
            IReadOnlyList<StaticUnitConfig> wonderConfigs = DataImportTool.GetSceneData<StaticUnitConfig>(G.CurScene.SceneConfig.SceneName, false);
            for (int i = 0; i < wonderConfigs.Count; i++)
            {
                StaticUnitConfig wonderConfig = wonderConfigs[i];
                if (isInKvK || SeaAreaConst.IsMatched(G.CurSeaArea, wonderConfig.seaAreaFlag))
                {
                    MapUnitItem item = ActiveItem();
                    item.Tag = ITEM_TAG_WONDER;
                    item.RefreshWonder(wonderConfig, mConfig.setting, mConfig.kvkSetting, mUIMapSize);
                }
            }
        }

        /// <summary>
        /// Shows the union map marks for the current scene's server and id. The filled data is
        /// copied into a new list before it is iterated.
        /// </summary>
        private void ActiveMapMark()
        {
            if (G.CurScene == null) return;

            int curSceneServerId = G.CurScene.ServerID;
            long curSceneId = G.CurScene.ID;
            List<MapMarkData> mapMarkDatas = new List<MapMarkData>(G.Player.GetMeta<UnionMeta>().FillMapMarkData(curSceneServerId, curSceneId));
            
            for (int i = 0; i < mapMarkDatas.Count; i++)
            {
                var markData = mapMarkDatas[i];
                MapUnitItem item = ActiveItem();
                item.Tag = ITEM_TAG_MAP_MARK;
                item.RefreshMapMark(markData, mUIMapSize);
            }
        }

        /// <summary>
        /// Adds the union ship icon only when the ship unit exists in the scene. The position timer
        /// starts only if the ship is already marching.
        /// </summary>
        private void ActiveUnionShip()
        {
            Unit unionShipUnit = GetUnionShipUnit();
            if (unionShipUnit != null)
            {
                mUnionShipItem = ActiveItem();
                mUnionShipItem.Tag = ITEM_TAG_UNION_SHIP;
                mUnionShipItem.RefreshUnionShip(unionShipUnit.Position, mConfig.setting, mUIMapSize);
                if (unionShipUnit.GetComponent<UnionShipComp>().ShipState == UnionShipState.Marching)
                {
                    CreateUpdateUnionShipPositionTimer();
                }
            }
        }

        /// <summary>
        /// A union ship id of 0 means the union has no ship. Otherwise the unit is looked up in the
        /// current scene, where it can still be missing.
        /// </summary>
        private Unit GetUnionShipUnit()
        {
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            if (unionMeta.UnionShipId != 0)
            {
                return G.CurScene.GetSystem<UnitSystem>().GetUnit(unionMeta.UnionShipId);
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Events for other units, or events that arrive before a ship item exists, are ignored.
        /// Marching starts position polling. Any other state stops it, and Repair also hides and
        /// releases the icon.
        /// </summary>
        private void UnionShipStateChanged(long unitID, UnionShipState last, UnionShipState shipState)
        {
            if (mUnionShipItem == null || unitID != G.Player.GetMeta<UnionMeta>().UnionShipId)
            {
                return;
            }
            
            if (shipState == UnionShipState.Marching)
            {
                CreateUpdateUnionShipPositionTimer();
            }
            else
            {
                CancelUpdateUnionShipPosition();
                if (shipState == UnionShipState.Repair)
                {
                    //移除联盟飞艇图标
                    mUnionShipItem.Release();
                    mUnionShipItem.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Timer callback. It moves the icon to the ship's current world position and does nothing
        /// once the unit can no longer be found.
        /// </summary>
        private void UpdateUnionShipPosition(float dt)
        {
            Unit unionShipUnit = GetUnionShipUnit();
            if (unionShipUnit != null)
            {
                mUnionShipItem.UpdatePosition(unionShipUnit.Position, mUIMapSize);
            }
        }

        private void CreateUpdateUnionShipPositionTimer()
        {
            if (mUpdateUnionShipPositionTimer == 0)
            {
                // Repeats with a first delay and an interval of 300 each, calling
                // UpdateUnionShipPosition until it is cancelled.
                mUpdateUnionShipPositionTimer = G.Timer.AddRepeatForeverTimer(300, 300, UpdateUnionShipPosition);
            }
        }

        private void CancelUpdateUnionShipPosition()
        {
            if (mUpdateUnionShipPositionTimer != 0)
            {
                G.Timer.DelTimer(mUpdateUnionShipPositionTimer);
                mUpdateUnionShipPositionTimer = 0;
            }
        }

        //盟友单位
        private void OnPullMiniMapUnitInfos(IReadOnlyList<MiniMapUnitInfo> unitInfos, long unionLeaderUnitID)
        {
            // Appends one item per ally unit. The leader's unit gets the leader tag so that it
            // sorts above ordinary members, and the new items are then sorted in with the rest.
            foreach (MiniMapUnitInfo unitInfo in unitInfos)
            {
                MapUnitItem item = ActiveItem();
                bool isUnionLeader = unionLeaderUnitID == unitInfo.id;
                item.Tag = isUnionLeader ? ITEM_TAG_UNION_LEADER_CITY : ITEM_TAG_UNION_MEMBER_CITY;
                item.RefreshUnit(unitInfo, isUnionLeader, mConfig.setting, mUIMapSize);
            }
            
            SortUnitItems();
        }

        private void OnGetActivityWonderInfo(long activityID, GetActivityWonderInfoAck ack)
        {
            // Indexes the active wonder items by ID, using a pooled dictionary returned at the end
            // of the using block. A reply entry whose wonder has no active item is skipped.
            using (DictionaryPool<long, MapUnitItem>.Get(out Dictionary<long, MapUnitItem> unitItems))
            {
                for (int i = 0; i < mActiveUnitCount; ++i)
                {
                    MapUnitItem item = mUnitItems[i];
                    if (item.Tag == ITEM_TAG_WONDER)
                    {
                        unitItems[item.ID] = item;
                    }
                }

                // Rebuilds the panels from the start of the pool. A pooled panel is reused when
                // one exists; otherwise a new one is instantiated under the matching icon's info
                // root.
                mActiveWonderInfoCount = 0;
                foreach (ActivityWonderInfo wonderInfo in ack.infos)
                {
                    if (unitItems.TryGetValue(wonderInfo.wonderId, out MapUnitItem unitItem))
                    {
                        WonderInfo info = null;
                        if (mActiveWonderInfoCount < mWonderInfos.Count)
                        {
                            info = mWonderInfos[mActiveWonderInfoCount];
                        }
                        else
                        {
                            info = new WonderInfo(Object.Instantiate(mGoWonderInfo, unitItem.WonderInfoRoot.gameObject.transform));
                            mWonderInfos.Add(info);
                        }

                        ++mActiveWonderInfoCount;
                        // The panel follows the current toggle, and Refresh then reparents it onto
                        // this wonder's icon.
                        info.SetActive(mShowWonderInfo);
                        info.Show();
                        info.Refresh(unitItem.WonderInfoRoot.gameObject.transform, wonderInfo);
                    }
                }
            }
        }

        private void OnTimeCycleStart(int seaArea, int cfgID, long startTime, long endTime)
        {
            if (cfgID == 11000)
            {
                mBtnServerMap.SetActive(true);
            }
        }

        private void OnTimeCycleEnd(int seaArea, int cfgID, long endTime)
        {
            if (cfgID == 11000)
            {
                mBtnServerMap.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the next pooled item, creating one from the BuildingItem template under the map
        /// image when the pool is used up. It extends the active prefix by one and activates the
        /// item. Callers must set Tag and refresh it afterwards.
        /// </summary>
        private MapUnitItem ActiveItem()
        {
            MapUnitItem item;
            if (mActiveUnitCount >= mUnitItems.Count)
            {
                GameObject go = Object.Instantiate(mGoBuildingItem, mGoImgMap.transform);
                Transform tr = go.transform;
                tr.localScale = Vector3.one;
                tr.localRotation = Quaternion.identity;
                item = new MapUnitItem(go) { onClick = OnClickUnitItem };
                mUnitItems.Add(item);
            }
            else
            {
                item = mUnitItems[mActiveUnitCount];
            }

            ++mActiveUnitCount;
            item.SetActive(true);
            return item;
        }

        /// <summary>
        /// Sorts only the active prefix by tag, then by world y. Calling SetAsFirstSibling in
        /// sorted order reverses them among the image's children. For example, sorted [self city,
        /// leader, wonder] becomes the siblings wonder, leader, self city, so the self city draws
        /// last, on top.
        /// </summary>
        private void SortUnitItems()
        {
            mUnitItems.Sort(0, mActiveUnitCount, mUnitItemComparer);
            for (int i = 0; i < mActiveUnitCount; ++i)
            {
                mUnitItems[i].RectTransform.SetAsFirstSibling();
            }
        }

        private void OnClickUnitItem(MapUnitItem item)
        {
            mMapBubble.Show(item.RectTransform.position, item.WorldPosition, G.CurScene);
        }

        /// <summary>
        /// Converts the world position to map-image units and shifts by half the image, so the
        /// image centre maps to 0.5. For example, an image of 1000 with grid 500 sends world x 100
        /// to UI 200 and then to (200 + 500) / 1000 = 0.7.
        /// </summary>
        private void ScrollToPosition(Vector3 position)
        {
            int gridSize = G.CurScene.SceneConfigData.gridSize;
            Vector2 gridToUI = new Vector2(mUIMapSize.x / gridSize, mUIMapSize.y / gridSize);
            Vector3 uiPosition = new Vector3(position.x * gridToUI.x, 0f, position.z * gridToUI.y);
            Vector2 uiMapCenter = new Vector2(-mUIMapSize.x / 2, -mUIMapSize.y / 2);
            float normalizedX = (uiPosition.x - uiMapCenter.x) / mUIMapSize.x;
            float normalizedY = (uiPosition.z - uiMapCenter.y) / mUIMapSize.y;
            mScrollView.normalizedPosition = new Vector2(normalizedX, normalizedY);
        }

        /// <summary>
        /// Casts the camera's forward ray onto the y = 0 ground plane and puts the view-field
        /// marker at the hit point, using the same scaling as item positions. If the ray misses, or
        /// there is no camera, the marker keeps its old place.
        /// </summary>
        private void RefreshViewField()
        {
            if (G.MainCamera == null) return;
            
            Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
            Ray lookAt = new Ray(G.MainCamera.transform.position, G.MainCamera.transform.forward);

            if (!groundPlane.Raycast(lookAt, out float distance)) return;
            
            Vector3 hitPosition = lookAt.GetPoint(distance);

            int gridSize = G.CurScene.SceneConfigData.gridSize;
            Vector2 gridToUI = new Vector2(mUIMapSize.x / gridSize, mUIMapSize.y / gridSize);
            Vector3 uiPosition = new Vector3(hitPosition.x * gridToUI.x, hitPosition.z * gridToUI.y, 0f);
            mGoViewField.transform.localPosition = uiPosition;
        }
        
        /// <summary>
        /// Turns a tap on the map image into a world position. The screen point goes to the rect's
        /// world plane through the canvas camera, then into the rect's local space, and is then
        /// scaled by grid over image size. For example, local x 200 with grid 500 and image 1000
        /// gives world x 100.
        /// </summary>
        private void OnBtnImgMapTrigger(GameObject go, PointerEventData data)
        {
            RectTransform rectTransform = mBtnImgMap.GetComponent<RectTransform>();
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, data.position, Canvas.worldCamera, out Vector3 globalPosition);
            Vector3 localPosition = rectTransform.InverseTransformPoint(globalPosition);

            int gridSize = G.CurScene.SceneConfigData.gridSize;
            Vector2 gridToUI = new Vector2(gridSize / mUIMapSize.x, gridSize / mUIMapSize.y);
            Vector3 worldPosition = new Vector3(localPosition.x * gridToUI.x, 0f, localPosition.y * gridToUI.y);
            mMapBubble.Show(globalPosition, worldPosition, G.CurScene);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// The window is closed before the server-map plugin is added.
        /// </summary>
        private void OnBtnServerMapTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
            
            GameApp.I.GetModule<GameStateModule>().AddPlugin<ServerMap>();
        }

        /// <summary>
        /// Saves the choice at once and shows or hides only the panels that are in use. Pooled
        /// spare panels get the value when they are next used.
        /// </summary>
        private void OnWonderToggleValueChanged(bool isOn)
        {
            mShowWonderInfo = isOn;
            SaveShowWonderInfo();
            for (int i = 0; i < mActiveWonderInfoCount; i++)
            {
                mWonderInfos[i].SetActive(mShowWonderInfo);
            }
        }

        private void LoadShowWonderInfo()
        {
            // Defaults to true when the role has no saved value. Setting isOn here can fire the
            // toggle listener, which saves the same value back.
            mShowWonderInfo = GamePlayerPrefs.GetBoolByRole(SHOW_WONDER_INFO_KEY, true);
            mToggleWonderInfo.isOn = mShowWonderInfo;
        }

        private void SaveShowWonderInfo()
        {
            GamePlayerPrefs.SetByRole(SHOW_WONDER_INFO_KEY, mShowWonderInfo ? 1 : 0);
        }

        /// <summary>
        /// Orders map items by tag first and then by world y. SortUnitItems turns this order into
        /// reversed sibling order.
        /// </summary>
        private class MapUnitItemComparer : IComparer<MapUnitItem>
        {
            public int Compare(MapUnitItem x, MapUnitItem y)
            {
                int xLayer = x.Tag;
                int yLayer = y.Tag;
                int layerCompare = xLayer.CompareTo(yLayer);
                if (layerCompare != 0)
                {
                    return layerCompare;
                }

                return x.WorldPosition.y.CompareTo(y.WorldPosition.y);
            }
        }
    }
}
