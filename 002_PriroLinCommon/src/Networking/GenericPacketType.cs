/*
 * Generic packet codes as bytes. The negotiate result sits at 255, apart from the request codes.
 */
namespace PriroLin.Common.Networking;

public enum GenericPacketType : byte
{
    NegotiateCommunication = 0,
    SendErrorReport = 1,
    NegotiateCommunicationResult = 255
}
