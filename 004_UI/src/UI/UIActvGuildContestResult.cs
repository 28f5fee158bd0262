/*
 * Shows the end result of one guild contest battle: a versus header and a per-direction score
 * panel. Both are filled on each show from the left and right UnionBattleResult in the window
 * data. The report button opens UIActvGuildContestReport and copies the IDs, scores and
 * per-direction results into that window's data. The confirm button closes this window.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContestResult.prefab", "Window", UILabel.None)]
    public class UIActvGuildContestResult: UIBase<UIActvGuildContestResultData>
    {
        private GuildContestVs mGuildContestVs;
        private UILedgerGuildContestScore mUILedgerGuildContestScore;
        // 控件列表
        protected GameObject mGoGuildContestVs;
        protected GameObject mGoUILedgerGuildContestScore;
        /// <summary>
        /// Node lookup runs first because both widgets are created on the nodes it assigns.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mGuildContestVs = WidgetContainer.AddSingle<GuildContestVs>(mGoGuildContestVs);
            mUILedgerGuildContestScore = WidgetContainer.AddSingle<UILedgerGuildContestScore>(mGoUILedgerGuildContestScore);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        // logic

        private void RefreshView()
        {
            // Left and right values each come from the matching UnionBattleResult, so the sides
            // shown follow the order of the two results.
            mGuildContestVs.SetData(Data.ActivityId, Data.BattleUniqueID, Data.LeftUnionResult.unionID,
                Data.RightUnionResult.unionID, Data.LeftUnionResult.score, Data.RightUnionResult.score,
                Data.LeftUnionResult.dirBattleResults, Data.RightUnionResult.dirBattleResults, true);
            mUILedgerGuildContestScore.SetData(Data.LeftUnionResult.dirBattleResults, Data.RightUnionResult.dirBattleResults);
        }

        private void OnBtnReportTrigger(GameObject go, PointerEventData data)
        {
            // The same results dictionaries are handed over, so the report window reads the
            // direction win flags this window displayed.
            WndMgr.Show<UIActvGuildContestReport>(new UIActvGuildContestReportData
            {
                BattleUniqueID = Data.BattleUniqueID,
                LeftUnionID = Data.LeftUnionResult.unionID,
                RightUnionID = Data.RightUnionResult.unionID,
                LeftScore = Data.LeftUnionResult.score,
                RightScore = Data.RightUnionResult.score,
                ActivityID = Data.ActivityId,
                LeftDirBattleResults = Data.LeftUnionResult.dirBattleResults,
                RightDirBattleResults = Data.RightUnionResult.dirBattleResults
            });
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region  自动节点加载

        protected GameObject mBtnReport;
        protected GameObject mBtnConfirm;
        // 按钮列表
        private void OnAutoLoad()
        {
            // Button nodes are stored in mBtnReport and mBtnConfirm as their click handlers are
            // wired.
            mGoGuildContestVs = GameObject.FindByFullPath("Root/Animation/GuildContestVs");
            mGoUILedgerGuildContestScore = GameObject.FindByFullPath("Root/Animation/UILedgerGuildContestScore");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick,GameObject,"Root/Animation/Down/BtnReport", OnBtnReportTrigger, out mBtnReport);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick,GameObject,"Root/Animation/Down/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }
        #endregion

    }
}
