/*
 * A map unit holds its UnitInfo data and a set of UnitComp components, and drives them through a
 * fixed lifecycle. That lifecycle is InitFromData, PostInit, EnterScene and ExitScene, then
 * OnDestroy, with mState guarding against double init and double destroy. Components are stored by
 * runtime type and by alias name. Typed accessors such as TroopComp and CityComp look them up by
 * that name, and derived values like PlayerID and UnionID branch on UnitType to pick the right
 * component. Setting Position pushes the change to the display, obstacle and surround-point
 * components. GetUnitInfo writes the unit's and components' current state back into the held
 * UnitInfo.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using alteria;
using Game;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace Map
{
    public sealed class Unit : ComponentBasedEntity<UnitComp>
    {
        /// <summary>
        /// Assigned only by InitFromData. OriginSeaArea, ServerID, Scale and GetUnitInfo
        /// dereference it without a null check, so they need the unit to be inited first.
        /// </summary>
        private UnitInfo mUnitInfo;
        private Vector3 mPosition;
        private bool mEntered;
        /// <summary>
        /// The checks compare with &gt;= Destroying and &gt;= Destroyed, so they rely on the enum
        /// order NotInited &lt; Initing &lt; Inited &lt; Destroying &lt; Destroyed.
        /// </summary>
        private ObjectState mState;

        public int TypeID { get; private set; }
        public int UnitType { get; private set; }
        public long OwnerID { get; private set; }
        public int OwnerUnitType { get; private set; }

        public void SendUnitMsgToServer(IMessage msg)
        {
            GetSystem<MsgSystem>().SendUnitMsg(ID, msg);
        }

        public void SendSceneMsgToServer(IMessage msg)
        {
            GetSystem<MsgSystem>().SendSceneMsg(msg);
        }

        public string Name { get; set; }
        public Scene BelongScene { get; set; }
        public bool IsStaticUnit => StaticUnitCfgID != 0;
        public long StaticUnitCfgID => mUnitInfo?.staticUnitCfgID ?? 0;
        public bool IsDestroyed => mState >= ObjectState.Destroying;
        public SeaAreaFlag OriginSeaArea
        {
            get => mUnitInfo.originSeaArea;
            set
            {
                // The value is written only when it differs.
                if (mUnitInfo.originSeaArea != value)
                {
                    mUnitInfo.originSeaArea = value;
                }
            }
        }
        public SRandom LRandom => BelongScene?.LRandom;
        /// <summary>
        /// BelongScene is set to null in OnDestroy, so SceneID, GetSystem, MailBox and the methods
        /// that use them fail after destroy.
        /// </summary>
        public long SceneID => BelongScene.ID;
        public int ServerID => mUnitInfo.serverId;
        public bool IsCrossUnit { get; init; }

        public IUnitConfigBase UnitConfig
        {
            get
            {
                // Resolved again on every access through the UnitSystem builder for UnitType. A
                // missing system or builder is logged and yields null.
                var builder = GetSystem<UnitSystem>()?.GetUnitBuilder(UnitType);
                if (builder == null)
                {
                    Logger.Error($"UnitConfig: {UnitType} is not support");
                    return null;
                }

                return builder.GetUnitConfig(TypeID);
            }
        }
        

        public Vector3 Position
        {
            get => mPosition;
            set
            {
                // Every assignment, including the first one in InitFromData and each server
                // position notice, runs OnPositionChanged.
                mPosition = value;
                OnPositionChanged();
            }
        }

        public Vector3 Scale
        {
            // An explicit scale in UnitInfo wins. Union ships without one use the configured
            // uniform model scale, and anything else uses 1.
            get
            {
                if (mUnitInfo.scale != null)
                {
                    return mUnitInfo.Scale;
                }
                else if (UnitType == CUnitType.UNION_SHIP)
                {
                    var scale = CUnionShipLevel.I(TypeID).ModelScale;
                    return new Vector3(scale, scale, scale);
                }
                return Vector3.one;
            }
            set
            {
                // A union ship's scale is never stored, so it keeps coming from config. The
                // display is refreshed either way.
                if (UnitType != CUnitType.UNION_SHIP)
                {
                    mUnitInfo.Scale = value;
                }
                GetComponent<DisplayComp>().OnUnitTypeChanged();
            }
        }

        public Vector3 Direction
        {
            get => Rotation.eulerAngles;
            set => Rotation = Quaternion.Euler(value);
        }
        public Quaternion Rotation { get; set; }
        public Vector3 Forward => Rotation * Vector3.forward;
        public Vector3 Up => Rotation * Vector3.up;

        public Vector3 Right => Rotation * Vector3.right;

        public bool IsCity => UnitType == CUnitType.CITY;

        public bool CreateFromDB { get; init; }

        public bool IsEntered => mEntered;


        public Unit(long unitID, int unitType, int typeID, long sceneID) : base(unitID, false)
        {
            UnitType = unitType;
            TypeID = typeID;
            // Built once here, so later TypeID changes do not appear in the prefix.
            mLoggerPrefix = $"SceneID-[{sceneID}] {nameof(Unit)} - ID[{unitID}]-Type[{CUnitType.TypeNameOf(unitType)}]-TypeID[{typeID}]";
        }

        public void InitFromData(UnitInfo unitInfo)
        {
            // Only a NotInited unit can be inited. A second call is logged and ignored.
            if (mState != ObjectState.NotInited)
            {
                Logger.Error("unit can't be inited twice");
                return;
            }

            mState = ObjectState.Initing;

            mUnitInfo = unitInfo;

            Position = unitInfo.Pos3;
            Direction = unitInfo.Dir;
            // An empty name falls back to the config name, which needs UnitConfig to resolve at
            // this point.
            Name = string.IsNullOrEmpty(unitInfo.name) ? UnitConfig.Name : unitInfo.name;
            // A unit with no owner owns itself, taking its own ID and UnitType as owner ID and
            // owner type.
            OwnerID = unitInfo.ownerID == 0 ? ID : unitInfo.ownerID;
            OwnerUnitType = unitInfo.ownerID == 0 ? UnitType : unitInfo.ownerUnitType;
            if(UnitType == CUnitType.CITY && ID == Logic.G.CityID)
            {
                Logic.G.City = this;
            }

            // Components already attached get the same data, in mComponents key order. Components
            // added later are caught up in AddComponent.
            foreach (var key in mComponents.Keys)
            {
                var comp = mComponents[key];
                comp.InitFromData(unitInfo);
            }
            mState = ObjectState.Inited;
        }

        public UnitInfo GetUnitInfo(bool isPersistent = false)
        {
            // Writes the live position, direction, type, name and components' state into the held
            // UnitInfo and returns that same instance.
            mUnitInfo.Pos3 = Position;
            mUnitInfo.Dir = Direction;
            mUnitInfo.typeID = TypeID;
            if (mUnitInfo.scale != null)
            {
                mUnitInfo.Scale = Scale;
            }
            mUnitInfo.name = Name;

            foreach (var key in mComponents.Keys)
            {
                mComponents[key].GetUnitInfo(mUnitInfo, isPersistent);
            }
            return mUnitInfo;
        }

        public void PostInit()
        {
            // Runs after every component has had InitFromData, for setup that depends on other
            // components.
            foreach (var key in mComponents.Keys)
            {
                mComponents[key].PostInit();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetSystem<T>() where T : SceneSystem
        {
            return BelongScene.GetSystem<T>();
        }

        public void EnterScene()
        {
            // Safe to call again. Components enter in key order before the scene is told.
            if (mEntered)
            {
                return;
            }
            foreach (var key in mComponents.Keys)
            {
                mComponents[key].EnterScene();
            }
            mEntered = true;
            BelongScene.OnUnitEnter(this);
        }

        public void ExitScene()
        {
            if (!mEntered)
            {
                return;
            }
            // Components leave in reverse of the order they entered, so ones entered later leave
            // first.
            foreach (var key in mComponents.Keys.Reverse())
            {
                mComponents[key].ExitScene();
            }
            mEntered = false;
            BelongScene.OnUnitExit(this);
        }

        public void SetDestroying()
        {
            // Only marks the state, so IsDestroyed becomes true. Components and the scene link
            // stay until OnDestroy.
            mState = ObjectState.Destroying;
        }

        public override void OnDestroy()
        {
            if (mState >= ObjectState.Destroyed)
            {
                Logger.Error($"Unit: {ID} TypeID: {TypeID}, destroy twice! ");
                return;
            }

            if(UnitType == CUnitType.CITY && Logic.G.CityID == ID)
            {
                Logic.G.City = null;
            }

            // Components are destroyed in reverse key order before the scene link is dropped.
            foreach (var key in mComponents.Keys.Reverse())
            {
                mComponents[key].Destroy();
            }

            BelongScene = null;
            mState = ObjectState.Destroyed;
            base.OnDestroy();
        }

        public void DestroySelf()
        {
            Logger.WarnFormat("DestroySelf: ID {0}, TypeID {1}", ID, TypeID);
            // Removal goes through UnitSystem by ID rather than destroying directly here.
            GetSystem<UnitSystem>().RemoveUnit(ID);
        }

        public void OnUnitDead()
        {
            foreach (var key in mComponents.Keys)
            {
                // Only components that implement IBattleUnitDead are notified.
                IBattleUnitDead comp = mComponents[key] as IBattleUnitDead;
                comp?.OnUnitDead();
            }
        }

        public void AddComponent(UnitComp component)
        {
            if (component == null)
            {
                Logger.Error("component can't be null");
                return;
            }

            var type = component.GetType();
            // Duplicates are rejected by exact runtime type, so two different subclasses of a
            // component can both be added.
            if (mTypeComponents.TryGetValue(type, out var oldComp))
            {
                Logger.ErrorFormat("component with type {0} already exist", type.Name);
                return;
            }

            // A component added after init is brought up to date with InitFromData and PostInit.
            // If the unit has entered the scene, it also enters, before being registered.
            if (mState >= ObjectState.Initing)
            {
                component.InitFromData(mUnitInfo);
                component.PostInit();
            }
            if (mEntered)
            {
                component.EnterScene();
            }

            mTypeComponents[type] = component;
            var key = type.AliasName();
            mComponents[key] = component;
        }

        public void ChangeTypeId(int typeId)
        {
            // Ignores an unchanged id. Otherwise the display and the obstacle react to the new
            // type.
            if (TypeID == typeId)
            {
                return;
            }
            TypeID = typeId;
            GetComponent<DisplayComp>().OnUnitTypeChanged();
            ObstacleComp?.OnTypeIdChanged();
        }

        private void OnPositionChanged()
        {
            GetComponent<DisplayComp>()?.SetPosition(Position);
            ObstacleComp?.OnPositionChanged();
            SurroundPointComp?.Clear();
        }

        public string PlayerSessionID => ViewComp?.PlayerSessionID ?? "";
        /// <summary>
        /// Units without a troop, city or replay type report 0. The replay case assumes a
        /// ReplayComp is attached.
        /// </summary>
        public long PlayerID => UnitType switch
        {
            CUnitType.TROOP => TroopComp.PlayerID,
            CUnitType.CITY => CityComp.PlayerID,
            CUnitType.REPLAY => GetComponent<ReplayComp>().PlayerID,
            _ => 0
        };

        public int SkinID => UnitType switch
        {
            CUnitType.CITY => CityComp.SkinID,
            _ => 0
        };

        public long UnionID => UnitType switch
        {
            CUnitType.TROOP => TroopComp.UnionID,
            CUnitType.CITY => CityComp.UnionID,
            CUnitType.UNION_TRAP => UnionTrapComp.UnionID,
            CUnitType.UNION_SHIP => UnionShipComp.UnionID,
            CUnitType.EXPD_UNION_BASE => ExpdUnionBaseComp.UnionID,
            CUnitType.EXPD_TP => ExpdTpComp.UnionID,
            _ => 0
        };

        public int CrossServerID => mUnitInfo?.crossInfo?.crossServerID ?? 0;
        public long CrossActivityID => mUnitInfo?.crossInfo?.crossActivityID ?? 0;
        /// <summary>
        /// A zero cross server means no cross type. Otherwise KvK servers are told apart from
        /// invasions.
        /// </summary>
        public CrossType CrossType
        {
            get
            {
                if (CrossServerID != 0)
                {
                    if (CommonConst.IsKvKServer(CrossServerID))
                    {
                        return CrossType.KvK;
                    }
                    return CrossType.Invade;
                }
                return CrossType.None;
            }
        }

        public bool IsDie => NumericComp?.IsDie ?? false;

        /// <summary>
        /// Each accessor looks the component up by alias name on every call and casts it. A missing
        /// or mismatched component gives null.
        /// </summary>
        public IAOIComp AOIComp => GetComponent("AOIComp") as IAOIComp;

        public ICityComp CityComp => GetComponent("CityComp") as ICityComp;

        public INumericComp NumericComp => GetComponent("NumericComp") as INumericComp;

        public IObstacleComp ObstacleComp => GetComponent("ObstacleComp") as IObstacleComp;

        public ISurroundPointComp SurroundPointComp => GetComponent("SurroundPointComp") as ISurroundPointComp;

        public ITroopComp TroopComp => GetComponent("TroopComp") as ITroopComp;

        public IUnionTrapComp UnionTrapComp => GetComponent("UnionTrapComp") as IUnionTrapComp;

        public IViewComp ViewComp => GetComponent("ViewComp") as IViewComp;

        public IUnionShipComp UnionShipComp => GetComponent("UnionShipComp") as IUnionShipComp;

        public IExpdUnionBaseComp ExpdUnionBaseComp => GetComponent("ExpdUnionBaseComp") as IExpdUnionBaseComp;

        public IExpdTpComp ExpdTpComp => GetComponent("ExpdTpComp") as IExpdTpComp;

        private EntityUnitMailBox mMailBox;
        /// <summary>
        /// Built on first access and cached, capturing the scene and server ids at that moment.
        /// </summary>
        public EntityUnitMailBox MailBox => mMailBox ?? (mMailBox = new EntityUnitMailBox
        {
            sceneId = BelongScene.ID,
            id = ID,
            serverId = BelongScene.ServerID,
        });

        [MsgHandler(MsgScopeType.Map, false)]
        void OnUpdateUnitPosNtf(UpdateUnitPosNtf ntf)
        {
            Position = ntf.pos.V3;
        }
        
        [MsgHandler(MsgScopeType.Map, false)]
        void OnUpdateActivityUnitNtf(UpdateActivityUnitNtf ntf)
        {
            // Creates the per-activity entry on first use.
            if (!mUnitInfo.activityTopInfo.activityTopInfos.TryGetValue(ntf.activityCfgId, out var valueOut))
            {
                valueOut = new ActivityTopPlayerInfos();
                mUnitInfo.activityTopInfo.activityTopInfos[ntf.activityCfgId] = valueOut;
            }
            
            // Indexes continue from the last stored entry plus one, starting at 1. For example,
            // entries up to index 3 give the new one index 4.
            var index = valueOut.topPlayerInfo.Count > 0 ? 
                valueOut.topPlayerInfo[valueOut.topPlayerInfo.Count - 1].index + 1 : 1;
            valueOut.topPlayerInfo.Add(new ActivityTopPlayerInfo()
            {
                topPlayerId = ntf.activityTopInfo.topPlayerId,
                index = index,
                score = ntf.activityTopInfo.score,
            });
            // The event carries the unit's id so listeners can refresh this unit.
            EventMgr.I.FireEvent(TEventType.ActvHeroChampionRoadUnitUpdate, mUnitInfo.id);
        }

    }
}
