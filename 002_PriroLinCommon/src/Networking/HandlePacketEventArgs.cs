/*
 * Event data that copies a received packet's header fields, payload and size into flat properties,
 * so handlers can read them without going through the packet.
 */
using System;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.Networking
{
    public class HandlePacketEventArgs<T> : EventArgs
        where T : IGenericPayload
    {
        /// <summary>
        /// Dereferences packet at once, so a null packet throws; the properties stay settable
        /// afterwards.
        /// </summary>
        public HandlePacketEventArgs(IPacket<T> packet)
        {
            PayloadType = packet.Header.PayloadType;
            UniquePacketId = packet.Header.UniquePacketId;
            Payload = packet.Payload;
            PacketSize = packet.PacketSize;
        }

        public Type PayloadType { get; set; }
        public ushort UniquePacketId { get; set; }
        public T Payload { get; set; }
        public int PacketSize { get; set; }
    }
}
