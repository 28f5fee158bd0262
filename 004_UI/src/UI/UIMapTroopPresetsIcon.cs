/*
 * Shows a grid of troop preset icons to pick from. Each time the window is shown, it rebuilds its
 * entry list: one blank entry first, then one entry for each configured icon key. The content
 * controller calls back once per row so the row can be filled and highlighted. Clicking a row
 * moves the selection and redraws the grid. The confirm button hands the chosen index to the
 * caller's callback, while the close button discards it.
 */
using GameCommon.Cfg;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [GameCommon.Identifier(-173914573)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapTroopPresetsIcon.prefab", "Window", UILabel.Common)]
    public class UIMapTroopPresetsIcon : UIBase<UIMapTroopPresetsIconData>
    {
        public struct PresetsIconData
        {
            public int id;
            public string dk;
        }

        List<PresetsIconData> mPresetsIconDataList = new List<PresetsIconData>();

        protected ChildGroupController mChildGroupControllerContent;
        protected GameObject mBtnCloseBtn;
        protected GameObject mBtnUIBtnCommon;

        int curSelectIndex;

        void OnAutoLoad()
        {
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupControllerContent.AddRefreshBarEvent<UICreateTroopOptionUnit>(OnRefreshIconList);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Clearing first keeps entries from piling up when the window is shown again.
            mPresetsIconDataList.Clear();

            int index = 0;
            // This entry has an empty key, so its row gets the localized text label instead of an
            // icon key.
            mPresetsIconDataList.Add(new PresetsIconData
            {
                id = index,
                dk = ""
            });

            var tempList = CConstCfg.Instance.CreateTroopIcon;
            foreach (var item in tempList)
            {
                // Ids run from 0 upward in list order, so each id equals its list position; three
                // configured icons give ids 0 to 3.
                index++;
                mPresetsIconDataList.Add(new PresetsIconData
                {
                    id = index,
                    dk = item
                });
            }

            curSelectIndex = Data.selectIndex;
            Refresh();
        }

        void Refresh()
        {
            // Every row is redrawn through OnRefreshIconList, which also reapplies the selection
            // highlight.
            mChildGroupControllerContent.RefreshChildCount(mPresetsIconDataList.Count);
        }

        void OnRefreshIconList(int index, UICreateTroopOptionUnit unit)
        {
            var presetsIconData = mPresetsIconDataList[index];
            var text = string.IsNullOrEmpty(presetsIconData.dk) ? LocalizationMgr.Get("Text_union_no_Text_union_1") : "";
            unit.mTemplateID = presetsIconData.id;
            unit.Refresh(text, presetsIconData.dk);

            unit.SetSelected(presetsIconData.id == curSelectIndex);

            unit.onClick = OnSelectIcon;
        }

        #region Trigger
        void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // If no row was clicked, the initial selectIndex is returned unchanged.
            Data.onSetPresetIndex?.Invoke(curSelectIndex);
            CloseSelf();
        }

        void OnSelectIcon(UICreateTroopOptionUnit unit)
        {
            // FindIndex returns a list position, which matches the id because the two run
            // together; an unknown id gives -1, so no row is highlighted.
            curSelectIndex = mPresetsIconDataList.FindIndex(x => x.id == unit.mTemplateID);

            Refresh();
        }
        #endregion
    }
}
