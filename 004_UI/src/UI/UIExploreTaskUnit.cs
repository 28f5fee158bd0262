/*
 * Manages one island group on the exploration map: the quest slots under ExploreRoot and a cloud
 * that covers them until the group is viewed. LoadQuests creates a UIExploreTask for each child
 * slot, keyed by the config ID in the slot's name. Refresh updates those slots and, based on
 * ExploreMeta.QuestIsView, shows either the slots or the cloud. The unlock button sends a view
 * request, and PlayUnlockAnim fades and slides the cloud away. When the slide finishes, the
 * position tween calls Refresh again for the stored group.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using Tween;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
	public class UIExploreTaskUnit:UIWidget
	{
		public UIExploreTaskUnit()
		{
		}
		public UIExploreTaskUnit(GameObject go):base()
		{
			GameObject = go;
		}

		private UnityEngine.GameObject mGoCloud;
		private UnityEngine.GameObject mGoExploreRoot;
		private UnityEngine.GameObject mGoUnlock;
		private Tween.TweenAlpha mTweenAlphaCloud;
		private Tween.TweenPosition mTweenPositionCloud;
		private UnityEngine.GameObject mBtnUnlockBtn;
		void OnAutoLoad()
		{
			mGoCloud = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Cloud" );
			mGoExploreRoot = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "ExploreRoot" );
			mGoUnlock = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Cloud/UnlockBtn/Unlock" );
			mTweenAlphaCloud = GARBEZO.GameObjectExtensions.GetComponent<Tween.TweenAlpha>(mGo, "Cloud" );
			mTweenPositionCloud = GARBEZO.GameObjectExtensions.GetComponent<Tween.TweenPosition>(mGo, "Cloud" );
			mBtnUnlockBtn = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Cloud/UnlockBtn" );
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUnlockBtn, OnBtnUnlockBtnTrigger);
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Refresh runs again after each cloud slide, using the group stored by the last
			// Refresh call.
			mTweenPositionCloud.OnFinished += Refresh;
			// The start position is captured once at load, so ResetToBegin in PlayUnlockAnim
			// returns the cloud to where the prefab placed it.
			mTweenPositionCloud.from = mGoCloud.transform.localPosition;
			mExploreUnits = WidgetContainer.AddAsyncDictionary<int, UIExploreTask>();
			LoadQuests();
		}

		UIWidgetAsyncDictionary<int, UIExploreTask> mExploreUnits;
		int mGroupId;

		void Refresh() => Refresh(mGroupId);

		public void Refresh(int group)
		{
		    mGroupId = group;
            // The slide direction alternates with the group's parity. Odd groups push the cloud
            // one screen width right of ExploreRoot and even groups one width left; for example,
            // group 3 gets +Screen.width on x.
            if (mGroupId % 2 == 1)
            {
                mTweenPositionCloud.to = mGoExploreRoot.transform.localPosition + new Vector3(Screen.width, 0f, 0f);
            }
            else
            {
                mTweenPositionCloud.to = mGoExploreRoot.transform.localPosition - new Vector3(Screen.width, 0f, 0f);
            }
		    mGoExploreRoot.SetActive(true);
		    RefreshQuest();
		    ExploreMeta exploreMeta = Logic.G.Player.GetMeta<ExploreMeta>();
    	    if (!Logic.G.Player.GetMeta<ExploreMeta>().QuestIsView(group))
    	    {
    		    mGoCloud.SetActive(true);
    		    bool isShow = false;
    		    // The unlock button appears only if at least one quest in the group is already
    		    // unlocked; otherwise the cloud shows without it.
    		    foreach (var pair in mExploreUnits)
    		    {
    			    CGatheringCfg cfg = CGathering.I(pair.Key);
    			    if (exploreMeta.CheckGatheringUnlocked(cfg.ID) == ErrorCode.Success)
    			    {
    				    isShow = true;
    				    break;
    			    }
    		    }

    		    mBtnUnlockBtn.SetActive(isShow);
    		    mGoExploreRoot.SetActive(false);
    	    }
    	    else
    	    {
    		    mGoExploreRoot.SetActive(true);
    		    mGoCloud.SetActive(false);
    		    // A viewed group shows its slots, hides the cloud and fires OnCheckOnce.
    		    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnCheckOnce);
    	    }
		}

		void LoadQuests()
		{
		    Transform parent = mGoExploreRoot.transform;
		    int childCount = parent.childCount;
		    int addNum = 0;
		    for (int i = 0; i < childCount; i++)
		    {
		        Transform trans = parent.GetChild(i);
		        // Each child's name must parse as an int gathering config ID; int.Parse throws on
		        // any other name.
		        CGatheringCfg cfg = CGathering.I(int.Parse(trans.name));
		        // Parent is set again before each AddAsync, pointing at the slot whose name
		        // supplied the ID.
		        mExploreUnits.Parent = trans;
    	        mExploreUnits.AddAsync(cfg.ID).ContinueWith(widget =>
    	        {
    	            widget.OnClick += OnItemClick;
    	            // All continuations share addNum, so OnCheckOnce fires once the last of the
    	            // childCount widgets has loaded. With no children it never fires from here.
    	            if(++addNum >= childCount)
    	            {
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnCheckOnce);
    	            }
    	        });
		    }
		}

		void RefreshQuest()
		{
		    mExploreUnits.ForEach((key, widget) =>
		    {
		        CGatheringCfg cfg = CGathering.I(key);
		        widget.Refresh(cfg);
		    }, System.Threading.CancellationToken.None);
		}

		void OnItemClick(int gatheringID)
		{
    	    // The player goes to the gathering and the explore window is hidden only when the
    	    // unlock check passes.
    	    if (UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<ExploreMeta>().CheckGatheringUnlocked(gatheringID), true))
            {
		        UIHelper.GoToGather(10, gatheringID);
		        WndMgr.Hide<UIExplore>(false);
            }
		}

		public void PlayUnlockAnim()
		{
		    mTweenAlphaCloud.ResetToBegin();
		    mTweenAlphaCloud.PlayForward();
		    mTweenPositionCloud.ResetToBegin();
		    mTweenPositionCloud.PlayForward();

		}

		void OnBtnUnlockBtnTrigger(GameObject go, PointerEventData data)
		{
		    // mGroupId is 0 until Refresh runs, so the view request is sent only for a group that
		    // has been refreshed with a positive ID.
		    if (mGroupId > 0)
		    {
		        Logic.G.Player.GetMeta<ExploreMeta>().ViewQuestReq(mGroupId);
		    }
		}
	}
}
