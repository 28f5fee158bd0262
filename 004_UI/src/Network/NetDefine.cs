/*
 * Network plumbing types: a message callback holder, operation codes carried in NetOperator values
 * with a message and an error code, packet parser states, and user error codes.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace Network
{
	public struct MessageHandler
	{
		public Action<IMessage> callback;
	}

	/// <summary>
	/// NetOp is byte-backed and starts at 1, so a default NetOperator's Op of 0 matches no named
	/// operation.
	/// </summary>
	public enum NetOp : byte
	{
		OnConnected = 1,
		OnDisconnected,
		OnRead,
		OnError,
		SendMessage,
		OnConnectTimeout,
		CancelTimeoutTimer,
	}

	public struct NetOperator
	{
		public NetOp Op;
		public IMessage Message;
		public int ErrCode;
	}

	public enum ParserState
	{
		PacketSize = 0,
		PacketBody,
	}

	public static class UserNetworkErrorCode
	{
		public const int ERR_TChannelRecvError = 1;
		public const int ERR_PeerDisconnect = 2;
		public const int ERR_SocketError = 2;
	}
}
