/*
 * Closes the guide overlay and opens the NPC dialogue from the configured dialogue ID. The guide
 * moves on when that window is hidden.
 */
using GameCommon.Cfg;
using GameCommon.Guide;
using GameEvent;

namespace UI.Guide.Action
{
	/// <summary>
	/// 关闭遮罩后打开对话框 打开的对话框处理打开下一个遮罩
	/// </summary>
	[Guide(GuideTypeEnum.Dialogue)]
	public class DialogueGuide : GuideAction
	{
		protected override void Success()
		{
			base.Success();
			
			var data = new UINpcDialogueData();
			data.firstDialogueCfgID = actionCfg.DialogueID;
			// A Mask value of 2 makes the dialogue show its mask.
			data.showMask = actionCfg.Mask == 2;
			EventMgr.I.FireEvent(TEventType.CloseGuide);
			WndMgr.Show<UINpcDialogue>(data).OnHiddenCallback += OnClose;
		}
		
		private void OnClose()
		{
			OnNext(true);
		}
	}
}
