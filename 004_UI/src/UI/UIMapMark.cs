/*
 * Lists the player's own map marks and the union's marks for one server and scene. Rows are
 * filtered by tab and sorted with the most recent change first, and each row offers share, locate
 * and delete, with a multi-select bulk delete at the bottom. GenerateShowData rebuilds mMarkDatas
 * from MapMarkMeta and UnionMeta for the active tab, and the loop scroll draws its cells from that
 * list. Selection is kept apart, as mark IDs in mSelectedIds plus a select-all flag. A tab click
 * resets the selection. Create, update and delete events prune stale selected IDs and rebuild the
 * list when the current tab can show the changed marks.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Const;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// 地图标记。
    /// </summary>
    [Identifier(1273487535)]
    [UIDescribe("Assets/Res/UI/Prefab/MapMark/UIMapMark.prefab", "Window",0)]
    public class UIMapMark : UIBase<UIMapMarkData>
    {
        protected GameObject mGoUIMapMarkCollectTemplate;
        protected GameObject mGoIconCheck;
        protected GameObject mGoTextEmpty;
        protected TabGroupController mTabGroupControllerTabs;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectCollectList;
        protected GARBEZOText mGARBEZOTextBtnDeleteSelectText;
        protected GameObject mBtnClose;
        protected GameObject mBtnDeleteSelect;
        protected GameObject mBtnAllSelectToggle;

        /// <summary>
        /// Rows shown in the scroll list, in display order and indexed by cell index. The list is
        /// rebuilt from scratch on every RefreshAll.
        /// </summary>
        private List<MapMarkData> mMarkDatas = new();
        /// <summary>
        /// Selected marks are kept by ID rather than by row, so the selection survives a rebuild of
        /// mMarkDatas. It is cleared on a tab change and on each select-all click.
        /// </summary>
        private List<long> mSelectedIds = new();
        /// <summary>
        /// Maps a tab index to the config ID passed to MapMarkMeta.FillMapMarkData: Neutral (2) to
        /// 101, Friend (3) to 102 and Enemy (4) to 103. All (0) and Guild (1) have no entry, so
        /// GetValueOrDefault gives 0 for them.
        /// </summary>
        static Dictionary<int, int> sMarkTabType2CfgId = new Dictionary<int, int>()
        {
            {2,101 },
            {3,102 },
            {4,103 }
        };
        /// <summary>
        /// Values line up with the tab group's indices, because CurTabType casts the active index
        /// straight to this enum.
        /// </summary>
        public enum MapMarkTabType
        {
            All = 0,
            Guild,
            Neutral,
            Friend,
            Enemy,
        }
        /// <summary>
        /// Orders marks by changeTs descending, then by id ascending on ties. Example: (id 5, ts
        /// 200), (id 3, ts 100) and (id 2, ts 100) sort as 5, 2, 3. A null on either side compares
        /// as equal.
        /// </summary>
        public class MapMarkDataComparer : IComparer<MapMarkData>
        {
            public int Compare(MapMarkData x, MapMarkData y)
            {
                if (x == null || y == null)
                {
                    return 0;
                }

                if (x.changeTs == y.changeTs)
                {
                    return x.id.CompareTo(y.id);
                }
                else
                {
                    return -x.changeTs.CompareTo(y.changeTs);
                }
            }
            public static MapMarkDataComparer Default = new MapMarkDataComparer();
        }


        private void OnAutoLoad()
        {
            mGoUIMapMarkCollectTemplate = GameObject.FindByFullPath("Root/Animation/CollectList/Viewport/Content/UIMapMarkCollectTemplate");
            mGoIconCheck = GameObject.FindByFullPath("Root/Animation/Down/AllSelectToggle/Background/Icon_Check");
            mGoTextEmpty = GameObject.FindByFullPath("Root/Animation/Text_empty");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopVerticalScrollRectCollectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/CollectList");
            mGARBEZOTextBtnDeleteSelectText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Down/BtnDeleteSelect/BtnDeleteSelectText");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Down/BtnDeleteSelect", OnBtnDeleteSelectTrigger, out mBtnDeleteSelect);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Down/AllSelectToggle", OnBtnAllSelectToggleTrigger, out mBtnAllSelectToggle);
        }
        /// <summary>
        /// 加载。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            LoopScrollFactory.Create<UIMapMarkCollectTemplate>(mLoopVerticalScrollRectCollectList, mGoUIMapMarkCollectTemplate, OnRefreshCollectList);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshAll();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        MapMarkTabType CurTabType
        {
            get
            {
                // A negative active index falls back to All.
                int index = mTabGroupControllerTabs.ActivaIndexGet();
                if (index >= 0)
                {
                    return (MapMarkTabType)index;
                }
                return MapMarkTabType.All;
            }
        }

        /// <summary>
        /// bResetList is passed down to RefreshCells; only a tab click passes true.
        /// </summary>
        void RefreshAll(bool bResetList= false)
        {
            GenerateShowData();
            RefreshSelectChange(bResetList);
        }

        void GenerateShowData()
        {
            mMarkDatas.Clear();
            int serverId = Data.serverId;
            long sceneId = Data.sceneId;
            MapMarkTabType currentTabType = CurTabType;

            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            MapMarkMeta markMeta = G.Player.GetMeta<MapMarkMeta>();
            // For the All tab this is 0, and that value goes to the personal-mark query next to
            // the union marks.
            int cfgId = sMarkTabType2CfgId.GetValueOrDefault((int)currentTabType);
            switch (currentTabType)
            {
                case MapMarkTabType.All:
                    {
                        mMarkDatas.AddRange(markMeta.FillMapMarkData(serverId, sceneId, cfgId));
                        mMarkDatas.AddRange(unionMeta.FillMapMarkData(serverId, sceneId));
                    }
                    break;
                case MapMarkTabType.Guild:
                    {
                        mMarkDatas.AddRange(unionMeta.FillMapMarkData(serverId, sceneId));
                    }
                    break;
                default:
                    {
                        mMarkDatas.AddRange(markMeta.FillMapMarkData(serverId, sceneId, cfgId));
                    }
                    break;
            }
            // Sorting happens after both sources are merged, so personal and union marks
            // interleave by change time on the All tab.
            mMarkDatas.Sort(MapMarkDataComparer.Default);
        }

        void RefreshSelectChange(bool reset = false)
        {
            RefreshAllSelectState();
            RefreshCollectList(reset);
            RefreshDeleteButtonText();
        }

        void RefreshCollectList(bool reset = false)
        {
            mLoopVerticalScrollRectCollectList.totalCount = mMarkDatas.Count;
            // The empty-state text shows exactly when filtering leaves no row.
            mGoTextEmpty.SetActive(mMarkDatas.Count <= 0);
            mLoopVerticalScrollRectCollectList.RefreshCells(reset);
        }

        void OnRefreshCollectList(UIMapMarkCollectTemplate unit,int index)
        {
            if (index< mMarkDatas.Count)
            {
                var markData = mMarkDatas[index];
                unit.Refresh(mMarkDatas[index]);
                // The selected state comes from mSelectedIds, so a recycled cell takes the state
                // of the mark it now shows.
                unit.SetSelected(mSelectedIds.Contains(markData.id));
                unit.clickDeleteCallback = ClickDeleteCallback;
                unit.clickShareCallback = ClickShareCallback;
                unit.toggleCallback = ToggleCallback;
                unit.clickLocationCallback = ClickLocationCallback;
            }
        }

        void RefreshAllSelectState()
        {
            mGoIconCheck.SetActive(mSelectAll);
        }

        /// <summary>
        /// Drives only the check icon. Ticking every row by hand does not set it, while unticking
        /// any row clears it.
        /// </summary>
        bool mSelectAll = false;
        void RefreshDeleteButtonText()
        {
            // The delete button label carries the number of selected IDs, including ones not yet
            // pruned by CheckSelectExit.
            mGARBEZOTextBtnDeleteSelectText.text = LocalizationMgr.Format("Text_MapMark_Btn_Delete", mSelectedIds.Count);
        }

        void OnClickTab(int index)
        {
            // Switching tabs drops the selection, since the selected IDs belong to the previous
            // tab's rows.
            mSelectAll = false;
            mSelectedIds.Clear();
            RefreshAll(true);
        }

        void ToggleCallback(MapMarkData markData, bool select)
        {
            if (select)
            {
                // Skips an ID that is already selected, so the count on the delete button is not
                // inflated.
                if (!mSelectedIds.Contains(markData.id))
                {
                    mSelectedIds.Add(markData.id);
                }
            }
            else
            {
                mSelectedIds.Remove(markData.id);
                mSelectAll = false;
            }
            RefreshSelectChange();
        }

        void ClickShareCallback(MapMarkData markData)
        {
            UIHelper.ShareMapMarkToChat(markData);
        }

        void ClickDeleteCallback(MapMarkData markData)
        {
            // The mark is deleted only after the confirm option runs, and DelMapMark's result code
            // goes to PopErrCodeTips. Nothing is redrawn here; the list changes when a delete
            // event arrives.
            UIHelper.ShowMsgBoxOptions(null, "Text_MapMark_Delete_tip", () =>
            {
                UIHelper.PopErrCodeTips(Logic.G.Player.GetMeta<MapMarkMeta>().DelMapMark(new List<long>() { markData.id }));
            });
        }

        void ClickLocationCallback(MapMarkData markData)
        {
            ExpdMeta expdMeta = G.Player.GetMeta<ExpdMeta>();
            // A mark in the expedition scene opens the expedition map, and any other mark opens
            // the world map. A mark without coordinates goes to Vector3.zero, and the window
            // closes either way.
            if (markData.sceneId == expdMeta.ExpdSceneID)
            {
                UIHelper.GoToExpdMapByPosition(markData.sceneId, markData.coord == null ? UnityEngine.Vector3.zero : markData.coord.Pos3);
            }
            else
            {
                UIHelper. GoToWorldByPosition(markData.coord == null ? UnityEngine.Vector3.zero : markData.coord.Pos3);
            }
            CloseSelf();
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnDeleteSelectTrigger(GameObject go, PointerEventData data)
        {
            // Drops selected IDs whose marks no longer exist before counting, so the tip and the
            // request both use existing marks only.
            CheckSelectExit();
            if (mSelectedIds.Count <= 0)
            {
                UIHelper.PopTips("Text_mark_no_selected");
                return;
            }
            // The lambda reads mSelectedIds when the option is confirmed, so the request sends the
            // selection as it stands at that moment.
            UIHelper.ShowMsgBoxOptions(null, "Text_MapMark_Delete_All_tip", () =>
            {
                UIHelper.PopErrCodeTips(Logic.G.Player.GetMeta<MapMarkMeta>().DelMapMark(mSelectedIds));
            });
        }

        /// <summary>
        /// Each click rebuilds the selection from nothing. Turning select-all off leaves no mark
        /// selected, and turning it on selects only rows now in mMarkDatas.
        /// </summary>
        void OnBtnAllSelectToggleTrigger(GameObject go, PointerEventData data)
        {
            mSelectAll = !mSelectAll;
            mSelectedIds.Clear();
            if (mSelectAll)
            {
                UnionMeta unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
                bool canDelUnion = unionMeta.HaveUnion && unionMeta.CheckHavePermission(AlliancePermissionEnum.MapMark);
                //遍历点加到List里
                foreach (var mapMarkData in mMarkDatas)
                {              
                    // A row is selected when its config MarkType is 1. If the player is in a union
                    // and has the map-mark permission, every row is selected.
                    if (CMapMark.I(mapMarkData.cfgId).MarkType == 1 || canDelUnion) mSelectedIds.Add(mapMarkData.id);
                }
            }
            RefreshSelectChange();
        }

        /// <summary>
        /// Removes selected IDs whose mark can no longer be found. IDs below 10000 are looked up in
        /// UnionMeta and the rest in MapMarkMeta. For example, ID 42 stays selected only while
        /// UnionMeta.GetMapMarkData(42) returns non-null.
        /// </summary>
        private void CheckSelectExit()
        {
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            MapMarkMeta markMeta = G.Player.GetMeta<MapMarkMeta>();
            mSelectedIds.RemoveAll((id) =>
            {
                if (id < 10000)
                {
                    return unionMeta.GetMapMarkData(id) == null;
                }
                else
                {
                    return markMeta.GetMapMarkData(id) == null;
                }
            });
        }

        private void OnCreateMapMark(MapMarkData data)
        {
            // The Guild tab lists union marks only, so a new or updated personal mark is ignored
            // there.
            if (CurTabType != MapMarkTabType.Guild)
            {
                CheckSelectExit();
                RefreshAll();
            }
        }

        /// <summary>
        /// Deleted IDs leave the selection whatever the tab, and then the list is rebuilt.
        /// </summary>
        private void OnDelMapMark(List<long> ids)
        {
            foreach (var id in ids)
            {
                mSelectedIds.Remove(id);
            }
            RefreshAll();
        }

        private void OnUpdateMapMark(long obj)
        {
            if (CurTabType != MapMarkTabType.Guild)
            {
                RefreshAll();
            }
        }

        void OnRefreshUnionMapMarks()
        {
            MapMarkTabType tabType = CurTabType;
            // The union handlers act only on the tabs that include union marks, All and Guild; on
            // other tabs these events are ignored.
            if (tabType == MapMarkTabType.All || tabType == MapMarkTabType.Guild)
            {
                CheckSelectExit();
                RefreshAll();
            }
        }

        void OnDelUnionMapMark(List<long> ids)
        {
            MapMarkTabType tabType = CurTabType;
            if (tabType == MapMarkTabType.All || tabType == MapMarkTabType.Guild)
            {
                // Deleted union IDs leave the selection before the rebuild.
                foreach (var id in ids)
                {
                    mSelectedIds.Remove(id);
                }
                RefreshAll();
            }

        }

        void OnUpdateUnionMapMark(long arg1, MapMarkData arg2)
        {
            MapMarkTabType tabType = CurTabType;
            if (tabType == MapMarkTabType.All || tabType == MapMarkTabType.Guild)
            {
                CheckSelectExit();
                RefreshAll();
            }
        }

        void OnUpdateUnionMapMarkInfo(long id,bool refresh)
        {
            MapMarkTabType tabType = CurTabType;
            if (tabType == MapMarkTabType.All || tabType == MapMarkTabType.Guild)
            {
                CheckSelectExit();
                RefreshAll();
            }
        }

        protected override void RegisterEvent()
        {
            // All seven handlers are registered with this window as owner, which is how
            // UnregisterEvent(this) removes them in one call.
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<MapMarkData>(TEventType.OnCreateMapMark, OnCreateMapMark, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.OnDelMapMark, OnDelMapMark, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUpdateMapMark, OnUpdateMapMark, this);

            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionMapMarks, OnRefreshUnionMapMarks, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.OnDelUnionMapMark, OnDelUnionMapMark, this);
            EventMgr.I.RegisterEvent<long, MapMarkData>(TEventType.OnUpdateUnionMapMark, OnUpdateUnionMapMark, this);
            EventMgr.I.RegisterEvent<long,bool>(TEventType.OnUpdateUnionMapMarkInfo, OnUpdateUnionMapMarkInfo, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
