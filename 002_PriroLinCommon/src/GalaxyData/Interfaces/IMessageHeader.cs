/*
 * Internal, read-only summary of one message: id, subject, sender, time, read flag.
 */
using System;

namespace PriroLin.Common.GalaxyData.Interfaces
{
	interface IMessageHeader
	{
		int MessageId { get; }
		string Subject { get; }
		string From { get; }
		DateTime TimeStamp { get; }
		bool MarkedAsRead { get; }
	}
}
