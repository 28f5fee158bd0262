/*
 * A row widget in the troop-creation soldier list that shows one soldier type's icon and name
 * beside a count stepper. OnLoad binds the child nodes and wraps the UseCount node in a
 * UICommonUseCount with a 0 to 100 range. Refresh records the shown type and pushes the given
 * count. Every value the stepper checks is passed to OnValueChangeEvent, so the owner can clamp or
 * replace it.
 */
using System;
using GameCommon;
using GameCommon.Const;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(typeof(UIMapCreateTroop), @"Root/Animation/EditorRoot/SoldierList/ViewPort/UISoldierTemplateUnit")]
    public class UISoldierTemplateUnit : UIWidget
    {
        GameObject mGoUseCount0;
        GARBEZOText mGARBEZOTextTxtName;
        GARBEZOImage mGARBEZOImageImg;

        /// <summary>
        /// Receives this row and the proposed count, and returns the count to keep, so the owner
        /// can apply limits that span several rows.
        /// </summary>
        public Func<UISoldierTemplateUnit, int, int> OnValueChangeEvent;

        public UISoldierTemplateUnit()
        {
        }

        public UISoldierTemplateUnit(GameObject go)
        {
            GameObject = go;
        }

        #region 脚本工具生成的代码
        private void OnAutoLoad()
        {
            mGoUseCount0 = mGo.FindByFullPath(@"UseCount");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>(@"txt_name");
            mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>(@"TypeIcon/Img");
        }
        #endregion

        UICommonUseCount mUICommonUseCount;
        public int mCurShowSoldierType;

        protected override void OnLoad()
        {
            OnAutoLoad();

            mUICommonUseCount = new UICommonUseCount(mGoUseCount0);
            mUICommonUseCount.SetMinMax(0, 100, 1, true);
            mUICommonUseCount.OnValueCheck = OnValueChange;
        }

        int OnValueChange(int inputVal)
        {
            // With no handler attached the result is null, so the proposed value is returned and
            // the stepper keeps it as is.
            var value = OnValueChangeEvent?.Invoke(this, inputVal);
            return value ?? inputVal;
        }

        public void Refresh(int soliderType, int curVal)
        {
            // Stored publicly so the owner can tell which soldier type a row belongs to when its
            // value check fires.
            mCurShowSoldierType = soliderType;
            mUICommonUseCount.SetCur(curVal);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, SoldierConst.GetSoldierTypeIconDk(soliderType));
            mGARBEZOTextTxtName.text = SoldierConst.GetSoldierTypeName(soliderType);
        }
    }
}
