// Stand-in for the game server (see Gate.cs): the rank boards. This server holds no rank data, so every board is
// empty: GetRankTop1Req -> GetRankTop1Ack with each asked board and no leader on it (an empty slot: id 0);
// PullRankListReq -> PullRankListAck for the asked board and range, with no entries (totalNum 0).
using alteria;
using GARBEZO.Google.Protobuf;

sealed partial class Gate
{
    partial void HandleRank(Session session, long entityID, IMessage msg)
    {
        switch (msg)
        {
            case GetRankTop1Req req:
                var top1 = new GetRankTop1Ack();
                foreach (var key in req.rankKeys)
                {
                    top1.rankKeys.Add(key);
                    top1.top1Ranklist[key.rankType] = new RankSlotItemData();
                }
                SendToEntity(session, entityID, top1);
                break;
            case PullRankListReq req:
                SendToEntity(session, entityID, new PullRankListAck { key = req.key, begin = req.begin, end = req.end, reqServerID = req.reqServerID });
                break;
        }
    }
}
