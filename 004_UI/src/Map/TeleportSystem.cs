/*
 * Drives the flow of choosing a new map position for the player's city, the union ship or a new
 * building, and of sending the request. Each entry point runs only from Phase.None. It moves to
 * Prepare, pans the camera to the target and then calls StartTeleport. StartTeleport builds a
 * PlaceUnit, starts the OccupantsDisplayManager on it and opens the UICityTeleport window in
 * Picking. Confirming checks placement and sends the request, moving to Requesting on success. The
 * TeleportCity and TeleportShip events then set Playing or None, and the effect player's finish
 * callback returns the phase to None. Clean tears down the window, markers and place unit, but
 * leaves mPhase to its callers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using alteria;
using Cysharp.Threading.Tasks;
using Extend;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Services.Effect;
using GARBEZO;
using UI;
using UnityEngine;

namespace Map
{
    public class TeleportSystem : SceneSystem
    {
        /// <summary>
        /// Only None lets a new teleport start. Every public entry point checks it, so any other
        /// phase blocks all of them.
        /// </summary>
        private enum Phase
        {
            None,
            Prepare,
            Picking,
            Requesting,
            Playing,
        }

        /// <summary>
        /// Selection marker on the clicked sea surface; the default value means none is shown.
        /// </summary>
        private EffectIdentifier mSurfaceEffectIdentifier;

        private PlaceUnit mPlaceUnit;
        private OccupantsDisplayManager mOccupantsDisplayMgr;
        private Vector3 mTeleportPos;
        // Offline teleport 传送地点会有偏移，缓存此值原地激活坐标
        private Vector3 mTeleportCenter;
        private Phase mPhase;
        /// <summary>
        /// Decides in ConfirmTeleport between the building callback path and the city or ship
        /// request path.
        /// </summary>
        private TeleportFunctionType mFunctionType;
        /// <summary>
        /// Building cost shown in the teleport window. It is set only for expedition portals and
        /// cleared by Clean.
        /// </summary>
        private UITeleportBuildingExtraInfo mBuildingExtraInfo;

        private TeleportUnitEffectPlayer mTeleportUnitEffectPlayer;

        /// <summary>
        /// Created on first use and filled only while the player is in KvK.
        /// </summary>
        private List<EffectManager.EffectHandler> mBornAreaRangeEffectHandlers;
        
        public override void Initialize()
        {
            base.Initialize();

            mTeleportUnitEffectPlayer = new TeleportUnitEffectPlayer();
            // Ends the Playing phase when the effect player reports its finish.
            mTeleportUnitEffectPlayer.OnFinishMine += () => mPhase = Phase.None;
            mOccupantsDisplayMgr = new OccupantsDisplayManager();
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            // City and ship teleport results share one handler, which only updates the phase.
            EventMgr.I.RegisterEvent<Vector3, ErrorCode>(TEventType.TeleportCity, OnTeleportUnit, this);
            EventMgr.I.RegisterEvent<Vector3, ErrorCode>(TEventType.TeleportShip, OnTeleportUnit, this);
        }

        public override Task Destroy(bool removeFromDB)
        {
            // Events are unregistered first, then Clean tears down any open picking state, then
            // pending teleport effects are cleared.
            EventMgr.I.UnregisterEvent(this);

            Clean();

            mTeleportUnitEffectPlayer.Clear();
            
            return base.Destroy(removeFromDB);
        }

        /// <summary>
        /// 拾取海域迷雾
        /// </summary>
        public void PickSeaFace(Vector3 pos)
        {
            if (mPhase != Phase.None)
            {
                D.WarnFormat("ClickMapByPos: mPhase is not None: {0}", mPhase);
                return;
            }
            
            if (Logic.G.City == null)
            {
                return;
            }
            
            // Target and centre are both the clicked point here. Only the unit-based entry points
            // use a separate centre.
            mTeleportPos = pos;
            mTeleportCenter = pos;

            var displayComp = Logic.G.City.GetComponent<DisplayComp>();
            if (displayComp != null)
            {
                mSurfaceEffectIdentifier = displayComp.CreateEffect("DK_Select_1", pos);
            }
            
            // Set before the async camera move so that further clicks are rejected while it runs.
            mPhase = Phase.Prepare;

            UIHelper.GoToWorldByPositionAsync(pos, Scene.GetCancellationToken())
                .ContinueWith(() =>
                {
                    // The info panel opens only when UIMain is on top of its layer; otherwise the
                    // selection is cancelled and the phase returns to None. Closing the panel
                    // resets Prepare to None, but leaves Picking alone once a teleport button has
                    // started picking.
                    if (WndMgr.GetLayerTop(UIBase.GetLayer<UIMain>()) is UIMain _)
                    {
                        WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData
                        {
                            dataSource = UIMapUnitInfoData.DataSource.OceanSurface,
                            oceanSurfaceData = new UIMapUnitInfoData.OceanSurfaceData
                            {
                                position = pos,
                                onTeleportCity = () => StartTeleportCity(CConstCfg.Instance.FreedomTeleportItemID),
                                onTeleportShip = StartTeleportShip
                            }
                        }).OnHiddenCallback += OnMapUnitInfoPanelClosed;
                    }
                    else
                    {
                        CancelTeleport();
                    }
                });
        }

        public async UniTaskVoid GoToWorldByUnitIDAndStartTeleportAsync(long unitID, int teleportItemCfgID, bool isShip = false)
        {
            if (mPhase != Phase.None)
            {
                return;
            }

            // The target unit supplies the search centre. With isShip the occupy radius is that
            // unit's; otherwise it is the player city's.
            var unit = GetSystem<UnitSystem>().GetUnit(unitID);
            var city = G.City;
            if (unit == null || city == null)
            {
                D.ErrorFormat("GoToWorldByUnitIDAndStartTeleport Can't find unit: {0}", unitID);
                return;
            }

            mTeleportCenter = unit.Position;
            mPhase = Phase.Prepare;

            int range = CConstCfg.Instance.GuildTpRadius;
            int occupyRadius = isShip ? unit.UnitConfig.OccupyRadius : city.UnitConfig.OccupyRadius;
            alteria.SeaAreaFlag seaAreaFlag = G.Player.GetMeta<BasicMeta>().SeaArea;

            // Waits 500 ms, then picks the first free spot within GuildTpRadius of the centre.
            await UniTask.Delay(500, cancellationToken: Scene.GetCancellationToken());

            mTeleportPos = FindValidPos(mTeleportCenter, range, occupyRadius, seaAreaFlag);

            await UIHelper.GoToWorldByPositionAsync(mTeleportPos, Scene.GetCancellationToken());

            // The phase is already Prepare from before the awaits, so the None check at the top
            // blocks other calls during the delay.
            mPhase = Phase.Prepare;

            if (isShip)
            {
                StartTeleportShip();
            }
            else
            {
                StartTeleportCity(teleportItemCfgID);
            }

            // No info panel is open on this path, so a start that did not reach Picking frees the phase here.
            if (mPhase == Phase.Prepare)
            {
                mPhase = Phase.None;
            }
        }
        
        public async UniTaskVoid GoToWorldRandomPosAndStartTeleportAsync(Vector3 center)
        {
            if (mPhase != Phase.None)
            {
                return;
            }

            mPhase = Phase.Prepare;
            var cancellationToken = Scene.GetCancellationToken();
            // Polls every frame until the player city exists, because its occupy radius is needed
            // below. The phase is already Prepare, so other entry points are refused meanwhile.
            while (G.City == null)
            {
                await UniTask.NextFrame(cancellationToken);
            }
            
            mTeleportCenter = center;

            int range = CConstCfg.Instance.GuildTpRadius;
            int occupyRadius = G.City.UnitConfig.OccupyRadius;
            alteria.SeaAreaFlag seaAreaFlag = G.Player.GetMeta<BasicMeta>().SeaArea;

            await UniTask.Delay(500, cancellationToken: cancellationToken);

            mTeleportPos = FindValidPos(mTeleportCenter, range, occupyRadius, seaAreaFlag);

            await UIHelper.GoToWorldByPositionAsync(mTeleportPos, cancellationToken);

            mPhase = Phase.Prepare;

            StartTeleportCity(CConstCfg.Instance.RandomTeleportItemID);
        }

        public async UniTaskVoid StartCreateBuildingAsync(Vector3 center, int unitType, int typeid, Action<bool, Vector3> onConfirm)
        {
            if (mPhase != Phase.None)
            {
                // A caller that arrives while another teleport is in progress gets
                // onConfirm(false, center) at once.
                onConfirm?.Invoke(false, center);
                return;
            }
            
            D.InfoFormat("StartCreateBuildingAsync center:{0}, unitType:{1}, typeid:{2}", center, unitType, typeid);

            mFunctionType = TeleportFunctionType.Building;

            alteria.SeaAreaFlag seaAreaFlag = G.Player.GetMeta<BasicMeta>().SeaArea;
            mBuildingExtraInfo = null;
            
            Vector3 scale;
            IUnitConfigBase unitConfig;
            // Each unit type gives the config whose OccupyRadius and DKPrefab are used. Union
            // ships scale uniformly by ModelScale, so 1.5 gives (1.5, 1.5, 1.5). Expedition
            // portals also carry a metal block cost for the window.
            switch (unitType)
            {
                case (int)alteria.UnitType.UnitCity:
                    unitConfig = CUnitConfigCity.I(typeid);
                    scale = Vector3.one;
                    break;
                case (int)alteria.UnitType.UnitUnionShip:
                    var levelConfig = CUnionShipLevel.I(typeid);
                    var modelScale = levelConfig.ModelScale;
                    scale = new Vector3(modelScale, modelScale, modelScale);
                    unitConfig = levelConfig;
                    break;
                case (int)alteria.UnitType.UnitExpeditionPortal:
                    unitConfig = CUnitConfigCity.I(typeid);
                    scale = Vector3.one;
                    mBuildingExtraInfo = new UITeleportBuildingExtraInfo
                    {
                        costItemCfgID = (int)alteria.ItemCfgID.ItemCfgIDMetalBlock,
                        costNum = CConstCfg.Instance.ExpdPortalBuildCoast
                    };
                    break;
                // An unknown type logs and returns while the phase is still None, and onConfirm is
                // not called.
                default:
                    D.ErrorFormat("StartCreateBuilding Invalid unitType: {0}", unitType);
                    return;
            }

            mPhase = Phase.Prepare;

            await UniTask.Delay(500, cancellationToken: Scene.GetCancellationToken());

            // Searches a radius of 200 around the requested centre for a spot that fits the
            // building's occupy radius.
            var buildingPos = GetSystem<LocationSystem>().FindValidPos(center, 200, unitConfig.OccupyRadius, seaAreaFlag, false);
            D.InfoFormat("StartCreateBuildingAsync center:{0}, unitType:{1}, typeid:{2}, buildingPos: {3}", center, unitType, typeid,  buildingPos);
            await UIHelper.GoToWorldByPositionAsync(buildingPos, Scene.GetCancellationToken());

            mPhase = Phase.Prepare;

            // The building preview is a plain PlaceUnit whose RelocateHandler is onConfirm.
            // ConfirmTeleport calls it with the CanPlace result and the final position.
            StartTeleport(() =>
            {
                var placeUnit = new PlaceUnit
                {
                    RelocateHandler = onConfirm,
                };
                placeUnit.Create(unitConfig, unitConfig.DKPrefab, buildingPos, Quaternion.identity, scale);
                return placeUnit;
            }, (int)alteria.ItemCfgID.ItemCfgIDUnknown);
        }

        /// <summary>
        /// Walks the candidates from MapUtils.EnumeratePosAround in order and returns the first one
        /// the LocationSystem accepts for the given radius and sea area. If none fits, it returns
        /// the centre shifted by the radius along +x and -z, without checking that spot. For
        /// example, centre (100, 0, 100) with radius 5 gives (105, 0, 95).
        /// </summary>
        private Vector3 FindValidPos(Vector3 center, float range, float occupyRadius, SeaAreaFlag seaAreaFlag)
        {
            var locationSys = GetSystem<LocationSystem>();
            
            foreach (var pos in MapUtils.EnumeratePosAround(center, range, occupyRadius))
            {
                if (locationSys.CanPlaceOccupant(pos, occupyRadius, seaAreaFlag, true))
                {
                    return pos;
                }
            }
            
            return center + new Vector3(occupyRadius, 0, -occupyRadius);
        }

        private void OnMapUnitInfoPanelClosed()
        {
            if (mPhase == Phase.Prepare)
            {
                mPhase = Phase.None;
            }

            DestroySurfaceEffect();
        }

        /// <summary>
        /// The freedom teleport item gives drag range 0 and any other item gives GuildTpRadius. The
        /// range is passed to the place unit together with mTeleportCenter.
        /// </summary>
        private void StartTeleportCity(int teleportItemCfgID)
        {
            mFunctionType = TeleportFunctionType.Teleport;
            int dragRange = teleportItemCfgID == CConstCfg.Instance.FreedomTeleportItemID ? 0 : CConstCfg.Instance.GuildTpRadius;
            // The creator runs synchronously inside StartTeleport, so it uses the mTeleportPos
            // that is current at that call.
            StartTeleport(() =>
            {
                var city = Logic.G.City;
                var placeUnit = new PlaceLiveUnit();
                placeUnit.Create(mTeleportPos, city, dragRange, mTeleportCenter);
                return placeUnit;
            }, teleportItemCfgID);
        }

        private void StartTeleportShip()
        {
            var meta = Logic.G.Player.GetMeta<UnionMeta>();
            var errCode = meta.CheckCanTeleportUnionShip();
            // ErrorCode converts to bool and is true on success; on failure the tip is shown and
            // the phase stays Prepare until the info panel closes or the caller resets it.
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }

            var ownUnionShipUnit = Logic.G.CurScene.GetSystem<UnitSystem>().GetUnit(meta.UnionShipId);
            if (ownUnionShipUnit == null)
            {
                D.Error("StartTeleportShip: UnionShip unit not found");
                return;
            }
            // The ship preview always uses drag range 0 and the flagship teleport item.
            mFunctionType = TeleportFunctionType.TeleportShip;
            int dragRange = 0;
            StartTeleport(() =>
            {
                var placeUnit = new PlaceLiveUnit();
                placeUnit.Create(mTeleportPos, ownUnionShipUnit, dragRange, mTeleportCenter);
                return placeUnit;
            }, CConstCfg.Instance.FlagShipTeleportItemID);
        }

        /// <summary>
        /// Runs only from Prepare, so every caller sets Prepare right before calling it. Any other
        /// phase makes it a no-op and the creator is never invoked. It removes the surface marker,
        /// enters Picking, builds the place unit and binds the OccupantsDisplayManager to it, adds
        /// born area markers in KvK and pushes the teleport window. Both the window's cancel action
        /// and the extra close callback go to CancelTeleport.
        /// </summary>
        private void StartTeleport(Func<PlaceUnit> relocateUnitCreator, int teleportItemCfgID = 0)
        {
            if (mPhase != Phase.Prepare)
            {
                return;
            }
            
            DestroySurfaceEffect();

            mPhase = Phase.Picking;
            
            mPlaceUnit = relocateUnitCreator.Invoke();
            mOccupantsDisplayMgr.Start(mPlaceUnit);

            var sceneMeta = Logic.G.Player.GetMeta<SceneMeta>();
            if (sceneMeta.IsInKvK)
            {
                CreateBornAreaRangeEffects();
            }
            
            WndMgr.Push<UICityTeleport>(new UICityTeleportData
            {
                onCancel = CancelTeleport,
                onTeleport = ConfirmTeleport,
                teleportItemCfgID = teleportItemCfgID,
                functionType = mFunctionType,
                buildingExtraInfo = mBuildingExtraInfo,
            }, null, CancelTeleport);
        }

        /// <summary>
        /// Returns to None from any phase, tearing down both the surface marker and the picking
        /// state.
        /// </summary>
        private void CancelTeleport()
        {
            DestroySurfaceEffect();

            Clean();

            mPhase = Phase.None;
        }

        private void ConfirmTeleport(int teleportItemCfgID, int skillId)
        {
            // Without a place unit, only the window and markers are cleared; the phase is left
            // unchanged.
            if (mPlaceUnit == null)
            {
                Clean();
                return;
            }

            ErrorCode errCode;
            // Building mode passes the decision to RelocateHandler even when CanPlace is false,
            // then ends picking.
            if (mFunctionType != TeleportFunctionType.Teleport && mFunctionType != TeleportFunctionType.TeleportShip)
            {
                var placeable = mPlaceUnit.CanPlace();
                mPlaceUnit.RelocateHandler?.Invoke(placeable, mPlaceUnit.Position);

                mPhase = Phase.None;
                
                Clean();
                return;
            }
            
            // A blocked spot shows the city or flagship error and ends picking without sending a
            // request.
            if (!mPlaceUnit.CanPlace())
            {
                errCode = mFunctionType == TeleportFunctionType.Teleport
                    ? GameCommon.ErrCode.ErrCodeCityCannotPlace
                    : GameCommon.ErrCode.ErrCodeCannotPlaceFlagShip;
                UIHelper.CheckErrorCode(errCode, true);
                
                mPhase = Phase.None;
                
                Clean();
                return;
            }

            // The dragged final position becomes the request target.
            mTeleportPos = mPlaceUnit.Position;
            if (mFunctionType == TeleportFunctionType.Teleport)
            {
                DoTeleportCity(teleportItemCfgID, skillId);
            }
            else
            {
                var unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
                errCode = unionMeta.RequestTeleportShip(mTeleportPos, mTeleportCenter);

                UIHelper.CheckErrorCode(errCode, true);

                // ErrorCode converts to true on success, so only an accepted request waits in
                // Requesting for the result event.
                mPhase = errCode ? Phase.Requesting : Phase.None;

                Clean();
            }
        }
        
        private void DoTeleportCity(int teleportItemCfgID, int skillId)
        {
            var sceneMeta = Logic.G.Player.GetMeta<SceneMeta>();
            // The request is first checked locally with CanTeleport; any failure ends picking with
            // the error shown.
            ErrorCode errCode = sceneMeta.CanTeleport(mTeleportPos, mTeleportCenter, teleportItemCfgID, skillId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.CheckErrorCode(errCode, true);
                
                mPhase = Phase.None;
                
                Clean();
                return;
            }
            
            var city = Logic.G.City;
            var inShield = city.GetComponent<CityComp>().InProtectStage;
            var placeSystem = GetSystem<LocationSystem>();
            var occupyRadius = Logic.G.City.UnitConfig.OccupyRadius;
            // In KvK, a shielded city moving to a spot whose footprint is not inside any born area
            // must confirm first. The dialog's first action abandons the teleport; the second
            // sends the same skill or item request as below. Returning here leaves the window and
            // place unit open until one of the two actions runs Clean.
            if (sceneMeta.IsInKvK && inShield && !placeSystem.IsCircleInAnyBornArea(mTeleportPos, occupyRadius))
            {
                UIHelper.ShowMsgBoxEither("Text_System_Promot_title", "Text_Actv_Kvk_Shield_close_Tips", () =>
                {
                    mPhase = Phase.None;
                    Clean();
                }, () =>
                {
                    if (skillId > 0)
                    {
                        var skillCfg = CHeroSkill.I(skillId);
                        var groupId = HeroUtils.GetHeroGroupIDBySkillID(skillCfg.SkillId);
                        var heroMeta = Logic.G.Player.GetMeta<HeroMeta>();

                        errCode = heroMeta.ReqUseSpecialSkill(groupId, skillCfg.SkillId,
                            new SpecialSkillExtraData
                            {
                                teleportPos = new Coord {Pos3 = mTeleportPos},
                            });
                    }
                    else
                    {
                        errCode = sceneMeta.RequestTeleport(mTeleportPos, mTeleportCenter, teleportItemCfgID);
                    }

                    UIHelper.CheckErrorCode(errCode, true);

                    mPhase = errCode ? Phase.Requesting : Phase.None;
                    
                    Clean();
                });
                return;
            }
            
            // 需要先确认再发送迁城请求（迁城开始就不能取消传送）
            if (skillId > 0)
            {
                var skillCfg = CHeroSkill.I(skillId);
                var groupId = HeroUtils.GetHeroGroupIDBySkillID(skillCfg.SkillId);
                var heroMeta = Logic.G.Player.GetMeta<HeroMeta>();

                errCode = heroMeta.ReqUseSpecialSkill(groupId, skillCfg.SkillId,
                    new SpecialSkillExtraData
                    {
                        teleportPos = new Coord {Pos3 = mTeleportPos},
                    });
            }
            else
            {
                errCode = sceneMeta.RequestTeleport(mTeleportPos, mTeleportCenter, teleportItemCfgID);
            }

            UIHelper.CheckErrorCode(errCode, true);

            mPhase = errCode ? Phase.Requesting : Phase.None;
            
            Clean();
        }

        /// <summary>
        /// Does not change mPhase; each caller sets it before or after.
        /// </summary>
        private void Clean()
        {
            WndMgr.Hide<UICityTeleport>();

            // Stop unsubscribes from the place unit's events while that unit still exists, which
            // is why it runs before Destroy.
            mOccupantsDisplayMgr.Stop();

            mPlaceUnit?.Destroy();
            mPlaceUnit = null;

            mBuildingExtraInfo = null;
            
            ClearBornAreaRangeEffects();
        }

        private void DestroySurfaceEffect()
        {
            // A default identifier means no surface marker exists, so there is nothing to cancel.
            if (mSurfaceEffectIdentifier != default)
            {
                var displayComp = Logic.G.City?.GetComponent<DisplayComp>();
                if (displayComp != null)
                {
                    displayComp.CancelEffect(mSurfaceEffectIdentifier);
                }

                mSurfaceEffectIdentifier = default;
            }
        }

        private void OnTeleportUnit(Vector3 position, ErrorCode errorCode)
        {
            // Result event from the city or ship request: success moves to Playing, failure frees
            // the phase.
            mPhase = errorCode ? Phase.Playing : Phase.None;
        }

        [MsgHandler(MsgScopeType.AreaObserver)]
        private void OnTeleportUnitNtf(alteria.TeleportUnitNtf ntf)
        {
            // Plays the move effect from the old to the new coordinate for each teleport
            // notification in the observed area.
            mTeleportUnitEffectPlayer.PlayEffect((MapSceneHandle)Scene, ntf.unitID, ntf.operatorPlayerID,
                ntf.oldCoord.Pos3, ntf.newCoord.Pos3);
        }

        private void CreateBornAreaRangeEffects()
        {
            // Creates one safe-area marker per born point in the scene config, with x and z scale
            // equal to that point's radius.
            mBornAreaRangeEffectHandlers ??= new List<EffectManager.EffectHandler>();
            var configs = DataImportTool.GetSceneData<BornPointConfig>(Scene.SceneConfig.SceneName);
            foreach (var cfg in configs)
            {
                var handler = EffectManager.Instance.CreateEffect("DK_Teleport_Safe_Area", cfg.transform.position, Quaternion.identity,
                    new Vector3((float)cfg.radius, 1, (float)cfg.radius), -1);
                mBornAreaRangeEffectHandlers.Add(handler);
            }
        }

        private void ClearBornAreaRangeEffects()
        {
            // Skipped when the list was never created or is empty. Handlers are released before
            // the list is cleared, so the list can be reused.
            if (mBornAreaRangeEffectHandlers is {Count: > 0})
            {
                mBornAreaRangeEffectHandlers.ForEach(eh=>eh.Release());
                mBornAreaRangeEffectHandlers.Clear();
            }
        }
    }
}
