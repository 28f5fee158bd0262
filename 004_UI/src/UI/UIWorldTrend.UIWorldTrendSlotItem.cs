/*
 * Draws one row of the world-trend stage list. The list calls BindData with a stage record, the
 * row's position, the total row count and the player level cap. BindData sets the connecting-line
 * ends and the red point, then calls Refresh, which fills the title, description, image, time text
 * and the function-unlock sub-grid. A record whose stageID is 0 is drawn as the unknown
 * placeholder row and ignores clicks. Clicking a real stage marks it as seen, hides the list
 * window and opens the popup for that stage.
 */
using System.Collections.Generic;
using Red;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using GameCommon.Cfg;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using ButtonGridData = System.ValueTuple<string, string, string, int>;
using EventTriggerType = GARBEZO.EventTriggerType;
using GameCommon;

namespace UI
{
    public partial class UIWorldTrend
    {
        [UINodeDescribe(typeof(UIWorldTrend), "Root/Animation/StageList/ViewPort/Item")]
        private class UIWorldTrendSlotItem : UIWidget
        {
            private GameObject mGoTxtState;
            private GameObject mGoFunctionItem;
            private GameObject mGoFinish;
            private GameObject mGoRed;
            private GameObject mGoUnknow;
            private GameObject mGoRight;
            private GameObject mGoUnlock;
            private GameObject mGoTop;
            private GameObject mGoOff;
            private GameObject mGoOn;
            private GameObject mGoBottom;
            private GARBEZOText mGARBEZOTxtState;
            private GARBEZOText mGARBEZOTextTitle;
            private GARBEZOText mGARBEZOTextDes;
            private ChildGroupController mChildGroupControllerFunctionUnlock;
            private GARBEZOImage mGARBEZOImageImg;
            /// <summary>
            /// The stage this row currently shows. It is replaced on every BindData because the
            /// loop scroll reuses rows; the click handler and the function sub-items read it.
            /// </summary>
            private WorldTrendStageItem mData;
            private int mIndex;
            private int mPlayerLvLimit;
            /// <summary>
            /// Rebuilt on each Refresh of a real stage. Child index i of the FunctionUnlock grid
            /// draws entry i of this list.
            /// </summary>
            private List<ButtonGridData> mFunctionUnlockInfos = new List<ButtonGridData>();
        
            public UIWorldTrendSlotItem()
            {
            }
        
            public UIWorldTrendSlotItem(GameObject go)
            {
                GameObject = go;
            }
        
            public GameObject GoTxtState { get { return mGoTxtState; } }
            public GameObject GoFunctionItem { get { return mGoFunctionItem; } }
            public GameObject GoFinish { get { return mGoFinish; } }
            public GameObject GoRed { get { return mGoRed; } }
            public GameObject GoUnknow { get { return mGoUnknow; } }
            public GameObject GoRight { get { return mGoRight; } }
            public GameObject GoUnlock { get { return mGoUnlock; } }
            public GameObject GoTop { get { return mGoTop; } }
            public GameObject GoOff { get { return mGoOff; } }
            public GameObject GoOn { get { return mGoOn; } }
            public GameObject GoBottom { get { return mGoBottom; } }
            public GARBEZOText GARBEZOTxtState { get { return mGARBEZOTxtState; } }
            public GARBEZOText GARBEZOTextTitle { get { return mGARBEZOTextTitle; } }
            public GARBEZOText GARBEZOTextDes { get { return mGARBEZOTextDes; } }
            public ChildGroupController ChildGroupControllerFunctionUnlock { get { return mChildGroupControllerFunctionUnlock; } }
            public GARBEZOImage GARBEZOImageImg { get { return mGARBEZOImageImg; } }

            private void OnAutoLoad()
            {
                mGoTxtState = mGo.FindByFullPath("Right/TxtState");
                mGoFunctionItem = mGo.FindByFullPath("Right/FunctionUnlock/FunctionItem");
                mGoFinish = mGo.FindByFullPath("Right/Finish");
                mGoRed = mGo.FindByFullPath("Right/Red");
                mGoUnknow = mGo.FindByFullPath("Unknow");
                mGoRight = mGo.FindByFullPath("Right");
                mGoUnlock = mGo.FindByFullPath("Unlock");
                mGoTop = mGo.FindByFullPath("Line/Top");
                mGoOff = mGo.FindByFullPath("Line/Off");
                mGoOn = mGo.FindByFullPath("Line/On");
                mGoBottom = mGo.FindByFullPath("Line/Bottom");
                mGARBEZOTxtState = mGo.GetComponent<GARBEZOText>("Right/TxtState");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Right/TxtTitle");
                mGARBEZOTextDes = mGo.GetComponent<GARBEZOText>("Right/TxtDes");
                mChildGroupControllerFunctionUnlock = mGo.GetComponent<ChildGroupController>("Right/FunctionUnlock");
                mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Right/Img");
                // The listener is on the row's root object, so a click anywhere on the row opens
                // the stage.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // After this, every RefreshChildCount call on the grid invokes
                // OnRefreshFunctionUnlockItem once for each child index.
                mChildGroupControllerFunctionUnlock.AddRefreshBarEvent<UIWorldTrendFunctionItem>(OnRefreshFunctionUnlockItem);
            }

