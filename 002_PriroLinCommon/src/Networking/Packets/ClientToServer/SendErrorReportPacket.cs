/*
 * Carries an error text and optional description from client to server as a data-contract payload
 * with ordered members.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.Networking.Packets.ClientToServer;

[DataContract]
public record SendErrorReportPacket : IGenericPayload
{
    private string           _errorText        = string.Empty;
    private string           _errorDescription = string.Empty;

    public SendErrorReportPacket(string errorText, string errorDescription = "")
    {
        ErrorText = errorText;
        ErrorDescription = errorDescription;
    }
    
    /// <summary>
    /// Not serialized, because every instance reports the same packet type.
    /// </summary>
    [IgnoreDataMember]
    public GenericPacketType PacketType => GenericPacketType.SendErrorReport;



    /// <summary>
    /// Orders 0 and 1 fix the sequence of members in serialized data.
    /// </summary>
    [DataMember(Order = 0)]
    public string ErrorText
    {
        get => _errorText;
        set => _errorText = value;
    }

    [DataMember(Order = 1)]
    public string ErrorDescription
    {
        get => _errorDescription;
        set => _errorDescription = value;
    }
}
