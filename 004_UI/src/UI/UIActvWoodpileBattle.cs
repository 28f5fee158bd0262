/*
 * Plays back the results of a batch of boss challenges as a list of records that appears one row
 * at a time, then offers follow-up actions. Open decodes the replay payload and shows the window.
 * OnShown starts an async playback tied to a cancellation token, which CancelPlay stops when the
 * window hides or the player skips. Playback reveals rows individually until the viewport is full,
 * then sets the full count and scrolls to the last row; OnDisplayOver then switches the buttons
 * and settles the list. Closing after a win may push equipment windows for the ship first.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Activity;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

#region Node
namespace UI
{
    /// <summary>
    /// Window input built by Open: count is the number of record rows, and isSuccess also flags the
    /// last row.
    /// </summary>
    public class UIActvWoodpileBattleData : UIData
    {
        public long activityId;
        public int count;
        public bool isSuccess;
        public int shipId;
        public alteria.ReplayInfos replayInfo;
    }

    [GameCommon.Identifier(1623310324), UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWoodpileBattle.prefab", "Window", UILabel.None)]
    public class UIActvWoodpileBattle : UIBase<UIActvWoodpileBattleData>
    {
        /// <summary>
        /// Owns the current playback; it is replaced on each show and cancelled and disposed by
        /// CancelPlay.
        /// </summary>
        private System.Threading.CancellationTokenSource mTokenSource;
        /// <summary>
        /// Delay between revealed rows in milliseconds; it is also the scroll time per extra row
        /// past the viewport.
        /// </summary>
        private const int ANIMATION_INTERVAL = 500;
        /// <summary>
        /// Seconds for the final scroll to the last row in OnDisplayOver.
        /// </summary>
        private const float SCROLL_TIME = 0.2f;

        protected GameObject mGoUIWoodpileRecordItem;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopScrollRect;
        protected GARBEZOText mGARBEZOTextAttackTitle;
        protected GameObject mBtnJump;
        protected GameObject mBtnOver;
        protected GameObject mBtnUIBtnAttack;

        /// <summary>
        /// Record rows come from a recycled template; the scroll rect calls
        /// RefreshWoodpileRecordItem for each row it draws.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIWoodpileRecordItem>(mLoopVerticalScrollRectLoopScrollRect, mGoUIWoodpileRecordItem, RefreshWoodpileRecordItem, base.WidgetContainer);
        }
        
        /// <summary>
        /// Rows are numbered from 1 while indices start at 0, and only the last row is flagged,
        /// only on a win. E.g. count 3 and a win: index 2 shows number 3 with the flag set.
        /// </summary>
        private void RefreshWoodpileRecordItem(UIWoodpileRecordItem unit, int index)
        {
            unit.Refresh(index + 1, index == Data.count -1 && Data.isSuccess, Data.activityId);
            unit.onClickReplay = OnClickReplay;
        }

        /// <summary>
        /// Any earlier playback is cancelled before a fresh token starts a new one, so two runs
        /// don't drive the list together.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            CancelPlay();
          
            mTokenSource = new System.Threading.CancellationTokenSource();
            StartPlay(Data.count, mTokenSource.Token).Forget();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            CancelPlay();
        }

        /// <summary>
        /// The null-conditional calls let this run when no playback exists; clearing the field
        /// makes a later call do nothing.
        /// </summary>
        private void CancelPlay()
        {
            mTokenSource?.Cancel();
            mTokenSource?.Dispose();
            mTokenSource = null;
        }

        /// <summary>
        /// Waits one interval, then reveals rows one by one until showCount rows fill the viewport.
        /// If more remain, it sets the full count, scrolls to the last row over one interval per
        /// extra row, and waits one interval less than that scroll. E.g. viewport 600, row 100,
        /// count 10: showCount is 6, rows 1–6 appear at 500 ms steps, then a 2 s scroll to index 9
        /// runs with a 1500 ms wait. A cancelled token ends the run at the check or inside a delay,
        /// so OnDisplayOver is reached only by an uncancelled run.
        /// </summary>
        private async UniTask StartPlay(int count, CancellationToken token = default)
        {
            OnDisplayStart();
            float viewHeight = mLoopVerticalScrollRectLoopScrollRect.viewport.rect.height;
            float itemHeight = ((RectTransform)mGoUIWoodpileRecordItem.transform).rect.height;
            // Rounded up, so a partly visible row counts toward filling the viewport.
            int showCount = Mathf.CeilToInt(viewHeight / itemHeight);
            
            await UniTask.Delay(ANIMATION_INTERVAL, cancellationToken: token);

            for (int i = 1; i <= count; i++)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (showCount >= i)
                {
                    mLoopVerticalScrollRectLoopScrollRect.totalCount = i;
                    mLoopVerticalScrollRectLoopScrollRect.RefreshCells(true);

                    await UniTask.Delay(ANIMATION_INTERVAL, cancellationToken: token);
                }
                else
                {
                    mLoopVerticalScrollRectLoopScrollRect.totalCount = count;
                    mLoopVerticalScrollRectLoopScrollRect.RefreshCells(true);
                    
                    int playInternalTotalMilliseconds = ANIMATION_INTERVAL * (count - showCount);
                    mLoopVerticalScrollRectLoopScrollRect.ScrollToCellWithinTime(count - 1, playInternalTotalMilliseconds / 1000f);
                    await UniTask.Delay(playInternalTotalMilliseconds - ANIMATION_INTERVAL,
                        cancellationToken: token);
                    break;
                }
            }

            OnDisplayOver();
        }

        /// <summary>
        /// The skip button appears only for more than one record; both result buttons stay hidden,
        /// and the list is emptied before rows are revealed.
        /// </summary>
        private void OnDisplayStart()
        {
            mBtnJump.SetActive(Data.count > 1);
            mBtnOver.SetActive(false);
            mBtnUIBtnAttack.SetActive(false);
            
            mLoopVerticalScrollRectLoopScrollRect.ClearCells();
        }

        /// <summary>
        /// Shows the close button, and the attack button only after a loss, labelled by the same
        /// 10-count threshold the attack handler uses. It then shows every record and scrolls to
        /// the last one in SCROLL_TIME. It runs both at the natural end and after a skip.
        /// </summary>
        private void OnDisplayOver()
        {
            mBtnJump.SetActive(false);
            mBtnOver.SetActive(true);
            mBtnUIBtnAttack.SetActive(!Data.isSuccess);

            long challengeCount =
                G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseChallengeCount(Data.activityId, out long refreshTime);
            if (challengeCount >= 10)
            {
                mGARBEZOTextAttackTitle.text = "Text_Actv_EquipSell_Challenge_Btn10";
            }
            else
            {
                mGARBEZOTextAttackTitle.text = "Text_Actv_EquipSell_Challenge_Btn";
            }
            
            mLoopVerticalScrollRectLoopScrollRect.totalCount = Data.count;
            mLoopVerticalScrollRectLoopScrollRect.RefreshCells(null);
            mLoopVerticalScrollRectLoopScrollRect.ScrollToCellWithinTime(Data.count - 1, SCROLL_TIME);
        }

        #region Event Handler

        /// <summary>
        /// Stops playback first, so the running task cannot reveal more rows after the full list is
        /// shown.
        /// </summary>
        private void OnBtnJumpTrigger(GameObject go, PointerEventData data)
        {
            CancelPlay();
            OnDisplayOver();
        }

        /// <summary>
        /// After a win, equipment windows are pushed before this window closes.
        /// </summary>
        private void OnBtnOverTrigger(GameObject go, PointerEventData data)
        {
            if (Data.isSuccess)
            {
                OpenUpgradeWnd();
            }
            
            CloseSelf();
        }

        /// <summary>
        /// Challenges ten times when the stored challenge count is 10 or more, otherwise once; e.g.
        /// a count of 7 → 1 challenge.
        /// </summary>
        private void OnBtnUIBtnAttackTrigger(GameObject go, PointerEventData data)
        {
            long challengeCount =
                G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseChallengeCount(Data.activityId, out long refreshTime);
            int countTime = challengeCount >= 10 ? 10 : 1;
            UIHelper.ChallengeShipEquipExercise(Data.activityId, countTime);
        }

        /// <summary>
        /// Replay stays unavailable when Open produced no replay data.
        /// </summary>
        private void OnClickReplay()
        {
            if (Data.replayInfo == null)
            {
                return;
            }

            WndMgr.Show<UIExerciseBattleReplay>(new UIExerciseBattleReplayData()
            {
                replayInfos = Data.replayInfo, showTotalDamage = false, isShipEquipBattle= true
            }); 
        }

        #endregion

        /// <summary>
        /// Looks up the activity's term id, then checks every equipment on the result ship and
        /// pushes one receive window for each affix carrying that term. Several matching affixes
        /// push several windows; no match pushes none.
        /// </summary>
        private void OpenUpgradeWnd()
        {
            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();

            alteria.ShipDetailData shipDetailData = shipMeta.GetShipData(Data.shipId);
            int shipEquipSellTermId = ActivityUtils.GetShipEquipSellTermId(G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId).cfgID);
            foreach (var kv in shipDetailData.equips)
            {
                var shipEquipData = shipMeta.GetShipEquip(kv.Value);
                foreach (var affxiData in shipEquipData.affixDatas)
                {
                    if (affxiData.termId == shipEquipSellTermId)
                    {
                        WndMgr.Push<UIShipEquipReceive>(new UIShipEquipReceiveData()
                        {
                            isSkillDisplay = true,
                            equipData = shipEquipData,
                        });
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Decodes the replay string from Base64 and converts the bytes with ProtoUtility. A null
        /// or empty string, or a message of another type, leaves replayInfo null.
        /// </summary>
        public static void Open(long activityId, int count, bool success, int shipId, string replayInfo)
        {
            alteria.ReplayInfos replayInfos = null;
            if (!string.IsNullOrEmpty(replayInfo))
            {
                object desMsg = ProtoUtility.BytesToMsg(System.Convert.FromBase64String(replayInfo));
                replayInfos = desMsg as alteria.ReplayInfos;
            }
            
            WndMgr.Show<UIActvWoodpileBattle>(new UIActvWoodpileBattleData()
            {
                activityId = activityId, count = count, isSuccess = success, shipId = shipId, replayInfo = replayInfos
            });
        }

        /// <summary>
        /// Paths are relative to the window root; all three buttons sit under Animation/BtnJump.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIWoodpileRecordItem = GameObject.FindByFullPath("Animation/LoopScrollRect/Viewport/Content/UIWoodpileRecordItem");
            mLoopVerticalScrollRectLoopScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/LoopScrollRect");
            mGARBEZOTextAttackTitle = GameObject.GetComponent<GARBEZOText>("Animation/BtnJump/UIBtnAttack/title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/BtnJump/Jump", OnBtnJumpTrigger, out mBtnJump);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/BtnJump/Over", OnBtnOverTrigger, out mBtnOver);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/BtnJump/UIBtnAttack", OnBtnUIBtnAttackTrigger, out mBtnUIBtnAttack);
        }

    }
} 

#endregion
