/*
 * Plays the visual sequence for a unit teleport: a vanish effect at the old position, then an
 * appear effect at the new one, moving the unit and toggling its visibility along the way.
 * Requests are merged per unit ID in a dictionary, so a disappear and an appear for the same unit
 * share one running sequence, and only the call that creates the entry starts it. All sequences
 * share one cancellation source; Clear cancels it and drops pending entries. When the local player
 * is the operator, the camera follows the effects and OnFinishMine fires at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using UI;
using UnityEngine;

namespace Map
{
    public class TeleportUnitEffectPlayer
    {
        /// <summary>
        /// Per-unit request state filled in by the Do methods; the two flags record which halves of
        /// the sequence were requested.
        /// </summary>
        private class TeleportUnitInfo
        {
            public MapSceneHandle sceneHandle;
            public long unitID;
            public Vector3 originalPos;
            public Vector3 newPos;
            public bool playDisappear;
            public bool playAppear;
            public long operatorPlayerID;
        }

        /// <summary>
        /// Raised only for sequences whose operator is the local player, after the unit's entry has
        /// been removed.
        /// </summary>
        public event Action OnFinishMine;

        private CancellationTokenSource mCts;
        private Dictionary<long, TeleportUnitInfo> mTeleportUnitInfos = new Dictionary<long, TeleportUnitInfo>();

        public void PlayEffect(MapSceneHandle sceneHandle, long unitID, long operatorPlayerID, Vector3 oldPos, Vector3 newPos)
        {
            // Disappear runs first, so it creates the entry and starts the sequence; the appear
            // call then only fills in newPos and playAppear, which the running task reads after
            // the disappear half.
            DoTeleportUnitDisappear(sceneHandle, unitID, oldPos, operatorPlayerID);
            DoTeleportUnitAppear(sceneHandle, unitID, newPos, operatorPlayerID);
        }

        public void Clear()
        {
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
            
            mTeleportUnitInfos.Clear();
        }

        private void DoTeleportUnitDisappear(MapSceneHandle sceneHandle, long unitID, Vector3 pos, long operatorPlayerID)
        {
            var unit = sceneHandle.GetSystem<UnitSystem>()?.GetUnit(unitID);
            if (unit == null)
            {
                return;
            }

            // A unit whose origin sea area doesn't match the current one is skipped, so nothing
            // plays for it.
            if (!SeaAreaConst.IsMatched(unit.OriginSeaArea, Logic.G.CurSeaArea))
            {
                return;
            }
            
            // The source is created again on demand after Clear.
            mCts ??= new CancellationTokenSource();
            var needStart = false;
            if (!mTeleportUnitInfos.TryGetValue(unitID, out var info))
            {
                info = new TeleportUnitInfo()
                {
                    unitID = unitID,
                };
                mTeleportUnitInfos.Add(unitID, info);
                needStart = true;
            }

            info.sceneHandle = sceneHandle;
            info.originalPos = pos;
            info.playDisappear = true;
            // A later call overwrites the operator, but the running sequence has already fixed
            // isMine.
            info.operatorPlayerID = operatorPlayerID;
            if (needStart)
            {
                PlayTeleportUnitAsync(info, mCts.Token).Forget();
            }
        }

        private void DoTeleportUnitAppear(MapSceneHandle sceneHandle, long unitID, Vector3 pos, long ntfOperatorPlayerID)
        {
            var unit = sceneHandle.GetSystem<UnitSystem>()?.GetUnit(unitID);
            if (unit == null)
            {
                return;
            }
            
            if (!SeaAreaConst.IsMatched(unit.OriginSeaArea, Logic.G.CurSeaArea))
            {
                return;
            }

            mCts ??= new CancellationTokenSource();
            var needStart = false;
            if (!mTeleportUnitInfos.TryGetValue(unitID, out var info))
            {
                info = new TeleportUnitInfo()
                {
                    unitID = unitID,
                };
                mTeleportUnitInfos.Add(unitID, info);
                needStart = true;
            }

            info.sceneHandle = sceneHandle;
            info.newPos = pos;
            info.playAppear = true;
            info.operatorPlayerID = ntfOperatorPlayerID;
            if (needStart)
            {
                PlayTeleportUnitAsync(info, mCts.Token).Forget();
            }
        }

        private async UniTaskVoid PlayTeleportUnitAsync(TeleportUnitInfo info, CancellationToken token)
        {
            // Computed once when the sequence starts; later operator changes are not seen.
            var isMine = info.operatorPlayerID == Logic.G.PlayerID;
            if (info.playDisappear)
            {
                await PlayTeleportUnitDisappearAsync(info.sceneHandle, info.unitID, info.originalPos, isMine, token);
            }

            if (info.playAppear)
            {
                var city = info.sceneHandle.GetSystem<UnitSystem>()?.GetUnit(info.unitID);
                // Appear-only case: the unit is hidden and the sequence waits 1.7 s, the same as
                // the 1.2 + 0.5 s the disappear half waits.
                if (city != null && !info.playDisappear)
                {
                    city.GetComponent<DisplayComp>().SetVisible(false);
                    await UniTask.Delay(TimeSpan.FromSeconds(1.7), cancellationToken: token);
                }
                
                await PlayTeleportUnitAppear(info.sceneHandle, info.unitID, info.newPos, isMine, token);
            }

            // If the token is cancelled, an await throws and both this removal and OnFinishMine
            // are skipped; Clear empties the dictionary itself.
            mTeleportUnitInfos.Remove(info.unitID);
            if (isMine)
            {
                OnFinishMine?.Invoke();
            }
        }

        private static async UniTask PlayTeleportUnitDisappearAsync(MapSceneHandle sceneHandle, long unitID, Vector3 pos, bool moveCamera, CancellationToken token)
        {
            if (moveCamera)
            {
                await UIHelper.GoToWorldByPositionAsync(pos, token);
            }
            
            var effM = sceneHandle.GetSystem<EffectSystem>();
            // Without an EffectSystem no effect is created, but the delays and visibility changes
            // still run.
            effM?.CreateEffect("DK_Teleport_01", pos, Quaternion.identity, Vector3.one, true);
            // The unit is hidden 1.2 s into the vanish effect, and 0.5 s more pass before the
            // method returns.
            await UniTask.Delay(TimeSpan.FromSeconds(1.2f), cancellationToken: token);
            var city = sceneHandle.GetSystem<UnitSystem>()?.GetUnit(unitID);
            if (city != null)
            {
                var ds = city.GetComponent<DisplayComp>();
                ds?.SetVisible(false);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
        }

        private static async UniTask PlayTeleportUnitAppear(MapSceneHandle sceneHandle, long unitID, Vector3 pos, bool moveCamera, CancellationToken token)
        {
            if (moveCamera)
            {
                await UIHelper.GoToWorldByPositionAsync(pos, token);
            }
            
            var effM = sceneHandle.GetSystem<EffectSystem>();
            effM?.CreateEffect("DK_Teleport_02", pos, Quaternion.identity, Vector3.one, true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
            var city = sceneHandle.GetSystem<UnitSystem>()?.GetUnit(unitID);
            if (city != null)
            {
                // Position is set while the unit is still hidden, 0.5 s after the appear effect
                // starts, and the unit is shown immediately afterwards.
                city.Position = pos;
                var ds = city.GetComponent<DisplayComp>();
                ds?.SetVisible(true);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
            // Fired after a final 0.5 s, so a full sequence takes about 2.7 s plus any camera
            // moves.
            EventMgr.I.FireEvent(TEventType.OnTeleportCityComplete, unitID);
        }
    }
}
