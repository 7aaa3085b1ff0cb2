/*
 * Full message record for the data contract, with explicit member Order values that set the
 * serialized sequence apart from declaration order. Timestamp is converted to UTC both when set
 * and when read. FromString prefixes the sender's id to the name only for ids of at least 100000.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace PriroLin.Common.MessageData;

[DataContract]
public class Message : IMessageHeader
{
    [DataMember(Order = 0)]
    public int Id { get; set; }

    /// <summary>
    /// Order 10 puts Subject after FromName (9) in serialized output, although it is declared
    /// second.
    /// </summary>
    [DataMember(Order = 10)]
    [Required]
    [MaxLength(128)]
    public string Subject { get; set; } = string.Empty;

    [DataMember(Order = 1)]
    public int UserId { get; set; }

    [DataMember(Order = 3)]
    [Required]
    public string MessageText { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public MessageType Type { get; set; }

    [DataMember(Order = 5)]
    [Required]
    public string ActionResultNote { get; set; } = string.Empty;

    [DataMember(Order = 6)]
    public int TeamId { get; set; }

    [DataMember(Order = 7)]
    public bool MarkedAsRead { get; set; }

    [DataMember(Order = 8)]
    public int? FromUserId { get; set; }

    [IgnoreDataMember]
    public string FromString
    {
        get
        {
            // The pattern is false for null, so FromUserId 123456 with FromName "Ops" gives
            // "123456 Ops", while 42 or null gives just "Ops".
            if (FromUserId is >= 100000)
            {
                return $"{FromUserId} {FromName}";
            }

            return FromName;
        }
    }

    [DataMember(Order = 9)]
    [Required]
    public string FromName { get; set; } = string.Empty;
    private DateTimeOffset _timeStamp;
    [DataMember(Order = 11)]
    public DateTimeOffset Timestamp
    {
        get
        {
            return _timeStamp.ToUniversalTime();
        }
        set
        {
            _timeStamp = value.ToUniversalTime();
        }
    }

    [DataMember(Order = 4)]
    public MessageActionResult ActionResult { get; set; }
}
