/*
 * Displays a hero sticker board and lets its owner arrange stickers on it. The board has a view
 * mode and an edit mode, and mIsUpdate tells them apart. In view mode, the board's entries are
 * read lazily into mStickerBoardInfos, either from the local player's HeroStickerMeta or from
 * Data.otherData, and each entry is bound to a draggable DIYStickerItem. Edit mode works on copies
 * in mUpdateStickerBoardList. The slot index of a sticker in that list must always equal its index
 * in mDIYStickerItems and its value in mStickerIdToDIYIndex, and every add, delete or reorder path
 * rebuilds or swaps all three together. The StickerItem cells in the scroll list add stickers to
 * the board. Their check marks follow the UpdateHeroStickerDIYBoardStatue event fired by the
 * board. Save sends the working list to HeroStickerMeta and, only on success, turns it into the
 * new cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-94212194)]
    [UIDescribe("Assets/Res/UI/Prefab/Sticker/StickerBoard.prefab", "Window")]
    public class StickerBoard : UIBase<UIHeroStickersData>
    {
        #region UIWidget AutoLoad Class Declaration
        /// <summary>
        /// One sticker placed on the board, cloned from the DIYStickers template by the widget list
        /// built in the board's OnLoad. Position lives on the item's own GameObject, while rotation
        /// and scale live on its UIStickerTemplate child.
        /// </summary>
        [UINodeDescribe(typeof(StickerBoard), "Root/Animation/DIYStickers")]
        class DIYStickerItem : UIWidget
        {
            #region UIWidget AutoLoad Code
            UnityEngine.GameObject mGoUIStickerTemplate;
            public UnityEngine.GameObject GoUIStickerTemplate
            {
                get {return mGoUIStickerTemplate;}
            }

            UnityEngine.GameObject mGoRoot;
            public UnityEngine.GameObject GoRoot
            {
                get {return mGoRoot;}
            }

            GARBEZO.UI.GARBEZOImage mGARBEZOImageSticker;
            public GARBEZO.UI.GARBEZOImage GARBEZOImageSticker
            {
                get {return mGARBEZOImageSticker;}
            }

            UnityEngine.GameObject mBtnSticker;
            public UnityEngine.GameObject BtnSticker
            {
                get {return mBtnSticker;}
            }


            public DIYStickerItem() : base() {}
            public DIYStickerItem(UnityEngine.GameObject go) { GameObject = go; }

            private void OnAutoLoad()
            {
                mGoUIStickerTemplate = mGo.FindByFullPath("UIStickerTemplate");
                mGoRoot = mGo.FindByFullPath("UIStickerTemplate/Root");
                mGARBEZOImageSticker = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("UIStickerTemplate/Root/Sticker");
                // The click target is the same node as mGoRoot, so a click selects the sticker and
                // OnDragAny matches drags against this node's instance ID.
                mBtnSticker = mGo.FindByFullPath("UIStickerTemplate/Root");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSticker, OnBtnStickerTrigger);
            }


            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // onDragAny is a single static event that every DIYStickerItem subscribes to, so
                // each item receives every drag, and OnDragAny has to filter out the ones that are
                // not meant for it.
                EventTriggerListener.onDragAny.AddListener(OnDragAny);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventTriggerListener.onDragAny.RemoveListener(OnDragAny);
                EventMgr.I.UnregisterEvent(this);
            }
            #endregion

            /// <summary>
            /// Set and cleared only by the board through OnSelect and OnUnSelect. Only the selected
            /// item reacts to drags.
            /// </summary>
            private bool mIsSelected;
            /// <summary>
            /// The entry last bound or pushed through UpdateData. Only its heroStickerId is read
            /// back, when the item reports clicks and drags to the board.
            /// </summary>
            private StickerBoardInfo mStickerBoardInfo;
            /// <summary>
            /// The SickersPage rect. Drag positions are converted into its local space and clamped
            /// to it.
            /// </summary>
            private RectTransform mParentTransform;
            private Action<int> mSelectAction;
            private Action<int, Vec3> mUpdatePositionAction;

            /// <summary>
            /// Rotates only the template child about the z axis, in whole degrees, leaving the drag
            /// position on mGo untouched.
            /// </summary>
            public void UpdateSliderRotation(int f)
            {
                mGoUIStickerTemplate.transform.rotation = Quaternion.Euler(0, 0, f);
            }

            /// <summary>
            /// The scale is an integer percentage, applied evenly on x and y. A slider value of 150
            /// gives a localScale of (1.5, 1.5, 1).
            /// </summary>
            public void UpdateSliderScale(int f)
            {
                mGoUIStickerTemplate.transform.localScale = new Vector3(f / 100f, f / 100f, 1);
            }

            /// <summary>
            /// Pushes an entry's position, rotation, scale and image onto this slot. The reorder
            /// buttons also call it to move entries between slots without rebinding callbacks.
            /// </summary>
            public void UpdateData(StickerBoardInfo stickerBoardInfo)
            {
                mStickerBoardInfo = stickerBoardInfo;
                mGo.transform.localPosition = mStickerBoardInfo.position.V3;
                mGoUIStickerTemplate.transform.rotation = Quaternion.Euler(0, 0, mStickerBoardInfo.rotation);
                mGoUIStickerTemplate.transform.localScale = new Vector3(mStickerBoardInfo.scale / 100f, mStickerBoardInfo.scale / 100f, 1);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageSticker, CHeroStickers.I(stickerBoardInfo.heroStickerId)?.DKSticker ?? "");
            }

            /// <summary>
            /// Re-shows a slot that ShowStickers or a delete hid earlier, then applies the data.
            /// The parent rect and the board callbacks are stored for later drags and clicks.
            /// </summary>
            public void BindData(RectTransform parentTransform, StickerBoardInfo stickerBoardInfo, StickerItemCallbacks callbacks)
            {
                if (!IsActive)
                {
                    Show();
                }
                UpdateData(stickerBoardInfo);
                mParentTransform = parentTransform;
                mSelectAction = callbacks.SelectAction;
                mUpdatePositionAction = callbacks.UpdatePositionAction;
            }

            public void OnUnSelect()
            {
                mIsSelected = false;
            }
            public void OnSelect()
            {
                mIsSelected = true;
            }

            #region Private Function
            public void OnBtnStickerTrigger(GameObject go, PointerEventData eventData)
            {
                // Reports the id to the board's OnSelectSticker, which does nothing outside edit
                // mode.
                mSelectAction?.Invoke(mStickerBoardInfo.heroStickerId);
            }

            public void OnDragAny(GameObject go, PointerEventData eventData)
            {
                if (!mIsSelected) return;
                // Ignores drags that started on another sticker's node, because the static drag
                // event reaches every item.
                if (go.GetInstanceID() != mGoRoot.GetInstanceID()) return;
                // Converts the screen point into the parent rect's local space using the press
                // camera. If the conversion fails, the drag frame is dropped.
                if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(mParentTransform, eventData.position,
                        eventData.pressEventCamera, out var pos)) return;
                // Clamps the position to within half the parent's width and height of its local
                // origin. With a parent 800 wide and 600 high, a point at x = 950 becomes 400, and
                // y = -420 becomes -300.
                if (pos.x < -mParentTransform.rect.width / 2)
                {
                    pos.x = -mParentTransform.rect.width / 2;
                }

                if (pos.x > mParentTransform.rect.width / 2)
                {
                    pos.x = mParentTransform.rect.width / 2;
                }

                if (pos.y < -mParentTransform.rect.height / 2)
                {
                    pos.y = -mParentTransform.rect.height / 2;
                }

                if (pos.y > mParentTransform.rect.height / 2)
                {
                    pos.y = mParentTransform.rect.height / 2;
                }

                mGo.transform.localPosition = pos;
                // The clamped local position is reported so the board can store it in the working
                // list and move the tool panel along with the sticker.
                mUpdatePositionAction?.Invoke(mStickerBoardInfo.heroStickerId, new Vec3() { V3 = mGo.transform.localPosition });
            }
            #endregion
        }

        /// <summary>
        /// One cell of the looping scroll list of owned stickers. It is grayed out and checked
        /// while that sticker is on the board being edited.
        /// </summary>
        [UINodeDescribe(typeof(StickerBoard), "Page/StickersList/StickersBg1/List/View/UIStickerTemplate")]
        class StickerItem : UIWidget
        {
            #region UIWidget AutoLoad Code
            UnityEngine.GameObject mGoGouBg;
            public UnityEngine.GameObject GoGouBg
            {
                get {return mGoGouBg;}
            }

            GARBEZO.UI.GARBEZOImage mGARBEZOImageSticker;
            public GARBEZO.UI.GARBEZOImage GARBEZOImageSticker
            {
                get {return mGARBEZOImageSticker;}
            }

            UnityEngine.GameObject mBtnSticker;
            public UnityEngine.GameObject BtnSticker
            {
                get {return mBtnSticker;}
            }


            public StickerItem() : base() {}
            public StickerItem(UnityEngine.GameObject go) { GameObject = go; }

            private void OnAutoLoad()
            {
                mGoGouBg = mGo.FindByFullPath("GouBg");
                mGARBEZOImageSticker = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Sticker");
                mBtnSticker = mGo.FindByFullPath("Root");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSticker, OnBtnStickerTrigger);
            }


            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // The board fires this event with a sticker id and a flag whenever a sticker is
                // added to, selected on, or deleted from the board, so cells recycled by the
                // scroll list stay in step.
                EventMgr.I.RegisterEvent<int, bool>(TEventType.UpdateHeroStickerDIYBoardStatue, OnUpdateHeroStickerDIYBoardStatue, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }
            #endregion

            private int mStickerId;
            private bool mIsSelect;
            private int mIndex;
            private Action<int, int> mSelectAction;

            private void OnUpdateHeroStickerDIYBoardStatue(int stickerId, bool isSelect)
            {
                // Every live cell receives the event, and only the cell showing that sticker id
                // updates itself.
                if (stickerId != mStickerId) return;
                SetSelect(isSelect);
            }

            /// <summary>
            /// Called by the board's BindStickerData each time the scroll list recycles this cell
            /// for a new index.
            /// </summary>
            public void BindData(int stickerId, bool isSelect, int index,Action<int, int> selectAction)
            {
                mStickerId = stickerId;
                mSelectAction = selectAction;
                mIndex = index;
                SetSelect(isSelect);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageSticker, CHeroStickers.I(stickerId)?.DKSticker ?? "");
            }

            public void SetSelect(bool isSelect)
            {
                // When isSelect is true, the image is grayed out and the GouBg marker is shown,
                // marking the sticker as already placed.
                UIHelper.SetGray(mGARBEZOImageSticker, isSelect);
                mGoGouBg.SetActive(isSelect);
            }

            #region Private Function
            private void OnBtnStickerTrigger(GameObject go, PointerEventData data)
            {
                // mSelectAction is the board's ShowSticker(int, int), which adds the sticker or
                // selects it if it is already placed.
                mSelectAction.Invoke(mStickerId, mIndex);
            }
            #endregion
        }

        /// <summary>
        /// Bundles the two board callbacks that each DIYStickerItem needs: selecting by sticker id
        /// and reporting a new position for that id.
        /// </summary>
        public class StickerItemCallbacks
        {
            public Action<int> SelectAction { get; set; }
            public Action<int, Vec3> UpdatePositionAction { get; set; }
        }

        #endregion
        #region UIWidget AutoLoad Code

        protected UnityEngine.GameObject mGoDIYStickers;
        protected UnityEngine.GameObject mGoUIStickerTemplate;
        protected UnityEngine.GameObject mGoUsePage;
        protected UnityEngine.GameObject mGoShowPage;
        protected UnityEngine.GameObject mGoStickersList;
        protected UnityEngine.GameObject mGoDIYUseTool;
        protected UnityEngine.GameObject mGoSickersPage;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected UnityEngine.UI.Slider mSliderRotationSlider;
        protected UnityEngine.UI.Slider mSliderScaleSlider;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextRotationNum;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextScaleNum;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextStickerNum;
        protected UnityEngine.GameObject mBtnBtnListClose;
        protected UnityEngine.GameObject mBtnBtnSave;
        protected UnityEngine.GameObject mBtnBtnEdit;
        protected UnityEngine.GameObject mBtnUsePage;
        protected UnityEngine.GameObject mBtnBtnStickersList;
        protected UnityEngine.GameObject mBtnBtnLookStory;
        protected UnityEngine.GameObject mBtnBtnShare;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnBtnDelete;
        protected UnityEngine.GameObject mBtnBtnUpImage;
        protected UnityEngine.GameObject mBtnBtnDownImage;
        protected UnityEngine.GameObject mBtnBtnTop;
        protected UnityEngine.GameObject mBtnBtnBottom;



        /// <summary>
        /// Resolves every node by a path relative to the window root, so renaming or moving a node
        /// in the prefab breaks the matching lookup. Each button gets a PointerClick listener, and
        /// its GameObject is returned through the out argument.
        /// </summary>
        private void OnAutoLoad() 
        {
            mGoDIYStickers = mGo.FindByFullPath("Root/Animation/DIYStickers");
            mGoUIStickerTemplate = mGo.FindByFullPath("Page/StickersList/StickersBg1/List/View/UIStickerTemplate");
            mGoUsePage = mGo.FindByFullPath("Root/Animation/UsePage");
            mGoShowPage = mGo.FindByFullPath("Root/Animation/ShowPage");
            mGoStickersList = mGo.FindByFullPath("Page/StickersList");
            mGoDIYUseTool = mGo.FindByFullPath("Root/Animation/UsePage/DIYUseTool");
            mGoSickersPage = mGo.FindByFullPath("Root/Animation/UsePage/SickersPage");
            mLoopVerticalScrollRectList = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Page/StickersList/StickersBg1/List");
            mSliderRotationSlider = mGo.GetComponent<UnityEngine.UI.Slider>("Root/Animation/UsePage/DIYUseTool/RotationTips/RotationSlider");
            mSliderScaleSlider = mGo.GetComponent<UnityEngine.UI.Slider>("Root/Animation/UsePage/DIYUseTool/ScaleTips/ScaleSlider");
            mGARBEZOTextRotationNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/UsePage/DIYUseTool/RotationTips/TxtTitle (1)");
            mGARBEZOTextScaleNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/UsePage/DIYUseTool/ScaleTips/TxtTitle (2)");
            mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Page/sp_top/TxtTitle");
            mGARBEZOTextStickerNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Page/StickersList/TxtTitle");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/StickersList/btn_close", OnBtnBtnListCloseTrigger, out mBtnBtnListClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/BtnSave", OnBtnBtnSaveTrigger, out mBtnBtnSave);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/BtnEdit", OnBtnBtnEditTrigger, out mBtnBtnEdit);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/UsePage", OnBtnUsePageTrigger, out mBtnUsePage);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/AllButtons/BtnStickersList", OnBtnBtnStickersListTrigger, out mBtnBtnStickersList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/AllButtons/BtnLookStory", OnBtnBtnLookStoryTrigger, out mBtnBtnLookStory);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Page/Bottom/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/UsePage/DIYUseTool/AllBottom/BtnDelete", OnBtnBtnDeleteTrigger, out mBtnBtnDelete);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/UsePage/DIYUseTool/AllBottom/BtnUpImage", OnBtnBtnUpImageTrigger, out mBtnBtnUpImage);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/UsePage/DIYUseTool/AllBottom/BtnDownImage", OnBtnBtnDownImageTrigger, out mBtnBtnDownImage);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/UsePage/DIYUseTool/AllBottom/BtnTop", OnBtnBtnTopTrigger, out mBtnBtnTop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/UsePage/DIYUseTool/AllBottom/BtnBottom", OnBtnBtnBottomTrigger, out mBtnBtnBottom);
        }
        #endregion


        /// <summary>
        /// Maps a hero sticker id to its slot, which is the same index in mDIYStickerItems and in
        /// mUpdateStickerBoardList. Its Count is also used as the next free slot.
        /// </summary>
        private Dictionary<int, int> mStickerIdToDIYIndex = new Dictionary<int, int>();
        /// <summary>
        /// Grows through Add but never shrinks. Surplus slots are hidden instead of removed.
        /// </summary>
        UIWidgetList<DIYStickerItem> mDIYStickerItems;
        /// <summary>
        /// Ids of every sticker the player owns, sorted ascending. This is the data source for the
        /// scroll list.
        /// </summary>
        List<int> mStickerIdList = new List<int>();
        /// <summary>
        /// The working copy edited in edit mode. Slider, drag and reorder changes land here and
        /// reach the cache only through a successful save.
        /// </summary>
        List<StickerBoardInfo> mUpdateStickerBoardList = new List<StickerBoardInfo>();
        /// <summary>
        /// The cache of the displayed board. GetBasicStickerBoardInfos fills it when it is empty,
        /// and clearing it forces a reload.
        /// </summary>
        public List<StickerBoardInfo> mStickerBoardInfos=new List<StickerBoardInfo>();

        /// <summary>
        /// The sticker on the board that is currently selected. 0 means none, which
        /// OnUnSelectSticker relies on.
        /// </summary>
        int mSelectStickerId;
        /// <summary>
        /// True while in edit mode. It gates selection, the Save button, and whether external board
        /// updates are ignored.
        /// </summary>
        bool mIsUpdate;
        /// <summary>
        /// True once any edit has happened since entering edit mode. It decides whether closing
        /// asks for confirmation.
        /// </summary>
        bool mIsChange;

        #region Lifecycle
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Items are created from the DIYStickers template and parented under SickersPage,
            // which is the same rect used to clamp drags.
            mDIYStickerItems = WidgetContainer.AddList<DIYStickerItem>(mGoDIYStickers, mGoSickersPage.transform as RectTransform);
            // The looping scroll list reuses StickerItem cells built from the list template and
            // fills each one through BindStickerData.
            LoopScrollFactory.Create<StickerItem>(mLoopVerticalScrollRectList, mGoUIStickerTemplate, BindStickerData, WidgetContainer);
            mSliderRotationSlider.onValueChanged.AddListener(OnSliderRotationChanged);
            mSliderScaleSlider.onValueChanged.AddListener(OnSliderScaleChanged);
        }




        protected override void OnShown()
        {
            base.OnShown();
            // Clearing the cache on each show makes GetBasicStickerBoardInfos read the source
            // again, so a reopened window does not show stale entries.
            mStickerBoardInfos.Clear();
            ShowBaseInfo();
        }

        private List<StickerBoardInfo> GetBasicStickerBoardInfos()
        {
            // Fills the cache only when it is empty. A null otherData means the local player's own
            // board, otherwise the other player's entries are used. An empty source leaves the
            // cache empty, and the read is repeated on the next call.
            if (mStickerBoardInfos.Count <= 0)
            {
                mStickerBoardInfos.AddRange(Data.otherData == null ? G.Player.GetMeta<HeroStickerMeta>().StickerBoardInfos : Data.otherData.stickerBoardInfos);
            }

            return mStickerBoardInfos;
        }

        void ShowStickers()
        {
            var stickerBoardInfos = GetBasicStickerBoardInfos();
            // Both the working list and the slot map are cleared, so this also throws away any
            // unsaved edit state.
            mUpdateStickerBoardList.Clear();
            mStickerIdToDIYIndex.Clear();
            // Rebinds slots in cache order, so cache entry i ends up in slot i, and
            // mStickerIdToDIYIndex is rebuilt to match.
            foreach (var t in stickerBoardInfos)
            {
                ShowSticker(t, false);
            }

            // Hides slots left over from a longer board shown earlier. For example, with 5 slots
            // created and 3 entries, slots 3 and 4 are hidden.
            for (int i = stickerBoardInfos.Count; i < mDIYStickerItems.Count; i++)
            {
                mDIYStickerItems[i].Hide();
            }
        }

        public void OnSliderRotationChanged(float f)
        {
            // The slider changes only the selected sticker, and only if that sticker has a slot on
            // the board.
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out var index)) return;
            UpdateChangeStatue(true);
            // The float slider value is truncated to an int, so 45.7 is stored as 45 degrees. The
            // same int goes to the item and to the label.
            mUpdateStickerBoardList[index].rotation = (int)f;
            mDIYStickerItems[index].UpdateSliderRotation(mUpdateStickerBoardList[index].rotation);
            mGARBEZOTextRotationNum.text = UIHelper.ThreeDigitsCommaSeparated(mUpdateStickerBoardList[index].rotation);
        }

        public void OnSliderScaleChanged(float f)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out var index)) return;
            UpdateChangeStatue(true);
            mUpdateStickerBoardList[index].scale = (int)f;
            mDIYStickerItems[index].UpdateSliderScale(mUpdateStickerBoardList[index].scale);
            mGARBEZOTextScaleNum.text = UIHelper.ThreeDigitsCommaSeparated(mUpdateStickerBoardList[index].scale);
        }


        private void BindStickerData(StickerItem template, int index)
        {
            // Guards against the scroll list asking for a cell beyond the current id list, for
            // example after the list shrank.
            if (index < 0 || index >= mStickerIdList.Count) return;
            // A cell is shown as selected when its sticker already has a slot on the board.
            template.BindData(mStickerIdList[index], mStickerIdToDIYIndex.ContainsKey(mStickerIdList[index]), index, ShowSticker);
        }

        /// <summary>
        /// Click handler for list cells. An unplaced sticker is appended to the board, and a placed
        /// one is selected instead.
        /// </summary>
        void ShowSticker(int stickerId, int index)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(stickerId, out int idx))
            {
                // New stickers are refused once the working list reaches MaxUseStickers. In that
                // case a tip is shown and no event is fired.
                if (mUpdateStickerBoardList.Count >= CConstCfg.Instance.MaxUseStickers)
                {
                    UIHelper.PopTips("Text_StickersBoard_UsedStickers3");
                    return;
                }

                UpdateChangeStatue(true);
                // The map and the working list grow together, so the map's Count is the new slot.
                // With 3 stickers placed, the new one gets slot 3.
                idx = mStickerIdToDIYIndex.Count;
                mStickerIdToDIYIndex[stickerId] = idx;
                // A new sticker starts at the parent's local origin with scale 100, which is 1.0
                // after UpdateSliderScale, and default rotation.
                mUpdateStickerBoardList.Add(
                    new StickerBoardInfo() { heroStickerId = stickerId, position = new Vec3(), scale = 100 });
                if (idx >= mDIYStickerItems.Count)
                {
                    mDIYStickerItems.Add();
                }

                // Passing true selects the new sticker right away, which sets mSelectStickerId
                // before the event below is fired.
                SetDIYStickerItemInfo(mUpdateStickerBoardList[idx], true, idx);
                UpdateStickerNum();
            }
            else
            {
                OnSelectSticker(stickerId);
            }
            // Sends mSelectStickerId, which OnSelectSticker set in either branch, so the matching
            // list cell turns gray and checked.
            EventMgr.I.FireEvent(TEventType.UpdateHeroStickerDIYBoardStatue, mSelectStickerId, true);
        }

        /// <summary>
        /// Binds an existing entry to its slot, reusing the slot already mapped to that sticker id
        /// or taking the next free slot. It also creates a new widget when every existing one is in
        /// use.
        /// </summary>
        void ShowSticker(StickerBoardInfo stickerBoardInfo, bool isSelect)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(stickerBoardInfo.heroStickerId, out int idx))
            {
                idx = mStickerIdToDIYIndex.Count;
                mStickerIdToDIYIndex[stickerBoardInfo.heroStickerId] = idx;
                if (idx >= mDIYStickerItems.Count)
                {
                    mDIYStickerItems.Add();
                }
            }

            SetDIYStickerItemInfo(stickerBoardInfo, isSelect, idx);
        }

        /// <summary>
        /// Every bind passes fresh callbacks into the item. Selection is optional and goes through
        /// OnSelectSticker, so it has no effect in view mode.
        /// </summary>
        private void SetDIYStickerItemInfo(StickerBoardInfo stickerBoardInfo, bool isSelect, int stickerIndex)
        {
            mDIYStickerItems[stickerIndex].BindData(mGoSickersPage.transform as RectTransform, stickerBoardInfo,
                new StickerItemCallbacks() { SelectAction = OnSelectSticker, UpdatePositionAction = UpdatePosition });
            if (isSelect)
            {
                OnSelectSticker(stickerBoardInfo.heroStickerId);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Refreshes the board when HeroStickerMeta reports new board data.
            EventMgr.I.RegisterEvent(TEventType.UpdateHeroStickerBoardInfos, OnUpdateHeroStickerBoardInfos, this);
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        void OnUpdateHeroStickerBoardInfos()
        {
            // Ignored while editing so unsaved edits are not wiped. Otherwise the cache is cleared
            // and rebuilt from the source.
            if (mIsUpdate) return;
            mStickerBoardInfos.Clear();
            ShowBaseInfo();
        }
        #endregion

        #region Private Function

        /// <summary>
        /// Drag callback from DIYStickerItem. It stores the new position in the working list and
        /// moves the tool panel to the same local position.
        /// </summary>
        public void UpdatePosition(int stickerId, Vec3 position)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(stickerId, out var index)) return;
            UpdateChangeStatue(true);
            mGoDIYUseTool.transform.localPosition = position.V3;
            mUpdateStickerBoardList[index].position = position;
        }

        public void OnSelectSticker(int stickerId)
        {
            // Selection exists only in edit mode, so clicks in view mode do nothing.
            if (!mIsUpdate) return;
            OnUnSelectSticker();
            mSelectStickerId = stickerId;
            if (mStickerIdToDIYIndex.TryGetValue(stickerId, out var index))
            {
                // Only the selected item accepts drags, so dragging follows the last selection.
                mDIYStickerItems[index].OnSelect();
            }

            mGoDIYUseTool.SetActive(true);

            // The labels and sliders show the selected entry's values from the working list.
            mGARBEZOTextScaleNum.text = UIHelper.ThreeDigitsCommaSeparated(mUpdateStickerBoardList[index].scale);
            mGARBEZOTextRotationNum.text = UIHelper.ThreeDigitsCommaSeparated(mUpdateStickerBoardList[index].rotation);
            
            // Assigning Slider.value raises onValueChanged when the value differs. That runs the
            // slider handlers for the sticker just selected, and they call
            // UpdateChangeStatue(true).
            mSliderRotationSlider.value = mUpdateStickerBoardList[index].rotation;
            mSliderScaleSlider.value = mUpdateStickerBoardList[index].scale;

            // Places the tool panel at the sticker's world position so the controls appear next to
            // it.
            mGoDIYUseTool.transform.position = mDIYStickerItems[index].GameObject.transform.position;
        }

        public void OnUnSelectSticker()
        {
            // 0 means nothing is selected, so this returns early. Callers can therefore call it
            // unconditionally.
            if(mSelectStickerId <= 0)return;
            if (mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out var index))
            {
                mDIYStickerItems[index].OnUnSelect();
            }
            mGoDIYUseTool.SetActive(false);
            mSelectStickerId = 0;
        }

        private void ShowBaseInfo()
        {
            // Leaves edit mode first, so selection is blocked while ShowStickers rebinds the
            // slots.
            mIsUpdate = false;
            mGoShowPage.SetActive(true);
            // Share and Edit are offered only for the local player's own board. Look Story is
            // offered only when viewing another player's board.
            mBtnBtnShare.SetActive(Data.otherData == null);
            mGoStickersList.SetActive(false);
            mBtnBtnSave.SetActive(false);
            mBtnBtnEdit.SetActive(Data.otherData == null);
            mGoDIYUseTool.SetActive(false);
            mBtnBtnStickersList.SetActive(false);
            mBtnBtnLookStory.SetActive(Data.otherData != null);
            // Another player's board shows a title formatted with that player's name.
            mGARBEZOTextTxtTitle.text = Data.otherData ==null ?"Text_StickersBoard_Title1" : LocalizationMgr.Format("Text_StickersBoard_Title3", Data.otherData.playerName);
            // Deselecting before the rebind hides the tool panel and resets mSelectStickerId to 0.
            OnUnSelectSticker();
            ShowStickers();
        }

        /// <summary>
        /// The Save button is visible only while there are unsaved changes and the window is in
        /// edit mode.
        /// </summary>
        public void UpdateChangeStatue(bool isChange)
        {
            mIsChange = isChange;
            mBtnBtnSave.SetActive(mIsChange && mIsUpdate);
        }

        public void ShowUpdateInfo()
        {
            // Enters edit mode. Setting the flag before UpdateChangeStatue(false) keeps Save
            // hidden until the first real edit.
            mIsUpdate = true;
            mBtnBtnShare.SetActive(false);
            UpdateChangeStatue(false);
            mBtnBtnStickersList.SetActive(true);
            mBtnBtnLookStory.SetActive(false);
            mBtnBtnEdit.SetActive(false);
            mGoShowPage.SetActive(false);
            // Rebinds the slots from the cache first. This also clears the working list and the
            // slot map.
            ShowStickers();
            mGARBEZOTextTxtTitle.text = "Text_StickersBoard_Title2";
            var stickerBoardInfos = GetBasicStickerBoardInfos();
            mUpdateStickerBoardList.Clear();
            // Builds independent copies, including new Vec3 positions, so edits do not reach the
            // cache before a save. Copy i matches slot i because the slots were just bound in the
            // same order.
            mUpdateStickerBoardList.AddRange(stickerBoardInfos.Select(info => new StickerBoardInfo()
            {
                heroStickerId = info.heroStickerId,
                position = new Vec3() { x = info.position.x, y = info.position.y, z = info.position.z },
                scale = info.scale,
                rotation = info.rotation
            }));
            ShowStickersForUpdate();
        }

        public void ShowStickersForUpdate()
        {
            mGoStickersList.SetActive(true);
            mStickerIdList.Clear();
            // Lists every owned sticker in ascending id order, whether or not it is placed.
            mStickerIdList.AddRange(G.Player.GetMeta<HeroStickerMeta>().HeroStickers);
            mStickerIdList.Sort();
            // Setting totalCount and calling RefreshCells makes the scroll list rebind its visible
            // cells through BindStickerData.
            mLoopVerticalScrollRectList.totalCount = mStickerIdList.Count;
            mLoopVerticalScrollRectList.RefreshCells();
            UpdateStickerNum();
        }

        public void UpdateStickerNum()
        {
            // A different text key is used once the working list reaches MaxUseStickers. Both keys
            // are formatted with the current count and the maximum.
            var key = mUpdateStickerBoardList.Count >= CConstCfg.Instance.MaxUseStickers
                ? "Text_StickersBoard_UsedStickers2"
                : "Text_StickersBoard_UsedStickers1";
            mGARBEZOTextStickerNum.text = LocalizationMgr.Format(key, mUpdateStickerBoardList.Count, CConstCfg.Instance.MaxUseStickers);
        }
        #endregion

        #region Button Listener

        /// <summary>
        /// A click on the empty page area behind the stickers deselects the current sticker.
        /// </summary>
        private void OnBtnUsePageTrigger(GameObject go, PointerEventData data)
        {
            OnUnSelectSticker();
        }
        
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // In edit mode, Close leaves editing instead of closing the window. With unsaved
            // changes it asks for confirmation first, and ShowBaseInfo then discards the working
            // list.
            if (mIsUpdate)
            {
                if (mIsChange)
                {
                    UIHelper.ShowMsgBoxOptions( "Text_System_Promot_title", "Text_StickersBoard_TipsText1",ShowBaseInfo);
                }
                else
                {
                    ShowBaseInfo();
                }
            }
            else
            {
                CloseSelf();
            }
        }

        /// <summary>
        /// The cache is replaced with the edit list only after the request succeeds.
        /// ShowBaseInfo then redraws from that cache.
        /// </summary>
        private void OnBtnBtnSaveTrigger(GameObject go, PointerEventData data)
        {
            // The request returns an error code directly. On failure, the working list and edit
            // mode are kept so the player can retry or close.
            var res = G.Player.GetMeta<HeroStickerMeta>().ReqUpdateStickerBoardInfosReq(mUpdateStickerBoardList);
            if (res != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(res);
                return;
            }
            // This must happen before ShowBaseInfo, because ShowStickers clears
            // mUpdateStickerBoardList. The cache takes the same entry objects rather than copies.
            mStickerBoardInfos.Clear();
            mStickerBoardInfos.AddRange(mUpdateStickerBoardList);
            
            ShowBaseInfo();
        }

        private void OnBtnBtnEditTrigger(GameObject go, PointerEventData data)
        {
            ShowUpdateInfo();
        }

        private void OnBtnBtnStickersListTrigger(GameObject go, PointerEventData data)
        {
            ShowStickersForUpdate();
        }

        private void OnBtnBtnLookStoryTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroStickers>(Data);
        }

        private void OnBtnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            // Shares the local player's HeroStickerPoints to chat under the local player id.
            UIHelper.ShareHeroStickerToChat(G.PlayerID,G.Player.GetMeta<Logic.HeroStickerMeta>().HeroStickerPoints );
        }

        private void OnBtnBtnListCloseTrigger(GameObject go, PointerEventData data)
        {
            // Only hides the list. The board and the working list stay as they are.
            mGoStickersList.SetActive(false);
        }

        /// <summary>
        /// Deleting removes the selected entry and shifts every later entry down one slot.
        /// </summary>
        private void OnBtnBtnDeleteTrigger(GameObject go, PointerEventData data)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out var index)) return;
            UpdateChangeStatue(true);
            var ids = mSelectStickerId;
            // The id is saved before OnUnSelectSticker resets mSelectStickerId, so the list cell
            // for the deleted sticker can clear its check mark.
            EventMgr.I.FireEvent(TEventType.UpdateHeroStickerDIYBoardStatue, ids, false);
            // The map is rebuilt from scratch by rebinding each remaining entry in order. With [A,
            // B, C, D] and B deleted, A, C and D go to slots 0, 1 and 2.
            mStickerIdToDIYIndex.Clear();
            mUpdateStickerBoardList.RemoveAt(index);
            OnUnSelectSticker();
            for (var i = 0; i < mUpdateStickerBoardList.Count; i++)
            {
                ShowSticker(mUpdateStickerBoardList[i], false);
            }

            // After the rebuild, the map's Count is the number of remaining entries, which is the
            // index of the now surplus last slot. In the example above, slot 3 is hidden.
            mDIYStickerItems[mStickerIdToDIYIndex.Count].Hide();
            UpdateStickerNum();
        }

        private void OnBtnBtnUpImageTrigger(GameObject go, PointerEventData data)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out int idx)) return;
            // Moving up means swapping with the next slot. The selected sticker cannot move past
            // the last slot.
            if (idx + 1 >= mUpdateStickerBoardList.Count)
            {
                UIHelper.PopTips("Text_StickerBoardTip1");
                return;
            }

            UpdateChangeStatue(true);
            // Deselecting first clears the flag on the old slot's item, because the selected
            // sticker is about to move to another slot.
            OnUnSelectSticker();
            var nextInfo = mUpdateStickerBoardList[idx + 1];
            var currentInfo = mUpdateStickerBoardList[idx];
            mUpdateStickerBoardList[idx] = nextInfo;
            mUpdateStickerBoardList[idx + 1] = currentInfo;
            // Both map entries are updated so the map, the working list and the widget slots stay
            // aligned after the swap.
            mStickerIdToDIYIndex[currentInfo.heroStickerId] = idx + 1;
            mStickerIdToDIYIndex[nextInfo.heroStickerId] = idx;
            // The widgets stay in place and swap content instead, so each slot keeps its own
            // callbacks and sibling position.
            mDIYStickerItems[idx + 1].UpdateData(currentInfo);
            mDIYStickerItems[idx].UpdateData(nextInfo);
            // Reselects the moved sticker in its new slot, so the tool panel follows it and that
            // item accepts drags.
            OnSelectSticker(currentInfo.heroStickerId);
        }

        private void OnBtnBtnDownImageTrigger(GameObject go, PointerEventData data)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out int idx)) return;
            // Moving down swaps with the previous slot. Slot 0 cannot move any lower.
            if (idx <= 0)
            {
                UIHelper.PopTips("Text_StickerBoardTip2");
                return;
            }

            UpdateChangeStatue(true);
            OnUnSelectSticker();
            var lastInfo = mUpdateStickerBoardList[idx - 1];
            var currentInfo = mUpdateStickerBoardList[idx];
            mUpdateStickerBoardList[idx] = lastInfo;
            mUpdateStickerBoardList[idx - 1] = currentInfo;
            mStickerIdToDIYIndex[currentInfo.heroStickerId] = idx - 1;
            mStickerIdToDIYIndex[lastInfo.heroStickerId] = idx;
            mDIYStickerItems[idx - 1].UpdateData(currentInfo);
            mDIYStickerItems[idx].UpdateData(lastInfo);
            OnSelectSticker(currentInfo.heroStickerId);
        }

        private void OnBtnBtnTopTrigger(GameObject go, PointerEventData data)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out int idx)) return;
            if (idx + 1 >= mUpdateStickerBoardList.Count)
            {
                UIHelper.PopTips("Text_StickerBoardTip1");
                return;
            }

            UpdateChangeStatue(true);
            var selectIds = mSelectStickerId;
            OnUnSelectSticker();
            var currentInfo = mUpdateStickerBoardList[idx];
            // Walks down from the last slot, shifting each entry down by one and dropping the
            // selected entry in the last slot. With [A, B, C, D] and B selected, the result is [A,
            // C, D, B].
            for (int i = mUpdateStickerBoardList.Count - 1; i >= idx; i--)
            {
                var stickerBoardInfo = mUpdateStickerBoardList[i];
                mUpdateStickerBoardList[i] = currentInfo;
                mDIYStickerItems[i].UpdateData(currentInfo);
                mStickerIdToDIYIndex[currentInfo.heroStickerId] = i;
                currentInfo = stickerBoardInfo;
            }

            // The id was saved before deselecting, because OnUnSelectSticker resets
            // mSelectStickerId to 0.
            OnSelectSticker(selectIds);
        }

        private void OnBtnBtnBottomTrigger(GameObject go, PointerEventData data)
        {
            if (!mStickerIdToDIYIndex.TryGetValue(mSelectStickerId, out int idx)) return;
            if (idx <= 0)
            {
                UIHelper.PopTips("Text_StickerBoardTip2");
                return;
            }

            UpdateChangeStatue(true);
            var selectIds = mSelectStickerId;
            OnUnSelectSticker();
            var currentInfo = mUpdateStickerBoardList[idx];
            // Walks up from slot 0, shifting each entry up by one and dropping the selected entry
            // in slot 0. With [A, B, C, D] and C selected, the result is [C, A, B, D].
            for (int i = 0; i <= idx; i++)
            {
                var stickerBoardInfo = mUpdateStickerBoardList[i];
                mUpdateStickerBoardList[i] = currentInfo;
                mDIYStickerItems[i].UpdateData(currentInfo);
                mStickerIdToDIYIndex[currentInfo.heroStickerId] = i;
                currentInfo = stickerBoardInfo;
            }

            OnSelectSticker(selectIds);
        }
        #endregion
    }
}
