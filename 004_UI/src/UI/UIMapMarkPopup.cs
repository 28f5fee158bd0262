/*
 * Shows a popup for placing a map mark at a unit's position, either as a union mark or a personal
 * mark. Opening the popup first passes ShowCheck, then OnShown selects tab 0. A tab click rebuilds
 * the config id list, selects its first id and fetches a default name. The list controller then
 * calls RefreshMarkBar once per id, and clicking an icon changes the selection. The Add button
 * validates the name and then creates or updates a mark through the player's metas, picking the
 * branch from the active tab and from whether a mark already sits at that position.
 */
namespace UI
{
	using System.Collections.Generic;
	using System.Threading;
	using GameCommon;
	using GameCommon.Cfg;
	using GameCommon.Const;
	using Cysharp.Threading.Tasks;
	using Logic;
	using GameEvent;
	using System.Linq;
	using GARBEZO;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.UI;

	[Identifier(2034218301)]
	[UIDescribe("Assets/Res/UI/Prefab/MapMark/UIMapMarkPopup.prefab", "Window", UILabel.None)]
	public class UIMapMarkPopup : UIBase<UIMapMarkPopupData>
	{
		/// <summary>
		/// Values are cast straight from the tab group's active index, so the member order must
		/// match the tab order: index 0 is UNION and index 1 is PERSONAL.
		/// </summary>
		public enum MarkTabEnum
		{
			/// <summary>
			/// 联盟地标
			/// </summary>
			UNION,
			/// <summary>
			/// 玩家地标
			/// </summary>
			PERSONAL
		}

		/// <summary>
		/// CMapMarkCfg.MarkType, on MapMarkMeta's numbers: 1 is a personal mark, 2 a union mark.
		/// </summary>
		private enum MapMarkTypeEnum
		{
			PERSONAL = 1,
			UNION = 2,
		}

		protected GameObject mGoUIMapMarkIconUnit;
		protected TabGroupController mGroupControllerTabs;
		protected ChildGroupController mChildGroupControllerCollectList;
		protected GARBEZOText mGARBEZOTextTxtLocation;
		protected GARBEZOInputField mGARBEZOInputFieldInput;
		protected GARBEZOText mGARBEZOTextInputTitle;
		protected GameObject mBtnClose;
		protected GameObject mBtnBtnList;
		protected GameObject mBtnBtnAdd;

		/// <summary>
		/// Config ids shown for the current tab, rebuilt by GenerateShowData; list bar indexes map
		/// one-to-one onto this list.
		/// </summary>
		private readonly List<int> mShowCfgIds = new List<int>();
		/// <summary>
		/// Selected config id; it stays 0 when the current tab has no ids, because FirstOrDefault
		/// returns 0 for an empty list.
		/// </summary>
		private int mSelectCfgId;

		private void OnAutoLoad()
		{
			mGoUIMapMarkIconUnit = GameObject.FindByFullPath("Root/Animation/CollectList/UIMapMarkIconUnit");
			mGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
			mChildGroupControllerCollectList = GameObject.GetComponent<ChildGroupController>("Root/Animation/CollectList");
			mGARBEZOTextTxtLocation = GameObject.GetComponent<GARBEZOText>("Root/Animation/Info/txt_location");
			mGARBEZOInputFieldInput = GameObject.GetComponent<GARBEZOInputField>("Root/Animation/Info/Input");
			mGARBEZOTextInputTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Info/Input/title");
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnList", OnBtnBtnListTrigger, out mBtnBtnList);
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnAdd", OnBtnBtnAddTrigger, out mBtnBtnAdd);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			TabControllerHelper.AddAnyButtonCheckEvent(mGroupControllerTabs, ButtonStyle.Hide, CheckButtonEvent);
			mGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
			mChildGroupControllerCollectList.AddRefreshBarEvent<UIMapMarkIconUnit>(RefreshMarkBar);
		}

		/// <summary>
		/// Opening is always allowed when G.ExpdScene is null or its ID differs from the data's
		/// sceneID; only in that matching scene does the player need a union with MapMark
		/// permission, and a refusal pops the error tip.
		/// </summary>
		protected override bool ShowCheck(UIMapMarkPopupData data)
		{
			if (G.ExpdScene ==null || data.sceneID !=G.ExpdScene.ID)
			{
				return true;
			}

			var meta = G.Player.GetMeta<UnionMeta>();
			var havePermission = meta.HaveUnion &&meta.CheckHavePermission(AlliancePermissionEnum.MapMark);
			if (!havePermission)
			{
				UIHelper.PopErrCodeTips(ErrCode.ErrCodeMapMarkNoPermission);
			}

			return havePermission;
		}

