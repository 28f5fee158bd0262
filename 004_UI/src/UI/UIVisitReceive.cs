/*
 * Shows a dialogue from a visiting player: their avatar and name, a thumbs-up control, the items
 * they gave and a random line of dialogue. OnLoad creates the thumbs-up unit and the avatar widget
 * once. Each OnShown builds a UIThumbsUpHelper from the visitor's player id and like count, sets
 * it on the unit in gift mode and refreshes the texts. The use button only closes the window.
 */
using System;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = GameCommon.Random.RandomUtils;

namespace UI
{
	[Identifier(-984143439)]
	[UIDescribe("Assets/Res/UI/Prefab/VisitLike/UIVisitReceive.prefab", "Window", UILabel.DialogueStatus)]
	public partial class UIVisitReceive : UIBase<UIVisitReceiveData>
	{
		private UIThumbsUpUnit   mThumbsUpUnit;
		private UIPlayerAvatar   mPlayerAvatar;
		private UIThumbsUpHelper thumbsUpHelper;

		protected override void OnLoad()
		{
			OnAutoLoad();
			mThumbsUpUnit = new UIThumbsUpUnit(mGoUIThumbsUpUnit);

			mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// The helper is rebuilt on every show, so it reflects the current Data rather than the
			// first visitor shown.
			thumbsUpHelper = UIThumbsUpHelper.Get(Data.npcData.basicCacheInfo.playerID,
			                                      Data.npcData.basicCacheInfo.visitorThumbsUpCount);
			mThumbsUpUnit.Set(thumbsUpHelper, VisitThumbsUpType.Gift);
			Refresh();
		}

		private void Refresh()
		{
			mPlayerAvatar.Show(Data.npcData.basicCacheInfo);
			ItemUnitHelper.RefreshReward(mChildGroupControllerItem, Data.endowItemDatas);
			mGARBEZOTextName.text = Data.npcData.basicCacheInfo.playerName;
			var dialogues = CPlayerDialogue.Instance.IDs;
			// Picks a random id from the configured dialogue list and shows its localized text, so
			// the line can differ each time the window is shown.
			var dialogueCfg = CPlayerDialogue.I(dialogues[Random.Range(0, dialogues.Count)]);
			mGARBEZOTextDesc.text = LocalizationMgr.Format(dialogueCfg.TXTDesc);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Hides the thumbs-up unit created in OnLoad when the window closes.
			mThumbsUpUnit?.Hide();
		}

		private void OnBtnUIBtnUseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
