/*
 * Lighter message summary without body or action fields, with its own member Order sequence.
 * Unlike Message, Timestamp is stored as given and returned converted to the local time zone's
 * offset. FromString applies the same 100000 threshold for prefixing the sender id.
 */
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.MessageData;

[DataContract]
public sealed class MessageHeader : IMessageHeader
{
    [DataMember(Order = 0)]
    public int Id { get; set; }

    [DataMember(Order = 1)]
    public string Subject { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int? FromUserId { get; set; }

    [DataMember(Order = 3)]
    public string FromName { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public MessageType Type { get; set; }

    [DataMember(Order = 5)]
    public bool MarkedAsRead { get; set; }
    private DateTimeOffset _timeStamp;
    [DataMember(Order = 6)]
    public DateTimeOffset Timestamp
    {
        get
        {
            // ToLocalTime keeps the same instant but changes the offset, so the hour read back may
            // differ from the hour that was set.
            return _timeStamp.ToLocalTime();
        }
        set
        {
            _timeStamp = value;
        }
    }

    [IgnoreDataMember]
    public string FromString
    {
        get
        {
            if (FromUserId is >= 100000)
            {
                return $"{FromUserId} {FromName}";
            }

            return FromName;
        }
    }
}
