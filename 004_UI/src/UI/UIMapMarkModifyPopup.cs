/*
 * Lets the player rename a saved map mark and switch its icon among icons of the same mark type.
 * OnShown copies the selection, server and scene from Data, builds mShowCfgIds and refreshes. The
 * icon list then fills each UIMapMarkIconUnit from mShowCfgIds, and clicking a unit updates
 * mSelectCfgId. The change button is enabled only while the name or icon differs from the mark.
 * Pressing it checks the name asynchronously, then sends the update to UnionMeta or MapMarkMeta
 * depending on the mark type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/MapMark/UIMapMarkModifyPopup.prefab", "Window", default(UILabel))]
    [Identifier(-496615453)]
    public class UIMapMarkModifyPopup : UIBase<UIMapMarkModifyPopupData>
    {
        protected ChildGroupController mChildGroupControllerCollectList;
        protected GARBEZO.UI.GARBEZOInputField mGARBEZOInputFieldInput;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtLocation;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextInputTitle;
        protected UnityEngine.GameObject mBtnBtnChange;
        protected UnityEngine.GameObject mBtnBtnClose;

        /// <summary>
        /// 现在选中的图标
        /// </summary>
        private int mSelectCfgId;

        /// <summary>
        /// Copied from Data on show and passed both to each icon unit for its union count and to
        /// the union limit check.
        /// </summary>
        private int mServerId;
        public long mSceneId;

        private void OnAutoLoad()
        {
            mChildGroupControllerCollectList = GameObject.GetComponent<ChildGroupController>("Root/Animation/CollectList");
            mGARBEZOInputFieldInput = GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Animation/Info/Input");
            mGARBEZOTextTxtLocation = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Info/txt_location");
            mGARBEZOTextInputTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Info/Input/title");
            UIHelper.AddListener(EventTriggerType.PointerClick , GameObject , "Root/Animation/Down/BtnChange" , OnBtnBtnChangeTrigger , out mBtnBtnChange);
            UIHelper.AddListener(EventTriggerType.PointerClick , GameObject , "Root/Animation/Top/btn_close" , OnBtnBtnCloseTrigger , out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Makes RefreshMapMarkBar the fill handler for the list's UIMapMarkIconUnit children.
            // The input listener re-evaluates the change button on every text change.
            mChildGroupControllerCollectList.AddRefreshBarEvent<UIMapMarkIconUnit>(RefreshMapMarkBar);
            mGARBEZOInputFieldInput.onValueChanged.AddListener((str) => { SetChangeButtonGray(); });
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Must be set before the input text below, because that assignment can raise
            // onValueChanged, whose handler compares mSelectCfgId with the mark's cfgId.
            mSelectCfgId = Data.markData.cfgId;

            mServerId = Data.serverId;
            mSceneId = Data.sceneId;
            mGARBEZOInputFieldInput.text = Data.markData.name;
            GenerateShowData();
            Refresh();
        }

        /// <summary>
        /// Config ids offered as icon choices; index i of this list feeds child i of the icon list.
        /// </summary>
        List<int> mShowCfgIds = new List<int>();

        private void GenerateShowData()
        {
            mShowCfgIds.Clear();
            // Offers only icons whose MarkType matches the current mark, so a mark cannot change
            // type here. A missing config leaves the list empty.
            var cfg = CMapMark.I(Data.markData.cfgId);
            if (cfg == null)
            {
                return;
            }
            var curShowType = cfg.MarkType;
            mShowCfgIds.AddRange(CMapMark.Instance.Configs.Where(p => p.Value.MarkType == curShowType).Select(p => p.Key));
        }

        private void Refresh()
        {
            RefreshMarkList();
            mGARBEZOTextTxtLocation.text = UIHelper.FormatCoord(Data.markData.coord?.Pos3 ?? Vector3.zero);
            SetChangeButtonGray();
        }

        /// <summary>
        /// 刷新图标ScrollView
        /// </summary>
        private void RefreshMarkList()
        {
            mChildGroupControllerCollectList.RefreshChildCount(mShowCfgIds.Count);
        }

        private void RefreshMapMarkBar(int index , UIMapMarkIconUnit unit)
        {
            unit.Refresh(mShowCfgIds[index], mServerId, mSceneId);
            unit.onClickUnit = OnClickUnit;
            // The highlight follows mSelectCfgId, which is why OnClickUnit refreshes the whole
            // list after a new selection.
            unit.SetSelected(mSelectCfgId == mShowCfgIds[index]);
        }

        private void SetChangeButtonGray()
        {
            // Disabled only when both icon and name match the mark exactly, using an ordinal
            // compare so case counts. For example, for mark "Home" with cfgId 5, typing "home"
            // enables the button, and reselecting 5 with "Home" disables it again.
            if (mSelectCfgId == Data.markData.cfgId && string.CompareOrdinal(mGARBEZOInputFieldInput.text, Data.markData.name) == 0)
            {
                UIHelper.SetEventEnabled(mBtnBtnChange, false);
                return;
            }

            UIHelper.SetEventEnabled(mBtnBtnChange, true);
        }

        private void OnClickUnit(int cfgId)
        {
            mSelectCfgId = cfgId;
            RefreshMarkList();
            SetChangeButtonGray();
        }

        private void OnBtnBtnChangeTrigger(GameObject go , PointerEventData data)
        {
            // The token comes from GetCancellationTokenOnHide, so hiding the popup while the name
            // check is pending ends the wait.
            ChangeAsync(GetCancellationTokenOnHide()).Forget();
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid ChangeAsync(System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                if (Data?.markData == null)
                {
                    return;
                }

                var cfg = CMapMark.I(Data.markData.cfgId);
                var curShowType = cfg.MarkType;

                var curName = mGARBEZOInputFieldInput.text;
                if (string.IsNullOrEmpty(curName))
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeNameTooShort);
                    return;
                }

                // If the popup hides first, the wait ends with OperationCanceledException, which
                // is caught below, so no update is sent.
                var errorCode = await TgsHelper.Instance.FilterNickName(curName).AttachExternalCancellation(cancellationToken);
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                    return;
                }

                var pos = MapMarkHelper.GetMapMarkPos(Data.markData.coord);
                if (curShowType == 2)
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    // The limit is checked only when switching to a different icon, because
                    // keeping the same icon adds nothing to its count. For example, with a limit
                    // of 5 and 5 marks already on the new icon, the switch is refused.
                    if (mSelectCfgId != Data.markData.cfgId && unionMeta.GetUnionMapMarkCount(mSelectCfgId, mServerId, mSceneId) >= CConstCfg.Instance.GuildMarkerMaxNum)
                    {
                        UIHelper.PopTips("Text_Guild_Marker_Max_Limit_Tip");
                        return;
                    }

                    // The popup closes only when CheckErrorCode returns true for the request
                    // result; otherwise it stays open with the edited values.
                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqUpdateUnionMapMark(Data.markData.id, curName, mSelectCfgId, pos)))
                    {
                        CloseSelf();
                    }
                }
                else
                {
                    if (UIHelper.CheckErrorCode(G.Player.GetMeta<MapMarkMeta>().ReqUpdateUnionMapMark(Data.markData.id, curName, mSelectCfgId, pos)))
                    {
                        CloseSelf();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                D.I?.Debug("ChangeAsync canceled");
            }
        }

        private void OnBtnBtnCloseTrigger(GameObject go , PointerEventData data)
        {
            CloseSelf();
        }
    }
}
