/*
 * Turns a payload into wire bytes and back: a header followed by a payload, each serialized as
 * MessagePack or UTF-8 JSON, with the payload optionally deflated or gzipped. The sending
 * constructor serializes the payload and keeps whichever compression shrinks it. It records that
 * choice in the header and only then serializes the header. The receiving constructor reads the
 * header from the front of the whole buffer and re-serializes it to learn its length. It then
 * decompresses the rest and hands it to the subclass's GetPayload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using MessagePack;
using Newtonsoft.Json;

namespace PriroLin.Common.Networking.Packets;

public abstract class Packet<TPayload> : IPacket<TPayload>
	where TPayload : IGenericPayload
{
	/// <summary>
	/// Called at the end of the byte-array constructor with the decompressed payload; because that
	/// runs inside the base constructor, an override executes before the derived constructor's body
	/// has set any of its own fields.
	/// </summary>
	protected abstract TPayload GetPayload(byte[] uncompressedPayloadBytes);

	/// <summary>
	/// Lets Json.NET stop after the first complete JSON object instead of failing on what follows,
	/// since the header is parsed from the full packet buffer where payload bytes come right after
	/// it.
	/// </summary>
	private readonly JsonSerializerSettings _jsonSerializationSettings = new()
	{
		CheckAdditionalContent = false,
	};

	protected Packet(
		PacketSerializationType serialization,
		bool disableCompression,
		PacketHeader<TPayload> header,
		TPayload payload)
	{
		Serialization = serialization;
		Header = header;
		Payload = payload;

		// PayloadBytes and PayloadSizeUncompressed keep this raw serialization unless a compressed
		// form replaces it below.
		var payloadBytes = SerializePacket(Serialization, payload);

		PayloadBytes = payloadBytes.ToReadOnlyCollection();

		PayloadSizeUncompressed = PayloadBytes.Count;

		if (disableCompression)
		{
			// The header object is the same one stored in Header, so the method set here is what
			// gets serialized and what the receiver reads.
			header.PayloadCompressionMethod = PacketCompressionMethod.Uncompressed;
		}
		else
		{
			// Each method is kept only if strictly smaller than the raw bytes; Gzip is checked
			// second, so when both shrink the data Gzip wins, and when neither does the header's
			// method is left as it was.
			var deflatedPayloadBytes = Compress(PacketCompressionMethod.Deflate, payloadBytes);
			var gzippedPayloadBytes = Compress(PacketCompressionMethod.Gzip, payloadBytes);

			if (deflatedPayloadBytes.Length < payloadBytes.Length)
			{
				header.PayloadCompressionMethod = PacketCompressionMethod.Deflate;

				PayloadBytes = deflatedPayloadBytes.ToReadOnlyCollection();
			}

			if (gzippedPayloadBytes.Length < payloadBytes.Length)
			{
				header.PayloadCompressionMethod = PacketCompressionMethod.Gzip;

				PayloadBytes = gzippedPayloadBytes.ToReadOnlyCollection();
			}
		}

		// Must come after the compression choice, since the header carries
		// PayloadCompressionMethod; serializing it earlier would send the wrong method.
		HeaderBytes = SerializeHeader(Serialization, header).ToReadOnlyCollection();

		PayloadSizeCompressed = PayloadBytes.Count;
	}

	protected Packet(PacketSerializationType serialization, byte[] packetBytes)
	{
		Serialization = serialization;

		Header = DeserializeHeader(serialization, packetBytes);

		// The header length is not on the wire, so it is recovered by re-serializing the parsed
		// header, which must give as many bytes as the sender wrote; e.g. a 100-byte packet whose
		// header re-serializes to 12 bytes leaves 88 bytes of compressed payload.
		HeaderBytes = SerializeHeader(serialization, Header).ToReadOnlyCollection();

		PayloadSizeCompressed = packetBytes.Length - HeaderBytes.Count;

		var payloadCompressed = packetBytes.Skip(HeaderBytes.Count).ToArray();

		PayloadBytes = Decompress(Header.PayloadCompressionMethod, payloadCompressed).ToReadOnlyCollection();

		PayloadSizeUncompressed = PayloadBytes.Count;

		Payload = GetPayload(PayloadBytes.ToArray());
	}

	[IgnoreDataMember]
	public virtual PacketSerializationType Serialization { get; }

	[IgnoreDataMember]
	public virtual ReadOnlyCollection<byte> PayloadBytes { get; }

	[IgnoreDataMember]
	public virtual PacketHeader<TPayload> Header { get; }

	[IgnoreDataMember]
	public virtual ReadOnlyCollection<byte> HeaderBytes { get; }

	[IgnoreDataMember]
	public virtual int PacketSize => HeaderBytes.Count + PayloadSizeCompressed;

	[IgnoreDataMember]
	public virtual int PayloadSizeCompressed { get; }

	[IgnoreDataMember]
	public virtual int PayloadSizeUncompressed { get; }

	/// <summary>
	/// Fraction saved by compression, e.g. 1000 raw bytes sent as 250 gives 1 - 0.25 = 0.75; an
	/// uncompressed payload gives 0, and an empty payload gives NaN from float division by zero.
	/// </summary>
	[IgnoreDataMember]
	public virtual float PayloadCompressionRate => 1.0f - (float)PayloadSizeCompressed / PayloadSizeUncompressed;

	/// <summary>
	/// The only member marked for data-contract serialization; the other properties are computed
	/// wire state.
	/// </summary>
	[DataMember(Order = 0)]
	public virtual TPayload Payload { get; set; }

	public static byte[] SerializeHeader(
		PacketSerializationType serialization,
		PacketHeader<TPayload> data)
	{
		if (data is null)
		{
			throw new NotSupportedException("Data must not be null");
		}

		byte[] packetBytes;

		switch (serialization)
		{
			case PacketSerializationType.MessagePack:
				packetBytes = MessagePackSerializer.Serialize(data);
				break;
			// Negotiate shares the JSON path with Json.
			case PacketSerializationType.Negotiate:
			case PacketSerializationType.Json:
				packetBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
				break;
			default:
				throw new NotSupportedException($"Serialization {serialization} is not supported.");
		}

		return packetBytes;
	}

	public static byte[] SerializePacket(
		PacketSerializationType serialization,
		TPayload data)
	{
		if (data is null)
		{
			throw new NotSupportedException("Data must not be null");
		}

		byte[] packetBytes;

		switch (serialization)
		{
			case PacketSerializationType.MessagePack:
				// Uses the runtime type so members of the concrete payload subclass are written,
				// not only those declared on TPayload.
				packetBytes = MessagePackSerializer.Serialize(data.GetType(), data);
				break;
			case PacketSerializationType.Negotiate:
			case PacketSerializationType.Json:
				packetBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
				break;
			default:
				throw new NotSupportedException($"Serialization {serialization} is not supported.");
		}

		return packetBytes;
	}

	public PacketHeader<TPayload> DeserializeHeader(
		PacketSerializationType serialization,
		byte[] packetBytes)
	{
		switch (serialization)
		{
			case PacketSerializationType.MessagePack:
				return MessagePackSerializer.Deserialize<PacketHeader<TPayload>>(packetBytes);
			case PacketSerializationType.Negotiate:
			case PacketSerializationType.Json:
				var jsonHeader = JsonConvert.DeserializeObject<PacketHeader<TPayload>>(Encoding.UTF8.GetString(packetBytes), _jsonSerializationSettings);

				if (jsonHeader is null)
				{
					throw new NotSupportedException("Json Serialization - Error deserializing header.");
				}

				return jsonHeader;
			default:
				throw new NotSupportedException($"Serialization {serialization} is not supported.");
		}
	}

	public T DeserializePacket<T>(
		PacketSerializationType serialization,
		byte[] packetBytes)
		where T : TPayload
	{
		switch (serialization)
		{
			case PacketSerializationType.MessagePack:
				return MessagePackSerializer.Deserialize<T>(packetBytes);
			case PacketSerializationType.Negotiate:
			case PacketSerializationType.Json:
				var jsonPayload = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(packetBytes), _jsonSerializationSettings);

				if (jsonPayload is null)
				{
					throw new NotSupportedException("Json Serialization - Error deserializing packet.");
				}

				return jsonPayload;
			default:
				throw new NotSupportedException($"Serialization {serialization} is not supported.");
		}
	}

	// Compress the data using the specified method.
	private static byte[] Compress(PacketCompressionMethod method, byte[] input)
	{
		if (method == PacketCompressionMethod.Uncompressed)
		{
			return input;
		}

		using var compressedStream = new MemoryStream();

		Stream compressor = method switch
		{
			PacketCompressionMethod.Deflate => new DeflateStream(compressedStream, CompressionMode.Compress),
			PacketCompressionMethod.Gzip => new GZipStream(compressedStream, CompressionMode.Compress),
			_ => throw new NotSupportedException($"Unknown packet compression method: {method}"),
		};

		// Disposing the compressor flushes its final block into compressedStream; ToArray still
		// works on the closed MemoryStream, but called earlier it would return truncated data.
		using (compressor)
		{
			compressor.Write(input, 0, input.Length);
		}

		// Return the compressed payload
		return compressedStream.ToArray();
	}

	// Decompress the data using the specified method.
	private static byte[] Decompress(PacketCompressionMethod method, byte[] input)
	{
		if (method == PacketCompressionMethod.Uncompressed)
		{
			return input;
		}

		using var compressedStream = new MemoryStream(input);

		Stream decompressor = method switch
		{
			PacketCompressionMethod.Deflate => new DeflateStream(compressedStream, CompressionMode.Decompress),
			PacketCompressionMethod.Gzip => new GZipStream(compressedStream, CompressionMode.Decompress),
			_ => throw new NotSupportedException($"Unknown packet compression method: {method}"),
		};

		using (decompressor)
		using (var uncompressedStream = new MemoryStream())
		{
			decompressor.CopyTo(uncompressedStream);

			// Return the decompressed data
			return uncompressedStream.ToArray();
		}
	}
}
