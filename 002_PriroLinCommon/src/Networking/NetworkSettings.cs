/*
 * Timeouts in milliseconds: 30 seconds for send and receive, and 10 seconds each for negotiation
 * and ping.
 */
namespace PriroLin.Common.Networking;

public static class NetworkSettings
{
    public const int SendReceiveTimeoutMilliseconds = 30_000;
    public const int NegotiateTimeoutMilliseconds = 10_000;
    public const int PingTimeoutMilliseconds = 10_000;
}
