/*
 * Result window shown after a memory gains a star. It compares the power cap of the live record
 * with a cloned copy set one star lower, and shows the level cap for the current star. RefreshView
 * runs on each show and stops early if the memory config or the player's memory record is missing.
 */
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.DateMemory;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/Memory/UIMemoryStarUp.prefab", "Window", UILabel.None)]
	[Identifier(1547457027)]
    public class UIMemoryStarUp : UIBase<UIMemoryStarUpData>
	{
		
		protected GARBEZOText mTextPowerBefore;
		protected GARBEZOText mTextPowerTitle;
		protected GARBEZOText mTextPowerAfter;
		protected GARBEZOText mTextUpDesc;
		protected GameObject mBtnOK;
		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			RefreshView();
		}

		private void RefreshView()
		{
			CMemoryCfg memoryCfg = CMemory.I(Data.memoryID);
			if (memoryCfg == null)
			{
				return;
			}
			DateMemory curData = G.Player.GetMeta<DateMemoryMeta>().GetMemory(Data.memoryID);
			if (curData == null)
			{
				return;
			}
			// Cloning leaves the live record unchanged while the copy's star is lowered; for
			// example, current star 4 gives a before-value computed at star 3.
			DateMemory breakBeforeData = curData.Clone();
			breakBeforeData.star--;
			// After-value comes from the live record, before-value from the lowered clone.
			UIHelper.SetLongText(mTextPowerAfter, curData.PowerCap);
			UIHelper.SetLongText(mTextPowerBefore, breakBeforeData.PowerCap);
			mTextPowerTitle.text = UIHelper.GetAffixName(11007);
			// The break cost row is keyed by the memory's BreakData and the current star. If the
			// row is absent, the description keeps its previous text.
			CMemoryBreakCostCfg cost = CMemoryBreakCost.I(DateMemoryUtils.GenMemoryBreakID(memoryCfg.BreakData, curData.star));
			if (cost != null)
			{
				mTextUpDesc.text = LocalizationMgr.Format("Text_LevelUp_Desc", cost.LevelCap);
			}
		}

		#region -> OnBtnOKTrigger [ClickHandler]

		/// <summary>
		/// OK only closes the window.
		/// </summary>
		private void OnBtnOKTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		#endregion

		#region -> OnAutoLoad [UIAutoCode]

		private void OnAutoLoad()
		{
			mTextPowerBefore = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/ItemScroll/ViewPoint/Content/UIHeroAttributeUpItem/FuncValueBefore");
			mTextPowerTitle = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/ItemScroll/ViewPoint/Content/UIHeroAttributeUpItem/title");
			mTextPowerAfter = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/ItemScroll/ViewPoint/Content/UIHeroAttributeUpItem/FuncValueAfter");
			mTextUpDesc = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Title/Txt _desc");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/CollectContent/BtnOK", OnBtnOKTrigger, out mBtnOK);
		}

		#endregion
	}
}
