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
    public partial class UIBigRewardOverall
    {


        protected GameObject mGoDetails;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected GameObject mBtnBtnClose;


        /// <summary>
        /// Paths start at the popup root. The details node is the row template handed to the loop
        /// list in OnLoad.
        /// </summary>
        void OnAutoLoad()
        {
            mGoDetails = this.GameObject.FindByFullPath("Root/Animation/ItemList/ScrollRect/Viewport/Content/details");
            mLoopVerticalScrollRectScrollRect = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/ItemList/ScrollRect");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);

        }

        #region node define

        private partial class ItemDetails
        {
            public ItemDetails()
            {
            }

            /// <summary>
            /// Builds a row around an object that already exists instead of loading one.
            /// </summary>
            public ItemDetails(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Read-only access to the row's name text for code outside the row.
            /// </summary>
            public GARBEZOText GARBEZOTextTxtName
            {
                get { return mGARBEZOTextTxtName; }
            }


            /// <summary>
            /// The path is relative to the row's own object, so each row finds its own name text.
            /// </summary>
            void OnAutoLoad()
            {
                mGARBEZOTextTxtName = this.mGo.GetComponent<GARBEZOText>("txtName");
            }
        }
        #endregion
    }
}
