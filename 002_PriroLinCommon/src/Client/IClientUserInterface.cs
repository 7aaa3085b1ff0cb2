/*
 * Exposes the chat, info and input boxes plus a replaceable flight collection.
 */
namespace PriroLin.Common.Client;

public interface IClientUserInterface
{
    IChatBox ChatBox { get; }
    IFlightCollection FlightCollection { get; set; }
    IInfoBox InfoBox { get; }
    IInputBox InputBox { get; }
}
