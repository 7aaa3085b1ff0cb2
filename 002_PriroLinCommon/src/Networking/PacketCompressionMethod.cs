/*
 * Payload compression methods as bytes. Uncompressed is zero, the default.
 */
namespace PriroLin.Common.Networking;

public enum PacketCompressionMethod : byte
{
    Uncompressed = 0,
    Deflate = 1,
    Gzip = 2
}
