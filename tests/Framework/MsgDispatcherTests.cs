/*
 * Tests how messages reach their handlers through MsgDispatcher. TypeManager scans this assembly,
 * and HandlerManager then builds the handler table of TestMsgReceiver, which also covers the
 * handlers of its component. Dispatch looks up a handler by receiver type and message type and
 * calls it either on the receiver or on the component that GetComponent(Type) returns. For a
 * request that carries an AsyncResponse, a missing handler, a failing one or one refused by its
 * scope is answered with an AsyncCallAck error. Both managers are shared instances, so they are
 * cleared before and after each test.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GARBEZO.Google.Protobuf;
using Xunit;

namespace Tests.Framework
{
    /// <summary>
    /// A receiver as the game's entities are: handlers are non-public instance methods marked
    /// [MsgHandler], found by HandlerManager through TypeManager's scanned types.
    /// </summary>
    public class TestMsgReceiver : IScannable, IComponentProvider<object>
    {
        /// <summary>
        /// Calls records the handler calls in order, for the assertions.
        /// </summary>
        public readonly List<string> Calls = new();
        /// <summary>
        /// GetComponent hands out this instance, so the component's handlers run on it and the test
        /// can read Broadcasts.
        /// </summary>
        public TestMsgComponent Component = new();

        [MsgHandler]
        private void OnSceneMessage(SceneMessageNtf msg)
        {
            Calls.Add("ntf");
        }

        /// <summary>
        /// A request handler takes the AsyncResponse first and the request second; the test sees it
        /// called with response 7 for request 7.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnAsyncCall(AsyncResponse response, AsyncCallReq req)
        {
            Calls.Add($"req {req.requestID} answered by {response.RequestID}");
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnServiceAck(ServiceMessageAck ack)
        {
            // It throws so that dispatch takes its failure path: the exception becomes an
            // AsyncCallAck with ErrCodeAsyncCallTraceback rather than escaping.
            throw new InvalidOperationException("handler failed");
        }

        /// <summary>
        /// Only TestMsgComponent is provided; any other type gets null.
        /// </summary>
        public object GetComponent(Type type) => type == typeof(TestMsgComponent) ? Component : null;

        public object GetComponent(string name) => null;
    }

    /// <summary>
    /// A component of the receiver: its handlers share the receiver's table.
    /// </summary>
    public class TestMsgComponent : IScannable
    {
        public int Broadcasts;

        /// <summary>
        /// Server-scoped: a message dispatched as ClientMsg does not reach it.
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        private void OnBroadcast(BroadcastNtf ntf)
        {
            Broadcasts++;
        }
    }

    public class MsgDispatcherTests : IDisposable
    {
        private readonly List<IMessage> mReplies = new();

        public MsgDispatcherTests()
        {
            // Types are scanned before handlers because HandlerManager finds the handlers through
            // TypeManager's scanned types.
            TypeManager.Instance.Clear();
            TypeManager.Instance.ScanTypes(new[] { typeof(TestMsgReceiver).Assembly });
            HandlerManager.Instance.Clear();
            HandlerManager.Instance.ScanMsgHandler(typeof(TestMsgReceiver));
        }

        public void Dispose()
        {
            HandlerManager.Instance.Clear();
            TypeManager.Instance.Clear();
        }

        /// <summary>
        /// Replies sent through the response land in mReplies, where the tests can inspect them.
        /// </summary>
        private AsyncResponse Response(long id) => new AsyncResponse(id, mReplies.Add);

        [Fact]
        public void HandlerFoundByScanIsCalledByDispatch()
        {
            var receiver = new TestMsgReceiver();

            Assert.NotNull(HandlerManager.Instance.GetMsgHandler(typeof(TestMsgReceiver), typeof(SceneMessageNtf)));
            MsgDispatcher.Dispatch(receiver, new SceneMessageNtf());
            // The handler does not reply, so mReplies stays empty.
            MsgDispatcher.Dispatch(receiver, new AsyncCallReq { requestID = 7 }, Response(7));

            Assert.Equal(new[] { "ntf", "req 7 answered by 7" }, receiver.Calls);
            Assert.Empty(mReplies);
        }

        [Fact]
        public void HandlerOfAComponentIsCalledOnTheComponent()
        {
            var receiver = new TestMsgReceiver();

            // The receiver has no BroadcastNtf handler of its own, so the call goes to the
            // component.
            MsgDispatcher.Dispatch(receiver, new BroadcastNtf());

            Assert.Equal(1, receiver.Component.Broadcasts);
        }

        [Fact]
        public void MissingOrFailingHandlerRepliesWithItsErrorCode()
        {
            var receiver = new TestMsgReceiver();

            // No handler takes AsyncCallAck: the reply carries request id 1 and
            // ErrCodeAsyncCallMethodNotExisted.
            MsgDispatcher.Dispatch(receiver, new AsyncCallAck(), Response(1));
            // ClientMsg matches the Client scope of OnServiceAck, so the handler runs and throws.
            MsgDispatcher.Dispatch(receiver, new ServiceMessageAck(), Response(2), MessageType.ClientMsg);

            Assert.Equal(2, mReplies.Count);
            var notFound = Assert.IsType<AsyncCallAck>(mReplies[0]);
            Assert.Equal(1, notFound.requestID);
            Assert.Equal((int)ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted, notFound.errCode);
            var failed = Assert.IsType<AsyncCallAck>(mReplies[1]);
            Assert.Equal(2, failed.requestID);
            Assert.Equal((int)ErrCodeCommon.ErrCodeAsyncCallTraceback, failed.errCode);
        }

        [Fact]
        public void ScopedHandlersRefuseMessagesFromTheOtherSide()
        {
            var receiver = new TestMsgReceiver();

            // A client-scoped handler is not reached by a server message, a server-scoped one not
            // by a client message.
            MsgDispatcher.Dispatch(receiver, new ServiceMessageAck(), Response(3), MessageType.ServerMsg);
            MsgDispatcher.Dispatch(receiver, new BroadcastNtf(), Response(4), MessageType.ClientMsg);

            Assert.Equal(0, receiver.Component.Broadcasts);
            Assert.Equal(2, mReplies.Count);
            // A handler refused by its scope gets the same error code as a missing one.
            Assert.All(mReplies, r => Assert.Equal((int)ErrCodeCommon.ErrCodeAsyncCallMethodNotExisted, ((AsyncCallAck)r).errCode));
        }
    }
}
