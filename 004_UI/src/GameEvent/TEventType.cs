/*
 * Declares a sealed catalog of client event identifiers. Every member declared here is a public
 * static EventType field, built once when the type initializes, and the class has no methods or
 * instance state. Most fields pass nameof(field) to the constructor, so the identifier string is
 * the field's own name and follows a refactoring rename; some pass a string literal, which stays
 * fixed and can differ from the field name. The generic arguments declare each event's payload,
 * from none up to as many as five values, as in OnUpdateSubActivityProgress. Code that raises an
 * event and code that listens to it share these same static instances.
 */
using System;
using System.Collections.Generic;

namespace GameEvent
{
    /*
     *客户端通用使用EventType
     */
    public sealed class TEventType : TEventTypeCCommon
    {
        /*不带参事件*/
        public static readonly EventType OnOperateMoveStart = new EventType(nameof(OnOperateMoveStart));

        /// <summary>
        /// Payloadless end-of-move signal. It uses the non-generic EventType, like
        /// OnOperateMoveStart above, so no value travels with it. The name string comes from
        /// nameof, so it reads exactly "OnOperateMoveEnd" and changes with the field if the field
        /// is renamed through the compiler.
        /// </summary>
        public static readonly EventType OnOperateMoveEnd = new EventType(nameof(OnOperateMoveEnd));
        /// <summary>
        /// Begins the rotation pair that closes with OnOperateRotationEnd on the next line. Both
        /// are payloadless. Their strings come from nameof, so two distinct field names in this
        /// class give two distinct strings without any hand-written literal to keep in step.
        /// </summary>
        public static readonly EventType OnOperateRotationStart = new EventType(nameof(OnOperateRotationStart));
        /// <summary>
        /// Closing half of the rotation pair. Because it declares no payload, a listener that needs
        /// the final rotation value has to read it from shared state rather than from this event.
        /// </summary>
        public static readonly EventType OnOperateRotationEnd = new EventType(nameof(OnOperateRotationEnd));
        /// <summary>
        /// Starts the zoom pair. It follows the same payloadless, nameof-named pattern as the move
        /// and rotation pairs, so adding a further camera gesture pair means copying this shape:
        /// two non-generic fields whose strings are derived from their own names.
        /// </summary>
        public static readonly EventType OnOperateZoomStart = new EventType(nameof(OnOperateZoomStart));
        /// <summary>
        /// Closes the zoom pair. Like the other End events in this group, it has no generic
        /// argument, so the declaration gives listeners no zoom amount or camera state.
        /// </summary>
        public static readonly EventType OnOperateZoomEnd = new EventType(nameof(OnOperateZoomEnd));

        // 打印找到的变体数量 (int)
        public static readonly EventType<int> PrintVariantsValue = new EventType<int>(nameof(PrintVariantsValue));

        //主城传送完成 (Vector3 pos, ErrorCode code)
        public static readonly EventType<UnityEngine.Vector3, GameCommon.ErrorCode> TeleportCity =
            new EventType<UnityEngine.Vector3, GameCommon.ErrorCode>(nameof(TeleportCity));

        // (long homeCityId, bool inProtectStage) 
        public static readonly EventType<long, bool> OnInProtectStageChanged =
            new EventType<long, bool>(nameof(OnInProtectStageChanged));

        // (long homeCityId, long protectStageEndTime) 
        public static readonly EventType<long, long> ProtectStageEndTimeChanged =
            new EventType<long, long>(nameof(ProtectStageEndTimeChanged));

        // (long cityId, int hp)
            public static readonly EventType<long, int> OnHomeCityHPChanged =
                new EventType<long, int>(nameof(OnHomeCityHPChanged));

            // (long cityId, bool inBattle)
            public static readonly EventType<long, bool> OnHomeInBattleChanged =
                new EventType<long, bool>(nameof(OnHomeInBattleChanged));

            // (List<BeAttackWarningInfo> warnings)
            public static readonly EventType<List<alteria.BeAttackWarningInfo>> OnBeAttackWarningChanged =
                new EventType<List<alteria.BeAttackWarningInfo>>(nameof(OnBeAttackWarningChanged));

            // (bool showWarningRed)
            public static readonly EventType<bool> OnShowWarningRed =
                new EventType<bool>(nameof(OnShowWarningRed));

            // (long cityId) 城市传送完成
            public static readonly EventType<long> OnTeleportCityComplete =
                new EventType<long>(nameof(OnTeleportCityComplete));

            // (long scouterTroopId, long targetUnitId, int defFlowType, long scoutEventId) 侦查完成反馈成功
            public static readonly EventType<long, long, int, long> OnScoutSuccess =
                new EventType<long, long, int, long>(nameof(OnScoutSuccess));

            // (GetRallyTroopInfosAck ack)
            public static readonly EventType<alteria.GetRallyTroopInfosAck> OnGetRallyTroopInfosAck =
                new EventType<alteria.GetRallyTroopInfosAck>("GetRallyTroopInfosAck");

            // (IReadOnlyList<alteria.MiniMapUnitInfo> unitInfos, long currSeqNum)
            public static readonly EventType<IReadOnlyList<alteria.MiniMapUnitInfo>, long>
                OnPullMiniMapUnitInfos = new EventType<IReadOnlyList<alteria.MiniMapUnitInfo>, long>(
                    nameof(OnPullMiniMapUnitInfos));

            //(long id)
            public static readonly EventType<long> OnMessageBoardChanged =
                new EventType<long>(nameof(OnMessageBoardChanged));

            // (bool openOrClose) 打开DebugUI
            public static readonly EventType<bool> SwitchDebugUI =
                new EventType<bool>(nameof(SwitchDebugUI));

            /// <summary>
            /// Declares a single bool payload. Which value means the camera is enabled is decided
            /// by the code that raises it, since the declaration only fixes the type. The string is
            /// produced by nameof, so it equals the field name.
            /// </summary>
            public static readonly EventType<bool> SetCameraOperationEnable =
                new EventType<bool>(nameof(SetCameraOperationEnable));

            /// <summary>
            /// Carries a plain int rather than an enum type. Any int value therefore compiles at
            /// the raise site, and the mapping from numbers to camera types lives wherever the
            /// value is produced and consumed, not in this declaration.
            /// </summary>
            public static readonly EventType<int> SetCameraType =
                new EventType<int>(nameof(SetCameraType));

            /// <summary>
            /// The payload is a PieceBehaviour from the EasyBuildSystem.Features namespace. This
            /// declaration therefore ties the catalog's assembly to that building library, and
            /// removing the library breaks compilation of this file, not just of its listeners.
            /// </summary>
            public static readonly EventType<EasyBuildSystem.Features.PieceBehaviour> OnPieceInstantiated =
                new EventType<EasyBuildSystem.Features.PieceBehaviour>(nameof(OnPieceInstantiated));

            /// <summary>
            /// Uses the same PieceBehaviour payload type as OnPieceInstantiated. A handler written
            /// for one can be reused for the other with the same parameter signature, which keeps
            /// create and destroy bookkeeping symmetric.
            /// </summary>
            public static readonly EventType<EasyBuildSystem.Features.PieceBehaviour> OnPieceDestroyed =
                new EventType<EasyBuildSystem.Features.PieceBehaviour>(nameof(OnPieceDestroyed));

            /// <summary>
            /// Group-level counterpart of OnPieceInstantiated. Its payload is a GroupBehaviour from
            /// the same EasyBuildSystem.Features namespace rather than a single piece.
            /// </summary>
            public static readonly EventType<EasyBuildSystem.Features.GroupBehaviour> OnGroupInstantiated =
                new EventType<EasyBuildSystem.Features.GroupBehaviour>(nameof(OnGroupInstantiated));

            /// <summary>
            /// Shares the GroupBehaviour payload with OnGroupInstantiated. Listeners that track
            /// groups can handle creation and update with one signature. The string is
            /// nameof-derived, so it is distinct from the instantiation event's string.
            /// </summary>
            public static readonly EventType<EasyBuildSystem.Features.GroupBehaviour> OnGroupUpdated =
                new EventType<EasyBuildSystem.Features.GroupBehaviour>(nameof(OnGroupUpdated));

            /// <summary>
            /// Two BuildMode values of the same type. The declaration names neither parameter, so
            /// which position holds the previous mode and which holds the new one is fixed only by
            /// the code that raises it. Check the raise site before relying on the order.
            /// </summary>
            public static readonly EventType<EasyBuildSystem.Features.BuildMode, EasyBuildSystem.Features.BuildMode>
                OnBuildModeChanged =
                    new EventType<EasyBuildSystem.Features.BuildMode, EasyBuildSystem.Features.BuildMode>(nameof(
                        OnBuildModeChanged));

            /// <summary>
            /// Two PieceBehaviour arguments of identical type, like OnBuildModeChanged. Nothing in
            /// the declaration marks which is the earlier selection and which the later, so the
            /// argument order is a convention shared with the raiser.
            /// </summary>
            public static readonly EventType<EasyBuildSystem.Features.PieceBehaviour,
                EasyBuildSystem.Features.PieceBehaviour>
                OnSelectPieceChange =
                    new EventType<EasyBuildSystem.Features.PieceBehaviour, EasyBuildSystem.Features.PieceBehaviour>(
                        nameof(OnSelectPieceChange));

            // (long furnitureTypeId, int heroId) 领地-取消家具上阵
            public static readonly EventType<long, int> OnCancelFurnitureHeroDisplay =
                new EventType<long, int>(nameof(OnCancelFurnitureHeroDisplay));

            // (long furnitureTypeId, int heroId) 领地-增加家具上阵
            public static readonly EventType<long, int> OnAddFurnitureHeroDisplay =
                new EventType<long, int>(nameof(OnAddFurnitureHeroDisplay));

            // (int? oldState, int currState)
            public static readonly EventType<int?, int> GameStateChanged =
                new EventType<int?, int>(nameof(GameStateChanged));

            // 礼包界面是否打开
            public static readonly EventType<long> RefreshPackGiftUI = new EventType<long>("RefreshGiftUI");

            /// 刷新每周捐赠礼包的捐赠次数。param1 = 已经捐赠的次数
            public static readonly EventType<int> RefreshWeekDonateGiftCount =
                new EventType<int>(nameof(RefreshWeekDonateGiftCount));

            /// 刷新每日限时礼包（领取）
            public static readonly EventType RefreshReceivedDailyPackGift =
                new EventType(nameof(RefreshReceivedDailyPackGift));

            /// 刷新每日限时礼包（购买）
            public static readonly EventType RefreshDailyPackGift = new EventType(nameof(RefreshDailyPackGift));

            /// 购买礼包成功事件 param1 = 礼包Id， param2 = 服务器返回的错误码
            public static readonly EventType<long, int> BuyGiftSuccess =
                new EventType<long, int>(nameof(BuyGiftSuccess));

            /// <summary>
            /// Has the same (long, int) shape as BuyGiftSuccess above, whose comment gives gift id
            /// then error code. This field has no comment, so that layout is not stated for it. Its
            /// string comes from nameof and matches the field name character for character.
            /// </summary>
            public static readonly EventType<long, int> SdkBuySucess =
                new EventType<long, int>(nameof(SdkBuySucess));

            /// 刷新充值界面签到红点
            public static readonly EventType RefreshRechargeTab = new EventType(nameof(RefreshRechargeTab));

            /// 获取限购礼包奖励 param = giftId
            public static readonly EventType<long, int, int> ReceiveSpecialGiftReward =
                new EventType<long, int, int>(nameof(ReceiveSpecialGiftReward));

            /// <summary>
            /// 弹出特定礼包的UI弹框（如果此时显示了其他弹框，则不进行任何操作）
            /// </summary>
            public static readonly EventType<long> TriggerNewPackGift = new EventType<long>(nameof(TriggerNewPackGift));

            // <summary>
            /// 每日礼包界面上部Hero选择变化
            /// </summary>
            public static readonly EventType<int> DailyPackSelectedHeroIDChanged =
                new EventType<int>(nameof(DailyPackSelectedHeroIDChanged));

            /// 刷新礼包的怪物信息
            public static readonly EventType OnRefreshPackRallyMonsterInfos =
                new EventType(nameof(OnRefreshPackRallyMonsterInfos));

            /// <summary>
            /// 强制刷新礼包价格
            /// </summary>
            public static readonly EventType ForceRefreshGiftPrice = new EventType(nameof(ForceRefreshGiftPrice));

            /// 刷新活动每日限时礼包
            public static readonly EventType RefreshActvDailyPackGift =
                new EventType(nameof(RefreshActvDailyPackGift));

            /// 显示动效，开启礼包界面
            public static readonly EventType<long> PlayPackTipAnim =
                new EventType<long>("PlayPackTip");

            /// 显示动效，开启礼包界面，指定tip的位置
            public static EventType<UnityEngine.Vector3> PlayPackTipAnimSetTargetPos =
                new EventType<UnityEngine.Vector3>("PlayPackTipSetTargetPos");

            /// 刷新某个活动界面上指定礼包的红点状态
            public static EventType<int> RefreshRedPointGroupActivity =
                new EventType<int>(nameof(RefreshRedPointGroupActivity));

            /// <summary>
            /// 刷新活动界面上的主城红点
            /// </summary>
            public static EventType<long> UpdatePackGift = new EventType<long>(nameof(UpdatePackGift));


            /*联网 param为Any*/

            /// <summary>
            /// gateway连接成功事件， param为null
            /// </summary>
            public static readonly EventType GatewayConnected = new EventType(nameof(GatewayConnected));

            /*场景 param为LoadSceneSuccessEventArgs*/
            public static readonly EventType<Services.Scene.LoadSceneBeforeEventArgs> OnLoadSceneBefore =
                new EventType<Services.Scene.LoadSceneBeforeEventArgs>(nameof(OnLoadSceneBefore));

            /// <summary>
            /// Success stage of scene loading. Each scene event in this block declares its own args
            /// class from Services.Scene, one per stage (before, success, failure, for load and for
            /// unload). A handler's parameter type therefore differs per stage even though the
            /// block comment names only the success args.
            /// </summary>
            public static readonly EventType<Services.Scene.LoadSceneSuccessEventArgs> OnLoadSceneSuccess =
                new EventType<Services.Scene.LoadSceneSuccessEventArgs>(nameof(OnLoadSceneSuccess));

            /// <summary>
            /// Failure stage of loading, with LoadSceneFailureEventArgs as its payload. It is
            /// separate from OnLoadSceneSuccess, so a listener that wants both outcomes must attach
            /// to both fields.
            /// </summary>
            public static readonly EventType<Services.Scene.LoadSceneFailureEventArgs> OnLoadSceneFailure =
                new EventType<Services.Scene.LoadSceneFailureEventArgs>(nameof(OnLoadSceneFailure));

            /// <summary>
            /// First stage of the unload sequence, mirroring OnLoadSceneBefore. Its args type is
            /// UnloadSceneBeforeEventArgs, distinct from the load-side args, so load and unload
            /// handlers cannot share a signature.
            /// </summary>
            public static readonly EventType<Services.Scene.UnloadSceneBeforeEventArgs> OnUnloadSceneBefore =
                new EventType<Services.Scene.UnloadSceneBeforeEventArgs>(nameof(OnUnloadSceneBefore));

            /// <summary>
            /// Successful end of an unload, carrying UnloadSceneSuccessEventArgs. Like every field
            /// in this group its string is nameof-derived, so the six scene events get six
            /// different strings.
            /// </summary>
            public static readonly EventType<Services.Scene.UnloadSceneSuccessEventArgs> OnUnloadSceneSuccess =
                new EventType<Services.Scene.UnloadSceneSuccessEventArgs>(nameof(OnUnloadSceneSuccess));

            /// <summary>
            /// Failure end of an unload. Its payload type is UnloadSceneFailureEventArgs, so all
            /// six load and unload stages in this block have their own args class.
            /// </summary>
            public static readonly EventType<Services.Scene.UnloadSceneFailureEventArgs> OnUnloadSceneFailure =
                new EventType<Services.Scene.UnloadSceneFailureEventArgs>(nameof(OnUnloadSceneFailure));

            /*登录 param都为null*/
            public static readonly EventType AuthResult = new EventType(nameof(AuthResult));
            /// <summary>
            /// Payloadless, which matches the group comment above stating that login params are
            /// null. The non-generic EventType is what enforces that here, rather than passing null
            /// to a generic event.
            /// </summary>
            public static readonly EventType ClientPlayerCreated = new EventType(nameof(ClientPlayerCreated));
            /// <summary>
            /// Counterpart of ClientPlayerCreated, equally payloadless. Listeners that set up
            /// per-player state on creation need this field to tear it down, since the declaration
            /// carries no player reference to identify which player went away.
            /// </summary>
            public static readonly EventType ClientPlayerDestroyed = new EventType(nameof(ClientPlayerDestroyed));

            /// <summary>
            /// 与gateway断开连接
            /// </summary>
            public static readonly EventType<System.Net.Sockets.SocketError> GatewayDisconnect =
                new EventType<System.Net.Sockets.SocketError>(nameof(GatewayDisconnect));

            /// <summary>
            /// 角色授权成功
            /// </summary>
            public static readonly EventType CharacterAuthorized = new EventType(nameof(CharacterAuthorized));

            /// <summary>
            /// 玩家信息到达
            /// </summary>
            public static readonly EventType PlayerInfoReceived = new EventType(nameof(PlayerInfoReceived));

            /// <summary>
            /// 账号信息刷新
            /// </summary>
            public static readonly EventType AccountInfoRefresh = new EventType(nameof(AccountInfoRefresh));

            /// <summary>
            /// 账号绑定信息更新
            /// </summary>
            public static readonly EventType PlayerAccountBinding = new EventType(nameof(PlayerAccountBinding));

            /// <summary>
            /// 当前服务器更新
            /// </summary>
            public static readonly EventType ServerUpdate = new EventType(nameof(ServerUpdate));

            /// <summary>
            /// 服务器列表更新
            /// </summary>
            public static readonly EventType ServersUpdate = new EventType(nameof(ServersUpdate));

            /// <summary>
            /// 开始重连
            /// </summary>
            public static readonly EventType EventTypeReconnectBegin = new EventType("ReconnectBegin");

            /// <summary>
            /// Fte断线引导中点击断线重连
            /// </summary>
            public static readonly EventType FteDisconnectClick = new EventType(nameof(FteDisconnectClick));

            /// <summary>
            /// 重连成功
            /// </summary>
            public static readonly EventType ReconnectSuccess = new EventType(nameof(ReconnectSuccess));

            /// <summary>
            /// 通知发送消息失败（发送频率超限）
            /// </summary>
            public static readonly EventType<GARBEZO.Google.Protobuf.IMessage> MessageSendFailed =
                new EventType<GARBEZO.Google.Protobuf.IMessage>(nameof(MessageSendFailed));

            /// <summary>
            /// 开始重连
            /// </summary>
            public static readonly EventType StartReconnect = new EventType(nameof(StartReconnect));

            /// <summary>
            /// 重连失败
            /// </summary>
            public static readonly EventType ReconnectFail = new EventType(nameof(ReconnectFail));

            /// <summary>
            /// 重连成功后通知各个模块重置玩法逻辑
            /// </summary>
            public static readonly EventType ReconnectResetLogic = new EventType(nameof(ReconnectResetLogic));

            /// <summary>
            /// 服务器维护
            /// </summary>
            public static readonly EventType ServerMaintenance = new EventType(nameof(ServerMaintenance));

            /// <summary>
            /// 维护时间变化
            /// </summary>
            public static readonly EventType<long> UpdateServerMaintainTime =
                new EventType<long>(nameof(UpdateServerMaintainTime));

            /// <summary>
            /// 新邮件
            /// </summary>
            public static readonly EventType NewMailNtf = new EventType(nameof(NewMailNtf));

            /// <summary>
            /// 新的去重邮件列表（去重邮件会单独更新 不走邮件总表）
            /// </summary>
            public static readonly EventType<HashSet<long>> NewUniqueMailsNtf =
                new EventType<HashSet<long>>(nameof(NewUniqueMailsNtf));

            /// <summary>
            /// 邮件因过期被删掉
            /// </summary>
            public static readonly EventType<List<long>> DelMailNtf =
                new EventType<List<long>>(nameof(DelMailNtf));

            /// <summary>
            /// 邮件附件领取成功通知（包括单独领取和全部领取）
            /// </summary>
            public static readonly EventType<List<long>> GetMailAttachmentNtf =
                new EventType<List<long>>(nameof(GetMailAttachmentNtf));

            /// <summary>
            /// 邮件总表未读邮件数量有变化
            /// </summary>
            public static readonly EventType UnreadMailNumChanged =
                new EventType(nameof(UnreadMailNumChanged));

            /// <summary>
            /// GetMailAttachmentNtf和ReadMailNtf和CollectMailNtf
            /// </summary>
            public static readonly EventType SetReadFlags = new EventType(nameof(SetReadFlags));

            /// <summary>
            /// 刷新邮件界面里的内容部分：不重新创建界面
            /// </summary>
            public static readonly EventType LedgerContentLayoutRefresh =
                new EventType(nameof(LedgerContentLayoutRefresh));

            /// <summary>
            /// 邮件切换显示模式事件，发生在收藏标记改变之后
            /// true为收藏模式，否则为普通模式
            /// </summary>
            public static readonly EventType<bool> MailChangeShowTime =
                new EventType<bool>(nameof(MailChangeShowTime));

            /// <summary>
            /// 邮件翻译完成后收到此事件
            /// </summary>
            public static readonly EventType<long> OnMailContentTranslateComplete =
                new EventType<long>(nameof(OnMailContentTranslateComplete));

            /// <summary>
            /// 专属邮箱邮件
            /// </summary>
            public static readonly EventType<int, List<TGS.MailBriefEx>> UpdateSpecialBoxMails =
                new EventType<int, List<TGS.MailBriefEx>>(nameof(UpdateSpecialBoxMails));

        //联盟标记点信息变更
        public static readonly EventType<long, bool> OnUpdateUnionMapMarkInfo =
            new EventType<long, bool>(nameof(OnUpdateUnionMapMarkInfo));
        //联盟标记变更或添加
        public static readonly EventType<long, alteria.MapMarkData> OnUpdateUnionMapMark =
            new EventType<long, alteria.MapMarkData>(nameof(OnUpdateUnionMapMark));
        //删除联盟标记
        public static readonly EventType<List<long>> OnDelUnionMapMark =
            new EventType<List<long>>(nameof(OnDelUnionMapMark));
        //刷新联盟标记
        public static readonly EventType OnRefreshUnionMapMarks =
            new EventType(nameof(OnRefreshUnionMapMarks));
        //删除比较
        public static readonly EventType<List<long>> OnDelMapMark =
            new EventType<List<long>>(nameof(OnDelMapMark));
        //创建比较
        public static readonly EventType<alteria.MapMarkData> OnCreateMapMark =
            new EventType<alteria.MapMarkData>(nameof(OnCreateMapMark));
        //修改比较
        public static readonly EventType<long> OnUpdateMapMark =
            new EventType<long>(nameof(OnUpdateMapMark));
        //地图标记名翻译
        public static readonly EventType<long> OnMapMarkNameTranslateComplete =
            new EventType<long>(nameof(OnMapMarkNameTranslateComplete));

        /// <summary>
        /// GCLOUD SDK中网络状态改变
        /// </summary>
        public static readonly EventType<UnityEngine.NetworkReachability> NetworkStatusChanged =
            new EventType<UnityEngine.NetworkReachability>(nameof(NetworkStatusChanged));

        /// <summary>
        /// 刷新红点数据
        /// </summary>
        public static readonly EventType<Red.RedPointType> RefreshRedPoint =
            new EventType<Red.RedPointType>(nameof(RefreshRedPoint));

        /// <summary>
        /// 延迟刷新红点数据
        /// param1 delay时间(ms)
        /// </summary>
        public static readonly EventType<Red.RedPointType, long> DelayRefreshRedPoint =
            new EventType<Red.RedPointType, long>(nameof(DelayRefreshRedPoint), true);

        /// <summary>
        /// 大地图导航网格构建完成
        /// param1 场景名
        /// param2 更新的区域标识
        /// </summary>
        public static readonly EventType<string, ICollection<string>> OnSceneNavMeshBuilt =
            new EventType<string, ICollection<string>>(nameof(OnSceneNavMeshBuilt));

        /// <summary>
        /// 视野中心变化事件
        /// param1 当前视野中心位置
        /// </summary>
            public static readonly EventType<UnityEngine.Vector3> OnViewCenterChange =
                new EventType<UnityEngine.Vector3>(nameof(OnViewCenterChange));

            /// <summary>
            /// 进入地图成功结果通知事件
            /// param1 = GameCommon.ErrorCode
            /// </summary>
            public static readonly EventType<GameCommon.ErrorCode> EnterWorldMapAck =
                new EventType<GameCommon.ErrorCode>("EnterMapAck");

            /// <summary>
            /// 大地图障碍添加报告
            /// param1 = Map.Unit 障碍单位
            /// param2 = alteria.PathFindType 寻路类型 废弃
            /// param3 = bValid 屏障物生效还是失效
            /// </summary>
            public static readonly EventType<Map.Unit, int, bool> SceneObstacleAdded =
                new EventType<Map.Unit, int, bool>(nameof(SceneObstacleAdded));

            /// <summary>
            /// 大地图障碍移除报告，内部工具模式用
            /// param1 = Map.Unit 障碍单位
            /// </summary>
            public static readonly EventType<Map.Unit> SceneObstacleRemoved =
                new EventType<Map.Unit>(nameof(SceneObstacleRemoved));

        /// <summary>
        /// 掉线消息
        /// </summary>
        public static readonly EventType LoseMapServer = new EventType(nameof(LoseMapServer));

            /// <summary>
            /// 海盗侵袭活动状态变化
            /// </summary>
            public static readonly EventType InvadeStateChanged = new EventType(nameof(InvadeStateChanged));

            /// <summary>
            /// 海盗侵袭可见海盗id变化
            /// param1 海盗playerId列表
            /// </summary>
            public static readonly EventType<HashSet<long>> HunterInvadePlayerIdsChanged =
                new EventType<HashSet<long>>(nameof(HunterInvadePlayerIdsChanged));

            /// <summary>
            /// 玩家KVK倒计时变化
            /// </summary>
            public static readonly EventType KvKStateChanged = new EventType(nameof(KvKStateChanged));

            /// <summary>
            /// 跨服状态变化
            /// </summary>
            public static readonly EventType CrossStateChanged = new EventType(nameof(CrossStateChanged));

            /// <summary>
            /// 服务器KVK/跨服备战状态变化
            /// </summary>
            public static readonly EventType KvKBattleStateChanged = new EventType(nameof(KvKBattleStateChanged));

            /// <summary>
            /// 服务器KVK或者跨服活动地图数据变化
            /// </summary>
            public static readonly EventType ServerMapDataChanged = new EventType(nameof(ServerMapDataChanged));

            /// <summary>
            /// 充能基地建造
            /// </summary>
            public static readonly EventType<long, int> ExpdUnionBaseCreated =
                new EventType<long, int>(nameof(ExpdUnionBaseCreated));

