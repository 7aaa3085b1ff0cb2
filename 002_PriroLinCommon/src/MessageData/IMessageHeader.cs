/*
 * Internal to this assembly, since it has no access modifier. The sender id and name are nullable.
 */
namespace PriroLin.Common.MessageData;

interface IMessageHeader
{
	int Id { get; }
	string Subject { get; }
	int? FromUserId { get; }
	string? FromName { get; }
	DateTimeOffset Timestamp { get; }
	MessageType Type { get; }
	bool MarkedAsRead { get; }
}
