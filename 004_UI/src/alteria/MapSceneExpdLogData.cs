/*
 * Empty message: Encode writes nothing, Decode reads and discards every field until the end tag,
 * and Reset has nothing to clear.
 */
namespace alteria
{
    [Bson.BsonModel]
    public sealed class MapSceneExpdLogData : GARBEZO.Google.Protobuf.IMessage
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            while (reader.ReadTag() != 0u)
            {
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
        }
    }
}
