/*
 * Shows one match between two unions as a left-versus-right panel: the two union names, server
 * labels and symbols, plus either a VS image (no battle yet) or the score with a victory mark.
 * OnLoad looks up the child objects and then wraps the two symbol objects as widgets. Either
 * SetData overload stores the match state in fields and calls RefreshView, which derives
 * everything visible from those fields. The battle-report button then reads the same fields to
 * open the report window, so it always reflects the most recent SetData call.
 */
using alteria;
using DG.Tweening;
using Framework;
using GameCommon;
using GameEvent;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/ActvGuildContest/GuildContestVs.prefab")]
    public class GuildContestVs : UIWidget
    {
        // 左方第一个比试的军团ID
        long mLeftUnionID;
        // 右方第一个比试的军团ID
        long mRightUnionID;
        // 左方积分
        long mLeftScore;
        // 右方积分
        long mRightScore;
        // 战斗唯一ID
        long mBattleUniqueID;
        // 是否强制隐藏战报按钮
        bool mForceHideReportBtn;
        // 两边军团的本方向5V5的积分和
        public Dictionary<int, GvGDirBattleResult> mLeftDirBattleResults;
        public Dictionary<int, GvGDirBattleResult> mRightDirBattleResults;
        // 活动ID
        long mActivityID;
        UIAllianceSymbolUnit mLeftUIAllianceSymbolUnit;
        UIAllianceSymbolUnit mRightUIAllianceSymbolUnit;

        GameObject mGoUIAllianceSymbolUnitLeft;
        GameObject mGoUIAllianceSymbolUnitRight;
        GameObject mGoVictoryLeft;
        GameObject mGoVictoryRight;
        GARBEZOText mTextResult;
        Image mImageVs;
        GARBEZOText mTextServerLeft;
        GARBEZOText mTextNameLeft;
        GARBEZOText mTextServerRight;
        GARBEZOText mTextNameRight;
        GameObject mBtnPlayBack;
        GameObject mBtnBattleReport;

        public GuildContestVs()
        {
        }

        public GuildContestVs(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// OnAutoLoad must run first, because the symbol widgets are built on the GameObjects it
        /// finds.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mLeftUIAllianceSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnitLeft);
            mRightUIAllianceSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnitRight);
        }

        void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnitLeft = mGo.FindByFullPath("Left/UIAllianceSymbolUnit");
            mGoUIAllianceSymbolUnitRight = mGo.FindByFullPath("Right/UIAllianceSymbolUnit");
            mGoVictoryLeft = mGo.FindByFullPath("Left/Victory");
            mGoVictoryRight = mGo.FindByFullPath("Right/Victory");
            mTextResult = mGo.GetComponent<GARBEZOText>("txt_Result");
            mImageVs = mGo.GetComponent<Image>("Bg/ImgVs");
            mTextServerLeft = mGo.GetComponent<GARBEZOText>("Left/server");
            mTextNameLeft = mGo.GetComponent<GARBEZOText>("Left/Name");
            mTextServerRight = mGo.GetComponent<GARBEZOText>("Right/server");
            mTextNameRight = mGo.GetComponent<GARBEZOText>("Right/Name");
            mBtnPlayBack = mGo.FindByFullPath("BtnPlayBack");
            // The play-back button is wired here, but RefreshView hides it on every refresh.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnPlayBack, OnBtnPlayBackTrigger, false);
            mBtnBattleReport = mGo.FindByFullPath("BtnBattleReport");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBattleReport, OnBtnBattleReportTrigger, false);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// After the base cleanup, also asks the global event manager to drop this widget as a
        /// listener.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// 设置显示数据
        /// </summary>
        /// <param name="battleUniqueID"></param>
        /// <param name="leftUnionID"></param>
        /// <param name="rightUnionID"></param>
        /// <param name="leftScore"></param>
        /// <param name="rightScore"></param>
        /// <param name="leftDirBattleResults">左方本方向的比试结果</param>
        /// <param name="rightDirBattleResults">右方本方向的比试结果</param>
        /// <param name="forceHideReportBtn">是否强制隐藏战报按钮</param>
        public void SetData(long activityID, long battleUniqueID, long leftUnionID, long rightUnionID, long leftScore, long rightScore, Dictionary<int, GvGDirBattleResult> leftDirBattleResults, Dictionary<int, GvGDirBattleResult> rightDirBattleResults, bool forceHideReportBtn = false)
        {
            // Shows the widget before filling it, so a hidden panel becomes visible on every
            // SetData call.
            if (!IsActive) Show();
            this.mLeftUnionID = leftUnionID;
            this.mRightUnionID = rightUnionID;
            this.mLeftScore = leftScore;
            this.mRightScore = rightScore;
            this.mBattleUniqueID = battleUniqueID;
            this.mForceHideReportBtn = forceHideReportBtn;
            this.mLeftDirBattleResults = leftDirBattleResults;
            this.mRightDirBattleResults = rightDirBattleResults;
            this.mActivityID = activityID;
            RefreshView();
        }

        /// <summary>
        /// 设置显示数据
        /// </summary>
        /// <param name="battleResultInfo"></param>
        /// <param name="forceHideReportBtn">是否强制隐藏战报按钮</param>
        public void SetData(long activityID, GvGScheduleBattleResultInfo battleResultInfo, bool forceHideReportBtn = false)
        {
            // A null result returns before Show, leaving the widget's visibility and previous data
            // unchanged.
            if (battleResultInfo == null) return;
            if (!IsActive) Show();
            this.mLeftUnionID = battleResultInfo.leftUnionID;
            this.mRightUnionID = battleResultInfo.rightUnionID;
            this.mLeftScore = battleResultInfo.leftScore;
            this.mRightScore = battleResultInfo.rightScore;
            this.mBattleUniqueID = battleResultInfo.battleUniqueID;
            this.mForceHideReportBtn = forceHideReportBtn;
            this.mLeftDirBattleResults = battleResultInfo.leftDirBattleResults;
            this.mRightDirBattleResults = battleResultInfo.rightDirBattleResults;
            this.mActivityID = activityID;
            RefreshView();
        }

        /// <summary>
        /// 刷新显示
        /// </summary>
        void RefreshView()
        {
            // Name and symbol are filled through the union cache helper, while the server label is
            // set only when the callback delivers the cache entry with its serverId.
            UIHelper.ShowUnionBasicCacheInfo(mLeftUnionID, mTextNameLeft, mLeftUIAllianceSymbolUnit,
                null, "", (cache)=>
                {
                    mTextServerLeft.text = UIHelper.GetServerName(cache.serverId);
                });
            UIHelper.ShowUnionBasicCacheInfo(mRightUnionID, mTextNameRight, mRightUIAllianceSymbolUnit, null, "", (cache)=> 
                {
                    mTextServerRight.text = UIHelper.GetServerName(cache.serverId);
                });
            // Both buttons start hidden on each refresh, so the report button is only turned back
            // on by the branch below and never stays visible from an earlier match.
            mBtnPlayBack.SetActive(false);
            mBtnBattleReport.SetActive(false);
            // A positive battle ID means the match has a result; zero or a negative ID shows the
            // pre-battle VS state.
            if (mBattleUniqueID > 0)
            {
                mImageVs.gameObject.SetActive(false);
                // A tie shows no victory mark: 3 vs 3 hides both, while 5 vs 2 shows only the left
                // one.
                mGoVictoryLeft.SetActive(mLeftScore > mRightScore);
                mGoVictoryRight.SetActive(mRightScore > mLeftScore);
                mTextResult.text = LocalizationMgr.Format("Text_GvG_Score", mLeftScore, mRightScore);
                mTextResult.gameObject.SetActive(true);
                if (!mForceHideReportBtn)
                {
                    // The report is offered only to members of one of the two unions in this
                    // match; anyone else never sees the button.
                    var curUnionID = Logic.G.Player.GetMeta<UnionMeta>().UnionID;
                    mBtnBattleReport.SetActive(curUnionID == mLeftUnionID || curUnionID == mRightUnionID);
                }
            }
            else
            {
                mImageVs.gameObject.SetActive(true);
                mGoVictoryLeft.SetActive(false);
                mGoVictoryRight.SetActive(false);
                mTextResult.gameObject.SetActive(false);
            }
            // The force flag overrides both branches, so the report button stays hidden whatever
            // the battle state.
            if (mForceHideReportBtn)
            {
                mBtnBattleReport.SetActive(false);
            }
        }

        /// <summary>
        /// 点击战报按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnBattleReportTrigger(GameObject go, PointerEventData data)
        {
            // Copies the current match fields into the report window's input, so the report shows
            // the data from the last SetData.
            var reportData = new UIActvGuildContestReportData
            {
                BattleUniqueID = mBattleUniqueID,
                LeftUnionID = mLeftUnionID,
                RightUnionID = mRightUnionID,
                LeftScore = mLeftScore,
                RightScore = mRightScore,
                LeftDirBattleResults = mLeftDirBattleResults,
                RightDirBattleResults = mRightDirBattleResults,
                ActivityID = mActivityID
            };
            WndMgr.Show<UIActvGuildContestReport>(reportData);
        }

        /// <summary>
        /// 点击回放按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnPlayBackTrigger(GameObject go, PointerEventData data)
        {
        }
    }
}