            /// <summary>
            /// 我的联盟充能基地部署完成
            /// </summary>
            public static readonly EventType<Map.Unit> ExpdMyUnionBaseEntered =
                new EventType<Map.Unit>(nameof(ExpdMyUnionBaseEntered));

            /// <summary>
            /// 充能基地迷雾解锁
            /// </summary>
            public static readonly EventType<Map.Unit, int> ExpdUnionMistUnlocked =
                new EventType<Map.Unit, int>(nameof(ExpdUnionMistUnlocked));

            /// <summary>
            /// 充能地块进入,父类为充能基地
            /// </summary>
            public static readonly EventType<Map.Unit> ExpdTileEntered =
                new EventType<Map.Unit>(nameof(ExpdTileEntered));

            /// <summary>
            /// 充能地块退出,父类为充能基地
            /// </summary>
            public static readonly EventType<Map.Unit> ExpdTileExited =
                new EventType<Map.Unit>(nameof(ExpdTileExited));

            /// <summary>
            /// 进入远古巨像,父类为充能基地
            /// </summary>
            public static readonly EventType<Map.Unit> ExpdMonumentEntered =
                new EventType<Map.Unit>(nameof(ExpdMonumentEntered));

            /// <summary>
            /// 进入远古光幕,参数是LocationMark,父类为充能基地 (光幕id, LocationMark.TypeID)
            /// </summary>
            public static readonly EventType<Map.Unit, int> ExpdMapMarkEntered =
                new EventType<Map.Unit, int>(nameof(ExpdMapMarkEntered));

            /// <summary>
            /// 退出远古光幕,参数是LocationMark,父类为充能基地
            /// </summary>
            public static readonly EventType<Map.Unit, int> ExpdMapMarkExited =
                new EventType<Map.Unit, int>(nameof(ExpdMapMarkExited));

            /// <summary>
            /// 充能基地活动开始后,当天的推荐地块容量有变化 (配置表Id,容量,是否是连战地块)
            /// </summary>
            public static readonly EventType<long, int, bool> OnExpdRecommendTileChanged =
                new EventType<long, int, bool>(nameof(OnExpdRecommendTileChanged));

            /// <summary>
            /// 充能基点 每日炮台奖励是否已领取
            /// </summary>
            public static readonly EventType<long> OnExpdDailyRewardChanged =
                new EventType<long>(nameof(OnExpdDailyRewardChanged));

            /// <summary>
            /// 充能基地远古巨像变化
            /// </summary>
            public static readonly EventType<long> OnExpdMonumentInfoChanged =
                new EventType<long>(nameof(OnExpdMonumentInfoChanged));

            /// <summary>
            /// 充能基地王座变化
            /// </summary>
            public static readonly EventType<long> OnExpdThroneInfoChanged =
                new EventType<long>(nameof(OnExpdThroneInfoChanged));

            /// <summary>
            /// 充能基地远古巨像占领联盟变化 (活动基点id,联盟id）
            /// </summary>
            public static readonly EventType<long, long> OnExpdMonumentDefendUnionChanged =
                new EventType<long, long>(nameof(OnExpdMonumentDefendUnionChanged));

            /// <summary>
            /// 充能基地王座占领联盟变化 (活动基点id,联盟id）
            /// </summary>
            public static readonly EventType<long, long> OnExpdThroneDefendUnionChanged =
                new EventType<long, long>(nameof(OnExpdThroneDefendUnionChanged));

            /*IM 业务消息*/
            /// <summary>
            /// 删除聊天室
            /// param 被删除的聊天室
            /// </summary>
            public static readonly EventType<Logic.ChatRoomDataPackage> OnChatDeleteRoom =
                new EventType<Logic.ChatRoomDataPackage>(nameof(OnChatDeleteRoom));

            /// <summary>
            /// 更新聊天室
            /// param 更新的聊天室
            /// </summary>
            public static readonly EventType<List<Logic.ChatRoomName>> OnChatRoomUpdate =
                new EventType<List<Logic.ChatRoomName>>(nameof(OnChatRoomUpdate));

            /// <summary>
            /// 收到预览消息事件
            /// </summary>
            public static readonly EventType<Logic.ChatMessagePackage> OnCreateChatPreviewMessage =
                new EventType<Logic.ChatMessagePackage>(nameof(OnCreateChatPreviewMessage));

            /// <summary>
            /// 收到新消息
            /// </summary>
            public static readonly EventType<string, Logic.ChatMessagePackage> OnChatReceiveNewMsg =
                new EventType<string, Logic.ChatMessagePackage>(nameof(OnChatReceiveNewMsg));

            /// <summary>
            /// 获取历史消息
            /// </summary>
            public static readonly EventType<string> OnChatReceiveHistoryMsg =
                new EventType<string>(nameof(OnChatReceiveHistoryMsg));

            /// <summary>
            ///  举报玩家
            /// </summary>
            public static readonly EventType<long> OnReportPlayer =
                new EventType<long>(nameof(OnReportPlayer));

            /// <summary>
            ///  禁言更新
            /// </summary>
            public static readonly EventType OnImMutedUpdate =
                new EventType(nameof(OnImMutedUpdate));

            /// <summary>
            ///  联系人更新
            /// </summary>
            public static readonly EventType ContactListUpdate =
                new EventType(nameof(ContactListUpdate));

            /// <summary>
            ///  翻译任务完成
            /// </summary>
            public static readonly EventType<Logic.ChatMessagePackage> OnChatTranslateFinish =
                new EventType<Logic.ChatMessagePackage>(nameof(OnChatTranslateFinish));


            /// <summary>
            /// 表情发送成功
            /// </summary>
            public static readonly EventType<Logic.ChatRoomName, long> OnExpressionChangedEvent =
                new EventType<Logic.ChatRoomName, long>(nameof(OnExpressionChangedEvent));

            /// <summary>
            /// 接收拉取聊天室的表情CharacterList
            /// </summary>
            public static readonly EventType<Logic.ChatRoomName, long> OnGetExpressionCharacterList =
                new EventType<Logic.ChatRoomName, long>(nameof(OnGetExpressionCharacterList));

            /// <summary>
            /// 屏蔽/取消屏蔽玩家，屏蔽后收发消息皆小黄条提示
            /// </summary>
            public static readonly EventType<long, bool> OnMutePlayer =
                new EventType<long, bool>(nameof(OnMutePlayer));

            /// <summary>
            /// 解锁表情
            /// </summary>
            public static readonly EventType<List<int>> OnUnlockEmotion =
                new EventType<List<int>>(nameof(OnUnlockEmotion));

            /// <summary>
            /// 军队数值改变
            /// </summary>
            public static readonly EventType<Map.NumericChange> NumericUpdate =
                new EventType<Map.NumericChange>(nameof(NumericUpdate));

            /// <summary>
            /// 名字改变
            /// </summary>
            public static readonly EventType<long, string> OnUnitNameChanged =
                new EventType<long, string>(nameof(OnUnitNameChanged));

            /// <summary>
            /// 联盟
            /// </summary>
            public static readonly EventType<long, long> OnUnitUnionChanged =
                new EventType<long, long>(nameof(OnUnitUnionChanged));

        /// <summary>
        /// 单位选中状态改变
        /// 参数 (long oldSelect, long newSelect) 
        /// </summary>
        public static readonly EventType<long, long> OnSelectUnitChange =
            new EventType<long, long>(nameof(OnSelectUnitChange));

        /// <summary>
        /// 服务器飘字（伤害飘字，技能飘字）
        /// </summary>
        public static readonly EventType<alteria.JumpTextNtf> OnJumpTextNtf =
            new EventType<alteria.JumpTextNtf>(nameof(OnJumpTextNtf));

        /// <summary>
        /// 客户端单次战斗飘字伤害更新
        /// param1:BattleDamageData
        /// param2:bool 折射伤害,
        /// </summary>
        public static readonly EventType<UI.BattleDamageData, bool> OnJumpBattleText =
            new EventType<UI.BattleDamageData, bool>(nameof(OnJumpBattleText));

        /// <summary>
        /// 客户端多次战斗飘字伤害更新
        /// param1:List<BattleDamageData>
        /// param2:bool 折射伤害,
        /// </summary>
        public static readonly EventType<List<UI.BattleDamageData>, bool> OnJumpBattleTextList =
            new EventType<List<UI.BattleDamageData>, bool>(nameof(OnJumpBattleTextList));

        /// <summary>
        /// 技能飘字
        /// param1:type //1 技能发动 2 技能反射
        /// param2:飘字源Pos
        /// </summary>
        public static readonly EventType<int, UnityEngine.Vector3> OnJumpSkillText =
            new EventType<int, UnityEngine.Vector3>(nameof(OnJumpSkillText));

            /// <summary>
            /// Carries (long, int), the same shape as OnHomeCityHPChanged earlier. That field's
            /// comment reads it as city id then hp; this one has no comment, so whether the int is
            /// a level follows only from the field name and the raiser.
            /// </summary>
            public static readonly EventType<long, int> OnCityLevelChanged =
                new EventType<long, int>(nameof(OnCityLevelChanged));

            /// <summary>
            /// The payload is the whole FindGatheringUnitAck message rather than values pulled out
            /// of it. Listeners read whichever fields they need from the message, and changes to
            /// that message type reach them without touching this declaration.
            /// </summary>
            public static readonly EventType<alteria.FindGatheringUnitAck> OnFindGatheringUnitAck =
                new EventType<alteria.FindGatheringUnitAck>(nameof(OnFindGatheringUnitAck));

            /// <summary>
            /// Two-value payload of long then int with no parameter comment. As with the other
            /// unlabelled events in this region, the meaning of each position is fixed by the
            /// raising code.
            /// </summary>
            public static readonly EventType<long, int> OnSpecialRallyTroopChanged =
                new EventType<long, int>(nameof(OnSpecialRallyTroopChanged));

            /// <summary>
            /// Passes a List of UnitSummary instead of the ack message its name suggests. List is a
            /// mutable type, unlike the IReadOnlyList payloads used elsewhere in this class, so the
            /// declaration itself does not stop a handler from changing the collection.
            /// </summary>
            public static readonly EventType<List<alteria.UnitSummary>> OnFindRallyMonsterAck =
                new EventType<List<alteria.UnitSummary>>(nameof(OnFindRallyMonsterAck));

            /// <summary>
            /// Same List&lt;alteria.UnitSummary&gt; payload as OnFindRallyMonsterAck just above.
            /// Handlers for the two searches can share one signature, yet they stay separate events
            /// with separate nameof strings.
            /// </summary>
            public static readonly EventType<List<alteria.UnitSummary>> OnFindExpdMonsterAck =
                new EventType<List<alteria.UnitSummary>>(nameof(OnFindExpdMonsterAck));

            /// <summary>
            /// A single long payload. The event carries one identifier and not the assistance list
            /// itself, so listeners must look the list up after being notified.
            /// </summary>
            public static readonly EventType<long> OnRallyAssistanceListChanged =
                new EventType<long>(nameof(OnRallyAssistanceListChanged));

            /*大地图*/
            public static readonly EventType<long> GoToAndSelectUnit =
                new EventType<long>(nameof(GoToAndSelectUnit));

            /// <summary>
            /// Carries one long and no other context. The string is nameof-derived like its
            /// neighbours, so it equals "OnWaitingUnitEnterScene".
            /// </summary>
            public static readonly EventType<long> OnWaitingUnitEnterScene =
                new EventType<long>(nameof(OnWaitingUnitEnterScene));

            /// <summary>
            /// Opens the replay block; OnReplayBattleEnd closes it. Both are payloadless, so the
            /// unit and damage events declared between them are the ones that carry per-replay
            /// data.
            /// </summary>
            public static readonly EventType OnReplayBattleStart =
                new EventType(nameof(OnReplayBattleStart));

            /// <summary>
            /// Three longs with no labels. The declaration cannot tell apart, say, an attacker id,
            /// a target id and an amount, so every raise site and listener must agree on the
            /// position of each value.
            /// </summary>
            public static readonly EventType<long, long, long> OnReplayUnitHurt =
                new EventType<long, long, long>(nameof(OnReplayUnitHurt));

            /// <summary>
            /// Payloadless closing counterpart of OnReplayBattleStart. Any state that listeners
            /// built up from the replay unit events needs clearing on this signal, because no
            /// summary travels with it.
            /// </summary>
            public static readonly EventType OnReplayBattleEnd =
                new EventType(nameof(OnReplayBattleEnd));

        /// <summary>
        /// Shape (long, int), identical to OnUnitTriggerSkillRevive further down. Handlers can be
        /// shared between them, but the two remain separate fields with separate nameof strings.
        /// </summary>
        public static readonly EventType<long, int> OnUnitTriggerSkill =
            new EventType<long, int>(nameof(OnUnitTriggerSkill));

        /// <summary>
        /// Two longs with no parameter comment. Their order, and whether either is an id or an
        /// amount, is set by the raising code.
        /// </summary>
        public static readonly EventType<long, long> OnExerciseTotalDamage =
            new EventType<long, long>(nameof(OnExerciseTotalDamage));

            /// <summary>
            /// Mixes a long, a Map.PerformType and a bool. Because PerformType is a distinct type,
            /// the compiler catches a swap of the first two arguments at a typed raise site.
            /// Swapping the bool with either of them is caught too, since the types differ.
            /// </summary>
            public static readonly EventType<long, Map.PerformType, bool> OnReplayUnitPerformStateChange =
                new EventType<long, Map.PerformType, bool>(nameof(OnReplayUnitPerformStateChange));

            /// <summary>
            /// A single long payload, the unit identifier style used by the other replay events.
            /// This field has no comment stating what the long is.
            /// </summary>
            public static readonly EventType<long> OnReplayUnitEnterScene =
                new EventType<long>(nameof(OnReplayUnitPerformStateChange));

            /// <summary>
            /// Pair of longs. It matches the (long, long) shape of OnExerciseTotalDamage, but the
            /// two are distinct fields, so listeners must pick the one the raiser actually uses.
            /// </summary>
            public static readonly EventType<long, long> OnReplayHUDDamageChange =
                new EventType<long, long>(nameof(OnReplayHUDDamageChange));

            /// <summary>
            /// 军队状态改变事件（移动状态）
            /// </summary>
            public static readonly EventType<long, Map.MoveState, Map.MoveState> OnTroopMoveStateChange =
                new EventType<long, Map.MoveState, Map.MoveState>(nameof(OnTroopBattleStateChange));

            /// <summary>
            /// 拉取世界之根的占领记录完成
            /// </summary>
            public static readonly EventType<long, List<alteria.WonderOccupyRecord>> OnPullWonderOccupyRecords =
                new EventType<long, List<alteria.WonderOccupyRecord>>(nameof(OnPullWonderOccupyRecords));

            /// <summary>
            /// Only one long is declared, not a collection. The changed troop ids themselves do not
            /// travel with the event, and listeners have to fetch them after the signal.
            /// </summary>
            public static readonly EventType<long> OnUnitDefendTroopIdsChanged =
                new EventType<long>(nameof(OnUnitDefendTroopIdsChanged));

            /// <summary>
            /// Two longs, and no comment fixes their meaning or order. Compare
            /// OnExpdMonumentDefendUnionChanged, whose comment gives the order as base id then
            /// union id; this field states nothing.
            /// </summary>
            public static readonly EventType<long, long> OnUnitDefendUnionIDChanged =
                new EventType<long, long>(nameof(OnUnitDefendUnionIDChanged));

            /// <summary>
            /// (long unitId)
            /// 该 kvk/跨服期间的玩家攻城战水晶等级改变
            /// </summary>
            public static readonly EventType<long> KvkTowerLevelChanged =
                new EventType<long>(nameof(KvkTowerLevelChanged));

            /// <summary>
            /// 进入场景后军队列表中填充出部队
            /// </summary>
            public static readonly EventType<long, long> OnTroopEnterScene =
                new EventType<long, long>(nameof(OnTroopEnterScene));

            /// <summary>
            /// Same (long, int) layout as OnUnitTriggerSkill. Keeping the shape identical lets a
            /// handler react to both the normal and the revive trigger without an adapter.
            /// </summary>
            public static readonly EventType<long, int> OnUnitTriggerSkillRevive =
                new EventType<long, int>(nameof(OnUnitTriggerSkillRevive));

        /// <summary>
        /// 采集联盟变化
        /// (long gathererUnionId)：玩家操作界面联盟id
        /// (long unitId)：被采集点
        /// </summary>
        public static readonly EventType<long, long> OnDefendLeaderTroopChanged =
            new EventType<long, long>(nameof(OnDefendLeaderTroopChanged));

            /*剩余礼物提示事件*/
            public static readonly EventType<long, List<alteria.EndowItemData>> OnVisitItemGiftReceive =
                new EventType<long, List<alteria.EndowItemData>>("OnVisitItemRewardReceive");

            /*点赞数改变时*/
            public static readonly EventType<long> OnVisitThumbsUpTotalNumChange =
                new EventType<long>(nameof(OnVisitThumbsUpTotalNumChange));

            /// <summary>
            /// One long payload. Its string comes from nameof, unlike OnVisitItemGiftReceive just
            /// above, which is named by a literal that does not match its field.
            /// </summary>
            public static readonly EventType<long> OnVisitedRewardReceive =
                new EventType<long>(nameof(OnVisitedRewardReceive));

            /// <summary>
            /// 活动世界之根信息
            /// </summary>
            public static readonly EventType<long, alteria.GetActivityWonderInfoAck> OnGetActivityWonderInfoAck =
                new EventType<long, alteria.GetActivityWonderInfoAck>(nameof(OnGetActivityWonderInfoAck));

            /// <summary>
            /// Combines a UI.LeftPartItemType with a bool. The enum-like first argument selects
            /// which left-side entry is affected; the bool's meaning is set by the raiser.
            /// </summary>
            public static readonly EventType<UI.LeftPartItemType, bool> RefreshUIGiftPack =
                new EventType<UI.LeftPartItemType, bool>(nameof(RefreshUIGiftPack));

            /// <summary>
            /// 活动:加速作业
            /// </summary>
            public static readonly EventType<long> ActivityBuffTimeEnd = new EventType<long>(nameof(ActivityBuffTimeEnd));

            /// <summary>
            /// 活动--钓鱼
            /// </summary>
            public static readonly EventType<long> OnPullServerCraftingBestRecords =
                new EventType<long>(nameof(OnPullServerCraftingBestRecords));

            /// <summary>
            /// 活动--钓鱼--通关
            /// </summary>
            public static readonly EventType<long, List<int>> CraftingPlayFinish =
                new EventType<long, List<int>>("OnCraftingFinish");

            /// <summary>
            /// 领取出海计划兑换奖励
            /// </summary>
            public static readonly
                EventType<long, int>
                ReceiveFishingServiceLevelReward =
                    new EventType<long, int>("OnReceiveFishingServiceLevelReward");

            /// <summary>
            /// 修改出海计划容器的过关玩家完成
            /// </summary>
            public static readonly EventType<long> ActivityFishingFinishLevelPlayers =
                new EventType<long>("OnActivityFishingFinishLevelPlayers");

            /// <summary>
            /// 完成出海计划的任务关卡
            /// </summary>
            public static readonly EventType<long> ActivityFishingCompleteLevel =
                new EventType<long>("OnActivityFishingCompleteLevel");

            /// <summary>
            /// 刷新战船部件挑战界面
            /// </summary>
            public static readonly EventType<long, int, int, bool> ActivityShipEquipExerciseResult =
                new EventType<long, int, int, bool>(nameof(ActivityShipEquipExerciseResult));

            /// <summary>
            /// 刷新战船设备兑换界面
            /// </summary>
            public static readonly EventType<long> ActivityShipEquipExChangeResult =
                new EventType<long>(nameof(ActivityShipEquipExChangeResult));

            /// <summary>
            /// 侵袭积分获得免费礼物通知
            /// </summary>
            public static readonly EventType<long>
                ReceiveInvadeActivityDefendFreeReward =
                    new EventType<long>(nameof(ReceiveInvadeActivityDefendFreeReward));

            /// <summary>
            /// 刷新侵袭次数
            /// </summary>
            public static readonly EventType<long> RefreshInvasionCount =
                new EventType<long>(nameof(RefreshInvasionCount));

            /// <summary>
            /// 刷新侵袭服务器之间分数
            /// </summary>
            public static readonly EventType<long, alteria.PullInvadeServerScoresAck>
                PullInvadeServerScores =
                    new EventType<long, alteria.PullInvadeServerScoresAck>(nameof(PullInvadeServerScores));

            /// <summary>
            /// 拉去活动跨服分数信息回调
            /// </summary>
            public static readonly EventType<alteria.PullCrossKvkActivityDetailInfoAck>
                OnPullCrossKvkActivityDetailInfo =
                    new EventType<alteria.PullCrossKvkActivityDetailInfoAck>(nameof(OnPullCrossKvkActivityDetailInfo));

            /// <summary>
            /// 购买活动中复活药水
            /// </summary>
            public static readonly EventType<long> ActivityBuyRevivePotion =
                new EventType<long>(nameof(ActivityBuyRevivePotion));
            /// <summary>
            /// 购买活动中复活药水
            /// </summary>
            public static readonly EventType<long> ActivityUseRevivePotion =
                new EventType<long>(nameof(ActivityBuyRevivePotion));

            /// <summary>
            /// 复活活动消耗复活药水
            /// </summary>
            public static readonly EventType<long> ActivityRevive =
                new EventType<long>(nameof(ActivityBuyRevivePotion));

            /// <summary>
            /// 刷新领取胜者服务器按钮
            /// </summary>
            public static readonly EventType ReceiveWinnerPlayerReward =
                new EventType(nameof(ReceiveWinnerPlayerReward));

            /// <summary>
            /// 刷新复活界面
            /// </summary>
            public static readonly EventType RefreshActivityRevive =
                new EventType(nameof(RefreshActivityRevive));

            /// <summary>
            /// Declares only a long. The separately declared OnUpdateKvkState further down carries
            /// the full UpdateKvkBattleStateNtf message, so the two fields have different payload
            /// types and need different handlers.
            /// </summary>
            public static readonly EventType<long> OnUpdateKvkStatus =
                new EventType<long>(nameof(OnUpdateKvkState));

            /// <summary>
            /// 跨服营救
            /// </summary>
            public static readonly EventType RefreshReviveHelp =
                new EventType(nameof(RefreshReviveHelp));

            /// <summary>
            /// 跨服服务器排行信息
            /// </summary>
            public static readonly EventType<alteria.PullCrossPrepareServerRankAck> PullCrossPrepareServerRank =
                new EventType<alteria.PullCrossPrepareServerRankAck>(nameof(PullCrossPrepareServerRank));

            /// <summary>
            /// 刷新Voyage活动
            /// </summary>
            public static readonly EventType<long> OnPullServerVoyageBestRecords =
                new EventType<long>(nameof(OnPullServerVoyageBestRecords));

            /// <summary>
            /// 刷新Voyage活动
            /// </summary>
            public static readonly EventType<long> OnRefreshActivityVoyageUI =
                new EventType<long>(nameof(OnRefreshActivityVoyageUI));

            /// <summary>
            /// 拉取Voyage位置事件以及回调
            /// </summary>
            public static readonly
                EventType<long, IReadOnlyList<alteria.ServerActivityVoyageStepInfo>> OnVoyagePlayStep =
                    new EventType<long, IReadOnlyList<alteria.ServerActivityVoyageStepInfo>>(
                        nameof(OnVoyagePlayStep));

            /// <summary>
            /// 关闭海上航行的ui事件
            /// </summary>
            public static readonly EventType<int> OnVoyageEventUIClose =
                new EventType<int>(nameof(OnVoyageEventUIClose));

            /// <summary>
            /// 刷新Voyage位置获取宝藏数量
            /// </summary>
            public static readonly EventType<long, int> OnRefreshActivityVoyageTreasureIndex =
                new EventType<long, int>(nameof(OnRefreshActivityVoyageTreasureIndex));

            /// <summary>
            /// 刷新到达登陆点状态
            /// </summary>
            public static readonly EventType<long, int, alteria.ActivityVoyageLandInfo>
                OnRefreshActivityVoyageIsLandInfo =
                    new EventType<long, int, alteria.ActivityVoyageLandInfo>(nameof(OnRefreshActivityVoyageIsLandInfo));

            /// <summary>
            /// 进度礼包触发
            /// </summary>
            public static readonly EventType<long> ActivityProgressPack = new EventType<long>(nameof(ActivityProgressPack));

            /// <summary>
            /// 拉取助力信息
            /// </summary>
            public static readonly EventType<long> PullActivityDonateHelpInfo =
                new EventType<long>(nameof(PullActivityDonateHelpInfo));

            /// <summary>
            /// 助力次数更新
            /// </summary>
            public static readonly EventType<long, int> RefreshActivityDonateHelpCount =
                new EventType<long, int>(nameof(RefreshActivityDonateHelpCount));

            /// <summary>
            /// 刷新所有运输队的信息
            /// </summary>
            public static readonly EventType<long, Dictionary<int, alteria.ActivityTransportInfo>>
                RefreshActivityAllTransportInfo =
                    new EventType<long, Dictionary<int, alteria.ActivityTransportInfo>>(
                        nameof(RefreshActivityAllTransportInfo));

            /// <summary>
            /// 刷新运输队的信息
            /// </summary>
            public static readonly EventType<long, int, alteria.ActivityTransportInfo>
                RefreshActivityTransportInfo =
                    new EventType<long, int, alteria.ActivityTransportInfo>(nameof(RefreshActivityTransportInfo));

            /// <summary>
            /// 刷新运输队的军队选择队列
            /// </summary>
            public static readonly
                EventType<long, List<alteria.ServerActivityTransportPlayerTroopInfo>, bool>
                RefreshActivityPlunderTroopInfo =
                    new EventType<long, List<alteria.ServerActivityTransportPlayerTroopInfo>, bool>(
                        nameof(RefreshActivityPlunderTroopInfo));


            /// <summary>
            /// 刷新运输队的军队选择队列
            /// </summary>
            public static readonly EventType<long, long, List<alteria.ServerActivityTransportPlayerTroopInfo>>
                RefreshActivityRevengeTroopInfo =
                    new EventType<long, long, List<alteria.ServerActivityTransportPlayerTroopInfo>>(
                        nameof(RefreshActivityRevengeTroopInfo));

            /// <summary>
            /// 刷新运输队的军队选择队列
            /// </summary>
            public static readonly EventType<long, long> RefreshActivityRemoveRevengePlayer =
                new EventType<long, long>(nameof(RefreshActivityRemoveRevengePlayer));

            /// <summary>
            /// 刷新掠夺次数
            /// </summary>
            public static readonly EventType<long> RefreshActivityPlunderNum =
                new EventType<long>(nameof(RefreshActivityPlunderNum));

            /// <summary>
            /// 刷新护送次数
            /// </summary>
            public static readonly EventType<long> RefreshActivityEscortNum =
                new EventType<long>(nameof(RefreshActivityEscortNum));

            /// <summary>
            /// 刷新兑换
            /// </summary>
            public static readonly EventType OnRefreshExchangeActivityUI =
                new EventType(nameof(OnRefreshExchangeActivityUI));

            /// <summary>
            /// 刷新子活动任务
            /// </summary>
            public static readonly EventType<long> OnRefreshSubActivityTaskUI =
                new EventType<long>(nameof(OnRefreshSubActivityTaskUI));