            protected override void OnHide()
            {
                // Stops any timed state text on a hidden row so it does not keep updating.
                UIHelper.StopTiming(mGARBEZOTxtState);
            }

            public void BindData(WorldTrendStageItem data, int index, int totalCount, int playerLvLimit)
            {
                mData = data;
                mIndex = index;
                mPlayerLvLimit = playerLvLimit;
                // Only the last row shows the bottom line end and only the first shows the top.
                // For example, with totalCount 5, index 4 gets Bottom and index 0 gets Top.
                mGoBottom.SetActive(index == totalCount - 1);
                mGoTop.SetActive(index == 0);
                // On and Off are reset here because a reused row may still have them set. Refresh
                // turns one of them back on only for a real stage that is not at index 0.
                mGoOn.SetActive(false);
                mGoOff.SetActive(false);
                // New stages use both the New and Point modes; seen stages show only the plain
                // point.
                mGoRed.AddRedPoint(RedPointType.WorldTrend, data.stageID, redPointMode: data.isNew ? RedPointMode.New | RedPointMode.Point : RedPointMode.Point);
                Refresh();
            }

            private void Refresh()
            {
                // Any timing left from the row's previous binding is cleared before the time info
                // is set up again below.
                UIHelper.StopTiming(mGARBEZOTxtState);
                var now = GameTime.Time;
                // A record with stageID 0 gets the unknown art and no right-hand panel. Its
                // function grid is emptied so children from a reused row do not linger.
                if (mData.stageID == 0)
                {
                    mGoUnknow.SetActive(true);
                    mGARBEZOTxtState.text = "Text_WT_stage_title_none";
                    mGoRight.SetActive(false);
                    mChildGroupControllerFunctionUnlock.RefreshChildCount(0);
                    mGoUnlock.SetActive(true);
                    return;
                }
                var isPreview = mData.isPreview;
                // The first row has nothing above it to connect to, so both line states stay off
                // there. Lower rows show Off for preview stages and On otherwise.
                if (mIndex != 0)
                {
                    mGoOn.SetActive(!isPreview);
                    mGoOff.SetActive(isPreview);
                }
                mGoUnknow.SetActive(false);
                mGoRight.SetActive(true);
                // Finish appears once game time reaches the stage's endTime; the check is made at
                // each Refresh.
                mGoFinish.SetActive(now >= mData.endTime);
                var cfgWorldTrend = CWorldTrend.I(mData.stageID);
                mGARBEZOTextDes.text = UIHelper.ConvertToDisplayShortText(LocalizationMgr.Get(cfgWorldTrend.StageDesc), mGARBEZOTextDes);
                mGARBEZOTextTitle.text = cfgWorldTrend.StageName;
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, cfgWorldTrend.StageImg);
                // Preview stages get a grayed image and the Unlock marker.
                UIHelper.SetGray(mGARBEZOImageImg, isPreview);
                mGoUnlock.SetActive(isPreview);
                // Refresh is handed to the time helper as its callback. That is why Refresh begins
                // by stopping timing on the same text: a re-run does not stack a second timer.
                UIHelper.ShowWorldTrendTimeInfo(mData, mGARBEZOTxtState, Refresh);
                mFunctionUnlockInfos = UIHelper.GetWorldTrendFunctionUnlockInfos(mData.stageID, mPlayerLvLimit);
                // The child count drives the per-index callback, so the list must be assigned
                // before this call.
                mChildGroupControllerFunctionUnlock.RefreshChildCount(mFunctionUnlockInfos.Count);
            }

            private void OnRefreshFunctionUnlockItem(int index, UIWorldTrendFunctionItem unit)
            {
                // Guards against grid indexes outside the current list, for example when the grid
                // still has more children than entries.
                if (index >= mFunctionUnlockInfos.Count || index < 0)
                {
                    return;
                }
                unit.BindData(mData.stageID, mFunctionUnlockInfos[index]);
            }

            private void OnBtnItemTrigger(GameObject go, PointerEventData data)
            {
                // Clicks on the placeholder row do nothing.
                if (mData.stageID == 0)
                {
                    return;
                }
                // The stage is marked as seen before the window switch.
                G.Player.GetMeta<WorldTrendMeta>().SetWorldTrendStageBeSeen(mData.stageID);
                WndMgr.Hide<UIWorldTrend>();
                WndMgr.Show<UIWorldTrendPopup>(new UIWorldTrendPopupData{StageID = mData.stageID});
            }
        }
    }
}
