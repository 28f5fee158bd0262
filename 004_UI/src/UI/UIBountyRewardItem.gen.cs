/*
 UI 脚本模板
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using GARBEZO;

namespace UI
{
    public partial class UIBountyRewardItem
    {


        /// <summary>
        /// Toggled opposite to mGoReached by RefreshView from the milestone's Finished flag.
        /// </summary>
        protected GameObject mGoNotReached;
        protected GameObject mGoReached;
        protected GameObject mGoUIItemTemplate;
        /// <summary>
        /// Visible only on the first milestone, as set in BindData.
        /// </summary>
        protected Slider mSliderSliderShort;
        /// <summary>
        /// Full-length slider, shown for every milestone after the first.
        /// </summary>
        protected Slider mSliderSlider;
        /// <summary>
        /// Shows the milestone score, formatted by RefreshView with ThreeDigitsCommaSeparated.
        /// </summary>
        protected GARBEZOText mGARBEZOTextNum;
        protected GARBEZOImage mGARBEZOImageImg;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;


        /// <summary>
        /// Looks up nodes relative to this row's object. UIItemTemplate under the horizontal list
        /// is the reward cell template that OnLoad hands to the loop list factory.
        /// </summary>
        void OnAutoLoad()
        {
            mGoNotReached = this.mGo.FindByFullPath("SliderImg/Common/NotReached");
            mGoReached = this.mGo.FindByFullPath("SliderImg/Common/Reached");
            mGoUIItemTemplate = this.mGo.FindByFullPath("Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mSliderSliderShort = this.mGo.GetComponent<Slider>("Slider/SliderShort");
            mSliderSlider = this.mGo.GetComponent<Slider>("Slider/Slider");
            mGARBEZOTextNum = this.mGo.GetComponent<GARBEZOText>("Integral/Num");
            mGARBEZOImageImg = this.mGo.GetComponent<GARBEZOImage>("Integral/Img");
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = this.mGo.GetComponent<LoopHorizontalScrollRect>("Loop Horizontal Scroll Rect");

        }

        #region node define


        [UINodeDescribe(typeof(UIBountyRewardItem), "Loop Horizontal Scroll Rect/Viewport/UIItemTemplate")]

        private partial class UIItemRewardTemplate 
        {

            /// <summary>
            /// Effect node that BindData shows when the milestone is finished but not yet received.
            /// </summary>
            protected GameObject mGoEffect;
            protected ItemUnitView mItemUnitViewUIItemTemplate;

            public UIItemRewardTemplate()
            {
            }

            public UIItemRewardTemplate(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoEffect
            {
                get { return mGoEffect; }
            }

            /// <summary>
            /// Exposes the cell's ItemUnitView component to code outside the cell.
            /// </summary>
            public ItemUnitView ItemUnitViewUIItemTemplate
            {
                get { return mItemUnitViewUIItemTemplate; }
            }


            /// <summary>
            /// The template's OnLoad calls this before base.OnLoad, so these fields are set before
            /// the base class loads.
            /// </summary>
            void OnAutoLoad()
            {
                mGoEffect = this.mGo.FindByFullPath("Effect");
                mItemUnitViewUIItemTemplate = this.mGo.GetComponent<ItemUnitView>("");
            }
        }
        #endregion
    }
}
