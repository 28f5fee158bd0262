/*
 * Shows one battle tag as an icon, a background and an optional name. BindData stores a tag ID and
 * a show-name flag, then RefreshView reads that tag's config entry and tints all visible parts
 * with the config's color.
 */
using UnityEngine;
using UE = UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    using GameEvent;
    using UnityEngine.EventSystems;

    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Common/BattleTagTemplate.prefab")]
    public class BattleTagTemplate : UIWidget
    {
        #region auto code -- 不要编辑这块代码
        private GARBEZOImage mImageIcon;
        private GARBEZOText mTextName;

        public BattleTagTemplate()
        {
        }

        public BattleTagTemplate(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The background is the image on the widget's own root, found after OnAutoLoad has
            // filled the child lookups, and RefreshView writes to all three.
            mImageBg = mGo.GetComponent<GARBEZOImage>();
        }

        private void OnAutoLoad()
        {
            mImageIcon = mGo.GetComponent<GARBEZOImage>("icon");
            mTextName = mGo.GetComponent<GARBEZOText>("name");
        }
        
        #endregion

        private GARBEZOImage mImageBg;
        private int mBattleTagID;
        private bool mShowName;

        #region 界面事件注册
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            // Besides the base cleanup, any handlers this widget registered with EventMgr are
            // dropped here.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        /// <summary>
        /// Both values are stored so RefreshView can run again. Each call repaints at once, so
        /// OnLoad must already have run.
        /// </summary>
        public void BindData(int battleTagID, bool showName)
        {
            mBattleTagID = battleTagID;
            mShowName = showName;
            RefreshView();
        }

        private void RefreshView()
        {
            var battleTagCfg = GameCommon.Cfg.CBattleTag.I(mBattleTagID);
            // When CBattleTag.I returns null for the stored ID, nothing is touched and the widget
            // keeps whatever it showed before.
            if (battleTagCfg != null)
            {
                // One parsed color tints the name, the icon and the background alike, so the three
                // always match.
                ColorUtility.TryParseHtmlString(battleTagCfg.Color, out var color);
                if (mShowName)
                {
                    mTextName.text = battleTagCfg.Title;
                    mTextName.color = color;
                    mTextName.gameObject.SetActive(true);
                }
                else
                {
                    // Hiding the name leaves its old text and color in place. They are overwritten
                    // the next time the name is shown.
                    mTextName.gameObject.SetActive(false);
                }

                UIHelper.SetImageWithDisplayKey(mImageIcon, battleTagCfg.DKIcon);
                mImageIcon.color = color;
                mImageBg.color = color;
            }
        }
    }
}
