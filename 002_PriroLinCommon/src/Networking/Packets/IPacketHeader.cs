using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.Networking.Packets;

public interface IPacketHeader<T> where T : IGenericPayload
{
    /// <summary>
    /// Member order fixes the wire layout; do not reorder or reuse Order values.
    /// </summary>
    [DataMember(Order = 0)]
    byte PacketType { get; set; }
    
    //this coincidentally is the primary key ID value for the call_queue table
    [DataMember(Order = 1)]
    ushort UniquePacketId { get; set; }

    [DataMember(Order = 2)]
    PacketCompressionMethod PayloadCompressionMethod { get; set; }

    /// <summary>
    /// Not serialized; used to pick the type to deserialize the payload into.
    /// </summary>
    Type PayloadType { get; }
}
