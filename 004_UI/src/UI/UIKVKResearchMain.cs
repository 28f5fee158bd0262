/*
 * Displays a seasonal research tree inside a scroll view and keeps it in step with the player's
 * tech data. On load it binds prefab children and wraps every TechNode and TechLine component
 * under the three stage containers in NodeUnit and LineUnit widgets, keyed by their node and line
 * IDs. Each refresh hides all units, then shows only those named by the research configuration for
 * the current season, and updates the center level and stage texts plus either the in-progress
 * research panel or a suggestion panel. Research, season, alliance-help and day events trigger
 * refreshes, while opening the window or a move-to-target event scrolls the content onto a
 * research node.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Logic;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Research/KVKResearch/UIKVKResearchMain.prefab", "Window", UILabel.None)]
    [Identifier(1061149164)]
    public class UIKVKResearchMain : UIBase
    {
        public UIKVKResearchMain()
        {
        }

        protected GameObject mGoResearchingWidget;

        protected GameObject mGoSuggestWidget;

        protected GameObject mGoLinesStage1;

        protected GameObject mGo101;

        protected GameObject mGoLine;

        protected GameObject mGoNodesStage1;

        protected GameObject mGoLinesStage2;

        protected GameObject mGoNodesStage2;

        protected GameObject mGoLinesStage3;

        protected GameObject mGoNodesStage3;

        protected GameObject mGoKvkPureEchoWidget;

        protected GARBEZOText mTextCenterLevel;

        protected GARBEZOText mTextCenterStage;

        protected ScrollRect mScrollRectTech;

        protected GameObject mBtnReturn;

        protected GameObject mBtnOverall;

        protected GameObject mBtnInfo;

        /// <summary>
        /// Research group passed to every GetResearchingIds call here; a result above zero is
        /// treated as the ID of the research in progress.
        /// </summary>
        private const int M_TECH_GROUP_TYPE = 3;

        private ResearchingWidget mResearchingWidget;

        private SuggestWidget mSuggestWidget;

        private KvkPureEchoWidget mKvkPureEchoWidget;

        /// <summary>
        /// Stage last written by RefreshView; OnDayUpdate compares against it to skip rebuilds when
        /// the season stage is unchanged.
        /// </summary>
        private int mCurStage;

        /// <summary>
        /// Keyed by TechNode.NodeID; research configs reach their node through their NodeID field.
        /// </summary>
        private Dictionary<int, NodeUnit> mNodeUnits = new();

        /// <summary>
        /// Keyed by TechLine.LineID; a config's LineID list selects which of these lines to show.
        /// </summary>
        private Dictionary<int, LineUnit> mLineUnits = new();

        /// <summary>
        /// All paths are fixed child paths of the prefab and must match its hierarchy exactly; the
        /// three buttons get their click handlers here as well.
        /// </summary>
        private void OnAutoLoad()
        {
            this.mGoResearchingWidget = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/ResearchingWidget");
            this.mGoSuggestWidget = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/SuggestWidget");
            this.mGoLinesStage1 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage1/Lines");
            this.mGo101 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage1/Nodes/101");
            this.mGoLine = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage1/Lines/10101");
            this.mGoNodesStage1 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage1/Nodes");
            this.mGoLinesStage2 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage2/Lines");
            this.mGoNodesStage2 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage2/Nodes");
            this.mGoLinesStage3 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage3/Lines");
            this.mGoNodesStage3 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Stage3/Nodes");
            this.mGoKvkPureEchoWidget = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/KvkPureEchoWidget");
            this.mTextCenterLevel = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Center/Bg/Level");
            this.mTextCenterStage = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Animation/Research/ScrollRect/Viewport/Content/Center/Bg/Stage");
            this.mScrollRectTech = GARBEZO.GameObjectExtensions.GetComponent<ScrollRect>(this.GameObject, "Root/Animation/Research/ScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Bottom/ReturnBtn", this.OnBtnReturnTrigger, out this.mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/BtnOverall", this.OnBtnOverallTrigger, out this.mBtnOverall);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/BtnInfo", this.OnBtnInfoTrigger, out this.mBtnInfo);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // The panels are wrapped before any refresh can run, because RefreshView and
            // RefreshPromptTech call into them without null checks.
            this.mResearchingWidget = (ResearchingWidget)this.WidgetContainer.AddSingle<ResearchingWidget>(this.mGoResearchingWidget);
            this.mSuggestWidget = (SuggestWidget)this.WidgetContainer.AddSingle<SuggestWidget>(this.mGoSuggestWidget);
            this.mKvkPureEchoWidget = (KvkPureEchoWidget)this.WidgetContainer.AddSingle<KvkPureEchoWidget>(this.mGoKvkPureEchoWidget);
            // Passing true includes inactive children, so nodes that start disabled in the prefab
            // are still registered and can be shown later.
            TechNode[] nodes1 = this.mGoNodesStage1.GetComponentsInChildren<TechNode>(true);
            this.AddNodes(nodes1);
            TechNode[] nodes2 = this.mGoNodesStage2.GetComponentsInChildren<TechNode>(true);
            this.AddNodes(nodes2);
            TechNode[] nodes3 = this.mGoNodesStage3.GetComponentsInChildren<TechNode>(true);
            this.AddNodes(nodes3);
            // Lines are gathered the same way. All units must be registered here, since refreshes
            // only look them up and never create new ones.
            TechLine[] nodes4 = this.mGoLinesStage1.GetComponentsInChildren<TechLine>(true);
            this.AddLines(nodes4);
            TechLine[] nodes5 = this.mGoLinesStage2.GetComponentsInChildren<TechLine>(true);
            this.AddLines(nodes5);
            TechLine[] nodes6 = this.mGoLinesStage3.GetComponentsInChildren<TechLine>(true);
            this.AddLines(nodes6);
        }

        /// <summary>
        /// Wraps each node in a NodeUnit. A later node with a NodeID already present replaces the
        /// earlier entry, after which the earlier node is no longer hidden or shown by refreshes,
        /// so IDs need to be unique across all three stages.
        /// </summary>
        private void AddNodes(TechNode[] nodes)
        {
            foreach (TechNode node in nodes)
            {
                if (node == null)
                {
                    continue;
                }

                this.mNodeUnits[node.NodeID] = (NodeUnit)this.WidgetContainer.AddSingle<NodeUnit>(node.gameObject); ;
            }
        }

        /// <summary>
        /// Same as AddNodes for lines keyed by LineID, with the same overwrite rule on duplicate
        /// IDs.
        /// </summary>
        private void AddLines(TechLine[] lines)
        {
            foreach (TechLine line in lines)
            {
                if (line == null)
                {
                    continue;
                }

                this.mLineUnits[line.LineID] = (LineUnit)this.WidgetContainer.AddSingle<LineUnit>(line.gameObject); ;
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            // RefreshView immediately replaces this with the real season stage.
            this.mCurStage = 0;
            this.RefreshView();

            // A positive result is the research in progress, so the view scrolls to its node;
            // otherwise the content goes back to the configured default offset.
            int result = G.Player.GetMeta<TechMeta>().GetResearchingIds(M_TECH_GROUP_TYPE);

            if (result > 0)
            {
                this.MoveToTargetResearch(result);
            }
            else
            {
                // The first two entries of the default position become x and y; this two-argument
                // Vector3 constructor leaves z at 0.
                this.mScrollRectTech.content.localPosition = new Vector3(CConstCfg.Instance.KVKResearchDefaultPosition[0], CConstCfg.Instance.KVKResearchDefaultPosition[1]);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Most handlers below simply rebuild the whole view; the speed-up and day handlers filter
        /// first, and the move-to-target handler only scrolls.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnSetKvkSeasonData, OnSetKvkSeasonData, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnClearKvkSeasonData, OnClearKvkSeasonData, this);
            EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnStartResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnCancelResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnFinishResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateTechInfo, OnUpdateTechInfo, this);
            EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnGemSpeedUpResearchTech, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.TechMoveToTarget, OnTechMoveToTarget, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
        }

        /// <summary>
        /// Removes every subscription registered with this window as owner in one call, so new
        /// handlers added to RegisterEvent need no matching line here.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Season data changes can alter the season config ID and stage that RefreshView reads, so
        /// the whole view is rebuilt; the event arguments are not used.
        /// </summary>
        private void OnSetKvkSeasonData(long activityID, int seasonCfgID)
        {
            this.RefreshView();
        }

        private void OnClearKvkSeasonData(long activityID, int seasonCfgID)
        {
            this.RefreshView();
        }

        private void OnStartResearchTech(int researchID)
        {
            this.RefreshView();
        }

        private void OnCancelResearchTech(int researchID)
        {
            this.RefreshView();
        }

        private void OnFinishResearchTech(int researchID)
        {
            this.RefreshView();
        }

        private void OnUpdateTechInfo(int researchID)
        {
            this.RefreshView();
        }

        private void OnGemSpeedUpResearchTech(int researchID)
        {
            this.RefreshView();
        }

        /// <summary>
        /// Alliance help list changes also rebuild the view, which includes refreshing the
        /// in-progress research panel.
        /// </summary>
        private void OnRefreshUnionHelpList()
        {
            this.RefreshView();
        }

        /// <summary>
        /// Only a speed-up change for the research currently in progress in this group rebuilds the
        /// view. Example: with 3005 in progress, an event for 3005 refreshes, while one for 1002 is
        /// ignored.
        /// </summary>
        private void OnResearchSpeedUpTimeChanged(int researchID)
        {
            if (G.Player.GetMeta<TechMeta>().GetResearchingIds(M_TECH_GROUP_TYPE) == researchID)
            {
                this.RefreshView();
            }
        }

        /// <summary>
        /// Scrolls only; node and line states are left as they are.
        /// </summary>
        private void OnTechMoveToTarget(int researchID)
        {
            this.MoveToTargetResearch(researchID);
        }

        /// <summary>
        /// Rebuilds only when the stage differs from the one last shown, e.g. stage 1 shown and
        /// stage 2 now reported causes a refresh, while stage 1 again does nothing.
        /// </summary>
        private void OnDayUpdate()
        {
            int stage = G.Player.GetMeta<TechMeta>().GetSeasonStage();

            if (this.mCurStage != stage)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// Hides every registered unit so each refresh starts from a blank tree; any unit that
        /// RefreshNodeAndLine does not show again stays hidden.
        /// </summary>
        private void Reset()
        {
            foreach (var nodeUnit in this.mNodeUnits.Values)
            {
                nodeUnit.Hide();
            }

            foreach (var lineUnit in this.mLineUnits.Values)
            {
                lineUnit.Hide();
            }
        }

        /// <summary>
        /// Stores the current stage in mCurStage for OnDayUpdate. A stage missing from Stage2Tid
        /// gives the dictionary's default value for the stage text. Nodes and lines are rebuilt
        /// before the prompt panels.
        /// </summary>
        private void RefreshView()
        {
            int currentTechLevel = G.Player.GetMeta<TechMeta>().GetCurrentSeasonTechLevel();
            this.mTextCenterLevel.text = LocalizationMgr.Format("Text_KVK_Research_Level_All", currentTechLevel);
            this.mCurStage = G.Player.GetMeta<TechMeta>().GetSeasonStage();
            this.mTextCenterStage.text = TechConst.Stage2Tid.GetValueOrDefault(this.mCurStage);
            this.mKvkPureEchoWidget.ShowPure();

            this.RefreshNodeAndLine();
            this.RefreshPromptTech();
        }

        /// <summary>
        /// For every stage in TechStageList, not just the current one, the season config ID and
        /// stage form a key into GroupInfos; each listed ID is a research config whose node and
        /// lines are shown. A stage with no entry contributes nothing.
        /// </summary>
        private void RefreshNodeAndLine()
        {
            this.Reset();
            int seasonConfigId = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;

            foreach (int stage in TechConst.TechStageList)
            {
                if (CKVKResearchInfo.Instance.GroupInfos.TryGetValue(Utils.TechUtils.GenKvKStageId(seasonConfigId, stage), out CListInt32InnerMessage groupResearch))
                {
                    foreach (int groupId in groupResearch.Vals)
                    {
                        var cfg = CKVKResearchInfo.I(groupId);

                        // A group ID with no config is skipped silently, while a config whose node
                        // or line has no registered unit is logged and skipped, so the remaining
                        // configs are still shown.
                        if (cfg != null)
                        {
                            if (this.mNodeUnits.TryGetValue(cfg.NodeID, out var nodeUnit))
                            {
                                // The node receives the config's own ID, which is what
                                // MoveToTargetResearch and the template later look up.
                                nodeUnit.ShowResearch(cfg.ID);
                            }
                            else
                            {
                                D.I?.ErrorFormat($"KVK Research Node Unit not found for NodeID: {cfg.NodeID} in GroupID: {groupId}");
                            }

                            foreach (int lineId in cfg.LineID)
                            {
                                if (this.mLineUnits.TryGetValue(lineId, out var lineUnit))
                                {
                                    // Each line receives both the research ID and its own line ID,
                                    // since one config can own several lines, each with its own
                                    // requirement.
                                    lineUnit.ShowLine(cfg.ID, lineId);
                                }
                                else
                                {
                                    D.I?.ErrorFormat($"KVK Research Line Unit not found for LineID: {lineId} in GroupID: {groupId}");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Research in progress takes precedence over a suggestion; after this runs, at most one of
        /// the two panels is visible, and neither when nothing is in progress and no suggestion ID
        /// is above zero.
        /// </summary>
        private void RefreshPromptTech()
        {
            TechMeta techMeta = G.Player.GetMeta<TechMeta>();

            if (techMeta.GetResearchingIds(M_TECH_GROUP_TYPE) > 0)
            {
                this.mSuggestWidget.Hide();
                int researchID = techMeta.GetResearchingIds(M_TECH_GROUP_TYPE);
                this.mResearchingWidget.ShowResearching(researchID);
            }
            else
            {
                this.mResearchingWidget.Hide();
                int suggestID = techMeta.GetSeasonSuggestID();
                if (suggestID > 0)
                {
                    this.mSuggestWidget.ShowSuggest(suggestID);
                }
                else
                {
                    this.mSuggestWidget.Hide();
                }
            }
        }

        /// <summary>
        /// Converts the node's world position into the content's local space and negates it, so
        /// setting that as the content position brings the node onto the content parent's origin,
        /// assuming the content has no scale or rotation. Example: a node at (400, -250) in content
        /// space gives a target of (-400, 250). An unknown ID or unregistered node leaves the
        /// scroll untouched.
        /// </summary>
        private void MoveToTargetResearch(int researchID)
        {
            var cfg = CKVKResearchInfo.I(researchID);
            if (cfg != null && this.mNodeUnits.TryGetValue(cfg.NodeID, out var nodeUnit))
            {
                Vector3 worldPos = nodeUnit.GameObject.transform.position;
                Vector3 localPos = this.mScrollRectTech.content.InverseTransformPoint(worldPos);
                this.MoveToTargetPos(new Vector3(-localPos.x, -localPos.y, 0));
            }
        }

        /// <summary>
        /// Inertia is turned off during the 0.3 second OutCubic tween so leftover scroll velocity
        /// does not pull against it; on completion the content is snapped to the exact target and
        /// inertia is restored.
        /// </summary>
        private void MoveToTargetPos(Vector3 pos)
        {
            this.mScrollRectTech.inertia = false;
            this.mScrollRectTech.content.transform.DOLocalMove(pos, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                this.mScrollRectTech.content.localPosition = pos;
                this.mScrollRectTech.inertia = true;
            });
        }

        /// <summary>
        /// Connector widget with an Off and an On child; Off shows by default and On lights up once
        /// the line's requirement is met.
        /// </summary>
        [UINodeDescribe(typeof(UIKVKResearchMain), "Root/Animation/Research/ScrollRect/Viewport/Content/Stage1/Lines/10101")]
        private class LineUnit : UIWidget
        {
            public LineUnit()
            {
            }

            public LineUnit(GameObject go)
            {
                this.GameObject = go;
            }

            private GameObject mGoOff;

            private GameObject mGoOn;

            private int mResearchID;

            private int mLineID;

            public GameObject GoOff
            {
                get
                {
                    return this.mGoOff;
                }
            }

            public GameObject GoOn
            {
                get
                {
                    return this.mGoOn;
                }
            }

            private void OnAutoLoad()
            {
                this.mGoOff = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "Off");
                this.mGoOn = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "On");
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            /// <summary>
            /// Called on every refresh after Reset has hidden the unit, so it reactivates it only
            /// if needed, stores both IDs and recomputes the lit state.
            /// </summary>
            public void ShowLine(int researchID, int lineID)
            {
                if (!this.IsActive)
                {
                    this.Show();
                }

                this.mResearchID = researchID;
                this.mLineID = lineID;
                this.RefreshView();
            }

            /// <summary>
            /// Starts dark every time so a lit state from an earlier refresh does not persist. The
            /// line lights only when its required research has a level above zero and the season
            /// tech level reaches the config's RequireLevel; e.g. RequireLevel 5 with season level
            /// 4 stays dark. No config or no requirement for this line also keeps it dark.
            /// </summary>
            private void RefreshView()
            {
                this.mGoOff.SetActive(true);
                this.mGoOn.SetActive(false);
                var researchCfg = CKVKResearchInfo.I(this.mResearchID);

                if (researchCfg == null)
                {
                    return;
                }

                if (researchCfg.RequireLineID2ResearchID.TryGetValue(this.mLineID, out int requireResearchID))
                {
                    var techMeta = G.Player.GetMeta<TechMeta>();
                    // ParseId splits the required research ID into a tech ID and a second part
                    // that is discarded, so any level above zero of that tech satisfies the
                    // requirement.
                    var (requireResearchTechID, _) = TechUtils.ParseId(requireResearchID);
                    int requireResearchLevel = techMeta.GetTechLevel(requireResearchTechID);
                    int currentTechLevel = techMeta.GetCurrentSeasonTechLevel();
                    this.mGoOn.SetActive(requireResearchLevel > 0 && currentTechLevel >= researchCfg.RequireLevel);
                }
            }
        }

        /// <summary>
        /// Node widget that hosts one KVKResearchTemplate and passes it the research ID chosen by
        /// RefreshNodeAndLine.
        /// </summary>
        [UINodeDescribe(typeof(UIKVKResearchMain), "Root/Animation/Research/ScrollRect/Viewport/Content/Stage1/Nodes/101")]
        private class NodeUnit : UIWidget
        {
            public NodeUnit()
            {
            }

            public NodeUnit(GameObject go)
            {
                this.GameObject = go;
            }

            private GameObject mGoKVKResearchTemplate;

            private int mResearchID;

            private KVKResearchTemplate mResearchTemplate;

            public GameObject GoKVKResearchTemplate
            {
                get
                {
                    return this.mGoKVKResearchTemplate;
                }
            }

            private void OnAutoLoad()
            {
                this.mGoKVKResearchTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "KVKResearchTemplate");
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
                // The template is wrapped once at load; every later refresh reuses this instance.
                this.mResearchTemplate = (KVKResearchTemplate)this.WidgetContainer.AddSingle<KVKResearchTemplate>(this.mGoKVKResearchTemplate);
            }

            public void ShowResearch(int researchID)
            {
                // Reactivates the node after Reset has hidden it, then stores the research ID and
                // redraws the template.
                if (!this.IsActive)
                {
                    this.Show();
                }

                this.mResearchID = researchID;
                this.RefreshView();
            }

            private void RefreshView()
            {
                // The template always receives the stored research ID with the flag set to true.
                this.mResearchTemplate.Show(this.mResearchID, true);
            }
        }

        /// <summary>
        /// Opens the shared research overview window with techType set to KVK.
        /// </summary>
        private void OnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIResearchOverall>(new UIResearchOverallData(){techType = TechType.KVK});
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Shows the rule tips for a fixed rule ID.
            UIHelper.ShowRuleTips(27002);
        }

        /// <summary>
        /// Closes this window; the unsubscriptions in UnregisterEvent remove its event handlers.
        /// </summary>
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }
    }
}
