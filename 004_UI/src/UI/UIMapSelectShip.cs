/*
 * Lets the player pick one ship from a scroll list. On show it fills mCanSelectIDs with free ships
 * from ShipMeta, sorts them by ID and sizes the loop scroll view to that count; the view then
 * pulls each cell through ProvideData. A click on a ship that is in a troop shows an error tip;
 * any other click reports the ship's ID through OnSelectShipEvent and closes the window.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace UI
{
    [Identifier(-371719120)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapSelectShip.prefab", "Window", UILabel.None)]

    public class UIMapSelectShip : UIBase<UIMapSelectShipData>
    {
        /// <summary>
        /// Holds ship data records, not IDs; RefreshCanSelectIDs refills it by reference.
        /// </summary>
        private List<alteria.ShipDetailData> mCanSelectIDs = new List<alteria.ShipDetailData>();

        /// <summary>
        /// 自动获取组件引用
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUICreateSelectShipUnit = GameObject.FindByFullPath("Root/Animation/HeroPage/Viewport/UICreateSelectShipUnit");
            mGoEmpty = GameObject.FindByFullPath("Root/Animation/Empty");
            mLoopVerticalScrollRectHeroPage = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/HeroPage");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close",
                OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The view calls ProvideData with each cell and its index into mCanSelectIDs.
            LoopScrollFactory.Create<UICreateSelectShipUnit>(mLoopVerticalScrollRectHeroPage, mGoUICreateSelectShipUnit,
                ProvideData,WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshCanSelectIDs();
        }

        /// <summary>
        /// 刷新可选列表
        /// </summary>
        private void RefreshCanSelectIDs()
        {
            G.Player.GetMeta<ShipMeta>().GetFreeShipList(ref mCanSelectIDs, true);
            // Ascending by ID, so the order stays the same each time the window opens.
            mCanSelectIDs.Sort((alteria.ShipDetailData a, alteria.ShipDetailData b) =>
            {
                return a.ID.CompareTo(b.ID);
            });
            // Set after sorting, so every index the view asks for maps into the sorted list.
            mLoopVerticalScrollRectHeroPage.totalCount = mCanSelectIDs.Count;
            mLoopVerticalScrollRectHeroPage.RefreshCells();
            mGoEmpty.SetActive(mCanSelectIDs.Count == 0);
        }

        /// <summary>
        /// 数据提供
        /// </summary>
        private void ProvideData(UICreateSelectShipUnit unit, int index)
        {
            alteria.ShipDetailData shipData = mCanSelectIDs[index];
            // The second argument marks the ship currently placed; ShipIsInTroop is passed as a
            // method group, not called here.
            unit.Refresh(shipData, shipData.ID == Data.curPlaceShipID, Data.ShipIsInTroop, Data.showShipStatus);
            unit.onClick = OnClickUnit;
        }

        #region 按钮事件


        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
        /// <summary>
        /// 单元点击
        /// </summary>
        private void OnClickUnit(UICreateSelectShipUnit unit)
        {
            // The troop check runs again on click, so a ship in a troop can be listed but not
            // chosen.
            if (Data.ShipIsInTroop((long)unit.mData.ID))
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeShipIsInTroop);
                return;
            }
            Data.OnSelectShipEvent?.Invoke(unit.mData.ID);
            CloseSelf();
        }
        #region 脚本工具生成的代码
        protected GameObject mGoUICreateSelectShipUnit;
        protected GameObject mGoEmpty;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectHeroPage;
        protected GameObject mBtnBtnClose;
        #endregion
    }
}
