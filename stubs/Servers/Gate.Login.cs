// Stand-in for the game server (see Gate.cs): the login. LoginReq, sent to the boot entity, is answered with a
// LoginAck whose serverInfo comes from the request's server id and versions and whose errCode is the setting
// STANDIN_LOGIN_ERRCODE; a successful login then creates the ClientPlayer entity of the request's player id, its data
// (BSON, one document a meta) holding the player id as its uid, the request's server id and version, the player's pay
// token for the payment SDK (basic.payToken, made from the server and player ids), and whether the player has done the
// newbie intro (functionunlock.isCompleteNewbieGuide): a new player's unless the setting --newbie-done/
// STANDIN_NEWBIE_DONE is 1/true, or the player has sent CompleteNewbieGuideReq to this gate before; and the buildings
// the player has built (building.buildings, each at level 1, as a building is when it is unlocked): none for a new
// player, or the ids of the setting --buildings/STANDIN_BUILDINGS (comma-separated, e.g. 1425001); and the player's
// storages (storage.storageDatas, by storage id), one for each storage type of GameCommon.Const.StorageConst, empty as a
// new player's are.
// After the login: PullAnnouncementsReq -> PullAnnouncementsAck (no announcements);
// CompleteNewbieGuideReq (to the player entity) -> CompleteNewbieGuideAck to that entity, the player then counted done;
// GetRankTop1Req -> GetRankTop1Ack: the asking player leads each player board asked for (the server's one player).
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GARBEZO.Google.Protobuf;
using MongoDB.Bson;

sealed partial class Gate
{
    readonly bool mNewbieGuideDone = IsSet(Program.Setting("newbie-done", "STANDIN_NEWBIE_DONE", null));
    readonly HashSet<long> mNewbieGuideDonePlayers = new();
    readonly string[] mBuildings = Program.Setting("buildings", "STANDIN_BUILDINGS", string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    static bool IsSet(string value) => value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);

    partial void HandleLogin(Session session, long entityID, IMessage msg, long nowMs)
    {
        if (msg is CompleteNewbieGuideReq)
        {
            lock (mNewbieGuideDonePlayers)
            {
                mNewbieGuideDonePlayers.Add(entityID);
            }
            SendToEntity(session, entityID, new CompleteNewbieGuideAck());
            return;
        }
        if (msg is GetRankTop1Req rankReq)
        {
            // The player who asks is this server's one player: it leads every player board asked for, and no union leads a
            // union board.
            var top1 = new GetRankTop1Ack { reqServerID = rankReq.reqServerID };
            foreach (var key in rankReq.rankKeys)
            {
                top1.rankKeys.Add(key);
                if (!GameCommon.Const.RankType.UnionRankTypes.Contains(key.rankType))
                {
                    top1.top1Ranklist[key.rankType] = new RankSlotItemData { id = entityID, rank = 1, viewRank = 1 };
                }
            }
            SendToEntity(session, entityID, top1);
            return;
        }
        if (msg is not LoginReq req)
        {
            return;
        }
        var ack = new LoginAck
        {
            errCode = mLoginErrCode,
            serverInfo = new ServerInfo
            {
                serverID = req.serverID,
                scriptVer = req.cInfo?.scriptVer ?? 0,
                msgVer = req.cInfo?.msgVer ?? 0,
                tableDataVer = req.cInfo?.tableDataVer ?? 0,
                serverCreateTs = nowMs,
                serverBranch = "standin",
            },
        };
        SendToEntity(session, entityID, ack);
        if (ack.errCode != 0)
        {
            return;
        }
        var buildings = new BsonDocument();
        foreach (var id in mBuildings)
        {
            buildings[id] = new BsonDocument { ["id"] = int.Parse(id), ["level"] = 1 };
        }
        var storages = new BsonDocument();
        foreach (var type in GameCommon.Const.StorageConst.STORAGE_PAGE_TYPES)
        {
            storages[type.ToString()] = new BsonDocument { ["storageID"] = type };
        }
        var data = new BsonDocument
        {
            ["basic"] = new BsonDocument
            {
                ["uid"] = (int)req.playerID, // the sign-in hands out player ids within int (BasicData.uid)
                ["serverID"] = req.serverID,
                ["originServerID"] = req.serverID,
                ["version"] = req.cInfo?.version ?? string.Empty,
                ["loginTime"] = nowMs,
                ["payToken"] = $"standin-{req.serverID}-{req.playerID}",
            },
            ["functionunlock"] = new BsonDocument
            {
                ["isCompleteNewbieGuide"] = mNewbieGuideDone || IsNewbieGuideDone(req.playerID),
            },
            ["building"] = new BsonDocument { ["buildings"] = buildings },
            ["storage"] = new BsonDocument { ["storageDatas"] = storages },
        };
        Send(session, new CreateEntityNtf { ID = req.playerID, entityType = "ClientPlayer", entityData = data.ToBson() });
    }

    bool IsNewbieGuideDone(long playerID)
    {
        lock (mNewbieGuideDonePlayers)
        {
            return mNewbieGuideDonePlayers.Contains(playerID);
        }
    }
}