            /// <summary>
            /// 刷新酒馆探险活动
            /// </summary>
            public static readonly EventType<long> OnPullServerTavernAdventureBestRecords =
                new EventType<long>(nameof(OnPullServerTavernAdventureBestRecords));

            /// <summary>
            /// 刷新酒馆探险活动
            /// </summary>
            public static readonly EventType<long> OnRefreshActivityTavernAdventureUI =
                new EventType<long>(nameof(OnRefreshActivityTavernAdventureUI));


            /// <summary>
            /// Unlike the two tavern adventure refresh events above, which carry only a long, this
            /// one adds an int, so its handlers need the two-argument signature.
            /// </summary>
            public static readonly EventType<long, int> OnRefreshActivityTavernAdventureGlass =
                new EventType<long, int>(nameof(OnRefreshActivityTavernAdventureGlass));

            /// <summary>
            /// 纪念碑状态变化，刷新欧美瑞本地缓存
            /// </summary>
            public static readonly EventType KvkMonumentUpdate =
                new EventType(nameof(KvkMonumentUpdate));

            /// <summary>
            /// Payloadless and declared without readonly, so, as a language rule, its reference can
            /// be reassigned after type initialization, unlike most fields here. Code that stored
            /// the earlier instance would then hold a different object from the field.
            /// </summary>
            public static EventType ActivityDiamondRebateReceiveReward =
                new EventType(nameof(ActivityDiamondRebateReceiveReward));

            /// <summary>
            /// Also static without readonly, carrying a single long. A subscriber that captured
            /// this instance and a raiser that reads the field later refer to the same event only
            /// while nothing reassigns it.
            /// </summary>
            public static EventType<long> ActivityDiamondRebateTotalCostDiamondUpdate =
                new EventType<long>(nameof(ActivityDiamondRebateTotalCostDiamondUpdate));

            /// <summary>
            /// Union-level refresh for the bounty activity with a single long. The nameof string
            /// keeps it distinct from the task and reward variants that follow.
            /// </summary>
            public static readonly EventType<long>
                OnRefreshActivityBountyUnionData = new EventType<long>(nameof(OnRefreshActivityBountyUnionData));

            /// <summary>
            /// Adds an int to the long of OnRefreshActivityBountyUnionData, giving it the same
            /// (long, int) shape as the player task event on the next declaration. Listeners that
            /// mix them up still compile, since the types match.
            /// </summary>
            public static readonly EventType<long, int>
                OnRefreshActivityBountyUnionTaskData = new EventType<long, int>(
                    nameof(OnRefreshActivityBountyUnionTaskData));

            /// <summary>
            /// Shares (long, int) exactly with OnRefreshActivityBountyUnionTaskData. The type
            /// system cannot tell the two apart at a handler, only the field that was subscribed to
            /// can.
            /// </summary>
            public static readonly EventType<long, int>
                OnRefreshActivityBountyPlayerTaskData =
                    new EventType<long, int>(nameof(OnRefreshActivityBountyPlayerTaskData));

            /// <summary>
            /// Single long, like OnRefreshActivityBountyUnionData. The four bounty events keep
            /// their strings distinct through nameof, so adding a fifth needs only a new unique
            /// field name.
            /// </summary>
            public static readonly EventType<long>
                OnRefreshActivityBountyUnionRewardNum =
                    new EventType<long>(nameof(OnRefreshActivityBountyUnionRewardNum));

            
            /// <summary>
            /// 通用活动数据更新
            /// </summary>
            public static readonly EventType<long>
                OnRefreshActivityData =
                    new EventType<long>(nameof(OnRefreshActivityData));

            /// <summary>
            /// 见证之匙，勇武/荣耀/英勇洗练事件
            /// </summary>
            public static readonly EventType OnActivityExerciseDamageCalculate = new EventType(nameof(OnActivityExerciseDamageCalculate));

            /// <summary>
            /// 活动英雄秘辛，进度更新
            /// </summary>
            public static readonly EventType<long> OnActivityHeroSecretProgressUpdate = new EventType<long>(nameof(OnActivityHeroSecretProgressUpdate));

            /// <summary>
            /// 活动英雄秘辛，英雄状态更新
            /// </summary>
            public static readonly EventType<int> OnActivityHeroSecretUpdate = new EventType<int>(nameof(OnActivityHeroSecretUpdate));

            /// <summary>
            /// 活动英雄秘辛，奖励状态更新
            /// </summary>
            public static readonly EventType<int> OnActivityHeroSecretRewardStatusUpdate = new EventType<int>(nameof(OnActivityHeroSecretRewardStatusUpdate));

            /// <summary>
            /// 活动英雄秘辛，最终状态更新
            /// </summary>
            public static readonly EventType<int> OnActivityHeroSecretFinalUpdate = new EventType<int>(nameof(OnActivityHeroSecretFinalUpdate));

            /// <summary>
            /// 活动英雄秘辛，知情证词更新
            /// </summary>
            public static readonly EventType<int> OnActivityHeroSecretQuestionUpdate = new EventType<int>(nameof(OnActivityHeroSecretQuestionUpdate));

            /// <summary>
            /// 活动，英雄之道，可以更换奖励时间。
            /// </summary>
            public static readonly EventType<long> OnActivityHeroUpRouteChangeTimeUpdate = new EventType<long>(nameof(OnActivityHeroUpRouteChangeTimeUpdate));

            /// <summary>
            /// 英雄战绩
            /// </summary>
            public static readonly EventType<long> OnUpdateHeroSkillRecords = new EventType<long>(nameof(OnUpdateHeroSkillRecords));
            /// <summary>
            /// 创建英雄战绩测试怪物
            /// </summary>
            public static readonly EventType<long, alteria.UnitSummary> OnFindHeroSkillTrialMonster = new EventType<long, alteria.UnitSummary>(nameof(OnFindHeroSkillTrialMonster));
            /// <summary>
            /// 领取战绩奖励
            /// </summary>
            public static readonly EventType<long> OnClaimHeroSkillReward = new EventType<long>(nameof(OnClaimHeroSkillReward));
            /// <summary>
            /// 领取完成奖励
            /// </summary>
            public static readonly EventType<long> OnClaimHeroSkillRecordReward = new EventType<long>(nameof(OnClaimHeroSkillRecordReward));
            
            
            /// <summary>
            /// 刷新参加联合采集活动的联盟总数
            /// </summary>
            public static readonly EventType<int, int> RefreshActivityUnionMergeActivityNum =
                new EventType<int, int>(nameof(RefreshActivityUnionMergeActivityNum));
            
            /// <summary>
            /// 刷新随机出来的推荐的联盟
            /// </summary>
            public static readonly
                EventType<alteria.ActivityUnionInfo, int, int, HashSet<long>> RefreshActivityUnionMergeRecommendUnionInfo =
                    new EventType<alteria.ActivityUnionInfo, int, int, HashSet<long>>(
                        nameof(RefreshActivityUnionMergeRecommendUnionInfo));
            
            /// <summary>
            /// 刷新联盟列表，传入的页码对应表示当前刷新的联盟是第几页的
            /// </summary>
            public static readonly
                EventType<List<alteria.ActivityUnionInfo>, int, int, HashSet<long>>
                RefreshActivityUnionMergeUnionList =
                    new EventType<List<alteria.ActivityUnionInfo>, int, int, HashSet<long>>(
                        nameof(RefreshActivityUnionMergeUnionList));
            
            /// <summary>
            /// 刷新联盟兑换联合投票信息。
            /// </summary>
            public static readonly EventType<List<alteria.UnionMergeActivityVoteInfo>>
                RefreshActivityUnionMergeVoteInfo =
                    new EventType<List<alteria.UnionMergeActivityVoteInfo>>(
                        nameof(RefreshActivityUnionMergeVoteInfo));

            /// <summary>
            /// 刷新兑换联合投票联盟的Id
            /// </summary>
            public static readonly EventType<HashSet<long>>
                RefreshActivityUnionMergeVoteUnionId =
                    new EventType<HashSet<long>>(
                        nameof(RefreshActivityUnionMergeVoteUnionId));

            /// <summary>
            /// 活动 每日排行榜，从排行榜刷新事件，显示时间背景
            /// </summary>
            public static readonly EventType<bool> DailyRankTimeChangeShowTime = new EventType<bool>(nameof(DailyRankTimeChangeShowTime));
            
            /// <summary>
            /// 活动 每日排行榜，刷新玩家信息
            /// </summary>
            public static readonly EventType<List<alteria.ActivityDailyRankPlayerInfo>> DailyRankUpdatePlayerInfos = new EventType<List<alteria.ActivityDailyRankPlayerInfo>>(nameof(DailyRankUpdatePlayerInfos));
            
            /// <summary>
            /// 活动 吾藏何处选取更新
            /// </summary>
            public static readonly EventType<long, int> OnActvFindUnderpantsSelect =
                new EventType<long, int>(nameof(OnActvFindUnderpantsSelect));
            
            /// <summary>
            /// 活动 吾藏何处猜测更新
            /// </summary>
            public static readonly EventType<long, int> OnActvUnderpantsGuess =
                new EventType<long, int>(nameof(OnActvUnderpantsGuess));
            
            /// <summary>
            /// 活动 吾藏何处最终领奖更新
            /// </summary>
            public static readonly EventType<long> OnActvUnderpantsFinalRewardReceived = new EventType<long>(nameof(OnActvUnderpantsFinalRewardReceived));
            
            /// <summary>
            /// 活动 许愿池，拉取本期许愿队列。
            /// </summary>
            public static readonly EventType<alteria.PullActivityWishingPoolWishQueueAck> PullActivityWishingPoolWishQueue = new EventType<alteria.PullActivityWishingPoolWishQueueAck>(nameof(PullActivityWishingPoolWishQueue));

            /// <summary>
            /// 活动 许愿池，刷新本期活动
            /// </summary>
            public static readonly EventType<alteria.ActivityWishingPoolDrawAck> OnActivityWishingPoolDrawUpdate = new EventType<alteria.ActivityWishingPoolDrawAck>(nameof(OnActivityWishingPoolDrawUpdate));

            /// <summary>
            /// 活动 许愿池，拉取本期抽卡记录。
            /// </summary>
            public static readonly EventType<List<alteria.ActivityWishingPoolDrawRecord>> PullActivityWishingPoolDrawRecords = new EventType<List<alteria.ActivityWishingPoolDrawRecord>>(nameof(PullActivityWishingPoolDrawRecords));


            /// <summary>
            /// 活动 许愿池，拉取许愿池阶段奖励抽卡记录。
            /// </summary>
            public static readonly EventType<List<alteria.ActivityWishingPoolRewardData>> PullActivityWishingPoolRewardRecords = new EventType<List<alteria.ActivityWishingPoolRewardData>>(nameof(PullActivityWishingPoolRewardRecords));


            /// <summary>
            /// 活动 联盟盛装采集，生成一个采集中对象。
            /// </summary>
            public static readonly EventType<long, int> OnCreateActivityDwarfMonster = new EventType<long, int>(nameof(OnCreateActivityDwarfMonster));
            
            /// <summary>
            /// 活动 联盟盛装采集，领取奖励成功。
            /// </summary>
            public static readonly EventType<long, int> OnReceiveActivityDwarfSpecialReward = new EventType<long, int>(nameof(OnReceiveActivityDwarfSpecialReward));
            
            /// <summary>
            /// unionId，阶段Id
            /// 活动联盟主题征集，刷新联盟奖励数据
            /// </summary>
            public static readonly EventType<long, int> OnRefreshActivityGuildRewardUI = new EventType<long, int>(nameof(OnRefreshActivityGuildRewardUI));
            
            /// <summary>
            /// 征集主题积分刷新
            /// </summary>
            public static readonly EventType<long> OnUpdateActivityActvScoreGuidInternalUI = new EventType<long>(nameof(OnUpdateActivityActvScoreGuidInternalUI));
            
            
            /// <summary>
            /// 拉取联盟混战部署信息成功
            /// </summary>
            public static readonly EventType<alteria.PullGvGActivityDeployInfoAck> OnPullGvGActivityDeployInfoAck =
                new EventType<alteria.PullGvGActivityDeployInfoAck>(nameof(OnPullGvGActivityDeployInfoAck));

            /// <summary>
            /// 拉取准入联盟成功
            /// </summary>
            public static readonly EventType<alteria.PullGvGAccessUnionIDsAck> OnPullGvGAccessUnionIDsAck =
                new EventType<alteria.PullGvGAccessUnionIDsAck>(nameof(OnPullGvGAccessUnionIDsAck));

            /// <summary>
            /// 拉取活动赛程成功
            /// </summary>
            public static readonly EventType<alteria.PullGvGActivityScheduleInfosAck> OnPullGvGActivityScheduleInfosAck =
                new EventType<alteria.PullGvGActivityScheduleInfosAck>("PullGvGActivityScheduleInfosAck");

            /// <summary>
            /// 拉取交战排行信息成功
            /// </summary>
            public static readonly EventType<alteria.PullGvGActivityMatchUnionRankAck> OnPullGvGActivityMatchUnionRankAck =
                new EventType<alteria.PullGvGActivityMatchUnionRankAck>("PullGvGActivityMatchUnionRankAck");

            /// <summary>
            /// 批量调整出战军队方向
            /// </summary>
            public static readonly EventType<long, List<long>, alteria.GvGDir> OnBatchAdjustGvGTroopsDirSuccess =
                new EventType<long, List<long>, alteria.GvGDir>(nameof(OnBatchAdjustGvGTroopsDirSuccess));

            /// <summary>
            /// 刷新混战UI界面 fromCenterClick=1 表示是从中心点击；其他=0
            /// 废弃，使用新事件GvGInfoChanged
            /// </summary>
            public static readonly EventType<long> RefreshGvGUI = new EventType<long>(nameof(RefreshGvGUI));

            /// <summary>
            /// 拉取联盟签到信息成功
            /// </summary>
            public static readonly EventType<alteria.PullGvGActivityUnionSignInfoAck> OnPullGvGActivityUnionSignInfoAck =
                new EventType<alteria.PullGvGActivityUnionSignInfoAck>(nameof(OnPullGvGActivityUnionSignInfoAck));

            /// <summary>
            /// 刷新赛程界面N1N2UI
            /// </summary>
            public static readonly EventType<long> RefreshGvGScheduleUI =
                new EventType<long>(nameof(RefreshGvGScheduleUI));

            /// <summary>
            /// GvG活动信息刷新 (int activityId)
            /// </summary>
            public static readonly EventType<long> GvGInfoChanged = new EventType<long>(nameof(GvGInfoChanged));

            /// <summary>
            /// 拉取联盟战操作日志成功
            /// </summary>
            public static readonly EventType<long> OnPullGvGOperationLogs =
                new EventType<long>(nameof(OnPullGvGOperationLogs));
            
            /// <summary>
            /// 联盟混战 联盟战斗结果推送 (结果proto)
            /// </summary>
            public static readonly EventType<alteria.NotifyGvGActivityUnionBattleResultNtf> OnGvGActivityUnionBattleResult = new EventType<alteria.NotifyGvGActivityUnionBattleResultNtf>(nameof(OnGvGActivityUnionBattleResult));

            /// <summary>
            /// 活动 勇士之路 活动信息更新
            /// </summary>
            public static readonly EventType<long> OnActvHeroChampionRoadInfoUpdate =
                new EventType<long>(nameof(OnActvHeroChampionRoadInfoUpdate));
            
            /// <summary>
            /// 活动 勇士之路 更新 Unit坐标位置
            /// </summary>
            public static readonly EventType<long, alteria.Vec3> ActvHeroChampionRoadUnitPosUpdate =
                new EventType<long, alteria.Vec3>(nameof(ActvHeroChampionRoadUnitPosUpdate));
            
            /// <summary>
            /// 活动 勇士之路 更新 Unit
            /// </summary>
            public static readonly EventType<long> ActvHeroChampionRoadUnitUpdate =
                new EventType<long>(nameof(ActvHeroChampionRoadUnitUpdate));

            /// <summary>
            /// 每日礼包预览 节点奖励领取
            /// param PacageID
            /// </summary>
            public static readonly EventType<long> VisitPackReceiveDailyReward = new EventType<long>(nameof(VisitPackReceiveDailyReward));

            /// <summary>
            /// 活动，许愿池，领取许愿池次数奖励
            /// </summary>
            public static readonly EventType<long, int> OnReceiveWishingPoolCountReward = new EventType<long, int>(nameof(OnReceiveWishingPoolCountReward));
            
            /// <summary>
            /// 拉取旗舰定向信息成功
            /// </summary>
            public static readonly EventType OnPullGvGFlagshipInfo = new EventType("OnPullGvGFlagshipInfoAck");
            
            /// <summary>
            /// 调整手动出兵定向成功
            /// </summary>
            public static readonly EventType<long, alteria.GvGDir> OnAdjustGvGFlagshipDirSuccess = new EventType<long, alteria.GvGDir>(nameof(OnAdjustGvGFlagshipDirSuccess));
            /// <summary>
            /// 更新混战出兵信息
            /// </summary>
            public static readonly EventType OnUpdateGvGFlagshipInfo = new EventType(nameof(OnUpdateGvGFlagshipInfo));
            /// <summary>
            /// 执行旗舰抽奖
            /// param ActivityId：活动Id；param Lottery：抽奖结果（rewardId序列）。
            /// </summary>
            public static readonly EventType<long, List<int>> OnGvGFlagshipLottery = new EventType<long, List<int>>(nameof(OnGvGFlagshipLottery));
            /// <summary>
            /// 领取火炮每日免费次数
            /// param ActivityId：活动Id
            /// </summary>
            public static readonly EventType<long> OnReceiveActivityGvGDailyFreeReward = new EventType<long>(nameof(OnReceiveActivityGvGDailyFreeReward));
            /// <summary>
            /// 创建英雄验证怪物
            /// </summary>
            public static readonly EventType<long> CreateActivityHeroVerifyMonster =
                new EventType<long>(nameof(CreateActivityHeroVerifyMonster));

            /// <summary>
            /// 刷新活动玩家任务
            /// </summary>
            public static readonly EventType<long> OnRefreshActivityWonderPlayerTaskData =
                new EventType<long>(nameof(OnRefreshActivityWonderPlayerTaskData));
            
            /// <summary>
            /// 在线时长任务客户端本地更新，每分钟刷新
            /// </summary>
            public static readonly EventType<int> DailyOnlineTime = new EventType<int>(nameof(DailyOnlineTime));
            
            /// <summary>
            /// 时间周期开始时触发（参数：regionId, activityId, serverTime, endTime）
            /// </summary>
            public static readonly EventType<int, int, long, long> OnTimeCycleStart =
                new EventType<int, int, long, long>(nameof(OnTimeCycleStart));

            /// <summary>
            /// 时间周期结束时触发（参数：regionId, activityId, serverTime）
            /// </summary>
            public static readonly EventType<int, int, long> OnTimeCycleEnd =
                new EventType<int, int, long>(nameof(OnTimeCycleEnd));

            /// <summary>
            /// 解锁触发的时间周期开始（参数：triggerTime, regionId, serverTime, endTime）
            /// </summary>
            public static readonly EventType<long, int, long, long> OnUnlockTriggerTimeCycleStart =
                new EventType<long, int, long, long>(nameof(OnUnlockTriggerTimeCycleStart));

            /// <summary>
            /// 解锁触发的时间周期结束（参数：triggerTime, regionId, serverTime）
            /// </summary>
            public static readonly EventType<long, int, long> OnUnlockTriggerTimeCycleEnd =
                new EventType<long, int, long>(nameof(OnUnlockTriggerTimeCycleEnd));

            /// <summary>
            /// 子活动完成事件
            /// </summary>
            public static readonly EventType<long, int> OnUpdateSubActivityFinished =
                new EventType<long, int>(nameof(OnUpdateSubActivityFinished));

            /// <summary>
            /// 子活动完成领取奖励事件
            /// </summary>
            public static readonly EventType<long, int> OnUpdateSubActivityFinishedReceiveReward =
                new EventType<long, int>(nameof(OnUpdateSubActivityFinishedReceiveReward));

            /// <summary>
            /// 改变阶段子活动完成事件
            /// </summary>
            public static readonly EventType<long, int, List<alteria.ActivitySubItem>> OnUpdateStageSubActivityFinished =
                new EventType<long, int, List<alteria.ActivitySubItem>>(nameof(OnUpdateStageSubActivityFinished));

            /// <summary>
            /// 子活动进度更新事件
            /// </summary>
            public static readonly EventType<long, int, int, long, bool> OnUpdateSubActivityProgress =
                new EventType<long, int, int, long, bool>(
                    nameof(OnUpdateSubActivityProgress));

            /// <summary>
            /// 阶段更新事件（参数：activityId, newStage）
            /// </summary>
            public static readonly EventType<long, int> OnUpdateActivityStage =
                new EventType<long, int>(nameof(OnUpdateActivityStage));

            /// <summary>
            /// 阶段进度更新事件（参数：activityId, stage, newProgress）
            /// </summary>
            public static readonly EventType<long, int, long> OnUpdateActivityStageProgress =
                new EventType<long, int, long>(nameof(OnUpdateActivityStageProgress));

            /// <summary>
            /// 活动进度完成事件，阶段变化时候也触发
            /// </summary>
            public static readonly EventType<long, int> OnUpdateProgressFinished =
                new EventType<long, int>(nameof(OnUpdateProgressFinished));

            /// <summary>
            /// 刷新活动界面事件
            /// </summary>
            public static readonly EventType OnRefreshActivityUI =
                new EventType(nameof(OnRefreshActivityUI));
            
            /// <summary>
            /// 活动状态变化（可能新增活动）
            /// </summary>
            public static readonly EventType<HashSet<int>> ActivityTypeStateChanged = new EventType<HashSet<int>>(nameof(ActivityTypeStateChanged));
            
            /// <summary>
            /// 刷新活动界面事件
            /// </summary>
            public static readonly EventType<long, int> OnRefreshSubActivityUI =
                new EventType<long, int>(nameof(OnRefreshSubActivityUI));

            /// <summary>
            /// 刷新活动界面事件
            /// </summary>
            public static readonly EventType<long, int> OnRefreshProgressActivityUI =
                new EventType<long, int>(nameof(OnRefreshProgressActivityUI));

            /// <summary>
            /// 活动积分更新事件
            /// </summary>
            public static readonly EventType<long, int, long, long>
                OnUpdateActivityScore = new EventType<long, int, long, long>(nameof(OnUpdateActivityScore));

            /// <summary>
            /// 活动进度积分更新事件
            /// </summary>
            public static readonly EventType<long, long, long>
                OnUpdateActivityProgressScore = new EventType<long, long, long>(nameof(OnUpdateActivityProgressScore));

            /// <summary>
            /// 海域开启通知
            /// </summary>
            public static readonly EventType<long, int, long, bool>
                OnSeaAreaActivityEnd = new EventType<long, int, long, bool>(nameof(OnSeaAreaActivityEnd));
            
            /// <summary>
            /// 活动状态变化
            /// param 活动id
            /// </summary>
            public static readonly EventType<long>
                OnSeaAreaActivityStart = new EventType<long>(nameof(OnSeaAreaActivityStart));

            /// <summary>
            /// 创建新的情报任务
            /// </summary>
            public static readonly EventType<long, int, long>
                OnCreateNewStageActvIntelligence = new EventType<long, int, long>(
                    nameof(OnCreateNewStageActvIntelligence));

            /// <summary>
            /// 情报任务结束
            /// </summary>
            public static readonly EventType<long>
                OnActvIntelligenceEnd = new EventType<long>(nameof(OnActvIntelligenceEnd));

            /// <summary>
            /// 幸运轮盘跳过抽奖动效
            /// </summary>
            public static readonly EventType<long, bool>
                OnActvLuckyWheelSkipAnim = new EventType<long, bool>(nameof(OnActvLuckyWheelSkipAnim));

            /// <summary>
            /// 幸运轮盘开始抽奖
            /// </summary>
            public static readonly EventType<long, List<int>>
                OnStartLuckyWheel = new EventType<long, List<int>>(nameof(OnStartLuckyWheel));

            /// <summary>
            /// 幸运轮盘刷新UI
            /// </summary>
            public static readonly EventType<long>
                OnRefreshLuckyWheelUI = new EventType<long>(nameof(OnRefreshLuckyWheelUI));

            /// <summary>
            /// 钓鱼活动，刷新活动界面事件
            /// </summary>
            public static readonly EventType<long> OnRefreshActivityCraftingUI =
                new EventType<long>(nameof(OnRefreshActivityCraftingUI));

            /// <summary>
            /// 幸运轮盘更新次数
            /// </summary>
            public static readonly EventType<long, int>
                OnUpdateLuckyWheelCount = new EventType<long, int>(nameof(OnUpdateLuckyWheelCount));

            /// <summary>
            /// 钓鱼活动-更新次数
            /// </summary>
            public static readonly EventType<long, int>
                OnUpdateActivityCraftingCount = new EventType<long, int>(
                    nameof(OnUpdateActivityCraftingCount));

            /// <summary>
            /// Tab活动通用-更新次数
            /// </summary>
            public static readonly EventType<long, int>
                OnUpdateActivityTotalCount = new EventType<long, int>(
                    nameof(OnUpdateActivityTotalCount));

            /// <summary>
            /// 设置活动主Tab的遮罩
            /// </summary>
            public static readonly EventType<bool> SetActivityMainTabMaskVisible =
                new EventType<bool>(nameof(OnUpdateLuckyWheelCount));

            /// <summary>
            /// 重签活动Id更变
            /// </summary>
            public static readonly EventType<long, int> ResignSubActivityIdChanged =
                new EventType<long, int>(nameof(ResignSubActivityIdChanged));

            /// <summary>
            /// 服务器活动总积分变化
            /// </summary>
            public static readonly EventType<long, long> UpdateServerActivityScore =
                new EventType<long, long>(nameof(UpdateServerActivityScore));

            /// <summary>
            /// 更新Kvk活动中胜利者
            /// </summary>
            public static readonly EventType<alteria.UpdateKvkActivityWinnerNtf>
                OnUpdateKvkActivityWinner = new EventType<alteria.UpdateKvkActivityWinnerNtf>(
                    nameof(OnUpdateKvkActivityWinner));

            /// <summary>
            /// 更新Kvk活动中地图的服务器
            /// </summary>
            public static readonly EventType<alteria.UpdateKvkMapServerIdNtf> OnUpdateKvkMapServerId =
                new EventType<alteria.UpdateKvkMapServerIdNtf>(
                    nameof(OnUpdateKvkMapServerId));

            /// <summary>
            /// 更新KVK活动中的投票开启
            /// </summary>
            public static readonly EventType<alteria.UpdateKvkVoteOpenHourNtf> OnUpdateKvkVoteOpenHour =
                new EventType<alteria.UpdateKvkVoteOpenHourNtf>(
                    nameof(OnUpdateKvkVoteOpenHour));

            /// <summary>
            /// kvk活动赛季模式时获得新的地图id
            /// </summary>
            public static readonly EventType<alteria.UpdateKvkSeasonMapServerIdNtf> OnUpdateKvkSeasonMapServerId =
                new EventType<alteria.UpdateKvkSeasonMapServerIdNtf>(
                    nameof(OnUpdateKvkSeasonMapServerId));

