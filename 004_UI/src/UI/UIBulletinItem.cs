/*
 * Shows one announcement as an entry in a list. SetData fills in the title, the first background
 * picture and the start time. SetData also keeps the announcement so a click on the entry's root
 * can open UIBulletinBoardPop with it. OnLoad must resolve the controls before SetData writes to
 * them.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/BulletinBoard/UIBulletinItem.prefab")]
    public class UIBulletinItem : UIWidget
    {
        public AnnouncementItemShowData Data { get; private set; }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }


        public UIBulletinItem() { }
        /// <summary>
        /// Binds the widget to a GameObject that already exists.
        /// </summary>
        public UIBulletinItem(GameObject go)
        {
            GameObject = go;
        }


        private LoadUrIImage mLoadUrIImageImg;

        private GARBEZOText mGARBEZOTextTitle;

        private GARBEZOText mGARBEZOTextTime;

        private GameObject mBtnRoot;


        public void SetData(AnnouncementItemShowData data)
        {
            Data = data;

            mGARBEZOTextTitle.text = data.content.title;
            // FirstOrDefault gives null when there are no backgrounds. The picture URL then
            // becomes an empty string, and the configured default image is passed as well.
            var first = data.content.backgrounds.FirstOrDefault();
            mLoadUrIImageImg.SetUrl(first?.picUrl ?? string.Empty, CConstCfg.Instance.AnnDefaultImg);

            mGARBEZOTextTime.text= UIHelper.FormatDateTime(data.effectStartTime);
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // Opens the popup with the announcement from the most recent SetData call.
            WndMgr.Show<UIBulletinBoardPop>(new UIBulletinBoardPopData { mData = Data });
        }

        private void OnAutoLoad()
        {
            mLoadUrIImageImg = mGo.GetComponent<LoadUrIImage>("Root/Img");
            mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Root/Title");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Root/Time");
            // The whole Root node is the click target, not only a button inside it.
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot, OnBtnRootTrigger);

        }

    }


}