		/// <summary>
		/// A negative active index, meaning no tab is active, falls back to PERSONAL; otherwise the
		/// index is cast, so 0 gives UNION.
		/// </summary>
		private MarkTabEnum CurTabType
		{
			get
			{
				var value = mGroupControllerTabs.ActivaIndexGet();
				if (value < 0)
				{
					return MarkTabEnum.PERSONAL;
				}

				return (MarkTabEnum)value;
			}
		}

		protected override void OnShown()
		{
			base.OnShown();
			// Clears any name typed during an earlier showing, so an empty input makes Add fall
			// back to the default name in the title.
			mGARBEZOInputFieldInput.text = string.Empty;
			mGARBEZOTextTxtLocation.text = UIHelper.GetUnitShowPosition(Data.sceneID, Data.unitSummary.position.Pos3);
			mGroupControllerTabs.RefreshButtonVisible();
			// Tab 0 is the UNION tab by enum order.
			mGroupControllerTabs.SwitchTab(0, true);
		}

		private void GenerateShowData()
		{
			// Keeps only configs whose MarkType matches the tab, using the numbers in
			// MapMarkTypeEnum, and collects their keys.
			mShowCfgIds.Clear();
			switch (CurTabType)
			{
				case MarkTabEnum.UNION:
					mShowCfgIds.AddRange(CMapMark.Instance.Configs.Where(p => p.Value.MarkType == (int)MapMarkTypeEnum.UNION).Select(p => p.Key));
					break;
				case MarkTabEnum.PERSONAL:
					mShowCfgIds.AddRange(CMapMark.Instance.Configs.Where(p => p.Value.MarkType == (int)MapMarkTypeEnum.PERSONAL).Select(p => p.Key));
					break;
			}
		}

		private void RefreshIconList()
		{
			mChildGroupControllerCollectList.RefreshChildCount(mShowCfgIds.Count);
		}
		
		/// <summary>
		/// Called by the list controller for each visible bar; index must be within mShowCfgIds,
		/// whose Count was set by RefreshIconList.
		/// </summary>
		private void RefreshMarkBar(int index, UIMapMarkIconUnit unit)
		{
			var cfgId = mShowCfgIds[index];
			// The click callback is set again on every refresh, so a reused unit always reports
			// back to this popup.
			unit.onClickUnit = OnClickUnit;
			unit.Refresh(cfgId, Data.serverID, Data.sceneID);
			unit.SetSelected(cfgId == mSelectCfgId);
		}

		private void OnClickUnit(int cfgId)
		{
			mSelectCfgId = cfgId;
			// Refreshes every bar so the old highlight is cleared and the new one is set.
			RefreshIconList();
			SetDefaultName(GetCancellationTokenOnHide()).Forget();
		}

		/// <summary>
		/// Only the first index in the list is checked, and an empty or null list returns false.
		/// PERSONAL is refused only inside the G.ExpdScene whose ID equals the data's sceneID, and
		/// indexes other than the two tabs pass. For example, index 1 with a matching sceneID
		/// returns false, and with ButtonStyle.Hide that button is hidden.
		/// </summary>
		private bool CheckButtonEvent(List<int> indexs, bool tips)
		{
			if (indexs == null || indexs.Count == 0)
			{
				return false;
			}

			var index = indexs[0];
			if (index != (int)MarkTabEnum.UNION)
			{
				return index != (int)MarkTabEnum.PERSONAL || G.ExpdScene == null || Data.sceneID != G.ExpdScene.ID;
			}

			var meta = G.Player.GetMeta<UnionMeta>();
			var havePermission = meta.HaveUnion &&meta.CheckHavePermission(AlliancePermissionEnum.MapMark);
			// The error tip shows only when the caller asks for tips; otherwise the check is
			// silent.
			if (!havePermission && tips)
			{
				UIHelper.PopErrCodeTips(ErrCode.ErrCodeMapMarkNoPermission);
			}

			return havePermission;
		}

		private async UniTaskVoid SetDefaultName(CancellationToken token)
		{
			var name = await UIHelper.GetMapMarkDefaultName(Data.unitSummary, mSelectCfgId, token);
			// The await can finish after the view has changed, so the title reference is checked
			// before it is written.
			if (mGARBEZOTextInputTitle == null)
			{
				return;
			}

			mGARBEZOTextInputTitle.text = name;
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long,bool>(TEventType.OnUpdateUnionMapMarkInfo, OnUpdateUnionMapMarkInfo, this);
			EventMgr.I.RegisterEvent<List<long>>(TEventType.OnDelUnionMapMark, OnDelUnionMapMark, this);
		}

		/// <summary>
		/// Both union mark events only re-run RefreshMarkBar on the current ids so the icons
		/// reflect the new mark data; the id list itself is not rebuilt.
		/// </summary>
		private void OnDelUnionMapMark(List<long> obj)
		{
			RefreshIconList();
		}