            /// <summary>
            /// 更新Kvk活动备战和结束状态
            /// </summary>
            public static readonly EventType<alteria.UpdateKvkBattleStateNtf> OnUpdateKvkState =
                new EventType<alteria.UpdateKvkBattleStateNtf>(
                    nameof(OnUpdateKvkState));

            /// <summary>
            /// 跨服投票结束需要进行跨服队伍回家
            /// </summary>
            public static readonly EventType<alteria.UpdateActivityInvadeEndNtf> OnActivityInvadeEnd =
                new EventType<alteria.UpdateActivityInvadeEndNtf>(
                    nameof(OnActivityInvadeEnd));

            /// <summary>
            /// 跨服开始
            /// </summary>
            public static readonly EventType<long, long> OnActivityInvadeStart =
                new EventType<long, long>(
                    nameof(OnActivityInvadeStart));

            /// <summary>
            /// 清除跨服活动场景状态
            /// </summary>
            public static readonly EventType<alteria.CrossType> OnClearCrossSceneData =
                new EventType<alteria.CrossType>(
                    nameof(OnClearCrossSceneData));

            /// <summary>
            /// 清除地图标记数据
            /// </summary>
            public static readonly EventType<int, long> ClearMapMarkData =
                new EventType<int, long>(
                    nameof(ClearMapMarkData));

            /// <summary>
            /// 开始海盗侵袭复活
            /// </summary>
            public static readonly EventType<long, long>
                OnStartInvadeRevive = new EventType<long, long>(nameof(OnStartInvadeRevive));

            /// <summary>
            /// 跨服准备期积分变化
            /// </summary>
            public static readonly EventType<long, long>
                OnUpdateCrossPrepareDeltaServerScore = new EventType<long, long>(
                    "OnUpdateCrossPrepareServerScore");

            /// <summary>
            /// 更新海上霸主活动得分，如果是玩家得分，可从玩家最新的积分计算得到
            /// </summary>
            public static readonly EventType<long, long, long>
                UpdateKingOfSeas = new EventType<long, long, long>(
                    nameof(UpdateKingOfSeas));

            /// <summary>
            /// 刷新每日免费礼包事件
            /// </summary>
            public static readonly EventType<long>
                RefreshActivityDailyFreeReward = new EventType<long>(
                    nameof(RefreshActivityDailyFreeReward));

            /// <summary>
            /// 赛季数据设置
            /// param1:ServerId
            /// param2:SeasonNum
            /// </summary>
            public static readonly EventType<long, int> OnSetKvkSeasonData =
                new EventType<long, int>(
                    nameof(OnSetKvkSeasonData));

            /// <summary>
            /// 赛季数据清空
            /// param1:ServerId
            /// param2:SeasonNum
            /// </summary>
            public static readonly EventType<long, int> OnClearKvkSeasonData =
                new EventType<long, int>(
                    nameof(OnClearKvkSeasonData));

            /// <summary>
            /// 赛季科技里程碑变化
            /// param1:serverId
            /// param2:科技阶段
            /// </summary>
            public static readonly EventType<long, int> OnActivityKvkSeasonTechStageChanged =
                new EventType<long, int>(
                    nameof(OnActivityKvkSeasonTechStageChanged));

            /// <summary>
            /// 赛季联盟进入准入名单变化
            /// param1:serverId
            /// param2:unionId
            /// </summary>
            public static readonly EventType<long, long> OnActivityKvkSeasonUnionAccessed =
                new EventType<long, long>(
                    nameof(OnActivityKvkSeasonUnionAccessed));

            /// <summary>
            /// 赛季科技进度拉取完毕刷新UI
            /// param1:serverId
            /// </summary>
            public static readonly EventType<long> OnGetActivityKvkSeasonUnionAccessed =
                new EventType<long>(
                    nameof(OnGetActivityKvkSeasonUnionAccessed));

            /// <summary>
            /// 创建重签情报任务
            /// param1:gtctivityId
            /// param2:情报任务类型
            /// param3:
            /// </summary>
            public static readonly EventType<long, int, long> OnCreateNewActvIntelligenceUnderpants =
                new EventType<long, int, long>(
                    nameof(OnCreateNewActvIntelligenceUnderpants));

            /// <summary>
            /// 情报任务任务更新
            /// param1:gtctivityId
            /// param2:任务列表
            /// </summary>
            public static readonly EventType<long, List<int>> OnActivityTaskListUpdate =
                new EventType<long, List<int>>(
                    nameof(OnActivityTaskListUpdate));

            /// <summary>
            /// 情报任务任务更新
            /// param1:gtctivityId(海域活动开启)
            /// </summary>
            public static readonly EventType<alteria.ServerActivityBaseInfo> OnSeaAreaActivityCreate =
                new EventType<alteria.ServerActivityBaseInfo>(
                    nameof(OnSeaAreaActivityCreate));

            /// <summary>
            /// 创建情报任务
            /// param1:gtctivityId
            /// param2:情报任务类型
            /// param3:createTime
            /// </summary>
            public static readonly EventType<long, int, int, long> OnCreateNewActvIntelligenceDwarf =
                new EventType<long, int, int, long>(
                    nameof(OnCreateNewActvIntelligenceDwarf));

            /// <summary>
            /// 情报任务完成
            /// param1:stageId
            /// param2:taskId
            /// </summary>
            public static readonly EventType<int, long> OnIntelligenceFinishTask =
                new EventType<int, long>(
                    nameof(OnIntelligenceFinishTask));

            /// <summary>
            /// 混战 匹配确认成功通知 (activityId, 联盟组)
            /// </summary>
            public static readonly EventType<long, IReadOnlyDictionary<long, alteria.GvGUnionMatchInfo>>
                OnGvGActivityMatchSuccess =
                    new EventType<long, IReadOnlyDictionary<long, alteria.GvGUnionMatchInfo>>(
                        nameof(OnGvGActivityMatchSuccess));

            /// <summary>
            /// 混战 匹配失败通知 (activityId)
            /// </summary>
            public static readonly EventType<long> OnGvGActivityMatchFailed =
                new EventType<long>(nameof(OnGvGActivityMatchFailed));

            /// <summary>
            /// 混战 更新状态和次数（状态，是否成功）
            /// </summary>
            public static readonly EventType<long, alteria.GvGStates, int> OnUpdateGvGStatusAndCount =
                new EventType<long, alteria.GvGStates, int>(nameof(OnUpdateGvGStatusAndCount));

            /// <summary>
            /// 混战 通知带签到（activityId，准入联盟）
            /// </summary>
            public static readonly EventType<long, HashSet<long>> OnCheckGvGSignAccess =
                new EventType<long, HashSet<long>>(nameof(OnCheckGvGSignAccess));

            /// <summary>
            /// 获取竞技场敌人
            /// </summary>
            public static readonly EventType<List<alteria.ArenaPlayer>> OnGetArenaChallengeList =
                new EventType<List<alteria.ArenaPlayer>>(nameof(OnGetArenaChallengeList));

            /// <summary>
            /// 刷新竞技场战力
            /// </summary>
            public static readonly EventType OnRefreshArenaCombatPower =
                new EventType(nameof(OnRefreshArenaCombatPower));

            /// <summary>
            /// 刷新竞技场匹配次数
            /// </summary>
            public static readonly EventType OnRefreshArenaMatchCount =
                new EventType(nameof(OnRefreshArenaMatchCount));

            /// <summary>
            /// 刷新竞技场挑战次数
            /// </summary>
            public static readonly EventType OnRefreshArenaChallengeCount =
                new EventType(nameof(OnRefreshArenaChallengeCount));

            /// <summary>
            /// 竞技场战斗结束
            /// </summary>
            public static readonly EventType<bool, long> OnArenaBattleFinished =
                new EventType<bool, long>(nameof(OnArenaBattleFinished));

            /// <summary>
            /// 拉取排行榜信息
            /// </summary>
            public static readonly EventType<alteria.PullArenaRankListAck> OnPullArenaRankList =
                new EventType<alteria.PullArenaRankListAck>(nameof(OnPullArenaRankList));

            /// <summary>
            /// 通知竞技场赛季刷新
            /// </summary>
            public static readonly EventType OnArenaSeasonNumChanged =
                new EventType(nameof(OnArenaSeasonNumChanged));

            /// <summary>
            /// 通知全局竞技场赛季刷新
            /// </summary>
            public static readonly EventType GlobalArenaSeasonChanged =
                new EventType(nameof(GlobalArenaSeasonChanged));

            /// <summary>
            /// 玩家战斗力变化
            /// </summary>
            public static readonly EventType<long> PlayerExpChanged =
                new EventType<long>(nameof(PlayerExpChanged));

            /// <summary>
            /// 玩家等级提升 (旧等级newNum, 新等级curNum)
            /// </summary>
            public static readonly EventType<int, int> PlayerLevelChanged = new EventType<int, int>(
                nameof(PlayerLevelChanged));
            
            /// <summary>
            /// 玩家战力提升 (from, to)
            /// </summary>
            public static readonly EventType<long, long> PowerCapChanged =
                new EventType<long, long>(nameof(PowerCapChanged));

            /// <summary>
            /// 战力强度变化
            /// </summary>
            public static readonly EventType<long> PowerCapChangedOneParam =
                new EventType<long>(nameof(PowerCapChangedOneParam));

            /// <summary>
            /// 玩家信息发生变化
            /// </summary>
            public static readonly EventType PlayerBasicInfoChanged =
                new EventType(nameof(PlayerBasicInfoChanged));
            /// <summary>
            /// 角色信息发生变化
            /// </summary>
            public static readonly EventType TgsCharacterInfoChanged =
                new EventType(nameof(TgsCharacterInfoChanged));


            /// <summary>
            /// 角色离线持续时间确定
            /// </summary>
            public static readonly EventType<int> OfflineDayEvent =
                new EventType<int>(nameof(OfflineDayEvent));


            /// <summary>
            /// 天更新（同时受客户端配置表影响）
            /// </summary>
            public static readonly EventType DayUpdateWithCache =
                new EventType(nameof(DayUpdateWithCache), true);

            /// <summary>
            /// 天更新
            /// </summary>
            public static readonly EventType DayUpdate = new EventType(nameof(DayUpdate));

            /// <summary>
            /// 周更新
            /// </summary>
            public static readonly EventType WeekUpdate = new EventType(nameof(WeekUpdate));

            /// <summary>
            /// 月更新
            /// </summary>
            public static readonly EventType MonthUpdate = new EventType(nameof(MonthUpdate));

            /// <summary>
            /// 玩家名字发生变化
            /// </summary>
            public static readonly EventType PlayerNameChanged =
                new EventType(nameof(PlayerNameChanged));

            /// <summary>
            /// 玩家头像发生变化
            /// </summary>
            public static readonly EventType PlayerHeadChanged =
                new EventType(nameof(PlayerHeadChanged));

            /// <summary>
            /// 玩家头像框发生变化
            /// </summary>
            public static readonly EventType PlayerHeadFrameChanged =
                new EventType(nameof(PlayerHeadFrameChanged));

            /// <summary>
            /// 玩家头像框解锁至
            /// </summary>
            public static readonly EventType<Dictionary<int, long>> OnPersonalizeHeadFrameUnlock =
                new EventType<Dictionary<int, long>>(nameof(OnPersonalizeHeadFrameUnlock));

        /// <summary>
        /// 尉官海上击杀数发生变化
        /// </summary>
        public static readonly EventType PvpKilledNumsChanged =
            new EventType(nameof(PvpKilledNumsChanged));

        /// <summary>
        /// 玩家所在服变化
        /// </summary>
        public static readonly EventType SeaAreaChanged =
            new EventType(nameof(SeaAreaChanged));

        /// <summary>
        /// 玩家display英雄变化
        /// </summary>
        public static readonly EventType<int> PlayerDisaplayHeroChanged =
            new EventType<int>(nameof(PlayerDisaplayHeroChanged));

        /// <summary>
        /// 玩家本次登录天数变化
        /// </summary>
        public static readonly EventType LoginDaysChanged =
            new EventType(nameof(LoginDaysChanged));

        /// <summary>
        /// 皮肤
        /// </summary>
        public static readonly EventType<int> UsedSkin = new EventType<int>(nameof(UsedSkin));

        /// <summary>
        /// 刷新皮肤UI
        /// </summary>
        public static readonly EventType<Dictionary<int, long>> RefreshSkinUI =
            new EventType<Dictionary<int, long>>(nameof(RefreshSkinUI));

        /// <summary>
        /// 刷新皮肤试用
        /// </summary>
        public static readonly EventType RefreshTryOutUI =
            new EventType(nameof(RefreshTryOutUI));

            /// <summary>
            /// 切换游戏区服URL后触发  维护公告、游戏公告
            /// </summary>
            public static readonly EventType OnAnnouncementsUpdated = new EventType(nameof(OnAnnouncementsUpdated));

            /// <summary>
            /// 玩家自定义头像，政企-玩家选择图片后 （需要自定义界面监听并去更新自己显示）
            /// </summary>
            public static readonly EventType CustomHeadImageUserSelectComplete =
                new EventType(nameof(CustomHeadImageUserSelectComplete));

            /// <summary>
            ///  玩家自定义头像，政企-图片已上传，成功 or 失败
            /// </summary>
            public static readonly EventType<bool, string> CustomHeadImageUserUploadComplete =
                new EventType<bool, string>(nameof(CustomHeadImageUserUploadComplete));

            /// <summary>
            /// Payloadless refresh. The add and remove events that follow carry a
            /// PirateInvadeBattleData, so data changes travel on those and this one only signals.
            /// </summary>
            public static readonly EventType RefreshPlayerPirateInvasion =
                new EventType(nameof(RefreshPlayerPirateInvasion));

            /// <summary>
            /// Carries a PirateInvadeBattleData message. Its nameof string is written across two
            /// lines but still evaluates to the field name.
            /// </summary>
            public static readonly EventType<alteria.PirateInvadeBattleData> AddPirateInvasionBattleData =
                new EventType<alteria.PirateInvadeBattleData>(
                    nameof(AddPirateInvasionBattleData));

            /// <summary>
            /// Same payload type as AddPirateInvasionBattleData. Add and remove handlers can share
            /// a signature, and a list kept by a listener can be updated symmetrically from both.
            /// </summary>
            public static readonly EventType<alteria.PirateInvadeBattleData> RemovePirateInvasionBattleData =
                new EventType<alteria.PirateInvadeBattleData>(
                    nameof(RemovePirateInvasionBattleData));
            
            /// <summary>
            /// 黑市识别物品
            /// </summary>
            public static readonly EventType<alteria.BmItemInfo> IdentifyItem =
                new EventType<alteria.BmItemInfo>(nameof(IdentifyItem));
            
            /// <summary>
            /// 停止自动识别  
            /// </summary>
            public static readonly EventType OperateItem =
                new EventType(nameof(OperateItem));
            
            /// <summary>
            /// 黑市购买识别次数
            /// </summary>
            public static readonly EventType BuyIdentifyCount =
                new EventType(nameof(BuyIdentifyCount));
            
            
            /// <summary>
            /// 黑市出售物品
            /// </summary>
            public static readonly EventType<Dictionary<int, alteria.BmItemInfo>> SellItemGroup =
                new EventType<Dictionary<int, alteria.BmItemInfo>>(nameof(SellItemGroup));

            /// <summary>
            /// 黑市兑换物品
            /// </summary>
            public static readonly EventType<int> BmItemExchange =
                new EventType<int>(nameof(BmItemExchange));
            
            /// <summary>
            /// 刷新识别次数
            /// </summary>
            public static readonly EventType UpdateIdentifyCount =
                new EventType(nameof(UpdateIdentifyCount));

            /// <summary>
            /// 黑市开启
            /// </summary>
            public static readonly EventType OpenBlackMarket =
                new EventType(nameof(OpenBlackMarket));

            /// <summary>
            /// 更新全部任务
            /// </summary>
            public static readonly EventType BmTaskUpdateTasks =
                new EventType(nameof(BmTaskUpdateTasks));
            /// <summary>
            /// 刷新每日任务
            /// </summary>
            public static readonly EventType BmTaskRefresh =
                new EventType(nameof(BmTaskRefresh));

            /// <summary>
            /// 领取积分任务奖励
            /// </summary>
            public static readonly EventType<int, int> BmTaskClaim =
                new EventType<int, int>(nameof(BmTaskClaim));
            
            /// <summary>
            /// 领取周积分任务奖励
            /// </summary>
            public static readonly EventType BmTaskWeekClaim =
                new EventType(nameof(BmTaskWeekClaim));

            /// <summary>
            /// 刷新黑市倒计时
            /// </summary>
            public static readonly EventType<int, long>
                RefreshNewBlackMarket = new EventType<int, long>(
                    nameof(RefreshNewBlackMarket));
            
            /// <summary>
            /// 刷新黑市倒计时和排名
            /// </summary>
            public static readonly EventType<int, long, int>
                RefreshNewBlackMarketRank = new EventType<int, long, int>(
                    nameof(RefreshNewBlackMarketRank));

            /// <summary>
            /// 更新黑市物品组
            /// </summary>
            public static readonly EventType UpdateBmItemGroup =
                new EventType(nameof(UpdateBmItemGroup));

            /// <summary>
            /// 更新折扣物品与排行榜
            /// </summary>
            public static readonly EventType UpdateBmGroupAndRankInfo =
                new EventType(nameof(UpdateBmGroupAndRankInfo));

            /// <summary>
            /// 开始自动鉴定
            /// </summary>
            public static readonly EventType StartAutoIdentify =
                new EventType(nameof(StartAutoIdentify));

            /// <summary>
            /// 停止自动鉴定
            /// </summary>
            public static readonly EventType StopAutoIdentify =
                new EventType(nameof(StopAutoIdentify));

            /*建筑 param为int，buildingId*/
            /// <summary>
            /// 建筑解锁
            /// buildingId
            /// </summary>
            public static readonly EventType<int> BuildingUnlocked =
                new EventType<int>(nameof(BuildingUnlocked));

            /// <summary>
            /// 建筑升级开始
            /// buildingId
            /// </summary>
            public static readonly EventType<int> BuildingUpgradeStarted =
                new EventType<int>(nameof(BuildingUpgradeStarted));

            /// <summary>
            /// 建筑升级完成
            /// buildingId
            /// </summary>
            public static readonly EventType<int, GameCommon.Const.BuildingConst.BuildingUpgradeType>
                BuildingUpgradeFinished =
                    new EventType<int, GameCommon.Const.BuildingConst.BuildingUpgradeType>(
                        nameof(BuildingUpgradeFinished));

            /// <summary>
            /// 建筑折扣状态发生且伴随来状态进度改变
            /// param1 buildingId
            /// param2 stage，建筑所处的折扣阶段
            /// param3 progress，建筑所处的折扣阶段的进度
            /// </summary>
            public static readonly EventType<int, int, int> BuildingDiscountStageChanged =
                new EventType<int, int, int>(nameof(BuildingDiscountStageChanged));

            /// <summary>
            /// 建筑加速剩余时间发生变化
            /// param1 buildingId
            /// </summary>
            public static readonly EventType<int> BuildingSpeedUpTimeChanged =
                new EventType<int>(nameof(BuildingSpeedUpTimeChanged));

            /// <summary>
            /// 隐藏建筑等级变化完成
            /// param1 buildingId, param2 oldLevels, param3 newLevel
            /// </summary>
            public static readonly EventType<int, List<int>, int> HiddenBuildingLevelUpFinish =
                new EventType<int, List<int>, int>("OnHiddenBuildingLevelUpFinish");

            /// <summary>
            /// BuildingLevelUp RP 中该礼包红点状态变化
            /// param1 value, param2 giftId
            /// </summary>
            public static readonly EventType<int, long>
                UpdateBuildingPackGift = new EventType<int, long>(nameof(UpdateBuildingPackGift));

            /// <summary>
            /// BuildingLevelUp RP 中该礼包红点状态变化
            /// param1 value, param2 giftId
            /// </summary>
            public static readonly EventType<int, long>
                UpdateBuildingHeroGift = new EventType<int, long>(nameof(UpdateBuildingHeroGift));

            /*仓库 params为HashSet 对应cfgId*/
            /// <summary>
            /// 打开宝箱
            /// </summary>
            public static readonly EventType<int> OnOpenChest = new EventType<int>(nameof(OnOpenChest));

            /// <summary>
            /// 仓库发生变化
            /// </summary>
            public static readonly EventType<HashSet<int>> OnStorageChanged =
                new EventType<HashSet<int>>(nameof(OnStorageChanged));

            /// <summary>
            /// 仓库Item详情发生变化
            /// Item<ItemData.guid, ItemData>,用满足变化的对象发送，没有满足的不发，一般不会发空
            /// </summary>
            public static readonly EventType<Dictionary<long, alteria.ItemData>, alteria.UpdateItemOpType>
                OnStorageDetailChanged =
                    new EventType<Dictionary<long, alteria.ItemData>, alteria.UpdateItemOpType>(
                        nameof(OnStorageDetailChanged));

            /// <summary>
            /// 物品解锁状态发生变化
            /// parm1:itemId
            /// param2:isUnlock
            /// </summary>
            public static readonly EventType<long, bool> OnItemUnlockChanged =
                new EventType<long, bool>(nameof(OnItemUnlockChanged));

            /*定时器 param为int， clockCfgId*/
            /// <summary>
            /// 定时器触发
            /// param1:定时器ID
            /// param2:触发轮数
            /// param3:触发时间点
            /// </summary>
            public static readonly EventType<int, long, long> ClockTrigger =
                new EventType<int, long, long>(nameof(ClockTrigger));

        #region 排行榜相关事件

            /// <summary>
            /// Delivers the whole PullRankListAck message. Listeners read rank entries from that
            /// message type, so adding fields to it needs no change here.
            /// </summary>
            public static readonly EventType<alteria.PullRankListAck> OnPullRankList =
                new EventType<alteria.PullRankListAck>(nameof(OnPullRankList));

            /// <summary>
            /// Payload is GetSelfRankSlotAck. It is kept separate from OnPullRankList, so a view
            /// needing both the list and the player's own slot must subscribe to both.
            /// </summary>
            public static readonly EventType<alteria.GetSelfRankSlotAck> OnGetSelfRankSlot =
                new EventType<alteria.GetSelfRankSlotAck>(nameof(OnGetSelfRankSlot));

            /// <summary>
            /// Carries the GetRankTop1Ack message, following the pattern of this region, where each
            /// rank request has its own ack-typed event.
            /// </summary>
            public static readonly EventType<alteria.GetRankTop1Ack> OnGetRankTop1 =
                new EventType<alteria.GetRankTop1Ack>(nameof(OnGetRankTop1));

            /// <summary>
            /// Three values of int, long, int with no labels. The int at each end shares a type, so
            /// swapping them compiles without complaint, and the order is fixed only by the raise
            /// site.
            /// </summary>
            public static readonly EventType<int, long, int> OnRankThumbsUp =
                new EventType<int, long, int>(nameof(OnRankThumbsUp));

            /// <summary>
            /// The first two positions, int then long, match OnRankThumbsUp, followed by a
            /// RankSlotItemExtraData. The distinct third type keeps this event's handlers from
            /// being confused with the thumbs-up ones.
            /// </summary>
            public static readonly EventType<int, long, alteria.RankSlotItemExtraData> OnGetRankSlotItemExtraData =
                new EventType<int, long, alteria.RankSlotItemExtraData>(nameof(OnGetRankSlotItemExtraData));

            /// <summary>
            /// A single int, closing the rank region. Like its neighbours it is named with nameof,
            /// so the region's six strings equal their field names.
            /// </summary>
            public static readonly EventType<int> OnChangeRankTypeShowName =
                new EventType<int>(nameof(OnChangeRankTypeShowName));

        #endregion


            /// <summary>
            /// 触发震动
            /// param1 RumbleType
            /// </summary>
            public static readonly EventType<int> OnTriggerFeedback =
                new EventType<int>(nameof(OnTriggerFeedback));

            /// <summary>
            /// 主界面状态变化
            /// param1 MainUIState
            /// </summary>
            public static readonly EventType<UI.UIMainStatus> OnChangeMainStatus =
                new EventType<UI.UIMainStatus>(nameof(OnChangeMainStatus));

            /// <summary>
            /// 主界面滚动框偶尔提示
            /// param1 UIUpperRightTipData
            /// </summary>
            public static readonly EventType<UI.UIUpperRightTipData> OnMainChangedTips =
                new EventType<UI.UIUpperRightTipData>(nameof(OnMainChangedTips));

            /// <summary>
            /// 关闭预览界面的事件
            /// </summary>
            public static readonly EventType CloseToDoList = new EventType(nameof(CloseToDoList));


            /// <summary>
            /// 关闭建筑弹窗界面的事件
            /// </summary>
            public static readonly EventType CloseBuildingPopup = new EventType(nameof(CloseBuildingPopup));

            /// <summary>
            /// 应用程序进入后台事件
            /// </summary>
            public static readonly EventType OnApplicationEnterBackground = new EventType(nameof(OnApplicationEnterBackground));
            
            /// <summary>
            /// 应用程序进入前台事件
            /// </summary>
            public static readonly EventType OnApplicationEnterForeground = new EventType(nameof(OnApplicationEnterForeground));

            /*每日任务 param为null*/
            /// <summary>
            /// 刷新全部任务
            /// </summary>
            public static readonly EventType DailyTaskUpdateTasks =
                new EventType("DailyTaskRefreshTasks");

            /// <summary>
            /// 更新积分任务领取状态
            /// </summary>
            public static readonly EventType DailyTaskUpdateBoxRewardClaimStates =
                new EventType("DailyTaskUpdateBoxRewards");

            /// <summary>
            /// 刷新每日任务
            /// </summary>
            public static readonly EventType DailyTaskRefresh = new EventType(nameof(DailyTaskRefresh));

            /// <summary>
            /// 领取积分任务奖励
            /// </summary>
            public static readonly EventType<int, GameCommon.ErrorCode> DailyTaskClaimScoreAck =
                new EventType<int, GameCommon.ErrorCode>(nameof(DailyTaskClaimScoreAck));

            /// <summary>
            /// 领取积分箱子奖励
            /// </summary>
            public static readonly EventType<IReadOnlyList<int>, GameCommon.ErrorCode> DailyTaskClaimBoxRewardAck =
                new EventType<IReadOnlyList<int>, GameCommon.ErrorCode>(nameof(DailyTaskClaimBoxRewardAck));
            
            /// <summary>
            /// 刷新约会
            /// </summary>
            public static readonly EventType RefreshDateMemoryActivityState =
                new EventType(nameof(RefreshDateMemoryActivityState));
            
            /// <summary>
            /// 约会分数修改
            /// param1 groupID param2 score
            /// </summary>
            public static readonly EventType<int, int> DateMemoryScoreChanged =
                new EventType<int, int>(nameof(DateMemoryScoreChanged));
            
            /// <summary>
            /// 约会活动有积分增加
            /// param1 groupId param2 scoreDelta
            /// </summary>
            public static readonly EventType<int, int> DateMemoryActivityScoreChanged =
                new EventType<int, int>(nameof(DateMemoryActivityScoreChanged));
            
