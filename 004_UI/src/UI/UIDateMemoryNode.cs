/*
 * Drives one memory tile in a list. RefreshUI binds a memory and an activity, loads the small
 * image and frame from the memory config, and sets the lock and claimed overlays from the player's
 * memory state. The tile listens for newly claimed memories and reruns RefreshUI with its stored
 * IDs when the activity matches. Clicks are passed on through OnMemorySelected, and the owner sets
 * the selected highlight through SetSelected. RefreshArenaMemoryUI is a second way to bind: it
 * sets only the images and lets clicks through only for claimed memories.
 */
using UnityEngine;
using GARBEZO;
using DataModel;
using GARBEZO.UI;
using System;
using Logic;

namespace UI
{
    public class UIDateMemoryNode : UIWidget
    {
        /// <summary>
        /// Raised with the tile's memory ID on click; the tile does not change its own highlight.
        /// </summary>
        public event Action<int> OnMemorySelected;
        private int mMemoryID;
        private int mActivityID;

        private GameObject mGoLock;
        private GameObject mGoClaimed;
        private GameObject mGoSelected;
        private GARBEZOImage mImageQuality;
        private GARBEZOImage mImageMemory;

        public UIDateMemoryNode()
        {
        }

        public UIDateMemoryNode(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The highlight starts hidden, and only SetSelected shows it again.
            mGoSelected.SetActive(false);
        }

        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.NewDateMemoryClaimed, OnNewDateMemoryClaimed, this);
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }

        private void OnNewDateMemoryClaimed(int memoryID, int activityID)
        {
            // Events for other activities are ignored, so only tiles of the claiming activity
            // redraw.
            if (activityID == mActivityID)
                RefreshUI(mMemoryID, mActivityID);
        }

        public void RefreshUI(int memoryID, int activityID)
        {
            mMemoryID = memoryID;
            mActivityID = activityID;
            // Registers a red point on the tile, keyed by the memory ID.
            RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.DateMemory, mMemoryID);

            var cfg = GameCommon.Cfg.CMemory.I(memoryID);
            UIHelper.SetImageWithDisplayKey(mImageMemory, cfg.DKImageSmall);
            UIHelper.SetImageWithDisplayKey(mImageQuality, cfg.DKFrameSmall);

            var meta = Logic.G.Player.GetMeta<DateMemoryMeta>();
            var state = meta.GetMemoryState(memoryID);

            var isSelected = (meta.GetCurrentMemory(mActivityID) == mMemoryID);
            // A memory is drawn locked only if it is neither claimed nor the activity's current
            // memory. For example, an unclaimed memory that is current shows no lock and no
            // claimed mark.
            var isLock = (state != DateMemoryState.Claimed) && !isSelected;
            mGoLock.SetActive(isLock);
            mGoClaimed.SetActive(state == DateMemoryState.Claimed);
        }

        public void RefreshArenaMemoryUI(int memoryID)
        {
            var cfg = GameCommon.Cfg.CMemory.I(memoryID);
            UIHelper.SetImageWithDisplayKey(mImageMemory, cfg.DKImageSmall);
            UIHelper.SetImageWithDisplayKey(mImageQuality, cfg.DKFrameSmall);
            var meta = Logic.G.Player.GetMeta<DateMemoryMeta>();
            var state = meta.GetMemoryState(memoryID);
            // Unclaimed memories ignore clicks in this binding.
            UIHelper.SetEventEnabled(mGo, state == DateMemoryState.Claimed);
        }
        
        public void SetSelected(bool selected)
        {
            mGoSelected.SetActive(selected);
        }

        private void OnBtnRootTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            OnMemorySelected?.Invoke(mMemoryID);
        }

        private void OnAutoLoad()
        {
            mGoLock = mGo.FindByFullPath("Lock");
            mGoClaimed = mGo.FindByFullPath("Claimed");
            mGoSelected = mGo.FindByFullPath("Selected");
            mImageQuality = mGo.GetComponent<GARBEZOImage>("ImageQuality");
            mImageMemory = mGo.GetComponent<GARBEZOImage>("ImageMemory");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, OnBtnRootTrigger, false);
        }
    }
}
