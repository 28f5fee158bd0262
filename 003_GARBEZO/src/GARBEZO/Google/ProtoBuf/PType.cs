using System;
using System.Collections.Generic;
using System.Reflection;
using GARBEZO.Google.Protobuf;

namespace ProtoBuf
{
    /// <summary>
    /// The message registry. Each message is registered under its namespace-qualified name, and
    /// its id on the wire is the BKDR hash of that name.
    /// </summary>
    public static class PType
    {
        private sealed class Entry
        {
            public string Name;
            public Type Type;
            public Func<IMessage> Factory;
        }

        private static readonly Dictionary<uint, Entry> sEntriesByID = new Dictionary<uint, Entry>();
        private static readonly Dictionary<Type, uint> sIDsByType = new Dictionary<Type, uint>();

        /// <summary>
        /// Called with the errCode of a reply that carries a non-zero one.
        /// </summary>
        public static Action<int> OnMessageGotErrorCode;

        /// <summary>
        /// Registering a name again replaces the earlier entry.
        /// </summary>
        public static void RegisterType(string name, Type type, Func<IMessage> factory = null)
        {
            uint id = BKDRHash(name);
            sEntriesByID[id] = new Entry { Name = name, Type = type, Factory = factory };
            sIDsByType[type] = id;
        }

        public static uint Msg2ID(IMessage msg)
        {
            if (!sIDsByType.TryGetValue(msg.GetType(), out uint id))
            {
                throw new InvalidOperationException("Message type not registered: " + msg.GetType().FullName);
            }
            return id;
        }

        /// <summary>
        /// The registered name of an id, or null for an id that is not registered.
        /// </summary>
        public static string MsgID2Name(uint msgID)
        {
            return sEntriesByID.TryGetValue(msgID, out var entry) ? entry.Name : null;
        }

        /// <summary>
        /// A new, empty message of the type registered under the id.
        /// </summary>
        public static IMessage InstantiateMsg(uint msgID)
        {
            if (!sEntriesByID.TryGetValue(msgID, out var entry) || entry.Factory == null)
            {
                throw new InvalidOperationException("No message registered for id " + msgID);
            }
            return entry.Factory();
        }

        /// <summary>
        /// The id of the reply that the request type names in its ResponseType attribute, in the
        /// request's namespace; 0 when it names none.
        /// </summary>
        public static uint MsgType2ResponseMsgID(Type requestType)
        {
            var attribute = requestType.GetCustomAttribute<ResponseTypeAttribute>();
            if (attribute == null)
            {
                return 0;
            }
            string name = string.IsNullOrEmpty(requestType.Namespace)
                ? attribute.ResponseType
                : requestType.Namespace + "." + attribute.ResponseType;
            return BKDRHash(name);
        }

        public static uint BKDRHash(string messageName)
        {
            const uint seed = 131;
            uint hash = 0;
            foreach (char c in messageName)
            {
                hash = hash * seed + c;
            }
            return hash & 0x7FFFFFFF;
        }
    }
}
