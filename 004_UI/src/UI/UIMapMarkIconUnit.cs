/*
 * Shows one selectable mark icon in UIMapMarkPopup's icon list, identified only by a config id.
 * The owner calls Refresh with that id plus the server and scene, assigns onClickUnit and calls
 * SetSelected. A click anywhere on the tile reports the stored id through onClickUnit.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(typeof(UIMapMarkPopup), "Root/Animation/CollectList/UIMapMarkIconUnit")]
    public class UIMapMarkIconUnit : UIWidget
    {
        private UnityEngine.GameObject mGoUsed;
        private UnityEngine.GameObject mGoSelect;
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageBg;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextUsedtxt;
        
        public System.Action<int> onClickUnit;
        
        private int mCfgId;
        
        public UIMapMarkIconUnit()
        {
        }

        public UIMapMarkIconUnit(GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mGoUsed = mGo.FindByFullPath("Used");
            mGoSelect = mGo.FindByFullPath("Select");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Icon");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
            mGARBEZOImageBg = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("bg");
            mGARBEZOTextUsedtxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Used/Usedtxt");
            // The listener is attached to the root object, so the whole tile is clickable.
            UIHelper.AddListener(EventTriggerType.PointerClick , mGo , OnBtnUIMapMarkIconUnitTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(int cfgId, int serverId, long sceneId)
        {
            // Stored before the null check, so a tile whose config is missing still reports this
            // id on click while keeping its earlier visuals.
            mCfgId = cfgId;
            var cfg = CMapMark.I(cfgId);
            if (cfg == null)
            {
                return;
            }

            mGARBEZOTextTxtName.text = cfg.MarkName;

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.MarkIcon);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBg, cfg.Background);

            //如果是公会标记需要额外处理数据
            if (cfg.MarkType == 2)
            {
                mGoUsed.SetActive(true);
                var unionMeta = G.Player.GetMeta<UnionMeta>();
                // Counts the union marks already using this icon for the given server and scene
                // and shows that number against the limit. For example, 2 used with a limit of 5
                // passes 2 and 5 to the Text_x/y format.
                var unionCount = unionMeta.GetUnionMapMarkCount(cfgId, serverId, sceneId);
                mGARBEZOTextUsedtxt.text = LocalizationMgr.Format("Text_x/y", unionCount, CConstCfg.Instance.GuildMarkerMaxNum);
            }
            else
            {
                // Hidden for other types, so a tile refreshed from a union icon to another type
                // drops the counter.
                mGoUsed.SetActive(false);
            }
        }

        public void SetSelected(bool selected)
        {
            mGoSelect.SetActive(selected);
        }

        private void OnBtnUIMapMarkIconUnitTrigger(GameObject arg0, PointerEventData arg1)
        {
            onClickUnit?.Invoke(mCfgId);
        }
    }
}
