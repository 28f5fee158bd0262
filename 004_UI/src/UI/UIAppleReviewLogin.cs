// ------------------------------------------------------------
// This file is generated automatically, please do not modify it
// Generation time: 2025/12/24 17:50:47
// ------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
	/// <summary>
	/// A login window that checks a typed account and password against the static sAccounts table
	/// and passes the matching entry's second string to whoever is awaiting WaitForUdidAsync. The
	/// static WaitForUdidAsync creates or reuses the shared sWaitForUdidTask, shows the window and
	/// awaits that task. The confirm handler completes the task, clears the field and closes the
	/// window. A cancelled token cancels the task and clears the field instead. Editing either
	/// input hides the error text.
	/// </summary>
	[GameCommon.IdentifierAttribute(-419745531), UIDescribeAttribute("Assets/Res/UI/Prefab/UILogin/UIAppleReviewLogin.prefab", "Window", UILabel.NONE)]
	public class UIAppleReviewLogin : UIBase
	{
		#region 组件自动创建代码
		protected GARBEZOInputField mInputFieldUser;
		protected GARBEZOInputField mInputFieldPwd;
		protected GARBEZOText mTextErrorTips;
		protected GameObject mBtnConfirm;

		private void OnAutoLoad()
		{
			mInputFieldUser = GameObject.GetComponent<GARBEZOInputField>("Root/Inputaccount/account/InputDescribe");
			mInputFieldPwd = GameObject.GetComponent<GARBEZOInputField>("Root/Inputpassword/password/InputDescribe");
			mTextErrorTips = GameObject.GetComponent<GARBEZOText>("Root/ErrorTips");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UIBtnCommon", OnBtnConfirmTrigger, out mBtnConfirm);
		}
		#endregion
		protected override bool FramingInstantiate => false;

		protected override void OnLoad()
		{
			OnAutoLoad();

			// Any edit to either field clears the error, so a stale message does not stay visible
			// while the user retypes.
			mInputFieldUser.onValueChanged.AddListener((string str) =>
			{
				SetErrorTips(null);
			});

			mInputFieldPwd.onValueChanged.AddListener((string str) =>
			{
				SetErrorTips(null);
			});
		}

		protected override void OnShown()
		{
			base.OnShown();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}


		private void OnBtnConfirmTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			string account = mInputFieldUser.text;
			string pwd = mInputFieldPwd.text;
			// An empty account or password shows the same error key as a wrong password, so both
			// failures look identical to the user.
			if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(pwd))
			{
				SetErrorTips("Text_Account_Login_Password_Error");
				return;
			}

			// Item1 of the tuple is the expected password and Item2 is the string handed to the
			// waiter; string.Equals(string) is an ordinal, case-sensitive comparison.
			if (!sAccounts.TryGetValue(account, out var data1) || !data1.Item1.Equals(pwd))
			{
				SetErrorTips("Text_Account_Login_Password_Error");
				return;
			}
			
			// The null-conditional lets a confirm after cancellation simply close the window;
			// nulling the field makes the next WaitForUdidAsync call build a fresh source.
			sWaitForUdidTask?.TrySetResult(data1.Item2);
			sWaitForUdidTask = null;
			CloseSelf();
		}

		private void SetErrorTips(string tips)
		{
			// Repeated calls with the same value, such as null on every keystroke, return here
			// without touching the text object.
			if (mErrorTips == tips) return;
			mErrorTips = tips;
			if (string.IsNullOrEmpty(tips))
			{
				mTextErrorTips.gameObject.SetActive(false);
			}
			else
			{
				mTextErrorTips.gameObject.SetActive(true);
				mTextErrorTips.text = tips;
			}
		}
		
		// UDID 账号字典
		private static Dictionary<string, (string, string)> sAccounts = new()
		{
			{"TL01", ("<REVIEW_PASSWORD_1>", "")},
			{"TL02", ("<REVIEW_PASSWORD_2>", "<REVIEW_UDID_2>")},
			{"TL03", ("<REVIEW_PASSWORD_3>", "<REVIEW_UDID_3>")},
		};

		private string mErrorTips;
		
		/// <summary>
		/// Shared between the static wait method and the instance confirm handler; null means no
		/// wait is pending.
		/// </summary>
		private static TaskCompletionSource<string> sWaitForUdidTask;
		public static async System.Threading.Tasks.Task<string> WaitForUdidAsync(System.Threading.CancellationToken cancellationToken)
		{
			// If a wait is already pending, a second caller shares the same source and receives
			// the same result.
			if (sWaitForUdidTask == null)
			{
				sWaitForUdidTask = new TaskCompletionSource<string>();
			}
			WndMgr.Show<UIAppleReviewLogin>();
			// A local copy lets the cancel callback clear the static field only if it still holds
			// this source and not a newer one.
			var tcs = sWaitForUdidTask;
			// The using block disposes the token registration once the await ends; after
			// cancellation the await throws an OperationCanceledException.
			using (cancellationToken.Register(()=> { tcs.TrySetCanceled(); if (sWaitForUdidTask == tcs) sWaitForUdidTask = null;}))
			{
				return await tcs.Task;
			}
		}

	}
}

// Tabs = 4, start at Line = 73, TableCount = 23
// All Fields:
// GARBEZOInputField	mInputFieldUser	Root/Inputaccount/account/InputDescribe
// GARBEZOInputField	mInputFieldPwd	Root/Inputpassword/password/InputDescribe
// GARBEZOText	mTextErrorTips	Root/ErrorTips
// GameObject	mBtnConfirm	Root/UIBtnCommon
// end