		private void OnUpdateUnionMapMarkInfo(long arg1, bool arg2)
		{
			RefreshIconList();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Removes every handler registered with this popup as owner, including both registered
			// above.
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnClickTab(int tabIndex)
		{
			GenerateShowData();
			mSelectCfgId = mShowCfgIds.FirstOrDefault();
			RefreshIconList();
			SetDefaultName(GetCancellationTokenOnHide()).Forget();
		}

		private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		private void OnBtnBtnListTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			var value = new UIMapMarkData
			{
				sceneId = Data.sceneID,
				serverId = Data.serverID,
			};
			WndMgr.Show<UIMapMark>(value);
		}

		/// <summary>
		/// The token is cancelled on hide, so a name check still running when the popup closes is
		/// abandoned.
		/// </summary>
		private void OnBtnBtnAddTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			AddAsync(GetCancellationTokenOnHide()).Forget();
		}

		private async UniTaskVoid AddAsync(CancellationToken cancellationToken)
		{
			if (Data?.unitSummary == null)
			{
				return;
			}
			var curName = mGARBEZOInputFieldInput.text;
			// An empty input uses the default name shown in the title and skips the name filter;
			// typed names must pass FilterNickName.
			if (string.IsNullOrEmpty(curName))
			{
				curName = mGARBEZOTextInputTitle.text;
			}
			else
			{
				var result = await TgsHelper.Instance.FilterNickName(curName).AttachExternalCancellation(cancellationToken);
				if (result != ErrCodeCommon.ErrCodeSuccess)
				{
					UIHelper.PopErrCodeTips(result);
					return;
				}
			}

			var server = Data.serverID;
			var scene = Data.sceneID;
			// Marks are matched by this derived position's x and z, together with server and
			// scene.
			var curPos = MapMarkHelper.GetMapMarkPos(Data.unitSummary.position);
			// 上报服务器
			if (CurTabType == MarkTabEnum.UNION)
			{
				var meta = G.Player.GetMeta<UnionMeta>();
				// No union mark at this position means a new one is created, subject to a
				// per-config limit in this scene. For example, with GuildMarkerMaxNum 5 and 5
				// existing marks of the selected config, the limit tip shows and nothing is sent.
				var find = meta.FindMarkDataByPos(curPos.x, curPos.z, server, scene);
				if (find == null)
				{
					// 需要检查新添加地标在当前scene的数量
					var count = meta.GetUnionMapMarkCount(mSelectCfgId, server, scene);
					if (count >= CConstCfg.Instance.GuildMarkerMaxNum)
					{
						UIHelper.PopTips("Text_Guild_Marker_Max_Limit_Tip");
						return;
					}

					var result = G.Player.GetMeta<MapMarkMeta>().ReqCreateMapMark(mSelectCfgId,
						curName, curPos, server, scene);
					// The popup stays open when the create request reports an error.
					if (!UIHelper.CheckErrorCode(result))
					{
						return;
					}

					CloseSelf();
				}
				else
				{
					// A union mark already exists at this position; if another mark of the
					// selected config also exists in this scene, the player must confirm before
					// the one at this position is overwritten.
					var meetSame = meta.GetMapMarkData(mSelectCfgId, server, scene);
					if (meetSame != null)
					{
						// 如果点位相同，id不同，提示是否修改
						UIHelper.ShowMsgBoxOptions(null, "Text_MapMark_Used_tip", () =>
						{
							UIHelper.PopErrCodeTips(G.Player.GetMeta<MapMarkMeta>()
								.UpdateUnionMapMark(find.id, curName, mSelectCfgId, curPos));
							CloseSelf();
						});
					}
					else
					{
						UIHelper.PopErrCodeTips(G.Player.GetMeta<MapMarkMeta>()
								.UpdateUnionMapMark(find.id, curName, mSelectCfgId, curPos));
						CloseSelf();
					}
				}
			}
			else
			{
				// In the personal branch a new mark is created directly, while an existing one is
				// updated only after the player confirms.
				var markData = G.Player.GetMeta<MapMarkMeta>().FindDataByPos(curPos.x, curPos.z, server, scene);
				if (markData == null)
				{
					UIHelper.PopErrCodeTips(G.Player.GetMeta<MapMarkMeta>().ReqCreateMapMark(mSelectCfgId,
						curName, curPos, server, scene));
				}
				else
				{
					UIHelper.ShowMsgBoxOptions(null, "Text_MapMark_Edit_tip", () => UIHelper.PopErrCodeTips(
						G.Player.GetMeta<MapMarkMeta>().UpdateUnionMapMark(markData.id, curName, mSelectCfgId, curPos)));
				}
				// The popup closes right after the request or the confirmation box, so the confirm
				// callback runs after the popup has closed.
				CloseSelf();
			}
		}
	}
}
