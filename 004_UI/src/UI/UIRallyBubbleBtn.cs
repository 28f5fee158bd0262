/*
 * A bubble popup for one rally member, with a delete button that recalls that member's troop and a
 * common button that transfers rally leadership. The target member is looked up in
 * Data.rallyInfo.members by Data.operatePlayerID. The bubble is positioned beside Data.clickRect
 * with Data.arrowDir. Clicking the root backdrop or either button closes it.
 */
namespace UI
{
	using Cysharp.Threading.Tasks;
	using GameCommon;
	using GARBEZO;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using EventTriggerType = GARBEZO.EventTriggerType;

	[UIDescribe("Assets/Res/UI/Prefab/Public/UIRallyBubbleBtn.prefab", "Window", 0)]
	[Identifier(-93639182)]
	public class UIRallyBubbleBtn : UIBase<UIRallyBubbleBtnData>
	{
		protected AutoFollowBubbleTip mAutoFollowBubbleTipBtn;
		protected GameObject mBtnRoot;
		protected GameObject mBtnUIBtnDelete;
		protected GameObject mBtnUIBtnCommon;

		private void OnAutoLoad()
		{
			mAutoFollowBubbleTipBtn = this.GameObject.GetComponent<AutoFollowBubbleTip>("Root/Btn");
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root", OnBtnRootTrigger, out mBtnRoot);
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btn/UIBtnDelete", OnBtnUIBtnDeleteTrigger, out mBtnUIBtnDelete);
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);

		}
		protected override void OnLoad()
		{
			this.OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			this.RefreshBtnVisible();
		}

		private void OnBtnRootTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void RefreshBtnVisible()
		{
			var member = Data.rallyInfo.members[Data.operatePlayerID];
			// When the selected member is already the rally leader, the leadership-transfer button
			// is hidden.
			if(member.playerID ==Data.rallyInfo.leaderPlayerID)
			{
				mBtnUIBtnCommon.SetActive(false);
			}
			else
			{
				mBtnUIBtnCommon.SetActive(true);
			}

			// The follow positioning runs asynchronously and its task is discarded with Forget, so
			// OnShown does not wait for it.
			mAutoFollowBubbleTipBtn.DelayFollowPosition(Data.clickRect.transform.position, Data.clickRect.transform as RectTransform , Data.arrowDir).Forget();
		}

		private void OnBtnUIBtnDeleteTrigger(GameObject go, PointerEventData data)
		{
			var target = Data.rallyInfo.target;
			var member = Data.rallyInfo.members[Data.operatePlayerID];
			// The last argument is true when the local player leads the rally. The popup closes
			// right after sending, without waiting for a reply.
			Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqRecallTroopFromSpecialRally(Data.mailbox, target.unitID, target.unitType, member.troopID, Data.unionID, member.playerID, Data.rallyInfo.leaderPlayerID == Logic.G.PlayerID);
			CloseSelf();
		}

		private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
		{
			var target = Data.rallyInfo.target;
			var member = Data.rallyInfo.members[Data.operatePlayerID];
			Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqTransferRallyTroopLeader(Data.mailbox, target.unitID, target.unitType, member.troopID, Data.unionID, member.playerID, Data.rallyInfo.leaderPlayerID == Logic.G.PlayerID);
			CloseSelf();
		}
	}
}
