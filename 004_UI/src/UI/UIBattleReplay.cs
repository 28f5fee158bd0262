using System;
using System.Threading;
using alteria;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    /// <summary>
    /// Battle replay screen: plays a fight's ReplayInfos through UIReplayUnit on a replay battle
    /// field, with both fighters' headers, the optional opening and closing NPC dialogues, and the
    /// settlement at the end (the route settlement for route fights, else the fight settlement).
    /// Written from its callers and its sibling UIExerciseBattleReplay.
    /// </summary>
    [GameCommon.Identifier(-1916134789)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/BattleReplay/UIBattleReplay.prefab", "Window", (UILabel)3)]
    public class UIBattleReplay : UIBase<UIBattleReplayData>
    {
        protected UnityEngine.GameObject mGoUIReplayUnit;
        protected UnityEngine.GameObject mGoUIReplayPlayerUnitLeft;
        protected UnityEngine.GameObject mGoUIReplayPlayerUnitRight;
        protected UnityEngine.GameObject mBtnBtnBack;
        protected UnityEngine.GameObject mBtnBtnSkip;

        Map.IBattleField mBattleField;
        UIReplayUnit mUIReplayUnit;
        UIReplayPlayerUnit[] mUIReplayPlayerUnits;

        void OnAutoLoad()
        {
            mGoUIReplayUnit = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/UIReplayUnit");
            mGoUIReplayPlayerUnitLeft = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Top/UIReplayPlayerUnitLeft");
            mGoUIReplayPlayerUnitRight = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Top/UIReplayPlayerUnitRight");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_back", OnBtnBtnBackTrigger, out mBtnBtnBack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_skip", OnBtnBtnSkipTrigger, out mBtnBtnSkip);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIReplayUnit = new UIReplayUnit(mGoUIReplayUnit)
            {
                onReplayBattleStart = OnReplayBattleStart,
                onRoundStart = OnRoundStart,
                onPerformEnd = OnPerformEnd,
                GetDamageUIPerform = OnDamageUIPerform
            };
            // Index 0 is the left header and 1 the right, matching the battle field's show index.
            mUIReplayPlayerUnits = new[]
            {
                new UIReplayPlayerUnit(mGoUIReplayPlayerUnitLeft),
                new UIReplayPlayerUnit(mGoUIReplayPlayerUnitRight)
            };
        }

        protected override void OnShown()
        {
            base.OnShown();
            mBtnBtnBack.SetActive(Data.showBackBtn);
            mBtnBtnSkip.SetActive(Data.ShowSkip);
            mUIReplayUnit.ReplayInfos = Data.replayInfos;
            mBattleField = Data.isArena
                ? new Map.ArenaBattleField(Data.replayInfos)
                : new Map.ReplayBattleFiled(Data.replayInfos) { IsRoute = Data.IsRoute };

            RefreshAsync(GetCancellationTokenOnHide()).Forget();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIReplayUnit.Hide();
            foreach (var playerUnit in mUIReplayPlayerUnits)
            {
                playerUnit.Hide();
            }
            // The battlefield is rebuilt on every show, so it is destroyed and dropped here.
            mBattleField?.Destroy();
            mBattleField = null;
        }

        /// <summary>
        /// Runs after OnShown with a token cancelled on hide; hiding mid-load ends the task quietly.
        /// </summary>
        async UniTaskVoid RefreshAsync(CancellationToken cancellationToken)
        {
            try
            {
                await mBattleField.InitAsync();
                cancellationToken.ThrowIfCancellationRequested();
                if (mBattleField == null)
                {
                    return;
                }
                mUIReplayUnit.Show(mBattleField, 0);
            }
            catch (OperationCanceledException)
            {
                D.I?.Debug("RefreshAsync canceled");
            }
        }

        /// <summary>
        /// The fighters exist once the battle starts; each header follows the unit shown on its side.
        /// </summary>
        void OnReplayBattleStart()
        {
            foreach (var unitId in mBattleField.ReplayUnitIds)
            {
                var unit = mBattleField.GetUnit(unitId);
                int showIndex = mBattleField.GetShowIndex(unitId);
                if (unit != null && showIndex >= 0 && showIndex < mUIReplayPlayerUnits.Length)
                {
                    mUIReplayPlayerUnits[showIndex].Show(unit);
                }
            }
        }

        /// <summary>
        /// The opening dialogue plays before the first round.
        /// </summary>
        void OnRoundStart(int roundIndex, System.Collections.Generic.List<UIReplayPerformBase> performQueue)
        {
            if (roundIndex == 0 && Data.startNpcDialogueID > 0)
            {
                performQueue.Add(new PlayNpcDialogueAction(Data.startNpcDialogueID, mUIReplayUnit.MoveNextPerform));
            }
        }

        /// <summary>
        /// A hit moves the strength bar of the header on the side of the unit that was hit.
        /// </summary>
        UIReplayPerformBase OnDamageUIPerform(long attackId, long hitId, long? showHp)
        {
            int showIndex = mBattleField.GetShowIndex(hitId);
            if (showIndex < 0 || showIndex >= mUIReplayPlayerUnits.Length)
            {
                return null;
            }
            return new DamageUIPerformBaseAction(mUIReplayPlayerUnits[showIndex], mBattleField, hitId, showHp);
        }

        void OnBtnBtnBackTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnBtnSkipTrigger(GameObject go, PointerEventData data)
        {
            mUIReplayUnit.SkipPerform();
        }

        /// <summary>
        /// The closing dialogue, when there is one, plays before the settlement. The back button
        /// shows once the replay is over, so a screen opened without it can still be left.
        /// </summary>
        void OnPerformEnd()
        {
            mBtnBtnBack.SetActive(true);
            if (Data.endNpcDialogueID > 0)
            {
                new PlayNpcDialogueAction(Data.endNpcDialogueID, ShowBattleResult).Start(out _);
                return;
            }
            ShowBattleResult();
        }

        /// <summary>
        /// A live fight settles as a win or a loss from the attacker's side, a watched replay as an
        /// End. Route fights open the route settlement with their rewards; the others open the
        /// fight settlement over this screen, with the arena score after a live arena fight.
        /// </summary>
        void ShowBattleResult()
        {
            if (mBattleField == null)
            {
                return;
            }
            var settlementType = UIFightSettlementData.SettlementType.End;
            if (Data.replayType == UIBattleReplayData.ReplayType.Fighting)
            {
                settlementType = mBattleField.IsWin ? UIFightSettlementData.SettlementType.Win : UIFightSettlementData.SettlementType.Lose;
            }

            if (Data.IsRoute)
            {
                WndMgr.Show<UIRouteBattleSettlement>(new UIRouteBattleSettlementData
                {
                    settlementType = settlementType,
                    rewardList = Data.rewardList,
                    routeCfgId = Data.routeCfgId,
                    routeLevel = Data.routeLevel,
                    activityId = Data.activityId
                });
                return;
            }

            UIFightSettlementData data = new UIFightSettlementData();
            data.settlementType = settlementType;
            if (Data.ShowArenaSettlement)
            {
                data.arenaScore = Data.replayInfos.fightInfos[0].arenaObtainScore.ToString();
            }
            mUIReplayUnit.FillHeroSkillData(data, Data.replayInfos);
            WndMgr.ShowAsSub<UIBattleReplay, UIFightSettlementPanel>(data);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, Map.PerformType, bool>(GameEvent.TEventType.OnReplayUnitPerformStateChange, OnReplayUnitPerformStateChange, this);
        }

        void OnReplayUnitPerformStateChange(long id, Map.PerformType performType, bool start)
        {
            mUIReplayUnit.OnReplayUnitPerformStateChange<UIBattleReplay>(id, performType, start);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
