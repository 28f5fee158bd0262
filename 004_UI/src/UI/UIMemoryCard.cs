/*
 * Draws one date-memory card tile, either a normal card or a group card. BindData stores the
 * memory ID, the list the tile belongs to and the card type, attaches a red point, and calls
 * RefreshView. RefreshView first hides every optional node, then fills the tile by the state
 * DateMemoryMeta reports. Owned memories show a frame, a portrait, a level and a name. Claimable
 * and not-yet-claimable memories show a mask, a lock and shard progress. Unknown memories show
 * placeholder images. Several game events trigger a redraw. A click opens the info window, tries a
 * claim, or shows a tip, depending on state and card type.
 */
using System.Collections.Generic;
using DataModel;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI {
    public class UIMemoryCard : UIWidget {
        /// <summary>
        /// Card types. A group card hides the level badge and the start-date node, gets no upgrade
        /// red point, and opens the info window instead of claiming.
        /// </summary>
        public const int NormalCard = 0;
        public const int GroupCard = 1;

        private int mMemoryID;
        /// <summary>
        /// The caller's list of memory IDs; OpenInfo filters it to build the list the info window
        /// pages through.
        /// </summary>
        private List<int> mMemoryIDs;
        private int mCardType;

        private GameObject mGoLocked;
        private GameObject mGoLevel;
        private GameObject mGoStartDate;
        private GameObject mGoMask;

        private GARBEZOImage mImageCardBg;
        private GARBEZOImage mImageCardHead;
        private Slider mSliderScore;
        private GARBEZOImage mImageIconScore;
        private GARBEZOText mTextScore;
        private GARBEZOText mTextLevel;
        private GARBEZOText mTextName;
        private GameObject mBtnRoot;

        protected override void OnLoad() {
            OnAutoLoad();
        }

        protected override void RegisterEvent() {
            base.RegisterEvent();
            // All five events use this widget as owner, so the single UnregisterEvent call removes
            // them.
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged,
                OnResChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.DateMemoryScoreChanged,
                OnDateMemoryScoreChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.NewDateMemoryClaimed,
                OnNewDateMemoryClaimed, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.DateMemoryLevelChanged,
                OnDateMemoryLevelChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.DateMemoryStarChanged,
                OnDateMemoryStarChanged, this);
        }

        protected override void UnregisterEvent() {
            GameEvent.EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }

        private void OnResChanged(int resID, long count, string reason) {
            // A change to either of these two resource IDs redraws the tile, whichever memory it
            // shows.
            if (resID == 1020 || resID == 1021) {
                RefreshView();
            }
        }

        private void OnDateMemoryScoreChanged(int memoryID, int score) {
            // The memory events below redraw only when they name the memory bound here.
            if (memoryID != mMemoryID) {
                return;
            }

            RefreshView();
        }

        private void OnNewDateMemoryClaimed(int memoryID, int activityID) {
            if (memoryID != mMemoryID) {
                return;
            }

            RefreshView();
        }

        private void OnDateMemoryLevelChanged(int memoryID, int level) {
            if (memoryID != mMemoryID) {
                return;
            }

            RefreshView();
        }

        private void OnDateMemoryStarChanged(int memoryID, int star) {
            if (memoryID != mMemoryID) {
                return;
            }

            RefreshView();
        }

        public void BindData(int memoryID, List<int> memoryIDs, int cardType = NormalCard) {
            mMemoryID = memoryID;
            mMemoryIDs = memoryIDs;
            mCardType = cardType;
            // Normal cards use the upgrade red-point type; group cards pass 0 instead.
            var redPointType = mCardType == NormalCard ? RedPointType.MemoryUpgrade : 0;
            RedPointComponentHelper.AddRedPoint(mGo, redPointType, mMemoryID, redPointMode: RedPointMode.Point);
            RefreshView();
        }

        private void RefreshView() {
            // Everything optional is hidden first, so a state change cannot leave overlays from
            // the previous state.
            mGoLocked.SetActive(false);
            mGoStartDate.SetActive(false);
            mGoLevel.SetActive(false);
            mGoMask.SetActive(false);
            mTextName.gameObject.SetActive(false);
            var cfg = GameCommon.Cfg.CMemory.I(mMemoryID);
            // For an ID with no config row, all optional nodes stay hidden and the images are not
            // touched.
            if (cfg == null) {
                return;
            }

            var meta = G.Player.GetMeta<DateMemoryMeta>();
            var state = meta.GetMemoryState(mMemoryID);
            switch (state) {
                case DateMemoryState.Claimed:
                    // 拥有
                    UIHelper.SetImageWithDisplayKey(mImageCardBg, cfg.DKFrame);
                    UIHelper.SetImageWithDisplayKey(mImageCardHead, cfg.DKImageSmall);
                    // The level badge appears only on normal cards.
                    mGoLevel.SetActive(mCardType == NormalCard);
                    var level = meta.GetMemoryLevel(mMemoryID);
                    mTextLevel.text = string.Format("{0}", level);
                    mTextName.gameObject.SetActive(true);
                    mTextName.text = cfg.Name;
                    break;
                case DateMemoryState.CanClaim:
                    // 碎片够领取
                    UIHelper.SetImageWithDisplayKey(mImageCardBg, cfg.DKFrame);
                    UIHelper.SetImageWithDisplayKey(mImageCardHead, cfg.DKImageSmall);
                    mGoMask.SetActive(true);
                    mGoLocked.SetActive(true);
                    // The start-date node appears only on normal cards, and only in this state.
                    mGoStartDate.SetActive(mCardType == NormalCard);
                    var score = meta.GetMemoryScore(mMemoryID);
                    mTextScore.text = string.Format("{0}/{1}", score, cfg.ShardsCount);
                    // The cast avoids integer division. For example, score 3 with ShardsCount 10
                    // shows "3/10" and sets the slider to 0.3, not 0.
                    mSliderScore.value = (float)score / cfg.ShardsCount;
                    break;
                case DateMemoryState.Unclaimed:
                    // 碎片不够领取
                    UIHelper.SetImageWithDisplayKey(mImageCardBg, cfg.DKFrame);
                    UIHelper.SetImageWithDisplayKey(mImageCardHead, cfg.DKImageSmall);
                    mGoMask.SetActive(true);
                    mGoLocked.SetActive(true);
                    mGoStartDate.SetActive(false);
                    // Reuses the score variable declared in the CanClaim case, since the whole
                    // switch shares one scope.
                    score = meta.GetMemoryScore(mMemoryID);
                    mTextScore.text = string.Format("{0}/{1}", score, cfg.ShardsCount);
                    mSliderScore.value = (float)score / cfg.ShardsCount;
                    break;
                // Only placeholder images are set here; every overlay stays hidden from the reset
                // above.
                case DateMemoryState.Unknown:
                    UIHelper.SetImageWithDisplayKey(mImageCardBg, "DK_img_remember_bg_white");
                    UIHelper.SetImageWithDisplayKey(mImageCardHead, "DK_img_remember_icon_bg_2");
                    break;
            }
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data) {
            var meta = G.Player.GetMeta<DateMemoryMeta>();
            var state = meta.GetMemoryState(mMemoryID);
            switch (state) {
                case DateMemoryState.Claimed:
                    OpenInfo();
                    break;
                case DateMemoryState.CanClaim:
                    if (mCardType == NormalCard) {
                        // 申领
                        var errorCode = meta.TryClaimMemory(mMemoryID);
                        if (!errorCode) {
                            UIHelper.PopErrCodeTips(errorCode);
                            return;
                        }
                    }
                    else {
                        OpenInfo();
                    }
                    break;
                case DateMemoryState.Unclaimed:
                    OpenInfo();
                    break;
                case DateMemoryState.Unknown:
                    UIHelper.PopTips("Text_Memory_Unknown");
                    break;
            }
        }

        private void OpenInfo() {
            var meta = G.Player.GetMeta<DateMemoryMeta>();
            var data = new UIMemoryMainData {
                memoryID = mMemoryID,
                memoryIDs = new List<int>(),
            };
            foreach (var memoryID in mMemoryIDs) {
                // Memories whose state equals 0 are left out of the list the info window pages
                // through.
                if (meta.GetMemoryState(memoryID) == 0) {
                    continue;
                }

                data.memoryIDs.Add(memoryID);
            }

            // Position of this memory in the filtered list, or -1 if the filter removed it.
            data.CurIndex = data.memoryIDs.IndexOf(mMemoryID);
            WndMgr.Show<UIMemoryMain>(data);
        }

        public UIMemoryCard() {
        }

        public UIMemoryCard(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad() {
            mGoLocked = mGo.FindByFullPath("Root/locked");
            mGoLevel = mGo.FindByFullPath("Root/Img_head/level");
            mGoStartDate = mGo.FindByFullPath("Root/locked/StartDate");
            mGoMask = mGo.FindByFullPath("Root/Img_head/mask");
            mImageCardBg = mGo.GetComponent<GARBEZOImage>("Root/bg");
            mImageCardHead = mGo.GetComponent<GARBEZOImage>("Root/Img_head");
            mSliderScore = mGo.GetComponent<Slider>("Root/locked/Slider");
            mImageIconScore = mGo.GetComponent<GARBEZOImage>("Root/locked/Slider/Icon");
            mTextScore = mGo.GetComponent<GARBEZOText>("Root/locked/Slider/txt_num");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Root/Img_head/level/txt");
            mTextName = mGo.GetComponent<GARBEZOText>("Root/TxtName");
            mBtnRoot = mGo.FindByFullPath("Root");
            // The whole Root node is the click target.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot, OnBtnRootTrigger, false);
        }
    }
}