            /// <summary>
            /// 收到新Id约会
            /// param1 groupID param2 score
            /// </summary>
            public static readonly EventType<int, int> NewDateMemoryClaimed =
                new EventType<int, int>(nameof(NewDateMemoryClaimed));
            
            /// <summary>
            /// 免费次数增加
            /// param1 groupId param2 freeTimes
            /// </summary>
            public static readonly EventType<int, int> DateMemoryActivityFreeCountChanged =
                new EventType<int, int>(nameof(DateMemoryActivityFreeCountChanged));
            
            /// <summary>
            /// 因为升级了Preview需要修改选择组
            /// param1 group
            /// </summary>
            public static readonly EventType<int> DateMemorySortSelect =
                new EventType<int>(nameof(DateMemorySortSelect));
            
            /// <summary>
            /// 约会等级变化
            /// param1 Id param2 level
            /// </summary>
            public static readonly EventType<int, int> DateMemoryLevelChanged =
                new EventType<int, int>(nameof(DateMemoryLevelChanged));
            
            /// <summary>
            /// 约会星级变化
            /// param1 Id param2 star
            /// </summary>
            public static readonly EventType<int, int> DateMemoryStarChanged =
                new EventType<int, int>(nameof(DateMemoryStarChanged));
            
            /// <summary>
            /// 完成组升级，刷新ui，关闭评分奖励按钮
            /// param1 nextGroupID
            /// </summary>
            public static readonly EventType<int> DateMemoryGroupActivate =
                new EventType<int>(nameof(DateMemoryGroupActivate));

            /// <summary>
            /// 新约会开启
            /// param1 idList,param2 beginTime, param3 endTime, 刷新ui，剩余时间，和预览显示按钮
            /// </summary>
            public static readonly EventType<HashSet<int>, long, long> OnOpenNewDateMemories =
                new EventType<HashSet<int>, long, long>(nameof(OnOpenNewDateMemories));
            
            /// <summary>
            /// 约会结束
            /// param1 endId param2 nextGroupID
            /// </summary>
            public static readonly EventType<HashSet<int>, long> OnDateMemoriesEnd =
                new EventType<HashSet<int>, long>("OnDateMemoryEnd");
            

            /// <summary>
            /// 充能基地，全部据点信息刷新修改
            /// param1 地块列表
            /// </summary>
            public static readonly EventType<IReadOnlyList<alteria.ExpdTileInfo>> OnExpdTileInfoChanged =
                new EventType<IReadOnlyList<alteria.ExpdTileInfo>>(nameof(OnExpdTileInfoChanged));
            
            /// <summary>
            /// 充能基地，单个据点信息刷新修改
            /// * 不要依赖于监听这个来完成界面刷新，尽量监听 OnExpdTileInfoChanged
            /// </summary>
            public static readonly EventType<alteria.ExpdTileInfo> OnSingleExpdTileInfoChanged =
                new EventType<alteria.ExpdTileInfo>(nameof(OnSingleExpdTileInfoChanged));

            /// <summary>
            /// 打开地块界面
            /// </summary>
            public static readonly EventType<GameCommon.ErrorCode> OnOpenExpdMapAck =
                new EventType<GameCommon.ErrorCode>(nameof(OnOpenExpdMapAck));

            /// <summary>
            /// 地块单位进入
            /// </summary>
            public static readonly EventType<int> OnTileUnitEnter =
                new EventType<int>(nameof(OnTileUnitEnter));

            /// <summary>
            /// 地块单位信息修改
            /// </summary>
            public static readonly EventType<int> OnTileUnitInfoChanged =
                new EventType<int>(nameof(OnTileUnitInfoChanged));

            /// <summary>
            /// 充能基地，充能塔信息刷新回调
            /// </summary>
            public static readonly EventType OnExpdUnionAccessDataInfoUpdated =
                new EventType(nameof(OnExpdUnionAccessDataInfoUpdated));

            /// <summary>
            /// 充能基地，进入地块前展示小头像
            /// </summary>
            public static readonly EventType<UnityEngine.Vector3, Action> ShowExpdGotoBubble =
                new EventType<UnityEngine.Vector3, Action>(nameof(ShowExpdGotoBubble));

            /// <summary>
            /// 充能基地，隐藏进入地块前展示小头像
            /// </summary>
            public static readonly EventType HideExpdGotoBubble =
                new EventType(nameof(HideExpdGotoBubble));

            /// <summary>
            /// 充能基地战况更新
            /// param1 : oldLogs 可能为 null
            /// param2 : newLogs
            /// </summary>
            public static readonly EventType<List<alteria.MapSceneExpdLogInfo>, List<alteria.MapSceneExpdLogInfo>> UpdateExpdLog =
                new EventType<List<alteria.MapSceneExpdLogInfo>, List<alteria.MapSceneExpdLogInfo>>(nameof(UpdateExpdLog));

            /// <summary>
            /// 充能基地战况，从排行榜刷新事件，显示时间背景
            /// </summary>
            public static readonly EventType<bool> ExpdLogChangeShowTime = new EventType<bool>(nameof(ExpdLogChangeShowTime));
            
            /// <summary>
            /// 充能基地，时间联盟，开始结束时间改变事件，刷新投政按钮的状态
            /// </summary>
            public static readonly EventType TimeVoteSelectChange =
                new EventType(nameof(TimeVoteSelectChange));
            
            /// <summary>
            /// 充能基地，时间联盟，排行榜刷新事件，是否显示时间背景
            /// </summary>
            public static readonly EventType<bool> TimeVoteChangeShowTime = new EventType<bool>(nameof(TimeVoteChangeShowTime));
            
            /// <summary>
            /// 充能，联盟领地能量消耗变化
            /// param1 : unionId
            /// param2 : value
            /// </summary>
            public static readonly EventType<long, long> OnUnionExpdOccupyCostChanged =
                new EventType<long, long>(nameof(OnUnionExpdOccupyCostChanged));

            /// <summary>
            /// 充能，联盟领地实力值变化
            /// param1 : unionId
            /// param2 : value
            /// </summary>
            public static readonly EventType<long, long> OnUnionExpdTerritoryValueChanged =
                new EventType<long, long>(nameof(OnUnionExpdTerritoryValueChanged));

            /// <summary>
            /// 充能，充能地块奖励贡献成功
            /// </summary>
            public static readonly EventType OnDonateExpdTileInfluenceSuccess =
                new EventType(nameof(OnDonateExpdTileInfluenceSuccess));

            /// <summary>
            /// 充能，领取炮台奖励成功
            /// </summary>
            public static readonly EventType OnExpdDailyRewardClaimed =
                new EventType(nameof(OnExpdDailyRewardClaimed));
            
            /// <summary>
            /// 充能，我的联盟充能基地刷新
            /// param1 : Unit
            /// </summary>
            public static readonly EventType OnMyUnionBaseEntered =
                new EventType(nameof(OnMyUnionBaseEntered));
            
            /// <summary>
            /// 新充能战况通知,返回错误码，0代表成功
            /// </summary>
            public static readonly EventType<long, alteria.MapSceneExpdLogInfo> OnNewExpdLogArrived =
                new EventType<long, alteria.MapSceneExpdLogInfo>(nameof(OnNewExpdLogArrived));
            
            /// <summary>
            /// 该类型联盟信息刷新
            /// </summary>
            public static readonly EventType<int> OnKvkWonderVoteUnionIDsChanged =
                new EventType<int>(nameof(OnKvkWonderVoteUnionIDsChanged));
            
            /// <summary>
            /// 收到跨服战斗信息
            /// </summary>
            public static readonly EventType<int> UpdateKvkWonderBattleInfo =
                new EventType<int>(nameof(UpdateKvkWonderBattleInfo));
            
            //王座投政完成
            public static readonly EventType ThroneVoteStart =
                new EventType(nameof(ThroneVoteStart));
            
            //王座攻占完成
            public static readonly EventType ThroneVoteEnd =
                new EventType(nameof(ThroneVoteEnd));
            
            /// <summary>
            /// 解锁：勘探任务表
            /// </summary>
            public static readonly EventType<IReadOnlyList<int>> OnExploreUnlockQuest =
                new EventType<IReadOnlyList<int>>(nameof(OnExploreUnlockQuest));

            /// <summary>
            /// 探险任务解锁（等级变化）
            /// param = questId
            /// </summary>
            public static readonly EventType<int> ExploreQuestUnlocked =
                new EventType<int>(nameof(ExploreQuestUnlocked));

            /// <summary>
            /// 解锁：勘探分区表
            /// </summary>
            public static readonly EventType<int> OnExploreAreaUnlock =
                new EventType<int>(nameof(OnExploreAreaUnlock));
            
            /// <summary>
            /// 解锁：任务快速查看（OnQuestView）
            /// </summary>
            public static readonly EventType<int> OnQuestView =
                new EventType<int>(nameof(OnQuestView));

            /// <summary>
            /// 被动资源效率变化
            /// </summary>
            public static readonly EventType<long> OnExploreEfficiencyChanged =
                new EventType<long>(nameof(OnExploreEfficiencyChanged));

            /// <summary>
            /// 变更主Panel状态
            /// </summary>
            public static readonly EventType ChangeIdleMainStatus =
                new EventType(nameof(ChangeIdleMainStatus));

            /// <summary>
            /// 钓鱼关卡进度变化
            /// </summary>
            public static readonly EventType FishingLevelChanged =
                new EventType(nameof(FishingLevelChanged));

            /// <summary>
            /// Fishing武器升级
            /// </summary>
            public static readonly EventType<int, int, int> FishingWeaponLevelChanged =
                new EventType<int, int, int>(nameof(FishingWeaponLevelChanged));

            /// <summary>
            /// Fishing武器穿戴英雄
            /// </summary>
            public static readonly EventType<int, int> FishingWeaponHeroChanged =
                new EventType<int, int>(nameof(FishingWeaponHeroChanged));

            /// <summary>
            /// Fishing武器卸下英雄
            /// </summary>
            public static readonly EventType<int> FishingWeaponHeroUnSet =
                new EventType<int>(nameof(FishingWeaponHeroUnSet));

            /// <summary>
            /// 挂机奖励
            /// </summary>
            public static readonly EventType<Dictionary<int, long>> FishingHangupReward =
                new EventType<Dictionary<int, long>>(nameof(FishingHangupReward));

            /// <summary>
            /// 拉取挂机奖励回调
            /// </summary>
            public static readonly EventType PullHangupReward =
                new EventType(nameof(PullHangupReward));

            /// <summary>
            /// 自动战斗
            /// </summary>
            public static readonly EventType AutoBattle = new EventType(nameof(AutoBattle));

            /// <summary>
            /// 关卡通关
            /// </summary>
            public static readonly EventType CompleteLevel = new EventType(nameof(CompleteLevel));

            /// <summary>
            /// 获得挂机奖励
            /// </summary>
            public static readonly EventType GetHangupReward = new EventType(nameof(GetHangupReward));

            /// <summary>
            /// 获得英雄奖励
            /// </summary>
            public static readonly EventType GetFishingHeroReward =
                new EventType(nameof(GetFishingHeroReward));

            /// <summary>
            /// 获得目标奖励
            /// </summary>
            public static readonly EventType<int> GetFishingGoalReward =
                new EventType<int>(nameof(GetFishingGoalReward));

            /// <summary>
            /// 领地-功能开关变化
            /// </summary>
            public static readonly EventType<int, bool> FunctionStateChange =
                new EventType<int, bool>(nameof(FunctionStateChange));

            /// <summary>
            /// Carries a List&lt;int&gt;, a mutable collection. Its neighbour
            /// FunctionUnlockTaskFinished carries a single int, so handlers for the two cannot
            /// share a signature.
            /// </summary>
            public static readonly EventType<List<int>> FunctionUnlockPreview =
                new EventType<List<int>>(nameof(FunctionUnlockPreview));

            /// <summary>
            /// 功能ID
            /// </summary>
            public static readonly EventType<int> FunctionUnlockTaskFinished =
                new EventType<int>(
                    nameof(FunctionUnlockTaskFinished));


            /*领地 param为null*/
            /// <summary>
            /// 领地-摆放家具 param: furniture成功放置(或移动)回调
            /// </summary>
            public static readonly EventType<long> OnFurniturePlace =
                new EventType<long>(nameof(OnFurniturePlace));

            /// <summary>
            /// 领地-家具摆放 param: furniture未成功放置(或移动)回调
            /// </summary>
            public static readonly EventType OnFurniturePlaceFail =
                new EventType(nameof(OnFurniturePlaceFail));

            /// <summary>
            /// 领地-家具信息变更 param: furniture
            /// </summary>
            public static readonly EventType<long> OnFurnitureInfoChange =
                new EventType<long>(nameof(OnFurnitureInfoChange));

            /// <summary>
            /// 领地-添加家具 param:furnitureId
            /// </summary>
            public static readonly EventType<long> OnFurnitureAdd =
                new EventType<long>(nameof(OnFurnitureAdd));

            /// <summary>
            /// 领地-家具展示状态变化 
            /// </summary>
            public static readonly EventType<long> OnFurnitureDisplayChange =
                new EventType<long>(nameof(OnFurnitureDisplayChange));

            /// <summary>
            /// 领地-家具开始升级
            /// </summary>
            public static readonly EventType<long, bool> OnFurnitureStartUpgrade =
                new EventType<long, bool>(nameof(OnFurnitureStartUpgrade));

            /// <summary>
            /// 领地-家具开始升级完成，通知刷新家具tile界面， 已删
            /// </summary>
            public static readonly EventType<long> OnFurnitureUpgradeFinished =
                new EventType<long>(nameof(OnFurnitureUpgradeFinished));

            /// <summary>
            /// 领地-家具预制体发生变化(皮肤)
            /// </summary>
            public static readonly EventType<long> OnFurniturePrefabChange =
                new EventType<long>(nameof(OnFurniturePrefabChange));

            /// <summary>
            /// 领地-家具预制体发生变化(皮肤)
            /// </summary>
            public static readonly EventType<long> OnFurniturePrefabSkinChange =
                new EventType<long>(nameof(OnFurniturePrefabChange));

            /// <summary>
            /// 领地-家具皮肤解锁
            /// </summary>
            public static readonly EventType<int> OnFurnitureSkinUnlock =
                new EventType<int>(nameof(OnFurnitureSkinUnlock));

            /// <summary>
            /// 领地-批量家具皮肤解锁（家具升级）
            /// </summary>
            public static readonly EventType<List<int>> OnFurnitureSkinsUnlock =
                new EventType<List<int>>(nameof(OnFurnitureSkinsUnlock));

            /// <summary>
            /// 领地-家具换肤成功
            /// </summary>
            public static readonly EventType<int, int> OnFurnitureSkinChange =
                new EventType<int, int>(nameof(OnFurnitureSkinChange));

            /// <summary>
            /// 地板皮肤数据变化
            /// </summary>
            public static readonly EventType<alteria.FloorSkinData> OnFloorSkinUpdate =
                new EventType<alteria.FloorSkinData>(nameof(OnFloorSkinUpdate));

            /// <summary>
            /// 2D净化界面改变家具与整体风格匹配度
            /// param1:识别出来的属性
            /// param2:置灰属性
            /// </summary>
            public static readonly EventType<int, int> OnChangeFurnitureDecorateSkin =
                new EventType<int, int>(nameof(OnChangeFurnitureDecorateSkin));

            /// <summary>
            /// 刷新白化风格，不变灰家具的事件
            /// </summary>
            public static readonly EventType<int> RefreshFurnitureDecorateSkin =
                new EventType<int>(nameof(RefreshFurnitureDecorateSkin));

        /// <summary>
        /// 自动跳转到公告位置
        /// </summary>
        public static readonly EventType<int> ScrollToTarget =
            new EventType<int>("JumpToTarget");

            /// <summary>
            /// 抽卡动画，当得到该事件时开始播放动画，动画大概率会在1s内播放完毕
            /// param1:gachaCfgId
            /// param2:解锁英雄或物品
            /// param3-是否重复解锁（英雄或物品）
            /// </summary>
            public static readonly EventType<int, List<int>, List<bool>>
                OnGacha =
                    new EventType<int, List<int>, List<bool>>(
                        nameof(OnGacha));

            /// <summary>
            /// 钻石合成结束
            /// </summary>
            public static readonly EventType OnGachaExchange =
                new EventType(
                    nameof(OnGachaExchange));

            /// <summary>
            /// 商店购买事件
            /// </summary>
            public static readonly EventType<int> OnBuyGift =
                new EventType<int>(nameof(OnBuyGift));
            
            /// <summary>
            /// 商店购买事件
            /// param1 buyCount
            /// param2 giftId
            /// </summary>
            public static readonly EventType<long, int> OnBuyGiftForGiftId =
                new EventType<long, int>(nameof(OnBuyGiftForGiftId));

            /// <summary>
            /// 商城顶部统一货币变化
            /// </summary>
            public static readonly EventType OnInnerCurrencyChange =
                new EventType(nameof(OnInnerCurrencyChange));

            /// <summary>
            /// 商店总共消费
            /// </summary>
            public static readonly EventType OnTotalPayMoneyChange =
                new EventType(nameof(OnTotalPayMoneyChange));

            /// <summary>
            /// 商店摆摊礼包刷新
            /// </summary>
            public static readonly EventType OnStallGiftChange =
                new EventType(nameof(OnStallGiftChange));

            /// <summary>
            /// 建造船坞
            /// </summary>
            public static readonly EventType OnShipGiftChange =
                new EventType(nameof(OnShipGiftChange));

            /// <summary>
            /// 推荐礼包领取免费次数（帧起来中间的通知）
            /// </summary>
            public static readonly EventType<long> OnReceiveRecommendGiftFreeReward =
                new EventType<long>(nameof(OnReceiveRecommendGiftFreeReward));

            /// <summary>
            /// 推荐礼包领取任务次数（帧起来中间的通知）
            /// </summary>
            public static readonly EventType<long,int> OnReceiveTaskGiftReward =
                new EventType<long,int>(nameof(OnReceiveTaskGiftReward));

        /// <summary>
        /// 下一步引导步骤
        /// param1:引导步骤？
        /// </summary>
        public static readonly EventType NextGuide =
            new EventType(
                nameof(NextGuide));

        /// <summary>
        /// 取消本次引导
        /// </summary>
        public static readonly EventType CloseGuide =
            new EventType(
                nameof(CloseGuide));

        /// <summary>
        /// 通知再次引导角色
        /// </summary>
        public static readonly EventType GuideNtf =
            new EventType(
                nameof(GuideNtf));

        /// <summary>
        /// 检查是否开启引导
        /// </summary>
        public static readonly EventType TriggerGuideTask =
            new EventType(
                nameof(TriggerGuideTask));

        /// <summary>
        /// 老顾客进店创建事件
        /// param1: customerId
        /// </summary>
        public static readonly EventType<int> OnCreateCustomer =
            new EventType<int>(
                nameof(OnCreateCustomer));

        /// <summary>
        /// 旧顾客重新进店对话事件
        /// </summary>
        public static readonly EventType
            OnShowBubble =
                new EventType(
                    nameof(OnShowBubble));

        /// <summary>
        /// 引导的延时检查事件，后台结束引导流程
        /// </summary>
        public static readonly EventType
            OnCheckOnce =
                new EventType(
                    nameof(OnCheckOnce));

        /// <summary>
        /// 新顾客创建的时候，拿到CustomerHandle和顾客产生对话
        /// </summary>
        public static readonly EventType<Render.Scene.LocalUnitHandle>
            CreateGuideNPC =
                new EventType<Render.Scene.LocalUnitHandle>(
                    nameof(CreateGuideNPC));

        /// <summary>
        /// 顾客为引导创建流程的时候，需要绑定顾客状态机并与之通信
        /// </summary>
        public static readonly EventType<long>
            CreateGuideCustom =
                new EventType<long>(
                    nameof(CreateGuideCustom));

        /// <summary>
        /// 引导顾客销毁打开刷新按钮 后引导dialog执行流程
        /// </summary>
        public static readonly EventType
            OpenRefreshCustomer =
                new EventType(
                    nameof(OpenRefreshCustomer));

        /// <summary>
        /// 完成引导任务并更新玩家引导状态
        /// </summary>
        public static EventType<int>
            FinishGuideTask =
                new EventType<int>(
                    "FinishGuideTaskNtf");

        /// <summary>
        /// 已触发完剧情选项并且得到选项奖励信息
        /// </summary>
        public static readonly EventType<int>
            GetPlotReward =
                new EventType<int>(
                    nameof(GetPlotReward));


        /// <summary>
        /// 任务nav 领取章节奖励
        /// </summary>
        public static readonly EventType<int, GameCommon.ErrorCode> GuideTaskReceiveChapterRewardAck =
            new EventType<int, GameCommon.ErrorCode>(nameof(GuideTaskReceiveChapterRewardAck));

        /// <summary>
        /// 新手引导末级任务已完成
        /// </summary>
        public static readonly EventType<int> GuideTaskCompleted =
            new EventType<int>(nameof(GuideTaskCompleted));

        /// <summary>
        /// 新手引导任务进度更新
        /// </summary>
        public static readonly EventType<Dictionary<int, long>> GuideTaskProgressChanged =
            new EventType<Dictionary<int, long>>(nameof(GuideTaskProgressChanged));

        /// <summary>
        /// 当前使用章节改变
        /// param1 = oldChapter
        /// param2 = newChapter
        /// </summary>
        public static readonly EventType<int, int> GuideTaskCurChapterChanged =
            new EventType<int, int>(nameof(GuideTaskCurChapterChanged));

        /// <summary>
        /// 获得新英雄
        /// </summary>
        public static readonly EventType<GameCommon.ErrorCode, int, long> GainHero =
            new EventType<GameCommon.ErrorCode, int, long>(nameof(GainHero));

        /// <summary>
        ///获得新英雄
        /// </summary>
        public static readonly EventType<int> OnGainHero =
            new EventType<int>(nameof(OnGainHero));

        /// <summary>
        /// 英雄升级
        /// </summary>
        public static readonly EventType<long, GameCommon.ErrorCode, int, int> HeroLevelUp =
            new EventType<long, GameCommon.ErrorCode, int, int>("HeroUpgrade");

        /// <summary>
        /// 英雄突破
        /// </summary>
        public static readonly EventType<long, GameCommon.ErrorCode, int, int> HeroBreak =
            new EventType<long, GameCommon.ErrorCode, int, int>(nameof(HeroBreak));

        /// <summary>
        /// 送礼成功
        /// </summary>
        public static readonly EventType<GameCommon.ErrorCode, long, long> HeroGiftGive =
            new EventType<GameCommon.ErrorCode, long, long>(nameof(HeroGiftGive));

        /// <summary>
        /// 英雄升星
        /// </summary>
        public static readonly EventType<long, GameCommon.ErrorCode, int, int> HeroStarUp =
            new EventType<long, GameCommon.ErrorCode, int, int>(nameof(HeroStarUp));

        /// <summary>
        /// Three ints, differing from HeroStarUp above, which carries (long, ErrorCode, int, int).
        /// The two star-up events cannot share a handler, and code raising one cannot satisfy
        /// listeners of the other.
        /// </summary>
        public static readonly EventType<int, int, int> ServerHeroStarUp =
            new EventType<int, int, int>(nameof(ServerHeroStarUp));

        /// <summary>
        /// 英雄通用碎片兑换
        /// </summary>
        public static readonly EventType HeroPieceExchange =
            new EventType("HeroUniversalPieceExchange");

        /// <summary>
        /// 英雄技能升级
        /// param1:heroId
        /// param2:skillId
        /// </summary>
        public static readonly EventType<int, int> HeroSkillLevelUp =
            new EventType<int, int>(nameof(HeroSkillLevelUp));

        /// <summary>
        /// Four ints, twice the arity of HeroSkillLevelUp just above, which carries heroId and
        /// skillId. Because all four positions are int, argument order mistakes pass the compiler,
        /// so raise and listen sites must agree on positions.
        /// </summary>
        public static readonly EventType<int, int, int, int> ServerHeroSkillLevelUp =
            new EventType<int, int, int, int>(nameof(HeroSkillLevelUp));

        /// <summary>
        /// 技能选择
        /// param1:skillId
        /// </summary>
        public static readonly EventType<int> SelectSkill =
            new EventType<int>(nameof(SelectSkill));

        /// <summary>
        /// 主动技能选择
        /// param1:skillId
        /// </summary>
        public static readonly EventType<int> ActiveSkillSelect =
            new EventType<int>(nameof(ActiveSkillSelect));

        /// <summary>
        /// 释放主动技能
        /// param1:skillId
        /// </summary>
        public static readonly EventType<int> UseActiveSkill =
            new EventType<int>(nameof(UseActiveSkill));

        /// <summary>
        /// 好感度
        /// param1:heroId
        /// param2:favorLv
        /// </summary>
        public static readonly EventType<int, int> HeroFavorLevelReward =
            new EventType<int, int>(nameof(HeroFavorLevelReward));

        /// <summary>
        /// 领取剧情的奖励
        /// param1 = heroId
        /// param2 = storyId
        /// </summary>
        public static readonly EventType<int, int> HeroStoryReward =
            new EventType<int, int>(nameof(HeroStoryReward));

        /// <summary>
        /// 总好感度奖励
        /// param1:heroId
        /// </summary>
        public static readonly EventType<int> HeroTotalFavorLevelReward =
            new EventType<int>(nameof(HeroTotalFavorLevelReward));

        /// <summary>
        /// 英雄技能持续时间结束
        /// param1:SkillId
        /// </summary>
        public static readonly EventType<int> HeroSkillDurationTimeEnd =
            new EventType<int>(nameof(HeroSkillDurationTimeEnd));

        /// <summary>
        /// 好感度等级提升
        /// param1:原等级
        /// param2:现等级
        /// param3:heroId
        /// </summary>
        public static readonly EventType<int, int, int> HeroFavorLevelUp =
            new EventType<int, int, int>(nameof(HeroFavorLevelUp));

        /// <summary>
        /// 获得英雄新皮肤
        /// param1:heroId
        /// param2:skinId
        /// </summary>
        public static readonly EventType<int, int> NewHeroSkin =
            new EventType<int, int>(nameof(NewHeroSkin));

        /// <summary>
        /// 赠礼界面，选中礼品
        /// param1 = 礼品Id
        /// </summary>
        public static readonly EventType<long> HeroGiftGiveSelect =
            new EventType<long>(nameof(HeroGiftGiveSelect));

        /// <summary>
        /// 英雄装备锁定发生变更
        /// param1:dataId
        /// param2:isLock
        /// </summary>
        public static readonly EventType<long, bool> HeroEquipLockUpdate =
            new EventType<long, bool>(nameof(HeroEquipLockUpdate));

        /// <summary>
        /// 英雄装备new发生变更
        /// param1:dataId
        /// param2:isNew
        /// </summary>
        public static readonly EventType<long, bool> HeroEquipNewUpdate =
            new EventType<long, bool>(nameof(HeroEquipNewUpdate));

