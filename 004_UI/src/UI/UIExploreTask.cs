/*
 * Displays one gathering quest slot: its icon, how many troops are on it, whether it is locked,
 * and the target item's name and stored count. Refresh fills all of this from a CGatheringCfg and
 * stores the config ID. A click then raises that ID through the OnClick event for the owning
 * widget to handle. The lock state comes from ExploreMeta.CheckGatheringUnlocked: any result other
 * than Success shows the mask and hides the target item label.
 */
using System;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Logic;
using alteria;
using UnityEngine.Rendering.Universal;

namespace UI
{
	[UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/Quest/UIExploreTask.prefab")]
	public class UIExploreTask:UIWidget
	{
		public UIExploreTask()
		{
		}
		public UIExploreTask(GameObject go):base()
		{
			GameObject = go;
		}

		private UnityEngine.GameObject mGoRedpoint;
		private UnityEngine.GameObject mGoMask;
		private UnityEngine.GameObject mGoNew;
		private UnityEngine.GameObject mGoLock;
		private UnityEngine.GameObject mGoQuestNum;
		private UnityEngine.GameObject mGoWait;
		private UnityEngine.GameObject mGoTargetItemName;
		private GARBEZO.UI.GARBEZOImage mImgIcon;
		private GARBEZO.UI.GARBEZOText mTextQuestNum;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextTargetItemName;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextNumLimit;

		void OnAutoLoad()
		{
			mGoRedpoint = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/Red" );
			mGoMask = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/Mask" );
			mGoNew = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/Mask/Img" );
			mGoLock = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/Mask/Imglock" );
			mGoQuestNum = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/QuestNum" );
			mGoWait = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Root/Lock" );
			mGoTargetItemName = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "TargetItemName" );
			mImgIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage   >(mGo, "Root/MaskIcon/Icon" );
			mTextQuestNum = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Root/QuestNum/txt" );
			mGARBEZOTextTargetItemName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "TargetItemName" );
			mGARBEZOTextNumLimit = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "TargetItemName/Limit/NumLimit" );
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
		    // The click listener sits on the widget's root object, so a click anywhere on the slot
		    // raises OnClick.
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnClickTrigger);
		}

        /// <summary>
        /// Raised with the config ID from the last Refresh. The ID stays 0 if the slot is clicked
        /// before any Refresh.
        /// </summary>
        public event Action<int> OnClick;
		int mCfgID;
		public void Refresh(CGatheringCfg cfg)
		{
		    Show();
		    mCfgID = cfg.ID;
    	    
    	    UIHelper.SetImageWithDisplayKey(mImgIcon, cfg.DKHead);
    	    
    	    // Putting the config ID in the object name gives each slot its own name in the
    	    // hierarchy.
    	    GameObject.name = $"ExploreQuestItem_{cfg.ID}";
    	    
    	    int troopNum = Logic.G.Player.GetMeta<TroopMeta>().GetTroopNumByCfgID(cfg.ID);
    	    // The troop badge shows only for a positive count; a count of 0 hides it.
    	    if(troopNum > 0)
    	    {
    	        mGoQuestNum.SetActive(true);
    	        mTextQuestNum.text = troopNum.ToString();
    	    }
    	    else
    	    {
    	        mGoQuestNum.SetActive(false);
    	    }

    	    var errorCode = Logic.G.Player.GetMeta<ExploreMeta>().CheckGatheringUnlocked(cfg.ID);
    	    
    	    // One error code drives both toggles: Success hides the mask and shows the target item
    	    // name, and any other code does the opposite.
    	    mGoMask.SetActive(errorCode == ErrorCode.Success ? false : true);
    	    // The target item is refreshed even while the slot is locked; only its label is
    	    // hidden.
    	    RefreshTargetItem(cfg.TargetItem);
    	    mGoTargetItemName.SetActive(errorCode == ErrorCode.Success ? true : false);
		}

		void OnClickTrigger(GameObject go, PointerEventData data)
		{
		    OnClick?.Invoke(mCfgID);
		}

		public void RefreshTargetItem(int targetItemID)
		{
		    CItemCfg itemCfg = CItem.I(targetItemID);
		    // With no item config, the name text keeps what it showed before, but the count is
		    // still updated below.
		    if (itemCfg != null)
		    {
		        mGARBEZOTextTargetItemName.text = itemCfg.Name;
		    }
		    // The count is read for white quality only and written as a plain number.
		    long num = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(targetItemID, ItemQualityType.White, true);
		    mGARBEZOTextNumLimit.text = $"{num}";
		}
	}
}
