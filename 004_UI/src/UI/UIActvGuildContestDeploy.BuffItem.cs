  /*
   * Displays one flagship buff as a row of two texts inside a deploy list entry. OnLoad resolves
   * the left and right text components from the widget's own GameObject. The parent list then
   * calls SetData to make the row visible and write a buff name and a value string into them.
   * OnLoad has to run before SetData, because both text fields stay null until it does.
   */
  namespace UI
  {
	using GameCommon;
	using GameEvent;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using Logic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine.Rendering;
	using TMPro;
	using alteria;
	public partial class UIActvGuildContestDeploy
	{
		[UINodeDescribeAttribute(typeof(UIActvGuildContestDeploy), "Root/Animation/Content/LoopScrollRect/Viewport/UIRallyDetailedInfoUnit/BuffInfo/Content/UIBuffItem")]
		private class BuffItem : UIWidget
		{
			
			//右侧文本(给部队乘加成的数值)
			private GARBEZOText mTextRight;
			//左侧文本(类型名称)
			private GARBEZOText mTextLeft;

			public BuffItem()
			{
			}

			public BuffItem(GameObject go)
			{
				GameObject = go;
			}

			public GARBEZOText TextLeft => mTextLeft;
			public GARBEZOText TextRight => mTextRight;
			
			protected override void OnLoad()
			{
				OnAutoLoad();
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
			
			/// <summary>
			/// 设置模型数据
			/// </summary>
			public void SetData(string buffDataBuffName, string buffDataBuffVal)
			{
				// Show is called only when the widget is inactive, so refreshing a row that is
				// already visible just rewrites its two texts.
				if (!IsActive)
				{
					Show();
				}
				mTextLeft.text = buffDataBuffName;
				mTextRight.text = buffDataBuffVal;
			}

			private void OnAutoLoad()
			{
				// Both texts are looked up by child path under this item's GameObject, so the
				// prefab must keep the children named TextLeft and TextRight.
				mTextLeft = mGo.GetComponent<GARBEZOText>("TextLeft");
				mTextRight = mGo.GetComponent<GARBEZOText>("TextRight");
			}
		}
	}
  }
