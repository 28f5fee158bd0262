/*
 * Base class for networked client entities: it holds the entity ID and the destroyed flag, and
 * sends messages either wrapped in an EntityMessageNtf carrying the ID or straight to the gate.
 * Both send paths drop the message once OnDestroy has set IsDestroyed, so overrides of OnDestroy
 * must call the base.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using Network;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace Logic
{
    public abstract class ClientEntity : IScannable
    {
        public long ID { get; set; }
        public bool IsDestroyed { get; protected set; }

        public virtual void InitFromData(byte[] entityData)
        {
        }

        public virtual void OnDestroy()
        {
            this.IsDestroyed = true;
        }

        public void SendGameMsg(IMessage msg)
        {
            if (IsDestroyed)
            {
                return;
            }

            // A game message is serialized into msgData and travels with this entity's ID and the
            // Game message type.
            Singleton<NetManager>.Instance.Send(new EntityMessageNtf
            {
                ID = this.ID,
                msgData = ProtoUtility.MsgToBytes(msg, false, true),
                msgType = MessageType.Game
            });
        }

        void SendGateMsg(IMessage msg)
        {
            if (IsDestroyed)
            {
                return;
            }

            // A gate message is sent as it is, with no entity ID. AddTags and RemoveTags use this
            // path.
            Singleton<NetManager>.Instance.Send(msg);
        }

        public void AddTags(IReadOnlyList<string> tags)
        {
            var req = new AddTagsReq();
            req.tags.AddRange(tags);
            SendGateMsg(req);
        }

        public void RemoveTags(IReadOnlyList<string> tags)
        {
            var req = new RemoveTagsReq();
            req.tags.AddRange(tags);
            SendGateMsg(req);
        }
    }
}