        /// <summary>
        /// 获得新装备
        /// param1:heroEquipData
        /// </summary>
        public static readonly EventType<List<alteria.HeroEquipData>> GetNewHeroEquip =
            new EventType<List<alteria.HeroEquipData>>(nameof(GetNewHeroEquip));

        /// <summary>
        /// 英雄装备升级
        /// param1:dataId
        /// </summary>
        public static readonly EventType<long> HeroEquipUpgrade =
            new EventType<long>(nameof(HeroEquipUpgrade));

        /// <summary>
        /// 英雄装备分解
        /// param1:dataIdList
        /// </summary>
        public static readonly EventType<List<long>> HeroEquipDecompose =
            new EventType<List<long>>(nameof(HeroEquipDecompose));

        /// <summary>
        /// 英雄装备穿戴
        /// param1:heroId
        /// param2:dataId
        /// param3:slot
        /// </summary>
        public static readonly EventType<long, long, int> HeroEquipPutOn =
            new EventType<long, long, int>(nameof(HeroEquipPutOn));

        /// <summary>
        /// 英雄装备卸下
        /// param1:heroId
        /// param2:dataId
        /// param3:slot
        /// </summary>
        public static readonly EventType<long, long, int> HeroEquipTakeOff =
            new EventType<long, long, int>(nameof(HeroEquipTakeOff));

        /// <summary>
        /// 英雄兵种发生变化
        /// param1:heroId
        /// </summary>
        public static readonly EventType<int> HeroSoldierTypeChanged =
            new EventType<int>(nameof(HeroSoldierTypeChanged));

        /// <summary>
        /// 一般是
        /// 秘辛获取的经验
        /// 材料增加的经验
        /// 红点刷新等
        /// </summary>
        public static readonly EventType RefreshCommonLevelUp =
            new EventType(nameof(RefreshCommonLevelUp));

        /// <summary>
        /// 英雄装扮变化
        /// param1:heroId
        /// param2:dressId
        /// </summary>
        public static readonly EventType<long, int> HeroDressChanged =
            new EventType<long, int>(nameof(HeroDressChanged));
        
        /// <summary>
        /// 刷新英雄皮肤UI
        /// </summary>
        public static readonly EventType<Dictionary<int, long>> RefreshHeroSkinUI =
            new EventType<Dictionary<int, long>>(nameof(RefreshHeroSkinUI));

        /// <summary>
        /// 英雄皮肤刷新
        /// </summary>
        public static readonly EventType<Dictionary<int, int>> UsedHeroSkin =
            new EventType<Dictionary<int, int>>(nameof(UsedHeroSkin));

        /// <summary>
        /// 附魔升级本身
        /// </summary>
        public static readonly EventType<long, int> HeroEquipEnchantLevelUp =
            new EventType<long, int>(nameof(HeroEquipEnchantLevelUp));
        /// <summary>
        /// 英雄受击  调整英雄顺序
        /// </summary>
        public static readonly EventType<long> HeroHurtChanged = new EventType<long>(nameof(HeroHurtChanged));

        /// <summary>
        /// 重抽十位英雄受击值
        /// param1 是否首冲十连
        /// </summary>
        public static readonly EventType<long, List<alteria.HeroData>> RandomChooseHeroHurts =
            new EventType<long, List<alteria.HeroData>>(nameof(RandomChooseHeroHurts));

        /// <summary>
        /// 点击英雄之后。在特定情况下触发，比初始化受击属性要稍微晚一些
        /// </summary>
        public static readonly EventType<long> OnChooseHeroInSpecialSkillRelease =
            new EventType<long>(nameof(OnChooseHeroInSpecialSkillRelease));

            /// <summary>
            /// 技能触发条件刷新
            /// skillType:alteria.HeroSkillType
            /// 增加了技能冷却的缩减
            /// </summary>
            public static readonly EventType UpdateHeroSkillTriggerInfos =
                new EventType(nameof(UpdateHeroSkillTriggerInfos));

            /// <summary>
            /// 设置技能自动释放
            /// param1 skillId
            /// param2 NotAutoRelease
            /// </summary>
            public static readonly EventType<int, alteria.SkillAutoUseType> SetSkillAutoUse =
                new EventType<int, alteria.SkillAutoUseType>(nameof(SetSkillAutoUse));

            /// <summary>
            /// 选择彩蛋皮肤
            /// </summary>
            public static readonly EventType<int> HeroSkinSelect =
                new EventType<int>(nameof(HeroSkinSelect));

        /// <summary>
        /// 选择英雄互惠条约后，刷新英雄Data数据
        /// </summary>
        public static readonly EventType UpdateReciprocalTreatyData =
            new EventType(nameof(UpdateReciprocalTreatyData));

            /// <summary>
            /// 英雄技能冷却时间剩余变化
            /// # 反应于界面 根据CD和剩余时间进行刷新
            /// param1:heroId
            /// </summary>
            public static readonly EventType<int> RefreshSkillCDInfo =
                new EventType<int>(nameof(RefreshSkillCDInfo));

            /// <summary>
            /// 英雄建筑等级刷新
            /// param1 = 建筑id  param2 = 等级
            /// </summary>
            public static readonly EventType<long, int>
                UpdateHeroBuildingLevel = new EventType<long, int>(nameof(UpdateHeroBuildingLevel));

            #region 英雄天赋之程相关
            /// <summary>
            /// 创建英雄天赋之程点
            /// </summary>
            public static readonly EventType<int>
                CreateHeroTalentTrailNpc = new EventType<int>(nameof(CreateHeroTalentTrailNpc));
            
            /// <summary>
            /// 移除英雄天赋之程点
            /// </summary>
            public static readonly EventType<int>
                RemoveHeroTalentTrailNpc = new EventType<int>(nameof(RemoveHeroTalentTrailNpc));

            /// <summary>
            /// 英雄天赋之程点UI刷新
            /// </summary>
            public static readonly EventType<int>
                RefreshHeroTalentTrailNpc = new EventType<int>(nameof(RefreshHeroTalentTrailNpc));
            
            /// <summary>
            /// 今日不再显示
            /// </summary>
            public static readonly EventType<int>
                TodayNoShowHeroTalentTrailNpc = new EventType<int>(nameof(TodayNoShowHeroTalentTrailNpc));
            #endregion

            #region 贴纸系统
    
            /// <summary>
            /// 英雄贴纸面板解锁
            /// </summary>
            public static readonly EventType<int, int>
                HeroStickerUnlock =
                    new EventType<int, int>(nameof(HeroStickerUnlock));

            /// <summary>
            /// 英雄贴纸领取贴纸点
            /// </summary>
            public static readonly EventType<int>
                HeroStickerReceivePointReward =
                    new EventType<int>(nameof(HeroStickerReceivePointReward));

            /// <summary>
            /// 英雄贴纸某个面板更新
            /// </summary>
            public static readonly EventType UpdateHeroStickerBoardInfos = 
                new EventType(nameof(UpdateHeroStickerBoardInfos));

            /// <summary>
            /// 英雄贴纸DIY面板状态改变
            /// </summary>
            public static readonly EventType<int, bool> UpdateHeroStickerDIYBoardStatue =
                new EventType<int, bool>(nameof(UpdateHeroStickerDIYBoardStatue));
            
            #endregion
            
            /// <summary>
            /// 情报任务刷新
            /// param1 id,param2 infoList
            /// </summary>
            public static readonly EventType<IReadOnlyList<long>, IReadOnlyList<alteria.IntelligenceTaskData>> IntelligenceUpdateTask =
                new EventType<IReadOnlyList<long>, IReadOnlyList<alteria.IntelligenceTaskData>>(
                    nameof(IntelligenceUpdateTask));

            /// <summary>
            /// 情报参谋数值更新
            /// </summary>
            public static readonly EventType IntelligenceBasicInfoChanged =
                new EventType(nameof(IntelligenceBasicInfoChanged));
            
            /// <summary>
            /// 情报等级发生变化
            /// (status.Level, nextLevel)
            /// </summary>
            public static readonly EventType<int, int> IntelligenceLevelUp =
                new EventType<int, int>(nameof(IntelligenceLevelUp));
            
            /// <summary>
            /// 开始任务
            /// param1 = infoId param2 = 错误码
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> IntelligenceStartTask =
                new EventType<long, GameCommon.ErrorCode>(nameof(IntelligenceStartTask));
            
            /// <summary>
            /// 完成情报任务
            /// param1 = infoListId param2 = 错误码
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> IntelligenceFinishTask =
                new EventType<long, GameCommon.ErrorCode>(nameof(IntelligenceFinishTask));
            
            /// <summary>
            /// 领取情报任务奖励
            /// param1 = infoListId param2= rewardListId param3 = 错误码
            /// </summary>
            public static readonly EventType<long, int, GameCommon.ErrorCode> IntelligenceReceiveTaskReward =
                new EventType<long, int, GameCommon.ErrorCode>(nameof(IntelligenceReceiveTaskReward));

            /// <summary>
            /// 该任务参数发生变化，某些界面会刷新
            /// </summary>
            public static readonly EventType<alteria.IntelligenceTaskData> IntelligenceTaskPosChanged =
                new EventType<alteria.IntelligenceTaskData>(nameof(IntelligenceTaskPosChanged));

            /// <summary>
            /// 智能完成状态变更
            /// </summary>
            public static readonly EventType IntelligenceAutocompleteStateChanged =
                new EventType(nameof(IntelligenceAutocompleteStateChanged));

            /// <summary>
            /// 智能完成任务数量变更
            /// </summary>
            public static readonly EventType IntelligenceAutocompleteTaskChanged =
                new EventType(nameof(IntelligenceAutocompleteTaskChanged));

            /// <summary>
            /// 蓝图试炼刷新
            /// </summary>
            public static readonly EventType OnBPTaskRefresh =
                new EventType(nameof(OnBPTaskRefresh));

            /// <summary>
            /// 蓝图试炼等级发生变化
            /// </summary>
            public static readonly EventType OnBPRefresh =
                new EventType(nameof(OnBPRefresh));

            /// <summary>
            /// 领取蓝图任务完成奖励
            /// </summary>
            public static readonly EventType<alteria.ManufactureTaskData> OnReceiveBPTaskFinishedAward =
                new EventType<alteria.ManufactureTaskData>("OnBPTaskFinished");

            /// <summary>
            /// 获得材料
            /// </summary>
            public static readonly EventType<int> OnGetHightQualityItem =
                new EventType<int>(nameof(OnGetHightQualityItem));
            
            /// <summary>
            /// 获得新蓝图
            /// </summary>
            public static readonly EventType<List<int>> AcquireBlueprint =
                new EventType<List<int>>(nameof(AcquireBlueprint));

            /// <summary>
            /// 蓝图生产完成项目数量改变 
            /// </summary>
            public static readonly EventType<int> BlueprintUnlocked =
                new EventType<int>(nameof(BlueprintUnlocked));

            /// <summary>
            /// 关闭生产界面
            /// </summary>
            public static readonly EventType CloseUIManufacture =
                new EventType(nameof(CloseUIManufacture));

            /// <summary>
            /// 工匠恩惠， 强化物品增加，双倍状态改变了
            /// param1:双倍数量
            /// param2:是否有双倍
            /// </summary>
            public static readonly EventType<long ,bool> OnMakeItemDoubleChanged =
                new EventType<long, bool>(nameof(OnMakeItemDoubleChanged));

            /// <summary>
            /// 添加新订单
            /// </summary>
            public static readonly EventType AddOrder =
                new EventType(nameof(AddOrder));

            /// <summary>
            /// 取消订单
            /// </summary>
            public static readonly EventType CancelOrder =
                new EventType(nameof(CancelOrder));
            
            /// <summary>
            /// 领取订单奖励
            /// </summary>
            public static readonly EventType GetFinishOrder =
                new EventType(nameof(GetFinishOrder));

            /// <summary>
            /// 场景创建时,发给玩法空间
            /// param1 ： 场景id
            /// </summary>
            public static readonly EventType<long, alteria.SceneMode, alteria.Vec3> OnSceneCreated =
                new EventType<long, alteria.SceneMode, alteria.Vec3>(nameof(OnSceneCreated));

            /// <summary>
            /// 场景创建时,发给玩法空间
            /// param1 ： 场景id
            /// </summary>
            public static readonly EventType<long, alteria.SceneMode> OnSceneDestroyed =
                new EventType<long, alteria.SceneMode>(nameof(OnSceneCreated));
            
            /// <summary>
            /// 场景加载完成时,发给玩法空间
            /// param1 ： 场景id
            /// </summary>
            public static readonly EventType<long, alteria.SceneMode, alteria.Vec3> OnSceneLoaded =
                new EventType<long, alteria.SceneMode, alteria.Vec3>(nameof(OnSceneLoaded));

            /// <summary>
            /// 主角色控制器变化
            /// </summary>
            public static readonly EventType OnMasterControllerChanged =
                new EventType(nameof(OnMasterControllerChanged));

            /// <summary>
            /// 充能基地战斗结束时通知Controller
            /// param1 : count 怪物数量
            /// </summary>
            public static readonly EventType<long> ExpdMonsterKilledCountChange =
                new EventType<long>(nameof(ExpdMonsterKilledCountChange));   
            
            /// <summary>
            /// 收到新纪念卡
            /// </summary>
            public static readonly EventType<List<int>> GetNewMemorialCard =
                new EventType<List<int>>(nameof(GetNewMemorialCard));

            /// <summary>
            /// 强化纪念卡
            /// </summary>
            public static readonly EventType<int, int, int> UpgradeMemorialCard =
                new EventType<int, int, int>(nameof(UpgradeMemorialCard));

            /// <summary>
            /// 一键强化纪念卡
            /// </summary>
            public static readonly EventType<List<int>> UpgradeAllMemorialCard =
                new EventType<List<int>>(nameof(UpgradeAllMemorialCard));

            /// <summary>
            /// 领取了米其林生活奖励
            /// </summary>
            public static readonly EventType<long> UpdateReceiveMichelinDailyRewardTime =
                new EventType<long>(nameof(UpdateReceiveMichelinDailyRewardTime));

            /// <summary>
            /// 星级物品回收
            /// param1 = 星级id
            /// </summary>
            public static readonly EventType<int> StarItemPieceExchange =
                new EventType<int>(nameof(StarItemPieceExchange));

            #region 咸鱼海盗团小地图提示
            /// <summary>
            /// 在地图中出现一个NPC
            /// </summary>
            public static readonly EventType<alteria.NPCData> CreateNPC =
                new EventType<alteria.NPCData>(nameof(CreateNPC));
            
            /// <summary>
            /// 在地图中消失一个NPC
            /// </summary>
            public static readonly EventType<alteria.NPCData> DeleteNPC =
                new EventType<alteria.NPCData>(nameof(DeleteNPC));
            
            /// <summary>
            /// 士兵触摸到某个部位
            /// 参数:是否搜查成功
            /// </summary>
            public static readonly EventType<bool> ThiefTouchPartClick =
                new EventType<bool>(nameof(ThiefTouchPartClick));

            /// <summary>
            /// 士兵搜身某个士兵的道具栏
            /// </summary>
            public static readonly EventType<int> ThiefFrisk =
                new EventType<int>(nameof(ThiefFrisk));

            /// <summary>
            /// 士兵搜身完毕
            /// 参数：搜身到的道具结果
            /// </summary>
            public static readonly EventType<List<alteria.EndowItemData>> ThiefFriskComplete =
                new EventType<List<alteria.EndowItemData>>(nameof(ThiefFriskComplete));

            /// <summary>
            /// 清除上阵英雄
            /// </summary>
            public static readonly EventType UpHeroLeave =
                new EventType(nameof(UpHeroLeave));
            #endregion

            /*玩家数值事件*/
            public static readonly EventType<long, long, long> OnNumericChanged =
                new EventType<long, long, long>(nameof(OnNumericChanged));

            /// <summary>
            /// 仓库容量变化
            /// </summary>
            public static readonly EventType OnStorageCapacityChanged =
                new EventType(nameof(OnStorageCapacityChanged));

            /// <summary>
            /// 成就生产系统改成效果数值
            /// </summary>
            public static readonly EventType OnMakeItemCostResHalfNumChanged =
                new EventType(nameof(OnMakeItemCostResHalfNumChanged));

            /// <summary>
            /// 成就英雄技能升级改成效果数值
            /// </summary>
            public static readonly EventType OnSkillEffectNumChanged =
                new EventType(nameof(OnSkillEffectNumChanged));

            /*Buff事件*/
            public static readonly EventType<alteria.BuffNumericInfo> AddServerBuff =
                new EventType<alteria.BuffNumericInfo>(nameof(AddServerBuff));

            /// <summary>
            /// Removal takes only a long, while AddServerBuff above takes a full BuffNumericInfo.
            /// Listeners must therefore map the id back to the data they stored when the buff was
            /// added.
            /// </summary>
            public static readonly EventType<long> RemoveServerBuff =
                new EventType<long>(nameof(RemoveServerBuff));

            /// <summary>
            /// Long payload, the same type as AddClientBuff further down. The id type matches, so a
            /// listener tracking buffs can pair the two events.
            /// </summary>
            public static readonly EventType<long> RemoveBuff =
                new EventType<long>(nameof(RemoveBuff));

            /// <summary>
            /// First of three (int, long) events for source power values. Set, Add and Update share
            /// one shape, so the compiler cannot tell them apart and the meaning comes from which
            /// field was raised.
            /// </summary>
            public static readonly EventType<int, long> SetSourcePowerCapNumeric =
                new EventType<int, long>(nameof(SetSourcePowerCapNumeric));

            /// <summary>
            /// Same (int, long) shape as SetSourcePowerCapNumeric. A listener that applies deltas
            /// must subscribe to this field specifically, because the payload alone does not say
            /// whether a value is absolute or additive.
            /// </summary>
            public static readonly EventType<int, long> AddSourcePowerCapNumeric =
                new EventType<int, long>(nameof(AddSourcePowerCapNumeric));

            /// <summary>
            /// Third member of the set/add/update trio, still (int, long). All three names differ,
            /// so their nameof strings stay distinct.
            /// </summary>
            public static readonly EventType<int, long> UpdateSourcePowerCapNumeric =
                new EventType<int, long>(nameof(UpdateSourcePowerCapNumeric));

            /// <summary>
            /// Carries only a long, matching RemoveBuff. Unlike AddServerBuff it passes no numeric
            /// info, so details of the client buff must be looked up from the id.
            /// </summary>
            public static readonly EventType<long> AddClientBuff =
                new EventType<long>(nameof(AddClientBuff));

            /// <summary>
            /// Payloadless refresh that sits between the client buff events and
            /// OnPassiveBuffChanged. It declares no buff identifier at all.
            /// </summary>
            public static readonly EventType RefreshLimitBuff =
                new EventType(nameof(RefreshLimitBuff));

            /// <summary>
            /// Single long, the same id style as the other buff events in this block. The nameof
            /// string is distinct from RemoveBuff and AddClientBuff despite the identical payload
            /// type.
            /// </summary>
            public static readonly EventType<long> OnPassiveBuffChanged =
                new EventType<long>(nameof(OnPassiveBuffChanged));

            /*充值*/
            public static readonly EventType<long, long> PayOrder =
                new EventType<long, long>(nameof(PayOrder));
            /// <summary>
            /// 充值积分变化
            /// </summary>
            public static readonly EventType<long> RechargePointUpdate =
                new EventType<long>(nameof(RechargePointUpdate));

            /// <summary>
            /// 特权
            /// </summary>
            public static readonly EventType<int> PrivilegeStateChange =
                new EventType<int>(nameof(PrivilegeStateChange));

            /// <summary>
            /// List form of PrivilegeStateChange, which carries a single int. A change to several
            /// privileges can be sent as one event, and a listener that needs both granularities
            /// must attach to both fields.
            /// </summary>
            public static readonly EventType<List<int>> PrivilegesStateChange =
                new EventType<List<int>>(nameof(PrivilegesStateChange));
            
            /*资源数值改变*/
            public static readonly EventType<int, long, string> ResChanged =
                new EventType<int, long, string>(nameof(ResChanged));

            #region 城镇中心资源

            /// <summary>
            /// 项目索引 cfgId
            /// </summary>
            public static readonly EventType<int> OnRoomStartExpansion = new EventType<int>(nameof(OnRoomStartExpansion));

            /// <summary>
            /// 项目索引 cfgId
            /// </summary>
            public static readonly EventType<int> OnRoomExpansionFinished =
                new EventType<int>(nameof(OnRoomExpansionFinished));

            /// <summary>
            /// 额外扩建
            /// </summary>
            public static readonly EventType OnAdditionalExpansionFinished =
                new EventType(nameof(OnAdditionalExpansionFinished));

            #endregion

            /// <summary>
            /// 航路等级变化
            /// (area ,level ) 
            /// </summary>
            public static readonly EventType<int, int> RouteLevelChanged =
                new EventType<int, int>(nameof(RouteLevelChanged));

            #region 秘宝屋

            /// <summary>
            /// 秘宝屋物品数量更新
            /// </summary>
            public static readonly EventType OnUpdateSecretItems = new EventType("UpdateSecretItems");

            /// <summary>
            /// 秘宝屋 自选信物选择更新
            /// </summary>
            public static readonly EventType OnUpdateSelfSelectItem =
                new EventType(nameof(OnUpdateSelfSelectItem));

            /// <summary>
            /// 秘宝屋  兑换信物后更新商品
            /// </summary>
            public static readonly EventType OnExchangeSecretItem =
                new EventType(nameof(OnExchangeSecretItem));

            /// <summary>
            /// 秘宝屋 解锁槽位
            /// </summary>
            public static readonly EventType OnUnlockSecretShopSlot =
                new EventType(nameof(OnUnlockSecretShopSlot));

            /// <summary>
            /// 秘宝屋 显示的物品
            /// param1 index param2 itemId 
            /// </summary>
            public static readonly EventType<int, int> OnSecretShopShowSelect =
                new EventType<int, int>(nameof(OnSecretShopShowSelect));
            
            /// <summary>
            /// Payloadless event with no comment, closing the secret shop region. It keeps the
            /// nameof naming pattern of the region except OnUpdateSecretItems, which uses the
            /// literal "UpdateSecretItems".
            /// </summary>
            public static readonly EventType OnFastSelectAndBuy =
                new EventType(nameof(OnFastSelectAndBuy));
            #endregion

            #region 战船

            /// <summary>
            /// 战船船坞升级完成
            /// </summary>
            public static readonly EventType<int> OnShipUpgradeComplete =
                new EventType<int>(nameof(OnShipUpgradeComplete));

            /// <summary>
            /// 战舰切换皮肤
            /// </summary>
            public static readonly EventType<int> OnShipChangeSkin =
                new EventType<int>(nameof(OnShipChangeSkin));

            /// <summary>
            /// 战舰组装室部件升级完成（升级、替换、修理）
            /// param1 部件id
            /// param2 具体改变值
            /// param3 错误码
            /// </summary>
            public static readonly EventType<int, int, GameCommon.ErrorCode> OnShipPartUpgradeComplete =
                new EventType<int, int, GameCommon.ErrorCode>(nameof(OnShipPartUpgradeComplete));

            /// <summary>
            /// 战船外观替换
            /// param1 部件id
            /// param2 设计图替换
            /// param3 颜色替换
            /// </summary>
            public static readonly EventType<int, int, int> OnShipPartChangeDrawing =
                new EventType<int, int, int>(nameof(OnShipPartChangeDrawing));

            /// <summary>
            /// 修改船名
            /// param1 失败还是成功
            /// param2 修改的船名
            /// </summary>
            public static readonly EventType<int, string> OnShipChangeName =
                new EventType<int, string>(nameof(OnShipChangeName));
            
            /// <summary>
            /// 解锁战船
            /// </summary>
            public static readonly EventType OnShipUnlock =
                new EventType(nameof(OnShipUnlock));

            /// <summary>
            /// 解锁战船外观
            /// </summary>
            public static readonly EventType<Dictionary<int, long>> OnShipSkinUnlock =
                new EventType<Dictionary<int, long>>(nameof(OnShipSkinUnlock));

            /// <summary>
            /// 船装更新或删除时触发
            /// </summary>
            public static readonly EventType ShipEquipNumChanged =
                new EventType(nameof(ShipEquipNumChanged));
            /// <summary>
            /// 船装ISNEW状态更新
            /// </summary>
            public static readonly EventType<long> ShipEquipIsNewChanged =
                new EventType<long>(nameof(ShipEquipIsNewChanged));

            /// <summary>
            /// 船装锁定状态更新
            /// </summary>
            public static readonly EventType<long> ShipEquipUnlockChanged =
                new EventType<long>(nameof(ShipEquipUnlockChanged));
            
            /// <summary>
            /// A long plus a bool. The bool lets one event report both outcomes, instead of the
            /// separate success-only events declared just after it.
            /// </summary>
            public static readonly EventType<long, bool> StrengthenShipEquipResult =
                new EventType<long, bool>(nameof(StrengthenShipEquipResult));


            /// <summary>
            /// Success-only event with one long. No failure counterpart is declared beside it, so
            /// listeners receive nothing here when the repair does not succeed.
            /// </summary>
            public static readonly EventType<long> RepairShipEquipSuccess =
                new EventType<long>(nameof(RepairShipEquipSuccess));
            /// <summary>
            /// Carries one long, like RepairShipEquipSuccess. Put-on and take-off are not
            /// symmetric: the take-off event on the next declaration adds two ints.
            /// </summary>
            public static readonly EventType<long> PutOnShipEquipSuccess =
                new EventType<long>(nameof(PutOnShipEquipSuccess));
            /// <summary>
            /// Three values of long, int, int. The two ints share a type, so their order matters
            /// and must match between raiser and listener; compare HeroEquipTakeOff, whose comment
            /// labels a slot as the third value.
            /// </summary>
            public static readonly EventType<long, int, int> TakeOffShipEquipSuccess =
                new EventType<long, int, int>(nameof(TakeOffShipEquipSuccess));
            /// <summary>
            /// 合成成功
            /// </summary>
            public static readonly EventType<long> ComposeEquipMaterialSuccess =
                new EventType<long>(nameof(ComposeEquipMaterialSuccess));

            /// <summary>
            /// 加速成功
            /// param1 : partType
            /// param2 : level
            /// </summary>
            public static readonly EventType<int, int> ShipPartSpeedUpSuccess =
                new EventType<int, int>(nameof(ShipPartSpeedUpSuccess));

            /// <summary>
            /// 更新船具信息
            /// </summary>
            public static readonly EventType<long> UpdateShipEquipInfo =
                new EventType<long>(nameof(UpdateShipEquipInfo));

            /// <summary>
            /// 获得新船具
            /// </summary>
            public static readonly EventType<List<alteria.ShipEquipData>> GetNewShipEquip =
                new EventType<List<alteria.ShipEquipData>>(nameof(GetNewShipEquip));

            /// <summary>
            /// 合成成功
            /// </summary>
            public static readonly EventType<alteria.ShipEquipData> ComposeSuccess =
                new EventType<alteria.ShipEquipData>(nameof(ComposeSuccess));

            /// <summary>
            /// 分解成功
            /// </summary>
            public static readonly EventType<List<long>> ShipEquipDecomposeSuccess =
                new EventType<List<long>>(nameof(ShipEquipDecomposeSuccess));

