/*
 * Sends an IMessage under either a string subject or a SubjectList; isPublish defaults to false.
 */
using GameCommon.Msg;

namespace GARBEZO.Google.Protobuf
{
    public interface IMQModule
    {
        void SendMsg(string subject,IMessage msg, bool isPublish = false);
        void SendMsg(SubjectList subjectList, IMessage msg, bool isPublish = false);
    }
    
}
