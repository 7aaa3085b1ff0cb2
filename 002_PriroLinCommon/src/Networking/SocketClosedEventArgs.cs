/*
 * Event data carrying a socket's WebSocket close status, which is nullable so a closure can be
 * reported without one.
 */
using System;
using System.Net.WebSockets;

namespace PriroLin.Common.Networking
{
    public class SocketClosedEventArgs : EventArgs
    {
        public SocketClosedEventArgs(WebSocketCloseStatus? closeStatus)
        {
            CloseStatus = closeStatus;
        }

        public WebSocketCloseStatus? CloseStatus { get; set; }
    }
}