            /// <summary>
            /// 一键领取成功
            /// </summary>
            public static readonly EventType<int> ShipEquipCollectReceive =
                new EventType<int>(nameof(ShipEquipCollectReceive));

            /// <summary>
            /// 战船 一键获取材料
            /// param1:partType 部件类型
            /// param2:errCode 错误码
            /// </summary>
            public static readonly EventType<int, long> OneKeyShipEquipMaterial =
                new EventType<int, long>(nameof(OneKeyShipEquipMaterial));

            /// <summary>
            /// 战船 刷新所有任务
            /// </summary>
            public static readonly EventType<int> RefreshShipTasks =
                new EventType<int>(nameof(RefreshShipTasks));

            /// <summary>
            /// 战船 刷新某个任务
            /// param1:taskId
            /// param2:activeProgress
            /// </summary>
            public static readonly EventType<int, long> RefreshShipTaskProgress =
                new EventType<int, long>(nameof(RefreshShipTaskProgress));

            /// <summary>
            /// 战船 刷新任务状态
            /// param1:taskId 任务id
            /// </summary>
            public static readonly EventType<int> RefreshShipTaskStatus =
                new EventType<int>(nameof(RefreshShipTaskStatus));

            /// <summary>
            /// 升级中，每秒获得的经验值
            /// </summary>
            public static readonly EventType<int, long> OnUIShipUpgradeRefresh =
                new EventType<int, long>(nameof(OnUIShipUpgradeRefresh));

            /// <summary>
            /// 战船组装室船体升级完成
            /// param1:priceType货币类型
            /// param2:获取经验值
            /// param3:当前级别
            /// </summary>
            public static readonly EventType<int, int, int> OnShipAssemblyUpgradeLevel =
                new EventType<int, int, int>("OnShipAssemblyUpgradeLeve");

            /// <summary>
            /// 战船组装室船体升星成功 或 失败
            /// param1:priceType货币类型
            /// param2:是否被全服加持
            /// param3:当前星级
            /// param4:是否升星成功
            /// </summary>
            public static readonly EventType<int, int, int, bool> OnShipAssemblyUpgradeStar =
                new EventType<int, int, int, bool>(nameof(OnShipAssemblyUpgradeStar));

            /// <summary>
            /// 领取船体升星奖励
            /// param1:战船id
            /// </summary>
            public static readonly EventType<int> OnReceivedShipAssemblyStarReward =
                new EventType<int>(nameof(OnReceivedShipAssemblyStarReward));

            /// <summary>
            /// 战船组装室特性技能合成成功
            /// param1:槽位Id
            /// </summary>
            public static readonly EventType<int> OnShipAssemblySkillComposed =
                new EventType<int>(nameof(OnShipAssemblySkillComposed));

            /// <summary>
            /// 战船组装室特性技能升级成功
            /// param1:槽位Id
            /// param2:priceType 货币方式
            /// </summary>
            public static readonly EventType<int, int> OnShipAssemblySkillUpgraded =
                new EventType<int, int>(nameof(OnShipAssemblySkillUpgraded));

            /// <summary>
            /// 战船组装室特性技能替换成功
            /// param1:槽位Id
            /// </summary>
            public static readonly EventType<int> OnShipAssemblySkillReplaced =
                new EventType<int>(nameof(OnShipAssemblySkillReplaced));

            /// <summary>
            /// 转换某个碎片
            /// </summary>
            public static readonly EventType ShipSkillPieceExchange =
                new EventType(nameof(ShipSkillPieceExchange));

            /// <summary>
            /// 切换到最大数量预览
            /// </summary>
            public static readonly EventType<bool>
                ChangeMaxPreview =
                    new EventType<bool>(nameof(ChangeMaxPreview));

            /// <summary>
            /// 战舰切换出航航行过程中皮肤
            /// </summary>
            public static readonly EventType<int> OnShipChangeMoveSkin =
                new EventType<int>(nameof(OnShipChangeMoveSkin));

            /// <summary>
            /// 战船英雄槽位解锁回调
            /// </summary>
            public static readonly EventType<int, int> OnShipHeroSlotUnlock =
                new EventType<int, int>(nameof(OnShipHeroSlotUnlock));
            #endregion
            
            /// <summary>
            /// 钻石商城，折扣区进度变化
            /// </summary>
            public static readonly EventType<long> DiscountItemUpdate =
                new EventType<long>(nameof(DiscountItemUpdate));

            /// <summary>
            /// 钻石商城，折扣出区域，chage domainId
            /// </summary>
            public static readonly EventType<long> UpdateSelectDiscountItem =
                new EventType<long>(nameof(UpdateSelectDiscountItem));

            #region 联盟商店
            
            /// <summary>
            /// 联盟股点商店，划过购买时间
            /// </summary>
            public static readonly EventType<int> OnShopItemBuyItem =
                new EventType<int>(nameof(OnShopItemBuyItem));
            
            /// <summary>
            /// 联盟股点商店，。刷新联盟积分
            /// </summary>
            public static readonly EventType OnShopItemRefresh =
                new EventType(nameof(OnShopItemRefresh));
            /// <summary>
            /// 联盟股点商店，。刷新全部联盟商店物品列表，里面包含了伴随联盟商店刷新导致的商品刷新，商品重置，
            /// 排序改变，通过信物的过期时间，刷新商品列表，刷新现存的联盟积分。长期开放金币商店用。
            /// 如果ItemCfg = 0，表示刷新全部。
            /// </summary>
            public static readonly EventType<HashSet<int>> OnShopRefresh =
                new EventType<HashSet<int>>(nameof(OnShopRefresh));

            /// <summary>
            /// 看了更新后，设置数据
            /// </summary>
            public static readonly EventType<int> ReadNewShopItem =
                new EventType<int>(nameof(ReadNewShopItem));

            /// <summary>
            /// 关闭当前购买items
            /// </summary>
            public static readonly EventType CloseShop =
                new EventType(nameof(CloseShop));
            
            /// <summary>
            /// 手机虚拟返回键的动作
            /// </summary>
            public static readonly EventType ShopTabRefresh =
                new EventType(nameof(ShopTabRefresh));

            #endregion

            #region 商城系统

            /// <summary>
            /// 内购MonthlyCard，和BattlePass的积分刷新
            /// param1 sourceType, param2 积分
            /// </summary>
            public static readonly EventType<List<int>> OnShopPayPointUpdate =
                new EventType<List<int>>(nameof(OnShopPayPointUpdate));

            #endregion

            #region 兵种

            /// <summary>
            /// 士兵数量变化
            /// </summary>
            public static readonly EventType<IDictionary<int, int>> SoldierCountChanged =
                new EventType<IDictionary<int, int>>(nameof(SoldierCountChanged));

            /// <summary>
            /// 医院士兵数量变化
            /// </summary>
            public static readonly EventType<IDictionary<int, int>> HospitalSoldierCountChanged =
                new EventType<IDictionary<int, int>>(nameof(HospitalSoldierCountChanged));

            /// <summary>
            /// 军营招募信息变化
            /// </summary>
            public static readonly EventType SoldierRecruitInfoChanged =
                new EventType(nameof(SoldierRecruitInfoChanged));

            /// <summary>
            /// 士兵招募完成
            /// </summary>
            public static readonly EventType<int, int, bool, int> SoldierRecruitFinished =
                new EventType<int, int, bool, int>(nameof(SoldierRecruitFinished));

            /// <summary>
            /// 治疗信息变化
            /// </summary>
            public static readonly EventType SoldierCureInfoChanged =
                new EventType(nameof(SoldierCureInfoChanged));

            /// <summary>
            /// 治疗完成
            /// element:
            ///     key:soldierCfgId
            ///   value:newSoldierNum
            /// </summary>
            public static readonly EventType<Dictionary<int, int>> SoldierCureFinished =
                new EventType<Dictionary<int, int>>(nameof(SoldierCureFinished));

            /// <summary>
            /// 当前选择的士兵兵种
            /// param1 cfgId
            /// </summary>
            public static readonly EventType<int> SoldierSelectedIDChanged =
                new EventType<int>(nameof(SoldierSelectedIDChanged));

            /// <summary>
            /// 展示最小出征队列 
            /// </summary>
            public static readonly EventType<UI.UIMinimumTroopsPopData> ShowUIMinimumTroopsPop =
                new EventType<UI.UIMinimumTroopsPopData>(nameof(ShowUIMinimumTroopsPop), true);

            /// <summary>
            /// 士兵天赋的礼包刷新
            /// </summary>
            public static readonly EventType<int,long> SoldierGiftUpdate =
                new EventType<int,long>(nameof(SoldierGiftUpdate), true);

            /// <summary>
            /// 士兵修炼发生变化
            /// </summary>
            public static readonly EventType SoldierEnhanceChanged =
                new EventType(nameof(SoldierEnhanceChanged));

            /// <summary>
            /// 免费修炼次数发生变化
            /// </summary>
            public static readonly EventType SoldierEnhanceFreeTimesChanged =
                new EventType(nameof(SoldierEnhanceFreeTimesChanged));

            /// <summary>
            /// 士兵修炼经验变化
            /// (dressId, oldExp, curExp, oldLv, curLv)
            /// </summary>
            public static readonly EventType<int, int, int, int> SoldierEnhanceExpChanged =
                new EventType<int, int, int, int>(nameof(SoldierEnhanceExpChanged));

            /// <summary>
            /// 士兵修炼设备发生变化
            /// param1：modelId
            /// param2：dressId
            /// </summary>
            public static readonly EventType<int, int> SoldierEquipChanged =
                new EventType<int, int>(nameof(SoldierEquipChanged));
            #endregion
            
            /// <summary>
            /// 一键完成，加速一键完成
            /// </summary>
            public static readonly EventType<GameCommon.ErrorCode, int, int> OnSpeedUpFinished =
                new EventType<GameCommon.ErrorCode, int, int>(nameof(OnSpeedUpFinished));

            /// <summary>
            /// 通用筹办概率弹框
            /// param1 : rewards 物品列表
            /// param2 : costInfo 可能为空字符串
            /// </summary>
            public static readonly
                EventType<List<alteria.EndowItemData>
                    , string> OnEndowReward =
                    new EventType<List<alteria.EndowItemData>, string>(nameof(OnEndowReward));

            /// <summary>
            /// Declared over several lines, but the payload is a single int, and nameof still
            /// yields the field name as the string.
            /// </summary>
            public static readonly EventType<int>
                OnFastBuyItem =
                    new EventType<
                        int>(nameof(OnFastBuyItem));

            /// <summary>
            /// One long payload, split across lines like OnFastBuyItem. The line breaks inside the
            /// generic argument list do not change the type.
            /// </summary>
            public static readonly EventType<long>
                OnShowViewQualityUp =
                    new EventType<
                        long>(nameof(OnShowViewQualityUp));

            /// <summary>
            /// 使用道具
            /// param1:UseItemTargetType
            /// param2:targetId1
            /// param3:targetId2
            /// param4:cfgId
            /// </summary>
            public static readonly EventType<alteria.UseItemTargetType, long, long, int> OnUseItem =
                new EventType<alteria.UseItemTargetType, long, long,int>(nameof(OnUseItem));
            
            /// <summary>
            /// 收取道具后，关闭弹出界面的事件
            /// </summary>
            public static readonly EventType<UI.UIItemReceiveData> ItemReceiveCollected =
                new EventType<UI.UIItemReceiveData>("ItemReceiveUIClosed");

            #region 研究所
            /// <summary>
            /// 开始科技
            /// </summary>
            public static readonly EventType<int>
                StartResearchTech =
                    new EventType<int>(nameof(StartResearchTech));

            /// <summary>
            /// 完成研究或者加速时间降为0
            /// </summary>
            public static readonly EventType<int>
                FinishResearchTech =
                    new EventType<int>(nameof(FinishResearchTech));

            /// <summary>
            /// Named by a string literal rather than nameof, and the literal ends in "CfgID" while
            /// the field ends in "CfgId". A case-sensitive text search for one spelling will not
            /// find the other, and renaming the field leaves the string as it is.
            /// </summary>
            public static readonly EventType<int>
                FinishResearchTechWithCfgId =
                    new EventType<int>("FinishResearchTechWithCfgID");

            /// <summary>
            /// Int payload with no comment. It sits among the research events that also carry one
            /// int, so the int is in the same position as the tech value those events pass.
            /// </summary>
            public static readonly EventType<int>
                UpdateTechInfo =
                    new EventType<int>(nameof(UpdateTechInfo));

            /// <summary>
            /// 科技取消成功
            /// </summary>
            public static readonly EventType<int>
                CancelResearchTech =
                    new EventType<int>(nameof(CancelResearchTech));

            /// <summary>
            /// 使用宝石 进行一键加速完成 事件触发
            /// </summary>
            public static readonly EventType<int>
                GemSpeedUpResearchTech =
                    new EventType<int>(nameof(GemSpeedUpResearchTech));

            /// <summary>
            /// 科技加速剩余时间发生变化
            /// </summary>
            public static readonly EventType<int>
                ResearchSpeedUpTimeChanged =
                    new EventType<int>(nameof(ResearchSpeedUpTimeChanged));

            /// <summary>
            /// Single int, closing the run of research tech events that all carry one int. Its
            /// string is nameof-derived, so it equals "TechMoveToTarget".
            /// </summary>
            public static readonly EventType<int>
                TechMoveToTarget = new EventType<int>(nameof(TechMoveToTarget));

            /// <summary>
            /// 更新玩家佩戴称号列表
            /// </summary>
            public static readonly EventType<List<int>> UpdatePlayerTitle =
                new EventType<List<int>>(nameof(UpdatePlayerTitle));

            /// <summary>
            /// 佩戴玩家称号
            /// </summary>
            public static readonly EventType<int> TakeOnPlayerTitle =
                new EventType<int>(nameof(TakeOnPlayerTitle));

            /// <summary>
            /// 卸下玩家称号
            /// </summary>
            public static readonly EventType<int> TakeOffPlayerTitle =
                new EventType<int>(nameof(TakeOffPlayerTitle));

            #endregion

            /*酒馆*/
            public static readonly EventType<long> OnShopAddCustomer =
                new EventType<long>(nameof(OnShopAddCustomer));

            /// <summary>
            /// Removal carries a whole CustomerData, while OnShopAddCustomer just above carries
            /// only a long. Listeners therefore receive more on removal than on addition.
            /// </summary>
            public static readonly EventType<alteria.CustomerData> OnShopRemoveCustomer =
                new EventType<alteria.CustomerData>(nameof(OnShopRemoveCustomer));

            /// <summary>
            /// The first of several (long, GameCommon.ErrorCode) events for tavern customer
            /// actions. The shared shape means one handler type fits all of them, and the field
            /// subscribed to decides which action it reports.
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> OnShopServeCustomer =
                new EventType<long, GameCommon.ErrorCode>(nameof(OnShopServeCustomer));

            /// <summary>
            /// Same (long, ErrorCode) pairing as OnShopServeCustomer. Serve and refuse are told
            /// apart only by which field raised them.
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> OnShopRefuseCustomer =
                new EventType<long, GameCommon.ErrorCode>(nameof(OnShopRefuseCustomer));

            /// <summary>
            /// Continues the (long, ErrorCode) pattern. The ErrorCode travels inside the event, so
            /// a listener can react to failures as well as successes without a separate failure
            /// event.
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> OnShopCustomerChatted =
                new EventType<long, GameCommon.ErrorCode>(nameof(OnShopCustomerChatted));

            /// <summary>
            /// Fourth tavern event with (long, ErrorCode). Adding another such action needs only a
            /// new field with this shape; nameof gives it a unique string automatically.
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> OnShopCustomerSuggested =
                new EventType<long, GameCommon.ErrorCode>(nameof(OnShopCustomerSuggested));

            /// <summary>
            /// Same pairing again. Grouping these results under one signature lets a single UI
            /// handler update customer state for any of them.
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode> OnShopTradeCostOperated =
                new EventType<long, GameCommon.ErrorCode>(nameof(OnShopTradeCostOperated));

            /// <summary>
            /// Extends the tavern pattern with two ints between the long and the ErrorCode.
            /// Handlers written for the two-argument events above do not fit this one.
            /// </summary>
            public static readonly EventType<long, int, int, GameCommon.ErrorCode> OnShopCustomerVisitFurniture =
                new EventType<long, int, int, GameCommon.ErrorCode>(nameof(OnShopCustomerVisitFurniture));

            /// <summary>
            /// Single int payload, unlike the long customer ids used by the surrounding tavern
            /// events.
            /// </summary>
            public static readonly EventType<int> OnCreateHomeStroller =
                new EventType<int>(nameof(OnCreateHomeStroller));

            /// <summary>
            /// Pairs a read-only collection of longs with an ErrorCode. IReadOnlyCollection gives
            /// handlers no add or remove members through that interface, unlike the List payloads
            /// used elsewhere.
            /// </summary>
            public static readonly EventType<IReadOnlyCollection<long>, GameCommon.ErrorCode> ShopCheckCustomerBuyData =
                new EventType<IReadOnlyCollection<long>, GameCommon.ErrorCode>(nameof(ShopCheckCustomerBuyData));

            /// <summary>
            /// Three values: long, ErrorCode, int. The ErrorCode sits in the middle, so handlers
            /// written for the (long, ErrorCode) tavern events cannot be reused here.
            /// </summary>
            public static readonly EventType<long, GameCommon.ErrorCode, int> ShopCustomerFinishDialogue =
                new EventType<long, GameCommon.ErrorCode, int>(nameof(ShopCustomerFinishDialogue));

            /*军队*/
            public static readonly EventType<long> OnCreateTroop =
                new EventType<long>(nameof(OnCreateTroop));

            /// <summary>
            /// Failure counterpart of OnCreateTroop. It carries only the ErrorCode and no troop id,
            /// since on failure there is no created troop to refer to.
            /// </summary>
            public static readonly EventType<GameCommon.ErrorCode> OnCreateTroopFailed =
                new EventType<GameCommon.ErrorCode>(nameof(OnCreateTroopFailed));

            /// <summary>
            /// Payloadless refresh. Listeners recompute or re-read soldier totals themselves,
            /// because no count is passed.
            /// </summary>
            public static readonly EventType RefreshTotalSoldierCount =
                new EventType(nameof(RefreshTotalSoldierCount));

            /// <summary>
            /// Carries a List&lt;long&gt;, so several troops can be reported in one event, unlike
            /// OnCreateTroop, which carries a single long.
            /// </summary>
            public static readonly EventType<List<long>> OnRemoveTroop =
                new EventType<List<long>>(nameof(OnRemoveTroop));

            /// <summary>
            /// Batches TroopInfoData objects into one List. Listeners get full troop data in a
            /// single call instead of one event per troop.
            /// </summary>
            public static readonly EventType<List<alteria.TroopInfoData>> OnTroopUpdate =
                new EventType<List<alteria.TroopInfoData>>(nameof(OnTroopUpdate));

            /// <summary>
            /// Pairs a long with one TroopInfoData. This single-troop form complements the list
            /// form in OnTroopUpdate.
            /// </summary>
            public static readonly EventType<long, alteria.TroopInfoData> OnTroopComplete =
                new EventType<long, alteria.TroopInfoData>(nameof(OnTroopComplete));

            /// <summary>
            /// Single int. It carries a number rather than a troop id, matching the int type its
            /// name implies, though no comment fixes the meaning.
            /// </summary>
            public static readonly EventType<int> OnTroopQueueNumRefresh =
                new EventType<int>(nameof(OnTroopQueueNumRefresh));

            /// <summary>
            /// 军队状态改变事件（大地图）
            /// </summary>
            public static readonly EventType<long, alteria.TroopState, alteria.TroopState> OnTroopBattleStateChange =
                new EventType<long, alteria.TroopState, alteria.TroopState>(nameof(OnTroopBattleStateChange));

            /// <summary>
            /// 更新军队加速（采集中无法加速）
            /// </summary>
            public static readonly EventType<long> OnTroopSpeedUp =
                new EventType<long>(nameof(OnTroopSpeedUp));

            /// <summary>
            /// One long. Its nameof string equals "OnUnitMovementUpdate", different from the troop
            /// state events even though they are related.
            /// </summary>
            public static readonly EventType<long> OnUnitMovementUpdate =
                new EventType<long>(nameof(OnUnitMovementUpdate));

            /// <summary>
            /// Single long, following the id-only style of this block.
            /// </summary>
            public static readonly EventType<long> OnRecallTroop =
                new EventType<long>(nameof(OnRecallTroop));

            /// <summary>
            /// Carries one long; the updated explore info itself is not part of the payload and
            /// must be read from wherever it is stored.
            /// </summary>
            public static readonly EventType<long> OnTroopExploreInfoUpdate =
                new EventType<long>(nameof(OnTroopExploreInfoUpdate));

            /// <summary>
            /// Carries the full TroopTemplateData, while removal (OnRemoveTroopTemplate further
            /// down) carries only an int. The two templates events differ in payload richness.
            /// </summary>
            public static readonly EventType<alteria.TroopTemplateData>
                OnModifyTroopTemplate =
                    new EventType<alteria.TroopTemplateData>(
                        nameof(OnModifyTroopTemplate));

            /// <summary>
            /// 兵具预览刷新
            /// </summary>
            public static readonly EventType<alteria.GetTroopSnapshotAck> RefreshTroopSnapshot =
                new EventType<alteria.GetTroopSnapshotAck>(nameof(RefreshTroopSnapshot));

            /// <summary>
            /// Int payload, unlike the TroopTemplateData passed by OnModifyTroopTemplate. A
            /// listener keeping a template cache must be able to find entries by this int.
            /// </summary>
            public static readonly EventType<int> OnRemoveTroopTemplate =
                new EventType<int>(nameof(OnRemoveTroopTemplate));
            
            /// <summary>
            /// Named by a string literal rather than nameof, and the literal does not equal the
            /// field name. Renaming the field leaves this string unchanged, so a text search for
            /// the field name will not find the string.
            /// </summary>
            public static readonly EventType<long>
                OnTroopEmojiInfoUpdate =
                    new EventType<long>("OnRemoveTroopTOnTroopEmojiInfoUpdateemplate");

            /// <summary>
            /// 联盟
            /// </summary>
            public static readonly EventType OnCreateUnion = new EventType(nameof(OnCreateUnion));

            /// <summary>
            /// param1:is_join
            /// </summary>
            public static readonly EventType<bool> OnJoinUnion =
                new EventType<bool>(nameof(OnJoinUnion));

            /// <summary>
            /// Payloadless, like OnCreateUnion and OnExitUnion. Which union was applied to is not
            /// carried.
            /// </summary>
            public static readonly EventType OnApplyUnion = new EventType(nameof(OnApplyUnion));
            /// <summary>
            /// Payloadless counterpart of joining. Unlike OnJoinUnion, which carries a bool, this
            /// event has no argument.
            /// </summary>
            public static readonly EventType OnExitUnion = new EventType(nameof(OnExitUnion));

            /// <summary>
            /// Batches UnionInfo objects into a mutable List. OnQueryUnion further down has the
            /// identical payload type, so the type alone does not distinguish them.
            /// </summary>
            public static readonly EventType<List<alteria.UnionInfo>> OnUnionListUpdate =
                new EventType<List<alteria.UnionInfo>>(nameof(OnUnionListUpdate));

            /// <summary>
            /// Carries one UnionInfo, the single-union form of OnUnionListUpdate's list.
            /// </summary>
            public static readonly EventType<alteria.UnionInfo> OnUpdateUnionInfo =
                new EventType<alteria.UnionInfo>(nameof(OnUpdateUnionInfo));

            /// <summary>
            /// Adds an int before the UnionInfo. The declaration does not say what the int holds,
            /// so check the raise site before relying on it.
            /// </summary>
            public static readonly EventType<int, alteria.UnionInfo> OnPullUnionInfo =
                new EventType<int, alteria.UnionInfo>(nameof(OnPullUnionInfo));

            /// <summary>
            /// List of UnionPlayer, the same type OnPullUnionInvites uses. Each field's own name is
            /// what tells an applicant list from an invite list.
            /// </summary>
            public static readonly EventType<List<alteria.UnionPlayer>> OnPullUnionApplies =
                new EventType<List<alteria.UnionPlayer>>(nameof(OnPullUnionApplies));

            /// <summary>
            /// Single long payload. Listeners holding the list from OnPullUnionApplies can drop the
            /// matching entry by this id.
            /// </summary>
            public static readonly EventType<long> OnRemoveUnionApply =
                new EventType<long>(nameof(OnRemoveUnionApply));

            /// <summary>
            /// A List&lt;long&gt; of ids, not UnionPlayer objects. Player details must be resolved
            /// separately if needed.
            /// </summary>
            public static readonly EventType<List<long>> OnUnionRecommendPlayer =
                new EventType<List<long>>(nameof(OnUnionRecommendPlayer));

            /// <summary>
            /// Payloadless notification. It carries no invite data, unlike OnPayInviteUnion, which
            /// carries InviteUnionInfo.
            /// </summary>
            public static readonly EventType OnUpdatePlayerInviteUnion =
                new EventType(nameof(OnUpdatePlayerInviteUnion));

            /// <summary>
            /// Carries a full InviteUnionInfo message, the richest of the invite events here.
            /// </summary>
            public static readonly EventType<alteria.InviteUnionInfo> OnPayInviteUnion =
                new EventType<alteria.InviteUnionInfo>(nameof(OnPayInviteUnion));

            /// <summary>
            /// One bool. The field name suggests accept or decline, but only the type is fixed by
            /// this declaration.
            /// </summary>
            public static readonly EventType<bool> OnPlayerHandleUnionInvite =
                new EventType<bool>(nameof(OnPlayerHandleUnionInvite));

            /// <summary>
            /// List&lt;long&gt; payload. Its shape matches OnQueryPlayerInviteJoinUnion and
            /// OnUnionRecommendPlayer, so the field subscribed to is what distinguishes them.
            /// </summary>
            public static readonly EventType<List<long>> OnUnionInvite =
                new EventType<List<long>>(nameof(OnUnionInvite));

            /// <summary>
            /// Single long. Like other one-id events here, it carries no details about what
            /// changed.
            /// </summary>
            public static readonly EventType<long> OnUnionChanged =
                new EventType<long>(nameof(OnUnionChanged));

            /// <summary>
            /// Again a List&lt;long&gt;, identical in type to OnUnionInvite. Separate nameof
            /// strings keep the two events apart.
            /// </summary>
            public static readonly EventType<List<long>> OnQueryPlayerInviteJoinUnion =
                new EventType<List<long>>(nameof(OnQueryPlayerInviteJoinUnion));

            /// <summary>
            /// One long, the single-cancel counterpart of OnUnionInvite's list.
            /// </summary>
            public static readonly EventType<long> OnUnionCancelInvite =
                new EventType<long>(nameof(OnUnionCancelInvite));

            /// <summary>
            /// Three values: a long, a Dictionary from long to UnionPlayer, and an int. The
            /// dictionary lets listeners look members up by id directly instead of scanning a list.
            /// </summary>
            public static readonly EventType<long, Dictionary<long, alteria.UnionPlayer>, int>
                OnUpdateUnionMembers =
                    new EventType<long, Dictionary<long, alteria.UnionPlayer>, int>(
                        nameof(OnUpdateUnionMembers));

