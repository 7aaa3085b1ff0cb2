/*
 * Int-backed with Unprocessed at -1, so a default zero reads as Declined.
 */
namespace PriroLin.Common.MessageData;

public enum MessageActionResult : int
{
	Unprocessed = -1,
	Declined = 0,
	Accepted = 1,
}
