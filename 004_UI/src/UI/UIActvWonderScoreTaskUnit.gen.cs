/*
 UI 脚本模板
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;
using GARBEZO.UI;
using GARBEZO;

namespace UI
{
    public partial class UIActvWonderScoreTaskUnit
    {


        protected GameObject mGoFinish;
        protected GARBEZOImage mGARBEZOImageIcon;
        /// <summary>
        /// Given the star count from the task config by SetData.
        /// </summary>
        protected ChildGroupController mChildGroupControllerStar;
        protected GARBEZOText mGARBEZOTextIntegralNum;
        protected GameObject mBtnItem;


        /// <summary>
        /// Looks up nodes relative to this widget's mGo. The Item node itself is also the click
        /// target for OnBtnItemTrigger.
        /// </summary>
        void OnAutoLoad()
        {
            mGoFinish = this.mGo.FindByFullPath("Item/Finish");
            mGARBEZOImageIcon = this.mGo.GetComponent<GARBEZOImage>("Item/Icon");
            mChildGroupControllerStar = this.mGo.GetComponent<ChildGroupController>("Item/Star");
            mGARBEZOTextIntegralNum = this.mGo.GetComponent<GARBEZOText>("Item/Integral/IntegralNum");
            mBtnItem = this.mGo.FindByFullPath("Item");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnItem, OnBtnItemTrigger, false);

        }
    }
}