            /// <summary>
            /// List&lt;UnionPlayer&gt;, matching OnPullUnionApplies. Code handling both must not
            /// assume which list it received from the type alone.
            /// </summary>
            public static readonly EventType<List<alteria.UnionPlayer>> OnPullUnionInvites =
                new EventType<List<alteria.UnionPlayer>>(nameof(OnPullUnionInvites));

            /// <summary>
            /// Declared across four lines with (bool, long) payload; the bool comes first,
            /// reversing the (long, bool) order used by many other events in this class.
            /// </summary>
            public static readonly
                EventType<bool, long>
                OnHandleUnionApply =
                    new EventType<bool, long>(nameof(OnHandleUnionApply));

            /// <summary>
            /// Same List&lt;UnionInfo&gt; payload as OnUnionListUpdate. The type system cannot
            /// distinguish the two, so handlers are bound by field, not by signature.
            /// </summary>
            public static readonly EventType<List<alteria.UnionInfo>> OnQueryUnion =
                new EventType<List<alteria.UnionInfo>>(nameof(OnQueryUnion));

            /// <summary>
            /// Payloadless refresh for the union help list.
            /// </summary>
            public static readonly EventType OnRefreshUnionHelpList =
                new EventType(nameof(OnRefreshUnionHelpList));

            /// <summary>
            /// Payloadless completion signal. It declares no error code, so failures cannot be told
            /// apart from success through this event.
            /// </summary>
            public static readonly EventType OnPullUnionHelpFinish =
                new EventType(nameof(OnPullUnionHelpFinish));

            /// <summary>
            /// Payloadless; it signals that a bubble tip should show without saying which help
            /// entry caused it.
            /// </summary>
            public static readonly EventType OnShowUnionHelpBubbleTip =
                new EventType(nameof(OnShowUnionHelpBubbleTip));

            /// <summary>
            /// Payloadless. The new union class is not included, so listeners read it from player
            /// data after the signal.
            /// </summary>
            public static readonly EventType OnPlayerUnionClassChanged =
                new EventType(nameof(OnPlayerUnionClassChanged));

            /// <summary>
            /// Payloadless; the updated wonder ids must be read elsewhere.
            /// </summary>
            public static readonly EventType OnUpdateUnionSignUpWonderIds =
                new EventType(nameof(OnUpdateUnionSignUpWonderIds));

            /// <summary>
            /// Single string payload. Unlike most events here it carries text rather than ids, so
            /// listeners can display it without further lookup.
            /// </summary>
            public static readonly EventType<string> OnUpdateBeScoutTipNtf =
                new EventType<string>(nameof(OnUpdateBeScoutTipNtf));

            /// <summary>
            /// List&lt;long&gt; of player ids. No online timestamps or player objects are declared,
            /// only ids.
            /// </summary>
            public static readonly EventType<List<long>> OnPullUnionOnlinePlayerIds =
                new EventType<List<long>>(nameof(OnPullUnionOnlinePlayerIds));

            /// <summary>
            /// Delivers the whole GetUnionWarAck message, following the ack-message pattern used by
            /// other pull results here.
            /// </summary>
            public static readonly EventType<alteria.GetUnionWarAck> OnGetUnionWar =
                new EventType<alteria.GetUnionWarAck>(nameof(OnGetUnionWar));

            /// <summary>
            /// param1:rallyId 解散了远征召唤号
            /// </summary>
            public static readonly EventType<long> OnDisbandRally =
                new EventType<long>(nameof(OnDisbandRally));

            /// <summary>
            /// param1:rallyId 退出了远征召唤号
            /// </summary>
            public static readonly EventType<long> OnRallyQuit =
                new EventType<long>(nameof(OnRallyQuit));

            /*
            * (long rallyID, long playerId) 踢出
            */
            public static readonly EventType<long, long> OnRallyKickOut =
                new EventType<long, long>(nameof(OnRallyKickOut));

            /*邀请玩家
             (long rallyID, long playerId)*/
            public static readonly EventType<long, long> OnRallyInvite =
                new EventType<long, long>(nameof(OnRallyInvite));

            /*被邀请
            OnRallyBeInvited(long rallyID, long playerId, string playerName)*/
            public static readonly EventType<long, long, string> OnRallyBeInvited =
                new EventType<long, long, string>(nameof(OnRallyBeInvited));

            /// <summary>
            /// 可点击加入远征次数变化
            /// </summary>
            public static readonly EventType<int> OnCanJoinRallyCountChanged =
                new EventType<int>(nameof(OnCanJoinRallyCountChanged));

            /// <summary>
            /// Single int, alongside OnCanJoinRallyCountChanged, which also carries an int. The two
            /// counts travel on separate fields.
            /// </summary>
            public static readonly EventType<int> OnRallyAssistanceCountChanged =
                new EventType<int>(nameof(OnRallyAssistanceCountChanged));

            /// <summary>
            /// String payload, like OnUpdateBeScoutTipNtf. The tip text travels directly in the
            /// event.
            /// </summary>
            public static readonly EventType<string> OnShowRallyAssistanceTip =
                new EventType<string>(nameof(OnShowRallyAssistanceTip));

            /// <summary>
            /// Carries PullRallyPlayerAssistanceListAck. Its type name is written across lines but
            /// resolves to the full ack message.
            /// </summary>
            public static readonly EventType<alteria.PullRallyPlayerAssistanceListAck>
                OnPullRallyPlayerAssistanceListAck =
                    new EventType<alteria.PullRallyPlayerAssistanceListAck>(
                        nameof(OnPullRallyPlayerAssistanceListAck));

            /// <summary>
            /// Payload is PullDefendTroopsAck. It is separate from OnUnitDefendTroopIdsChanged,
            /// which carries only a long.
            /// </summary>
            public static readonly EventType<alteria.PullDefendTroopsAck> OnPullDefendTroopsAck =
                new EventType<alteria.PullDefendTroopsAck>(nameof(OnPullDefendTroopsAck));

            /// <summary>
            /// Payloadless rally refresh. Listeners rebuild rally views from stored data on
            /// receipt.
            /// </summary>
            public static readonly EventType OnRefreshUnionRally =
                new EventType(nameof(OnRefreshUnionRally));

            /// <summary>
            /// A long plus a List of AutoRallyTargetType. The list lets one event report several
            /// target types configured at once.
            /// </summary>
            public static readonly EventType<long, List<alteria.AutoRallyTargetType>> RallyAutoUpdateSettingReceipt =
                new EventType<long, List<alteria.AutoRallyTargetType>>(nameof(RallyAutoUpdateSettingReceipt));

            /// <summary>
            /// A (long, bool) pair, in the opposite order to OnHandleUnionApply's (bool, long).
            /// </summary>
            public static readonly EventType<long, bool> RallyUpdateReadyFinishInfoReceipt =
                new EventType<long, bool>(nameof(RallyUpdateReadyFinishInfoReceipt));

            /// <summary>
            /// UnionTechInfo payload, the same type as OnPullUnionTechInfo. Update and pull are
            /// told apart only by the field.
            /// </summary>
            public static readonly EventType<alteria.UnionTechInfo> OnUpdateUnionTechInfo =
                new EventType<alteria.UnionTechInfo>(nameof(OnUpdateUnionTechInfo));

            /// <summary>
            /// Identical payload type to OnUpdateUnionTechInfo. A shared handler works for both,
            /// but listeners must subscribe to each.
            /// </summary>
            public static readonly EventType<alteria.UnionTechInfo> OnPullUnionTechInfo =
                new EventType<alteria.UnionTechInfo>(nameof(OnPullUnionTechInfo));

            /// <summary>
            /// Payloadless; the reward details travel on OnGetUnionGiftReward instead.
            /// </summary>
            public static readonly EventType OnGetUnionGift = new EventType(nameof(OnGetUnionGift));

            /// <summary>
            /// Three values: long, int and a List of EndowItemData. The list carries the granted
            /// items, so listeners can show rewards without a further fetch.
            /// </summary>
            public static readonly EventType<long, int, List<alteria.EndowItemData>> OnGetUnionGiftReward =
                new EventType<long, int, List<alteria.EndowItemData>>(nameof(OnGetUnionGiftReward));

            /// <summary>
            /// Carries one UnionGiftType, the same as OnRefreshUnionGiftUI. The gift type lets
            /// listeners filter by category.
            /// </summary>
            public static readonly EventType<alteria.UnionGiftType> OnGetUnionAllGiftReward =
                new EventType<alteria.UnionGiftType>(nameof(OnGetUnionAllGiftReward));

            /// <summary>
            /// Same UnionGiftType payload as OnGetUnionAllGiftReward. A UI listening to both can
            /// refresh only the affected category.
            /// </summary>
            public static readonly EventType<alteria.UnionGiftType> OnRefreshUnionGiftUI =
                new EventType<alteria.UnionGiftType>(nameof(OnRefreshUnionGiftUI));

            /// <summary>
            /// 联盟宝箱发生变化
            /// </summary>
            public static readonly EventType
                OnUnionGiftChestChanged = new EventType(
                    nameof(OnUnionGiftChestChanged));

            /// <summary>
            /// 刷新联盟科技研究状态
            /// </summary>
            public static readonly EventType<alteria.UnionTechResearchingInfo>
                OnUpdateUnionTechResearching =
                    new EventType<alteria.UnionTechResearchingInfo>(nameof(OnUpdateUnionTechResearching));

            /// <summary>
            /// (int soldierId, int techId)
            /// </summary>
            public static readonly EventType<int, int>
                OnUpdateUnionTechRecommend =
                    new EventType<int, int>(nameof(OnUpdateUnionTechRecommend));

            /// <summary>
            /// param1 单科技cfgId
            /// </summary>
            public static readonly EventType<int> OnUpdateUnionTechSingle =
                new EventType<int>(nameof(OnUpdateUnionTechSingle));

            /// <summary>
            /// 捐赠联盟科技
            /// param1:soldierUnlockId
            /// </summary>
            public static readonly EventType<int>
                OnDonateUnionTech =
                    new EventType<int>(nameof(OnDonateUnionTech));

            /// <summary>
            /// (List<string> unitList)
            /// </summary>
            public static readonly EventType<List<string>>
                OnCreateRallyTipNtf =
                    new EventType<List<string>>(nameof(OnCreateRallyTipNtf));

            /// <summary>
            /// *客户端特色通知进度
            /// param1 : soldierId ; param2 : techCfgId ; param3 : 抽签结果 ; param4 : 捐献类型
            /// </summary>
            public static readonly EventType<int, int, int, alteria.UnionDonateType>
                OnUnionTechDonateEffect = new EventType<int, int, int, alteria.UnionDonateType>(
                    nameof(OnUnionTechDonateEffect));

            /// <summary>
            /// param1: priceRate
            /// </summary>
            public static readonly EventType<int>
                OnUnionTodayMaxPriceRateChanged =
                    new EventType<int>(nameof(OnUnionTodayMaxPriceRateChanged));

            /// <summary>
            /// 联盟拉取陷阱信息
            /// </summary>
            public static readonly EventType PullUnionTrapInfo = new EventType(
                nameof(PullUnionTrapInfo));

            /// <summary>
            /// 联盟加固陷阱
            /// </summary>
            public static readonly EventType UnionTrapStrengthen = new EventType(
                nameof(UnionTrapStrengthen));

            /// <summary>
            /// 刷新联盟陷阱信息
            /// </summary>
            public static readonly EventType UpdateUnionTrapInfo = new EventType(
                nameof(UpdateUnionTrapInfo));

            /// <summary>
            /// 开战倒计时
            /// </summary>
            public static readonly EventType<long> UnionTrapStartBattle = new EventType<long>(
                nameof(UnionTrapStartBattle));

            /// <summary>
            /// 刷新联盟弹劾信息
            /// </summary>
            public static readonly EventType UpdateUnionImpeachInfo = new EventType(
                "OnUpdateUnionImpeachInfo");

            /// <summary>
            /// Full UnionWarehouseInfo payload, unlike the surrounding union donate events, which
            /// are payloadless.
            /// </summary>
            public static readonly EventType<alteria.UnionWarehouseInfo> OnUpdateUnionWarehouseInfo =
                new EventType<alteria.UnionWarehouseInfo>(nameof(OnUpdateUnionWarehouseInfo));

            /// <summary>
            /// Payloadless; the record contents must be fetched separately.
            /// </summary>
            public static readonly EventType UpdateUnionDonateRecord = new EventType(
                nameof(UpdateUnionDonateRecord));

            /// <summary>
            /// 所有道具捐献完毕
            /// </summary>
            public static readonly EventType UpdateUnionDonateItems = new EventType(
                nameof(UpdateUnionDonateItems));

            /// <summary>
            /// 联盟道具选择
            /// </summary>
            public static readonly EventType<int> UnionMaterialItemSelect = new EventType<int>(
                nameof(UnionMaterialItemSelect));

            /// <summary>
            /// 联盟捐献道具选择
            /// </summary>
            public static readonly EventType<int> UnionDonateMaterialItemSelect = new EventType<int>(
                nameof(UnionDonateMaterialItemSelect));

            /// <summary>
            /// 联盟资源更新
            /// </summary>
            public static readonly EventType<int> UpdateUnionRes = new EventType<int>(
                nameof(UpdateUnionRes));

            /// <summary>
            /// 获取战船信息
            /// </summary>
            public static readonly EventType GetUnionShipInfos = new EventType(nameof(GetUnionShipInfos));

            /// <summary>
            /// 更换舰船皮肤
            /// </summary>
            public static readonly EventType UnionShipIDUpdated = new EventType(nameof(UnionShipIDUpdated));

            /// <summary>
            /// 联盟总科技积分变化
            /// </summary>
            public static readonly EventType UnionTotalTechScoreChanged =
                new EventType(nameof(UnionTotalTechScoreChanged));

            /// <summary>
            /// 联盟科技效果
            /// </summary>
            public static readonly EventType UpdateUnionShipLevel = new EventType(
                nameof(UpdateUnionShipLevel));

            /// <summary>
            /// Payloadless. The new finish time is not part of the event and must be read from
            /// stored union data.
            /// </summary>
            public static readonly EventType UpdateUpgradeUnionFinishTime = new EventType(
                nameof(UpdateUpgradeUnionFinishTime));

            /// <summary>
            /// Payloadless, with no comment; the next declaration is likewise a payloadless donate
            /// event.
            /// </summary>
            public static readonly EventType UnionDonate = new EventType(nameof(UnionDonate));
            /// <summary>
            /// Payloadless counterpart in the donate group. Both donate events are non-generic, so
            /// no counts are passed.
            /// </summary>
            public static readonly EventType UnionResDonateNumChanged = new EventType(nameof(UnionResDonateNumChanged));

            /// <summary>
            /// 联盟船只等级变化
            /// </summary>
            public static readonly EventType UnionUnlockSoldierLevelChanged =
                new EventType(nameof(UnionUnlockSoldierLevelChanged));

            /// <summary>
            /// Payloadless update for ship attributes.
            /// </summary>
            public static readonly EventType UpdateUnionShipAttrs = new EventType(
                nameof(UpdateUnionShipAttrs));

            /// <summary>
            /// 联盟船只士兵数量变化
            /// </summary>
            public static readonly EventType<IDictionary<int, int>> ShipSoldierCountChanged =
                new EventType<IDictionary<int, int>>(nameof(ShipSoldierCountChanged));

            /// <summary>
            /// 联盟船只士兵招募信息变化
            /// </summary>
            public static readonly EventType ShipSoldierRecruitInfoChanged =
                new EventType(nameof(ShipSoldierRecruitInfoChanged));

            /// <summary>
            /// 联盟船只传送完成
            /// param1 pos 传送后的位置
            /// param2 错误码
            /// </summary>
            public static readonly EventType<UnityEngine.Vector3, GameCommon.ErrorCode> TeleportShip =
                new EventType<UnityEngine.Vector3, GameCommon.ErrorCode>(nameof(TeleportShip));

            /// <summary>
            /// 联盟船只状态发生变化
            /// param1 officeId
            /// param2 当前状态
            /// param3 上个状态
            /// </summary>
            public static readonly EventType<long, alteria.UnionShipState, alteria.UnionShipState>
                UnionShipStateChanged =
                    new EventType<long, alteria.UnionShipState, alteria.UnionShipState>(
                        nameof(UnionShipStateChanged));

            /// <summary>
            /// Payloadless, like UpdateUpgradeUnionFinishTime. The recycle finish time must be read
            /// elsewhere.
            /// </summary>
            public static readonly EventType UpdateRecycleUnionFinishTime = new EventType(
                nameof(UpdateRecycleUnionFinishTime));

            /// <summary>
            /// Named by the literal "FreeSpeedUpCountChanged", which lacks the field's "Union"
            /// prefix. Renaming the field does not change the string, and a search for the field
            /// name will not match it.
            /// </summary>
            public static readonly EventType UnionFreeSpeedUpCountChanged = new EventType(
                "FreeSpeedUpCountChanged");

            /// <summary>
            /// Payloadless pull signal. The rewards are then read from data, and the receive events
            /// below carry ids.
            /// </summary>
            public static readonly EventType PullUnionPirateRewards = new EventType(nameof(PullUnionPirateRewards));

            /// <summary>
            /// (List<int> rewardCfgIds) 领取联盟海盗奖励
            /// </summary>
            public static readonly EventType<List<int>> ReceiveUnionPirateReward =
                new EventType<List<int>>(nameof(ReceiveUnionPirateReward));

            /// <summary>
            /// (List<int> taskCfgIds) 领取联盟海盗任务奖励
            /// </summary>
            public static readonly EventType<List<int>> ReceiveUnionPirateTaskReward =
                new EventType<List<int>>(nameof(ReceiveUnionPirateTaskReward));

            /// <summary>
            /// Payloadless; updated log contents are not part of this event.
            /// </summary>
            public static readonly EventType UpdateUnionLogs = new EventType(nameof(UpdateUnionLogs));

            /// <summary>
            /// Payloadless pirate status refresh.
            /// </summary>
            public static readonly EventType RefreshUnionPirateStatus =
                new EventType(nameof(RefreshUnionPirateStatus));

            /// <summary>
            /// Payloadless start signal for union pirate.
            /// </summary>
            public static readonly EventType StartUnionPirate =
                new EventType(nameof(StartUnionPirate));

            /// <summary>
            /// Payloadless level refresh, beside RefreshUnionPirateTask, which carries an int.
            /// </summary>
            public static readonly EventType RefreshUnionPirateLevel =
                new EventType(nameof(RefreshUnionPirateLevel));

            /// <summary>
            /// One int; unlike RefreshUnionPirateAllTask it names a single task to refresh.
            /// </summary>
            public static readonly EventType<int> RefreshUnionPirateTask =
                new EventType<int>(nameof(RefreshUnionPirateTask));

            /// <summary>
            /// Payloadless refresh of all tasks, the whole-set counterpart of
            /// RefreshUnionPirateTask.
            /// </summary>
            public static readonly EventType RefreshUnionPirateAllTask =
                new EventType(nameof(RefreshUnionPirateAllTask));

            /// <summary>
            /// 刷新联盟概要合计信息
            /// param1:unionId
            /// </summary>
            public static readonly EventType<long> RefreshUnionSummaryInfo =
                new EventType<long>(nameof(RefreshUnionSummaryInfo));

            /// <summary>
            /// Pairs an AllianceClassEnum with a bool. Because the first argument is an enum, the
            /// compiler rejects plain ints at a typed raise site.
            /// </summary>
            public static readonly EventType<GameCommon.Const.AllianceClassEnum, bool> SelectClass =
                new EventType<GameCommon.Const.AllianceClassEnum, bool>(nameof(SelectClass));

            /// <summary>
            /// Payloadless refresh after a class change. The selected class travels on SelectClass,
            /// not here.
            /// </summary>
            public static readonly EventType RefreshClass =
                new EventType(nameof(RefreshClass));

            /// <summary>
            /// Payloadless refresh of member selection.
            /// </summary>
            public static readonly EventType RefreshMemberSelectItem =
                new EventType(nameof(RefreshMemberSelectItem));

            /// <summary>
            /// Carries a single MemberSetting, unlike OnUpdateUnionMembers, which carries a long, a
            /// dictionary of members and an int. Handlers for the two need different signatures.
            /// </summary>
            public static readonly EventType<alteria.MemberSetting> UpdateUnionMemberSetting =
                new EventType<alteria.MemberSetting>(nameof(OnUpdateUnionMembers));

            /// <summary>
            /// Payloadless refresh of reserve info.
            /// </summary>
            public static readonly EventType UpdateUnionReserveInfo =
                new EventType(nameof(UpdateUnionReserveInfo));

            /// <summary>
            /// Named by a literal containing "Total", which the field name does not. The string
            /// therefore stays fixed under a field rename and differs from the identifier.
            /// </summary>
            public static readonly EventType UnionTrapDamageRewardClaimed =
                new EventType("UnionTrapTotalDamageRewardClaimed");

            /// <summary>
            /// 拉取联盟技能效果日志回调
            /// param1:unionId 
            /// </summary>
            public static readonly EventType<List<alteria.UnionSkillLogInfo>> OnPullUnionSkillLogs =
                new EventType<List<alteria.UnionSkillLogInfo>>(nameof(OnPullUnionSkillLogs));

            /// <summary>
            /// 刷新联盟魔法值
            /// (int type)
            /// </summary>
            public static readonly EventType<int>
                OnUseUnionSkill = new EventType<int>(nameof(OnUseUnionSkill));

            /// <summary>
            /// 联盟周魔法值变更
            /// </summary>
            public static readonly EventType
                OnWeekTotalMpUpdate = new EventType(nameof(OnWeekTotalMpUpdate));

            /// <summary>
            /// 联盟加速奖励回调（舰船新增加速入口）
            /// </summary>
            public static readonly EventType ReceiveUnionMpBoxReward = new EventType(nameof(ReceiveUnionMpBoxReward));

            #region VIP

            /// <summary>
            /// VIP等级变化
            /// param1:原等级
            /// param2:现等级
            /// </summary>
            public static readonly EventType<int, int> VipLevelChanged =
                new EventType<int, int>(nameof(VipLevelChanged));

            /// <summary>
            /// VIP信息变化
            /// </summary>
            public static readonly EventType VipInfoChanged = new EventType(nameof(VipInfoChanged));

            /// <summary>
            /// VIP可抽奖次数变化
            /// </summary>
            public static readonly EventType VipSignStateChanged =
                new EventType(nameof(VipSignStateChanged));

            /// <summary>
            /// VIP每日领奖状态变化
            /// </summary>
            public static readonly EventType VipDailyRewardStateChanged =
                new EventType(nameof(VipDailyRewardStateChanged));

            /// <summary>
            /// VIP激活状态发生变化
            /// </summary>
            public static readonly EventType VipActivatedStateChanged =
                new EventType(nameof(VipActivatedStateChanged));

            /// <summary>
            /// VIP获得经验
            /// param1:经验值
            /// </summary>
            public static readonly EventType<long> VipExpGot = new EventType<long>(nameof(VipExpGot));

            /// <summary>
            /// VIP转盘图标相应修改
            /// </summary>
            public static readonly EventType<bool> OnVipShowIconChange = new EventType<bool>(nameof(OnVipShowIconChange));

            #endregion

            #region 世界之根

            /// <summary>
            /// 世界之根 world root
            /// 世界之根状态变化
            /// </summary>
            public static readonly EventType<long, alteria.WonderState> OnWonderStatusChanged =
                new EventType<long, alteria.WonderState>(nameof(OnWonderStatusChanged));

            /// <summary>
            /// 世界之根占领联盟发生变化
            /// </summary>
            public static readonly EventType<long, long> OnWonderOwnerUnionIdChanged =
                new EventType<long, long>(nameof(OnWonderOwnerUnionIdChanged));

            /// <summary>
            /// 竞拍状态下进入世界之根场景，将清空攻防动画
            /// </summary>
            public static readonly EventType<long, alteria.WonderState> OnWonderEnterScene =
                new EventType<long, alteria.WonderState>(nameof(OnWonderEnterScene));

            /// <summary>
            /// 离开世界之根场景
            /// </summary>
            public static readonly EventType<long> OnWonderLeaveScene =
                new EventType<long>("OnWonderLevelScene");
            
            /// <summary>
            /// Carries the whole GetMeshPathsAck message, sitting in the world-root region with the
            /// other ack payloads.
            /// </summary>
            public static readonly EventType<alteria.GetMeshPathsAck> OnGetMeshPathsAck =
                new EventType<alteria.GetMeshPathsAck>(nameof(OnGetMeshPathsAck));
            
            /// <summary>
            /// 世界之根，联盟保卫怪物 
            /// </summary>
            public static readonly EventType<alteria.FindCityUnitAck> OnFindCityUnitAck =
                new EventType<alteria.FindCityUnitAck>(nameof(OnFindCityUnitAck));


            /// <summary>
            ///  主城视角的世界之根占领状态变化 * 已经废弃 *
            /// </summary>
            public static readonly EventType<long> OnWonderOccupyStatusChangedInHome =
                new EventType<long>(nameof(OnWonderOccupyStatusChangedInHome));

            /// <summary>
            /// 世界之根预演数据变化
            /// </summary>
            public static readonly EventType OnWonderBattleInfoChanged =
                new EventType(nameof(OnWonderBattleInfoChanged));

            /// <summary>
            /// 世界之根赛季编号，改变时需重新拉取数据
            /// </summary>
            public static readonly EventType<int> OnWonderSeasonNumChanged =
                new EventType<int>(nameof(OnWonderSeasonNumChanged));

            /// <summary>
            /// 世界之根开放时间变化，改变时需重新拉取数据
            /// </summary>
            public static readonly EventType<long, int> OnWonderOpenHourChanged =
                new EventType<long, int>(nameof(OnWonderOpenHourChanged));

            #endregion

            #region 世界趋势

            /// <summary>
                /// 成就进度变化
                /// param:阶段报酬成就点数
                /// </summary> 
                public static readonly EventType<int> OnWorldTrendSelfProgressChanged =
                    new EventType<int>(nameof(OnWorldTrendSelfProgressChanged));

                /// <summary>
                /// Payloadless, unlike OnWorldTrendSelfProgressChanged above, which carries an int.
                /// Stage progress must be read after the signal.
                /// </summary>
                public static readonly EventType OnWorldTrendStageProgressChanged =
                    new EventType(nameof(OnWorldTrendStageProgressChanged));
                
                /// <summary>
                /// Single int payload.
                /// </summary>
                public static readonly EventType<int> OnReceiveWorldTrendStageReward =
                    new EventType<int>(nameof(OnReceiveWorldTrendStageReward));

                /// <summary>
                /// Pairs an int with GetWorldTrendStageSpecialDataAck and is named by the literal
                /// "GetWorldTrendStageSpecialDataAck" rather than nameof, so the string matches the
                /// ack type's name instead of the field's and does not change if the field is
                /// renamed.
                /// </summary>
                public static readonly EventType<int, alteria.GetWorldTrendStageSpecialDataAck> OnGetWorldTrendStageSpecialData =
                    new EventType<int, alteria.GetWorldTrendStageSpecialDataAck>("GetWorldTrendStageSpecialDataAck");
                

            #endregion
    }

}
