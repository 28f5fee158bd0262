/*
 * Wraps a chat reply widget whose two buttons forward clicks to public callbacks set by the owner:
 * the text reply button calls OnClickReplayBtnEvent and the emoji reply button calls
 * OnBtnEmojyReplyEvent, each with the clicked object and pointer data.
 */
using System;
using GameCommon;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI {
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/ReplyBtnRoot.prefab")]
	public class ReplyBtnRoot : UIWidget {
		#region Generated Code
		protected GameObject mBtnTextReply;
		protected GameObject mBtnEmojyReply;

		/// <summary>
		/// Either callback may be left null, and the matching click is then ignored.
		/// </summary>
		public Action<GameObject,PointerEventData> OnClickReplayBtnEvent;
		public Action<GameObject,PointerEventData> OnBtnEmojyReplyEvent;
		
		protected override void OnLoad() {
			OnAutoLoad();
		}
		
		private void OnBtnTextReplyTrigger(GameObject arg0, PointerEventData arg1) {
			OnClickReplayBtnEvent?.Invoke(arg0,arg1);
		}
		
		private void OnBtnEmojyReplyTrigger(GameObject arg0, PointerEventData arg1) {
			OnBtnEmojyReplyEvent?.Invoke(arg0, arg1);
		}
		
		public ReplyBtnRoot() { }

		public ReplyBtnRoot(GameObject go) {
			GameObject = go;
		}

		/// <summary>
		/// Listeners are attached once, on load, and read the callback fields at click time, so
		/// reassigning the callbacks later takes effect without rebinding.
		/// </summary>
		private void OnAutoLoad() {
			mBtnTextReply = mGo.FindByFullPath("TextReply");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTextReply, OnBtnTextReplyTrigger);
			mBtnEmojyReply = mGo.FindByFullPath("EmojyReply");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnEmojyReply, OnBtnEmojyReplyTrigger);
		}
		#endregion
	}
}
