/*
 * Abstract base for a network channel, holding an id, an error code and a remote address; an id of
 * zero marks the channel as disposed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace Network
{
    public abstract class AChannel : IDisposable
    {
        public long Id { get; set; }

        public int Error { get; set; }

        public IPEndPoint RemoteAddress { get; set; }

        public bool IsDisposed => this.Id == 0;

        public abstract void Dispose();

        public abstract void Update();

        public abstract void Send(MemoryStream stream, int offset, int length);
    }
}
