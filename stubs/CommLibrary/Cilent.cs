// Stand-in for the CommLibrary transport library (not served by any registry): base of the links to the central unit.
using System;

namespace CommLibrary
{
    public abstract class Cilent
    {
        public delegate void onByteReceive(int SocketIndex, string addr, byte[] data, int dlen, EventArgs e);
        public delegate void onConnected(int SocketIndex, string addr, EventArgs e);
        public delegate void onDisconnect(int SocketIndex, string addr, EventArgs e);

        public event onByteReceive ReceiveByteEvent;
        public event onConnected onConnectedEvent;
        public event onDisconnect onDisconnectEvent;

        public abstract bool isConnected();

        public abstract void connect(string addr);

        public abstract void disConnect();

        public abstract void sendByte(byte[] data);

        protected void RaiseReceive(int index, string addr, byte[] data, int dlen)
        {
            ReceiveByteEvent?.Invoke(index, addr, data, dlen, EventArgs.Empty);
        }

        protected void RaiseConnected(int index, string addr)
        {
            onConnectedEvent?.Invoke(index, addr, EventArgs.Empty);
        }

        protected void RaiseDisconnect(int index, string addr)
        {
            onDisconnectEvent?.Invoke(index, addr, EventArgs.Empty);
        }
    }
}
