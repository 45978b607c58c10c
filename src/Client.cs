/*
 * Abstract base for a connection: subclasses must report isConnected, and may override the
 * connect, send, receive and clear methods, which do nothing here; the delegates type connection
 * and received-data callbacks.
 */
using System;
namespace DCS_100
{
    public abstract class Client
    {
        public delegate void onConnected(string conIP, EventArgs e);
        public delegate void onByteReceive(string addr, byte[] m_rData,int dlen, EventArgs e);
        public abstract bool isConnected();
        public string Param { get; set; }
        public int iTag { get; set; }
        public Client() { }
        public virtual void clearRlease() { }
        public virtual void connect(string mparam) { }
        public virtual void disConnect() { }
        protected virtual void beginReceive() { }
        public virtual void sendByte(byte[] sdata) { }
        public virtual void sendByteByIp(string ipAddr, byte[] sdata) { }
        public virtual void clear() { }
    }
}
