/*
 * Displays one material requirement as an item icon, an owned/needed figure, and either a go
 * button or a finished mark. RefreshUI is the entry point: it records the item ID and needed
 * count, reads the owned count and redraws. The storage and resource change handlers replay it
 * with those stored values when their ID matches. Clicking the go button passes the same values to
 * the overridable UseItem. Lifecycle flags are kept so that a failure inside RefreshUI can be
 * reported with the owner name, widget state and which lifecycle steps have run.
 */
using alteria;
using GameCommon;
using GameCommon.Pool;
using Logic;
using GameEvent;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// 材料需求通用列表
    /// </summary>
	public class MaterialItem : UIWidget
    {
        public string OwnerName { get; set; }

        /// <summary>
        /// Loaded and Destroyed are only ever set. EventRegistered is set in RegisterEvent and
        /// cleared in UnregisterEvent.
        /// </summary>
        [System.Flags]
        private enum CallFlag : byte
        {
            None = 0,
            Loaded = 1 << 0,          // OnLoad 是否执行
            Destroyed = 1 << 1,       // OnDestroyed 是否执行
            EventRegistered = 1 << 2, // RegisterEvent 是否执行
        }

        [UIComponentAutoLoad("UIItemTemplate")]
        private GameObject mGoItem;
        [UIComponentAutoLoad("Value")]
        private GARBEZOText mTextValue;
        [UIComponentAutoLoad("ImgFinish")]
        private GARBEZOImage mImageFinish;
        [UIComponentAutoLoad("Btn_Go")]
        private GameObject mBtnGo;
        /// <summary>
        /// Stays zero until the first RefreshUI, so before then a change event refreshes only if it
        /// reports ID zero.
        /// </summary>
        private int mItemCfgID;
        private int mNumNeed;
        private UIItemTemplate mUIItemTemplate;
        private CallFlag mCallFlags = CallFlag.None;

        public MaterialItem() { }
        public MaterialItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoItem = mGo.FindByFullPath("UIItemTemplate");
            mTextValue = mGo.GetComponent<GARBEZOText>("Value");
            mImageFinish = mGo.GetComponent<GARBEZOImage>("ImgFinish");
            mBtnGo = mGo.FindByFullPath("Btn_Go");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
        }

        protected override void OnLoad()
        {
            mCallFlags |= CallFlag.Loaded;
            OnAutoLoad();

            // The item template wraps the child that OnAutoLoad found, so it has to be built after
            // that call. OnDestroyed destroys it and clears the reference.
            mUIItemTemplate = new UIItemTemplate(mGoItem);
        }
        protected override void OnDestroyed()
        {
            mCallFlags |= CallFlag.Destroyed;
            mUIItemTemplate?.Destroy();
            mUIItemTemplate = null;
            base.OnDestroyed();
        }
        protected override void RegisterEvent()
        {
            mCallFlags |= CallFlag.EventRegistered;
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
        }
        protected override void UnregisterEvent()
        {
            mCallFlags &= ~(CallFlag.EventRegistered);
            EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }
        private void OnResChanged(int resID, long count, string reason)
        {
            if (resID == mItemCfgID)
            {
                RefreshUI(mItemCfgID, mNumNeed);
            }
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (updateItemCfgIDs.Contains(mItemCfgID))
            {
                RefreshUI(mItemCfgID, mNumNeed);
            }
        }

        /// <summary>
        /// Sends the ID and count stored by the last RefreshUI, not values read at click time.
        /// </summary>
        private void OnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            UseItem(mItemCfgID, mNumNeed);
        }

        /// <summary>
        /// Opens the obtain window for the item; a screen's own material item may do otherwise.
        /// </summary>
        protected virtual void UseItem(int resID, long itemCount)
        {
            UIHelper.ShowItemObtain(resID, itemCount);
        }

        public void RefreshUI(int itemCfgID, long numNeed)
        {
            // If this runs before OnLoad or after OnDestroyed, mUIItemTemplate is null. The
            // resulting exception is caught below instead of reaching the caller.
            try
            {
                mItemCfgID = itemCfgID;
                mNumNeed = (int)numNeed;
                long hasNum = G.Player.GetMeta<StorageMeta>().GetItemNum(mItemCfgID);
                mUIItemTemplate.Refresh(itemCfgID, hasNum);
                mTextValue.text = $"{UIHelper.ExchangeValue(hasNum)}/{UIHelper.ExchangeValue(mNumNeed)}";

                // For example, 3 owned of 5 needed shows red with the go button. 5 of 5 shows blue
                // with the finished mark, so meeting the need exactly counts as done.
                if (mNumNeed > hasNum)
                {
                    mBtnGo.SetActive(true);
                    mImageFinish.gameObject.SetActive(false);
                    UIHelper.SetColorToRed(mTextValue);
                }
                else
                {
                    mBtnGo.SetActive(false);
                    mImageFinish.gameObject.SetActive(true);
                    UIHelper.SetColorToBlue(mTextValue);
                }
            }
            catch (System.Exception ex)
            {
                D.I?.ErrorFormat("MaterialItem RefreshUI error. ownerName:{0} state:{1} callFlags:{2} error:{3}", OwnerName, GetState(), mCallFlags, ex);
                using ObjectPool<Dictionary<string, string>>.PooledObject pooled = DictionaryPool<string, string>.Get(out Dictionary<string, string> dict);
                dict.Add("ownerName", OwnerName);
                dict.Add("state", GetState().ToString());
                dict.Add("callFlags", mCallFlags.ToString());
                GARBEZO.TraceExceptionUtils.TraceWithException("MaterialItem_RefreshUI", ex, dict);
            }
        }
    }
}
