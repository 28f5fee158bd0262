// Stand-in for the game server (see Gate.cs): the login. LoginReq, sent to the boot entity, is answered with a
// LoginAck whose serverInfo comes from the request's server id and versions and whose errCode is the setting
// STANDIN_LOGIN_ERRCODE; a successful login then creates the ClientPlayer entity of the request's player id, its data
// (BSON, one document a meta) holding the request's server id and version.
using alteria;
using GameCommon;
using GARBEZO.Google.Protobuf;
using MongoDB.Bson;

sealed partial class Gate
{
    partial void HandleLogin(Session session, long entityID, IMessage msg, long nowMs)
    {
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
        var data = new BsonDocument
        {
            ["basic"] = new BsonDocument
            {
                ["serverID"] = req.serverID,
                ["originServerID"] = req.serverID,
                ["version"] = req.cInfo?.version ?? string.Empty,
                ["loginTime"] = nowMs,
            },
        };
        Send(session, new CreateEntityNtf { ID = req.playerID, entityType = "ClientPlayer", entityData = data.ToBson() });
    }
}
