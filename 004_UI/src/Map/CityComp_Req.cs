/*
 * Builds and sends the city's server requests, picks the prefab for the city skin, keeps the
 * damage-fire effect in step with home city HP, and holds the pending go-to state. Each request
 * method sends one message through Master, and its reply is handled in the message handlers of
 * this class. A go-to request whose target is not loaded stores the target, callback and smooth
 * flag. The ack handler or OnWaitingUnitEnterScene later uses that state and then clears it with
 * ResetGoToWorldPos.
 */
using alteria;
using GameCommon;
using Cfg = GameCommon.Cfg;
using Const = GameCommon.Const;
using GameEvent;
using UI;
using UnityEngine;

namespace Map
{
    public partial class CityComp
    {
        // 请求获取Mesh寻路路径
        public void ReqGetMeshPaths(long targetID, Vector3 targetPos, int resIndex)
        {
            // The reply is passed on by OnGetMeshPathsAck as an event, and only when it succeeds.
            GetMeshPathsReq req = new GetMeshPathsReq()
            {
                obstacleID = targetID,
                targetPos = new alteria.Vec3(){V3 = targetPos},
                resIndex = resIndex
            };
            Master.SendUnitMsgToServer(req);
        }
        
        public string GetSkinPrefab()
        {
            long curTime = GameTime.Time;
            long expireTime = mCityUnitInfo.citySkinExpireTime;

            int skinId = mCityUnitInfo.citySkinId;
            // A skin id of 0, or an expiry time that has passed, falls back to the default skin
            // for the player level. An expiry of 0 or below never expires. The fallback id is
            // written back into the city record.
            if (skinId == 0 || (expireTime > 0 && curTime > expireTime))
            {
                skinId = Const.SkinConst.GetDefaultSkinId(1, mCityUnitInfo.playerLevel);
                mCityUnitInfo.citySkinId = skinId;
            }

            var cfg = Cfg.CSkin.I(skinId);
            // Uses the unit config prefab when no skin config exists for the id.
            return cfg?.DKPrefab  ??  this.Master.UnitConfig.DKPrefab;
        }
        
        public void ReqGoToWorldByUnitId(long unitId, System.Action action = null, bool smooth = true)
        {
            var unit = this.GetSystem<Map.UnitSystem>().GetUnit(unitId);
            // Any earlier pending request is dropped first, so only the latest target can fire a
            // callback.
            ResetGoToWorldPos();
            if (unit is not null)
            {
                // The unit is already loaded, so the camera moves straight to it with no server
                // round trip.
                Master.BelongScene.GetSystem<WorldCameraSystem>()?.MoveToLookTargetCurHeight(unit.Position, smooth,
                    action);
            }
            else
            {
                // The target is unknown here. The server is asked where it is, and these fields
                // wait for OnGoToWorldByUnitIDAck.
                mSmooth = smooth;
                mGoToUnitID = unitId;
                mGoToWorldPosAction = action;
                GoToWorldByUnitIDReq req = new GoToWorldByUnitIDReq
                {
                    unitID = unitId
                };
                Master.SendUnitMsgToServer(req);
            }
        }
        
        public void ReqPullWonderOccupyRecords(long unitID)
        {
            PullWonderOccupyRecordsReq req = new(){unitId = unitID};
            Master.SendUnitMsgToServer(req);
        }

        public void ReqGatheringUnit(int gatheringCfgID, int maxCount = 1)
        {
            FindGatheringUnitReq req = new FindGatheringUnitReq()
            {
                startPoint = new Vec3() { V3 = Master.Position },
                maxDistance = 7200,
                gatheringCfgID = gatheringCfgID,
                maxFindCount = maxCount,
                seaArea = Logic.G.CurSeaArea,
            };

            Master.SendUnitMsgToServer(req);
        }
        
        public void ReqRallyMonsterUnit(int typID, int maxCount = 1)
        {
            FindRallyMonsterUnitReq req = new FindRallyMonsterUnitReq()
            {
                startPoint = new Vec3() { V3 = Master.Position },
                typID = typID,
                maxFindCount = maxCount,
                seaArea = Logic.G.CurSeaArea,
            };

            Master.SendUnitMsgToServer(req);
        }
        
        public void RequestMiniMapUnitInfos()
        {
            PullMiniMapUnitInfosReq req = new PullMiniMapUnitInfosReq
            {
                unitID = this.Master.ID,
            };
            Master.SendUnitMsgToServer(req);
        }

        /// <summary> 显示状态特效 </summary>
        public void ShowEffectInfo(bool isForceShow = false)
        {
            // Below or above full HP, the fire effect is created only when none exists or
            // isForceShow is set. A forced refresh cancels the old effect first, so only one is
            // ever kept in the identifier. At full HP the effect is removed.
            if (this.HomeCityHp != Cfg.CConstCfg.Instance.HomecityHP)
            {
                if (mFireEffectIdentifier == default || isForceShow)
                {
                    CancelFireEffect();
                    mFireEffectIdentifier = this.GetComponent<DisplayComp>()
                        .CreateMountPointEffect("DK_FX_Fire_01", "EffectRoot", Vector3.zero);
                }
                return;
            }
            CancelFireEffect();
        }

        /// <summary>
        /// Resetting the identifier to default marks that no effect is active, which ShowEffectInfo
        /// checks before creating a new one.
        /// </summary>
        private void CancelFireEffect()
        {
            this.GetComponent<DisplayComp>().CancelEffect(mFireEffectIdentifier);
            mFireEffectIdentifier = default;
        }

        private void ResetGoToWorldPos()
        {
            mGoToWorldPosAction = null;
            mGoToUnitID = 0;
            mSmooth = false;
        }

        /// <summary>
        /// Runs when the unit system reports that an awaited unit has entered the scene. It fires
        /// the stored callback only for the pending target and then clears the state, so the camera
        /// callback in the ack handler finds nothing left to run.
        /// </summary>
        private void OnWaitingUnitEnterScene(long unitID)
        {
            if (unitID != mGoToUnitID)
                return;

            mGoToWorldPosAction?.Invoke();
            ResetGoToWorldPos();
        }
    }
}
