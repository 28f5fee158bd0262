/*
 * Shows one puzzle square's task for the UISubActivityData it opens with: the description, a
 * progress bar, a reward preview and either a jump or an OK button. RefreshView runs on each show
 * and reads the task entry for Data.SubActivityId. When the task has a finish cost, the gem button
 * calls FastFinish, which closes the window only on success.
 */
using System;
using System.Collections.Generic;
using GARBEZO.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using GameCommon;
using Logic;
using alteria;
using GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Task;
using GARBEZO;

namespace UI
{
	/// <summary>
	/// 解谜方块任务
	/// </summary>
	[Identifier(708283462)]
	[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvPuzzleTask.prefab", "Window")]
	public class UIActvPuzzleTask : UIBase<UISubActivityData>
	{
		private UIBtnGemUnlock mBtnGemUnlock;
		private IReadOnlyList<alteria.EndowItemData> mEndowItemDatas;

		protected GameObject mGoUIBtnGemUnlock;
		protected GameObject mGoUIItemTemplate;
		protected LoopHorizontalScrollRect mLoopScrollReward;
		protected GARBEZOText mTextDesc;
		protected Slider mSlider;
		protected GARBEZOText mTextSlider;
		protected GameObject mBtnGo;
		protected GameObject mBtnReturn;
		protected GameObject mBtnOk;

		protected override void OnLoad()
		{
			OnAutoLoad();

			mBtnGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
			LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, BindItemData);
		}

		protected override void OnShown()
		{
			base.OnShown();

			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();

			mBtnGemUnlock.Hide();
		}

		/// <summary>
		/// Returns early when the task entry is missing, which leaves whatever the window showed
		/// last.
		/// </summary>
		private void RefreshView()
		{
			var taskCfg = CActvPuzzleTask.I(Data.SubActivityId);
			if (taskCfg == null)
			{
				return;
			}

			mTextDesc.text = UIHelper.GetTaskDesc(taskCfg);
			// Progress 3 of Count 10 shows "3/10" and sets the slider to 0.3; the float cast keeps
			// integer division from truncating the value to 0.
			mTextSlider.text = $"{Data.Progress}/{taskCfg.Count}";
			mSlider.value = (float)Data.Progress / taskCfg.Count;

			// A cost of zero or less hides the gem button, so fast finishing is offered only for
			// tasks with a positive cost.
			if (taskCfg.FinishCost > 0)
			{
				mBtnGemUnlock.ShowGem(taskCfg.FinishCost, FastFinish);
			}
			else
			{
				mBtnGemUnlock.Hide();
			}

			// Exactly one of Go and OK is visible: Go when the task can jump, OK otherwise.
			var canJump = UIHelper.CheckTaskJump(taskCfg);
			mBtnGo.SetActive(canJump);
			mBtnOk.SetActive(!canJump);

			// The scroll list count follows the preview items, and BindItemData ignores any index
			// outside them.
			mEndowItemDatas = EndowHelper.GetPreviewEndowItems(taskCfg.Reward);
			mLoopScrollReward.totalCount = mEndowItemDatas.Count;
			mLoopScrollReward.RefreshCells(true);
		}

		private void BindItemData(UIItemTemplate model, int index)
		{
			if (index < 0 || index >= mEndowItemDatas.Count)
			{
				return;
			}
			model.Refresh(mEndowItemDatas[index]);
		}

		/// <summary>
		/// Sends the fast-finish request for this square; a failure pops its error tip and leaves
		/// the window open.
		/// </summary>
		private void FastFinish()
		{
			var cfg = CActvPuzzleTask.I(Data.SubActivityId);
			if (cfg == null)
			{
				return;
			}
			var ret = G.Player.GetMeta<ActivityMeta>().FastFinishActivityPuzzleSquare(Data.ActivityId, Data.SubActivityId);
			if (!ret)
			{
				UIHelper.PopErrCodeTips(ret);
				return;
			}
			CloseSelf();
		}

		/// <summary>
		/// Jumps and closes only when the task entry exists; otherwise the click does nothing.
		/// </summary>
		private void OnBtnGoTrigger(GameObject go, PointerEventData data)
		{
			var cfg = CActvPuzzleTask.I(Data.SubActivityId);
			if (cfg != null)
			{
				GameApp.I.GetModule<FunctionJump>().TaskJump(cfg);
				CloseSelf();
			}
		}

		private void OnBtnOkTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void OnAutoLoad()
		{
			mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Btns/UIBtnGemUnlock");
			mGoUIItemTemplate = GameObject.FindByFullPath("Root/Reward/RewardList/Viewport/Content/UIItemTemplate");
			mLoopScrollReward = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Reward/RewardList");
			mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/text_title");
			mSlider = GameObject.GetComponent<Slider>("Root/Top/Slider_Count");
			mTextSlider = GameObject.GetComponent<GARBEZOText>("Root/Top/Slider_Count/text_count");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Btns/btn_Go", OnBtnGoTrigger, out mBtnGo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG/Return", OnBtnReturnTrigger, out mBtnReturn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Btns/btn_Ok", OnBtnOkTrigger, out mBtnOk);
		}
	}
}
