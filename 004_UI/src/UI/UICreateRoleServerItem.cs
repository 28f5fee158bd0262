/*
 * One cell of the server list. It shows the server name and at most one status dot, and a click
 * opens UICreateRoleTips with the data bound last.
 */
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class UICreateRoleServerItem : UIWidget
    {
        /// <summary>
        /// Last data given to BindData; the click handler passes it on, so a reused cell opens tips
        /// for the server it shows now.
        /// </summary>
        private UICreateRoleServerData mCreateRoleServerData;
        #region refers

        ///New
        protected GameObject mGoNew = null;
        ///Point_grey
        protected GameObject mGoPointGrey = null;
        ///服务器红
        protected GameObject mGoPointRed = null;
        ///Point_green
        protected GameObject mGoPointGreen = null;
        ///Point_yellow
        protected GameObject mGoPointYellow = null;
        ///服务器名称
        protected GARBEZOText mGARBEZOTextSeverName = null;
        #endregion

        public UICreateRoleServerItem() { }

        public UICreateRoleServerItem(GameObject go) => GameObject = go;

        #region Event

        private void OnAutoLoad()
        {
            mGoNew = GameObject.FindByFullPath("New");
            mGoPointGrey = GameObject.FindByFullPath("Status/Point_grey");
            mGoPointRed = GameObject.FindByFullPath("Status/Point_red");
            mGoPointGreen = GameObject.FindByFullPath("Status/Point_green");
            mGoPointYellow = GameObject.FindByFullPath("Status/Point_yellow");
            mGARBEZOTextSeverName = GameObject.GetComponent<GARBEZOText>("Text/SeverName");
            // The click listener sits on the cell's root object, so the whole cell acts as the
            // button.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, OnBtnSeverTemplateTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        #endregion

        /// <summary>
        /// The New mark and all dots are turned off first, so a reused cell keeps no marks from its
        /// previous server; New stays off. A server that is not running shows only grey. A running
        /// server shows yellow when crowded, red when full and green for any other player count
        /// state.
        /// </summary>
        public void BindData(UICreateRoleServerData data)
        {
            mCreateRoleServerData = data;
            mGARBEZOTextSeverName.text = LocalizationMgr.Format("Text_System_Server_Title", data.ServerName);
            mGoNew.SetActive(false);
            mGoPointGreen.SetActive(false);
            mGoPointRed.SetActive(false);
            mGoPointYellow.SetActive(false);
            mGoPointGrey.SetActive(false);
            if (data.ServerState != ServerStatus.ServerStatusRunning)
            {
                mGoPointGrey.SetActive(true);
                return;
            }
            switch (data.PlayerNumsState)
            {
                case PlayerNumsState.PlayerNumsCrowd:
                    mGoPointYellow.SetActive(true);
                    break;
                case PlayerNumsState.PlayerNumsFull:
                    mGoPointRed.SetActive(true);
                    break;
                default:
                    mGoPointGreen.SetActive(true);
                    break;
            }
        }

        private void OnBtnSeverTemplateTrigger(GameObject go, PointerEventData data)
        {
            // mCreateRoleServerData becomes the tips window's Data, from which it reads ServerId.
            WndMgr.Show<UICreateRoleTips>(mCreateRoleServerData);
        }
    }
}
