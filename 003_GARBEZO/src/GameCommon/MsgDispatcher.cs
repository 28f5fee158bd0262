/*
 * Routes a protobuf message to the handler registered for the pair of receiver runtime type and
 * message runtime type, then invokes it on the receiver itself or on one of its components.
 * Dispatch runs DoDispatchAsync and drops its result code, so failures reach the sender only as
 * error codes through the optional AsyncResponse. CheckCanAccess filters handlers marked
 * ServerOnly or ClientOnly by where the message came from. Log builds a single trace line from the
 * receiver, the handler and the serialized message body.
 */
using System;
using System.Reflection;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon
{
    /// <summary>
    /// 静态消息分发器
    /// 消息体统一为 GARBEZO.Google.Protobuf.IMessage
    /// 上下文改用 GARBEZO.Google.Protobuf.AsyncResponse
    /// </summary>
    public static class MsgDispatcher
    {
        #region 静态便捷方法

        /// <summary>
        /// 静态分发（处理异常时回复错误码并记录日志）
        /// </summary>
        /// <param name="receiver">消息接收者对象</param>
        /// <param name="msg">protobuf 消息体</param>
        /// <param name="response">异步上下文（可选，用于请求-应答）</param>
        public static void Dispatch(object receiver,  IMessage msg, AsyncResponse response = null, alteria.MessageType msgFrom = alteria.MessageType.ServerMsg)
        {
            // The returned ErrorCode is dropped here, so when response is null a failed dispatch
            // produces no reply at all.
            DoDispatchAsync(receiver, msg, response, msgFrom);
        }

        #endregion
        // switch-return 风格
        // -------------------------------------------------
        private static ErrorCode DoDispatchAsync(
            object receiver,
            IMessage msg,
            AsyncResponse response,
            alteria.MessageType msgFrom)
        {
            // Both GetType calls sit outside the try block, so a null receiver or msg throws to
            // the caller instead of becoming an error reply.
            var receiverType = receiver.GetType();
            var msgType = msg.GetType();

            // A null entry means nothing is registered for this exact (receiver type, message
            // type) pair.
            var handlerEntry = HandlerManager.Instance.GetMsgHandler(receiverType, msgType);
            if (handlerEntry == null)
            {
                D.I?.ErrorFormatWithoutStackTrace("MsgDispatcher.DoDispatchAsync error, no handler found on receiver {0} for msg {1}"
                    , receiver.GetType(), msgType);
                response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted);
                return ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted;
            }

            // A handler that is blocked for this origin gets the same not-existed code as a
            // missing handler, so the sender cannot tell the two cases apart.
            if (!CheckCanAccess(handlerEntry, msgFrom))
            {
                D.I?.ErrorFormatWithoutStackTrace("MsgDispatcher.DoDispatchAsync error, handler on receiver {0} for msg {1} not accessible from {2}"
                    , receiver.GetType(), msgType, msgFrom);
                response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted);
                return ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted;
            }

            try
            {
                // 解析真正处理对象（支持 IComponentProvider）
                var handleTarget = receiver;
                // When the handler is declared on another type, the receiver must be an
                // IComponentProvider<object> that can supply a component of that declaring type. A
                // receiver that is not one becomes null through the as cast and gets the
                // not-existed reply.
                if (handlerEntry.DeclaringType != receiverType)
                {
                    handleTarget = (receiver as IComponentProvider<object>)?.GetComponent(handlerEntry.DeclaringType);
                    if (handleTarget == null)
                    {
                        D.I?.ErrorFormatWithoutStackTrace("MsgDispatcher.DoDispatchAsync error, no handler found on receiver {0} for msg {1}"
                            , receiver.GetType(), msgType);
                        response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted);
                        return ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted;
                    }
                }

                // Response-style handlers also receive the AsyncResponse. Other handlers get only
                // the message, and any response passed in gets no reply from this method. Success
                // here only means the invoke returned without throwing.
                if (handlerEntry.IsResponseType)
                {
                    handlerEntry.Invoke(handleTarget, response, msg);
                }
                else
                {
                    handlerEntry.Invoke(handleTarget, msg);
                }

                return ErrCodeCommon.ErrCodeSuccess;
            }
            catch (Exception e)
            {
                // Exceptions from GetComponent or from the handler itself both end up here and
                // become a Traceback error reply.
                response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallTraceback);
                D.I?.ErrorFormatWithoutStackTrace("MsgDispatcher.DoDispatchAsync error, msg: {0} receiver: {1} handler: {2} exception: {3}"
                    , msgType, receiver.GetType(), handlerEntry, e);
                return ErrCodeCommon.ErrCodeAsyncCallTraceback;
            }
        }
        static bool CheckCanAccess(MsgHandlerEntry handlerEntry, alteria.MessageType msgFrom)
        {
            // ClientMsg is refused for ServerOnly handlers and ServerMsg is refused for ClientOnly
            // ones. Any other origin value passes every handler.
            return msgFrom switch
            {
                alteria.MessageType.ClientMsg => !handlerEntry.ServerOnly,
                alteria.MessageType.ServerMsg => !handlerEntry.ClientOnly,
                _ => true,
            };
        }
        private static void Log(object receiver, object handler, IMessage msg)
        {
            try
            {
                // Message types carrying MsgTraceIgnoreAttribute are skipped. The lookup goes
                // through the TypeManager attribute cache, so reflection runs only once per
                // message type.
                var msgType = msg.GetType();
                // 检查是否有忽略日志的特性
                if (Singleton<TypeManager>.Instance.GetCustomAttribute<MsgTraceIgnoreAttribute>(msgType) != null)
                {
                    // 忽略日志
                    return;
                }

                // Produces text shaped like ReceiverType[ID].HandlerType->MsgName:{json}. The [ID]
                // part appears only for IEntity receivers, and the .HandlerType part appears only
                // when the handler object differs from the receiver.
                using (StringBuilderCache.Acquire(out var sb))
                {
                    sb.Append(receiver.GetType().Name);
                    if (receiver is IEntity entity)
                    {
                        sb.Append('[').Append(entity.ID).Append(']');
                    }
                    if (handler != receiver)
                    {
                        sb.Append('.').Append(handler.GetType().Name);
                    }
                    sb.Append("->").Append(ProtoUtility.GetMsgName(msg));
                    sb.Append(':').Append(JsonUtility.Serialize(msg));
                    D.I?.Info(sb.ToString());
                }
            }
            catch (Exception e)
            {
                // Failures while formatting or serializing are caught and reported as a warning,
                // so they never propagate to the caller.
                D.I?.WarnFormatWithoutStackTrace("MsgDispatcher.Log error: {0}", e);
            }
        }
    }
}
