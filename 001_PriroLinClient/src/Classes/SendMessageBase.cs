/*
 * Holds a message's three-part target id, message type and subject as settable properties.
 */
using PriroLin.Common.GalaxyData;
using MessageType = PriroLin.Common.MessageData.MessageType;

namespace PriroLin.Client.Classes;

public sealed class SendMessageBase(ThreePartId threePartId, MessageType type, string subject)
{
    public ThreePartId ThreePartId { get; set; } = threePartId;
    public MessageType MessageType { get; set; } = type;
    public string Subject { get; set; } = subject;
}
