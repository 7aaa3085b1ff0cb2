using System.Runtime.Serialization;

namespace PriroLin.Common.Networking.Packets;

/// <summary>
/// Root interface for all payloads; the packet type is derived from the object itself.
/// </summary>
public interface IGenericPayload
{
    //this makes the payload self referential so that the object when mere payload can know
    //its own packet type, used throughout by the flight service to process the payload depending on the
    //type of communication sent
    [IgnoreDataMember]
    GenericPacketType PacketType { get; }
}
