/*
 * Drives the arena challenge button, which shows either plain text or a cost made of an item icon
 * and an amount. BindData picks the mode from the resource ID, and the amount is white when
 * StorageMeta reports enough of the item and red otherwise. A ResChanged event for the bound
 * resource re-runs that check, so the colour follows the player's stock while the widget stays
 * bound.
 */
using GameCommon.Cfg;
using GameEvent;
using Logic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

using GameCommon;
using GARBEZO;
using Framework;
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace UI
{
    public class UIBtnChallenge : UIWidget
    {
        /// <summary>
        /// Bound resource and cost; a resource ID of 0 or less means no cost is shown.
        /// </summary>
        private int mResID;
        private int mNum;
        
		/// <summary>
		/// Cost
		/// </summary>
		private UnityEngine.GameObject mGoCost;
		
		/// <summary>
		/// Txt
		/// </summary>
		private UnityEngine.GameObject mGoTxt;
		
		/// <summary>
		/// 图标
		/// </summary>
		private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
		
		/// <summary>
		/// 数量
		/// </summary>
		private GARBEZO.UI.GARBEZOText mGARBEZOTextNum;

        #region 节点加载与卸载

        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        #endregion

        #region 事件监听

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        private void OnResChanged(int resID, long count, string reason)
        {
            // Changes to any other resource are ignored.
            if (resID == mResID)
            {
                Refresh();
            }
        }

        #endregion

        /// <summary>
        /// Calls Show() first, so a widget hidden earlier becomes visible on every bind. A resID
        /// above 0 shows the Cost node with the item's DKIcon and the amount; otherwise Txt is
        /// shown and Refresh is skipped, so mNum is stored but not displayed.
        /// </summary>
        public void BindData(int resID, int costNum)
        {
            Show();
            mResID = resID;
            mNum = costNum;
            bool showCost = resID > 0;
            mGoCost.SetActive(showCost);
            mGoTxt.SetActive(!showCost);
            if (showCost)
            {
                CItemCfg itemCfg = CItem.I(mResID);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, itemCfg.DKIcon);
                Refresh();
            }
        }

        private void Refresh()
        {
            mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(mNum);
            // White when CheckItemEnough is true for mResID and mNum, red otherwise.
            if (G.Player.GetMeta<StorageMeta>().CheckItemEnough(mResID, mNum))
            {
                UIHelper.SetColorToWhite(mGARBEZOTextNum);
            }
            else
            {
                UIHelper.SetColorToRed(mGARBEZOTextNum);
            }
        }

        /// <summary>
        /// 无GameObject的构造函数
        /// </summary>
        public UIBtnChallenge()
        {
        }

        /// <summary>
        /// 有GameObject的构造函数
        /// </summary>
        public UIBtnChallenge(GameObject go)
        {
            GameObject = go;
        }
        #region 自动适配节点（禁止手动修改）

		/// <summary>
		/// 自动适配节点展开
		/// </summary>
		private void OnAutoLoad()
		{
		    mGoCost = mGo.FindByFullPath("Cost");
		    mGoTxt = mGo.FindByFullPath("Txt");
		    mGARBEZOImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Cost/Num/Icon");
		    mGARBEZOTextNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Cost/Num/Num");
		}

        #endregion
    }
}
