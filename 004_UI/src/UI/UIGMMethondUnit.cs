/*
 * One command inside a group. It shows a name label, one UIGMInputUnit per method parameter, and a
 * send button. Refresh stores the GMMethodData, builds the label, and sets the child count, which
 * fills each input through OnGMInputUnitRefresh. On click, the button gathers every parameter
 * value in order and hands the method name and values to OnClick, which the owning UIGMUnit sets.
 */
namespace UI
{
	using System;
	using UnityEngine;
	using System.Linq;
	using GARBEZO;
	using GARBEZO.UI;
	using DG.Tweening;
	using UnityEngine.UI;
	using BehaviorDesigner.Runtime;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using EventTriggerType = GARBEZO.EventTriggerType;
	using GameCommon;
	using System.Collections.Generic;
	using GMDebug;

	[UINodeDescribe(typeof(UIGM), "Root/Content/MissionList/scroll_view/ViewPort/Content/UIGMUnit/Content/UIGMMethondUnit")]
    public class UIGMMethondUnit : UIWidget
    {
        GameObject mGoUIGMInputUnit;
        GameObject mGoParamContent;
        GARBEZOText mGARBEZOTextName;
        GameObject mBtnBtn0;
        
        public UIGMMethondUnit(){}
        public UIGMMethondUnit(GameObject go) { GameObject = go; }
        public Action<string,List<string>> OnClick;
        
        void OnAutoLoad()
        {
            mGoUIGMInputUnit = this.mGo.FindByFullPath("parameterList/ViewPort/Content/UIGMInputUnit");
            mGoParamContent = this.mGo.FindByFullPath("parameterList/ViewPort/Content");
            mGARBEZOTextName = this.mGo.GetComponent<GARBEZOText>("name");
            mBtnBtn0 = this.mGo.FindByFullPath("Btn");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtn0, OnBtnBtn0Trigger);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
	        mChildGroupController = ChildGroupController.Get(mGoParamContent);
	        
	        mChildGroupController.AddRefreshBarEvent<UIGMInputUnit>(OnGMInputUnitRefresh);
        }

        ChildGroupController mChildGroupController;
	        GMMethodData mGMMethodData;
	        /// <summary>
	        /// The child index maps directly onto methodParams. mGMMethodData must therefore be
	        /// assigned before the count is set, which Refresh does.
	        /// </summary>
	        void OnGMInputUnitRefresh(int index, UIGMInputUnit unit)
	        {
		        unit.Refresh(mGMMethodData.methodParams[index]);
		        
	        }
        
        
        public void Refresh(GMMethodData data)
        {
	        mGMMethodData = data;
	        
	        var titleStr = data.groupSubtitle;
	        if (!string.IsNullOrEmpty(titleStr))
	        {
		        // Alternates the subtitle colour by method index: even indices get the first
		        // colour and odd ones the second. A negative index gives a negative remainder and
		        // falls through to the uncoloured text.
		        var titleText = (data.index%2) switch
		        {
										0 => $"<color=#3C200C>[{titleStr}]</color>",
										1 => $"<color=#9F910A>[{titleStr}]</color>",
										_ => titleStr
								};
		        titleStr = titleText;
	        }

	        // The subtitle is placed directly before the description with no separator. An empty
	        // subtitle leaves just the description.
	        mGARBEZOTextName.text = $"{titleStr}{data.methodDesc}";
	        
	        mChildGroupController.RefreshChildCount(data.methodParams.Count);
        }

        /// <summary>
        /// Passing true stores each field's text into its GMParamData before the values are sent,
        /// so the entries survive the next refresh.
        /// </summary>
        void OnBtnBtn0Trigger(GameObject go, PointerEventData data) 
        {
	        List<string> parameterList = new List<string>();
	        
	        for (int i = 0; i < mGMMethodData.methodParams.Count; i++)
	        {
		        parameterList.Add( mChildGroupController.GetChildBindObject<UIGMInputUnit>(i).GetInputValue(true));
	        }
	        
	        OnClick?.Invoke(mGMMethodData.methodName, parameterList);

        }
    }
}
