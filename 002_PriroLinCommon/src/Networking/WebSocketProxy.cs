/*
 * Wraps one WebSocket, client or server side, and exchanges packets over it. SendPacket builds a
 * header and packet through the generator and writes them as one binary message, while a
 * background loop reassembles incoming messages, decodes them with the same generator and raises
 * HandleIncomingPacket. That loop starts when the first incoming handler is added, so
 * Serialization should be set before subscribing. Close answers or starts the close handshake,
 * raises SocketClosed and then disposes the proxy, dropping every handler and the socket.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.Networking.Packets.ClientToServer;

namespace PriroLin.Common.Networking;

public sealed class WebSocketProxy<TPayload> : IDisposable
	where TPayload : IGenericPayload
{
	/// <summary>
	/// Serializes sends, since a WebSocket accepts only one outstanding send at a time.
	/// </summary>
	private readonly SemaphoreSlim _pendingWrite = new(1, 1);
	/// <summary>
	/// Held while one message's fragments are read, so messages are assembled one at a time.
	/// </summary>
	private readonly SemaphoreSlim _pendingRead = new(1, 1);
	private readonly PacketGenerator<TPayload> _packetGenerator;
	private readonly HttpListenerContext? _httpContext;

	[SuppressMessage("Style", "IDE0032:Use auto property", Justification = "We need a non-nullable field")]
	private readonly WebSocket _socket;

	private readonly ProxySide _proxySide;
	private readonly HttpListenerWebSocketContext? _webSocketContext;
	private readonly CancellationToken _cancellationToken;

	/// <summary>
	/// Keyed by the delegate itself, so subscribing the same delegate twice is a no-op and removal
	/// needs an equal delegate; the concurrent maps let handlers change while events are being
	/// raised.
	/// </summary>
	private readonly ConcurrentDictionary<EventHandler<HandlePacketEventArgs<TPayload>>, EventHandler<HandlePacketEventArgs<TPayload>>> _onHandleIncomingPacketHandler = new();
	private readonly ConcurrentDictionary<EventHandler<HandlePacketEventArgs<TPayload>>, EventHandler<HandlePacketEventArgs<TPayload>>> _onHandleOutgoingPacketHandler = new();
	private readonly ConcurrentDictionary<EventHandler<SocketErrorEventArgs>, EventHandler<SocketErrorEventArgs>> _onSocketReceiveErrorHandlers = new();
	private readonly ConcurrentDictionary<EventHandler<SocketErrorEventArgs>, EventHandler<SocketErrorEventArgs>> _onSocketSendErrorHandlers = new();
	private readonly ConcurrentDictionary<EventHandler<SocketClosedEventArgs>, EventHandler<SocketClosedEventArgs>> _onSocketClosedHandlers = new();

	/// <summary>
	/// Set before this side starts the close handshake, so that neither the receive loop nor Close
	/// sends a second close frame.
	/// </summary>
	private bool _closeSent;

	/// <summary>
	/// 0 until the receive loop is started, then 1 for good; removing handlers does not reset it,
	/// so the loop starts at most once per proxy.
	/// </summary>
	private int _receiving;

	private bool _isDisposed;

	/// <summary>
	///	Do not compress any packets.
	/// </summary>
	public bool DisableCompression { get; set; } = true;

	public WebSocketProxy(
		PacketGenerator<TPayload> packetGenerator,
		WebSocket socket,
		CancellationToken cancellationToken)
		: this(ProxySide.Client, packetGenerator, socket, cancellationToken)
	{
	}

	public WebSocketProxy(
		PacketGenerator<TPayload> packetGenerator,
		HttpListenerContext httpContext,
		HttpListenerWebSocketContext webSocketContext,
		CancellationToken cancellationToken)
		: this(ProxySide.Server, packetGenerator, webSocketContext.WebSocket, cancellationToken)
	{
		_httpContext = httpContext;
		_webSocketContext = webSocketContext;
	}

	private WebSocketProxy(
		ProxySide proxySide,
		PacketGenerator<TPayload> packetGenerator,
		WebSocket socket,
		CancellationToken cancellationToken)
	{
		_proxySide = proxySide;
		_packetGenerator = packetGenerator;
		_socket = socket;
		_cancellationToken = cancellationToken;
	}

	/// <summary>
	///	 Invoked when the connected socket has retrieved and parsed a packet from the client.
	/// </summary>
	public event EventHandler<HandlePacketEventArgs<TPayload>> HandleIncomingPacket
	{
		add
		{
			// While the socket is still in the None state no loop starts, and only a later add can
			// start it; the loop itself runs only while the state is Open.
			_onHandleIncomingPacketHandler.TryAdd(value, value);

			// Reading starts with the first handler, not in the constructor, so a packet that
			// arrives at once is not dropped before anyone can handle it.
			if (_socket.State > WebSocketState.None && Interlocked.Exchange(ref _receiving, 1) == 0)
			{
				// ReSharper disable once MethodSupportsCancellation
				_ = ReceiveSocketDataAsync();
			}
		}

		remove
		{
			_onHandleIncomingPacketHandler.TryRemove(value, out _);
		}
	}

	public event EventHandler<HandlePacketEventArgs<TPayload>> HandleOutgoingPacket
	{
		add
		{
			_onHandleOutgoingPacketHandler.TryAdd(value, value);
		}

		remove
		{
			_onHandleOutgoingPacketHandler.TryRemove(value, out _);
		}
	}

	/// <summary>
	///		Invoked when the server socket encounters an error when attempting to receive data from the client.
	/// </summary>
	public event EventHandler<SocketErrorEventArgs> SocketReceiveError
	{
		add
		{
			_onSocketReceiveErrorHandlers.TryAdd(value, value);
		}

		remove
		{
			_onSocketReceiveErrorHandlers.TryRemove(value, out _);
		}
	}

	/// <summary>
	///		Invoked when the server socket encounters an error when attempting to send data to the client.
	/// </summary>
	public event EventHandler<SocketErrorEventArgs> SocketSendError
	{
		add
		{
			_onSocketSendErrorHandlers.TryAdd(value, value);
		}

		remove
		{
			_onSocketSendErrorHandlers.TryRemove(value, out _);
		}
	}

	/// <summary>
	///	 Invoked when the connected client socket was closed. This is the event you want to subscribe to if you need to dispose the socket proxy.
	/// </summary>
	public event EventHandler<SocketClosedEventArgs> SocketClosed
	{
		add
		{
			_onSocketClosedHandlers.TryAdd(value, value);
		}

		remove
		{
			_onSocketClosedHandlers.TryRemove(value, out _);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public CancellationToken CancellationToken => _cancellationToken;

	/// <summary>
	///		Tracks if the client has been authenticated. In the case of the server this tells it if it can process packets requiring authentication.
	/// </summary>
	public bool IsAuthenticated { get; set; }

	public bool IsClientInitialized { get; set; }

	/// <summary>
	///		The different serialization modes available for the server.
	/// </summary>
	public PacketSerializationType Serialization { get; set; }

	public bool Connected => _socket?.State == WebSocketState.Open;

	/// <summary>
	/// Prefers a non-blank X-Forwarded-For header value as given, then the remote endpoint address,
	/// and is empty on the client side where no HTTP context exists.
	/// </summary>
	public string IPAddress =>
		_httpContext is not null && _httpContext.Request.Headers.AllKeys.Contains("X-Forwarded-For") && !string.IsNullOrWhiteSpace(_httpContext?.Request.Headers["X-Forwarded-For"])
			? _httpContext?.Request.Headers["X-Forwarded-For"] ?? string.Empty
			: _httpContext?.Request.RemoteEndPoint?.Address is not null
				? _httpContext.Request.RemoteEndPoint.Address.ToString()
				: string.Empty;

	public long BytesReceived { get; private set; }

	public long BytesSent { get; private set; }

	public async Task SendPacket(
		TPayload payload,
		ushort uniquePacketId = 0)
	{
		try
		{
			var packetHeader = _packetGenerator.CreatePacketHeader(
				payload,
				uniquePacketId);

			// The packet is built before the Connected check, so serialization failures still
			// reach SocketSendError and close the proxy even when disconnected.
			var packet = _packetGenerator.CreatePacket(
				Serialization,
				DisableCompression,
				packetHeader,
				payload);

			var packetBytes = new List<byte>(packet.HeaderBytes.ToArray());
			packetBytes.AddRange(packet.PayloadBytes);

			if (!Connected)
			{
				// Drops the packet with no send, no counter change and no outgoing event.
				return;
			}

			await _pendingWrite.WaitAsync();
			try
			{
				await _socket!.SendAsync(new ArraySegment<byte>(packetBytes.ToArray()), WebSocketMessageType.Binary, true, _cancellationToken);
			}
			finally
			{
				_pendingWrite.Release();
			}

			// Counts header plus possibly compressed payload bytes, e.g. a 12-byte header and an
			// 88-byte payload add 100.
			BytesSent += packetBytes.Count;

			foreach (var handler in _onHandleOutgoingPacketHandler.Values)
			{
				handler(this, new HandlePacketEventArgs<TPayload>(packet));
			}
		}
		catch (Exception ex)
		{
			// Any failure, including one thrown by an outgoing handler, is reported and then ends
			// the connection.
			foreach (var handler in _onSocketSendErrorHandlers.Values)
			{
				handler(this, new SocketErrorEventArgs(ex));
			}

			await Close();
		}
	}

	public async Task Close()
	{
		try
		{
			// Connecting or Open starts the handshake; CloseReceived only answers if this side has
			// not sent its own close; other states go straight to raising SocketClosed.
			switch (_socket.State)
			{
				case WebSocketState.Connecting:
				case WebSocketState.Open:
					_closeSent = true;
					await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, _cancellationToken);
					break;
				case WebSocketState.CloseReceived:
					if (!_closeSent)
					{
						await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, _cancellationToken);
					}
					break;
			}
		}
		catch (WebSocketException ex) when (ex.WebSocketErrorCode == WebSocketError.ConnectionClosedPrematurely)
		{
			try
			{
				// The peer vanished mid-handshake, so a best-effort close of the output side is
				// tried and its errors are swallowed; other exceptions leave Close before
				// SocketClosed and Dispose run.
				await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, _cancellationToken);
			}
			catch
			{
				// Ignored
			}
		}

		foreach (var handler in _onSocketClosedHandlers.Values)
		{
			handler(this, new SocketClosedEventArgs(_socket.CloseStatus));
		}

		// Dispose clears every handler, so handlers subscribed before this Close are not called by
		// a later one.
		Dispose();
	}

	private void Dispose(bool disposing)
	{
		// The flag makes repeat calls do nothing.
		if (!_isDisposed)
		{
			if (disposing)
			{
				_onHandleIncomingPacketHandler.Clear();
				_onHandleOutgoingPacketHandler.Clear();
				_onSocketReceiveErrorHandlers.Clear();
				_onSocketSendErrorHandlers.Clear();
				_onSocketClosedHandlers.Clear();

				_socket.Dispose();
			}

			_isDisposed = true;
		}
	}

	private async Task ReceiveSocketDataAsync()
	{
		// Ends when the socket leaves Open or a close message arrives; errors are reported but do
		// not stop the loop while still connected.
		while (Connected)
		{
			try
			{
				using var ms = new MemoryStream();
				// Messages longer than this 8192-byte buffer arrive over several reads, e.g. a
				// 20,000-byte message takes at least three, appended to ms until EndOfMessage.
				var receive = new ArraySegment<byte>(new byte[8192]);
				WebSocketReceiveResult receiveResult;

				await _pendingRead.WaitAsync();

				do
				{
					receiveResult = await _socket.ReceiveAsync(receive, _cancellationToken);
					ms.Write(receive.Array!, receive.Offset, receiveResult.Count);
				} while (!receiveResult.EndOfMessage);

				_pendingRead.Release();

				if (receiveResult.MessageType == WebSocketMessageType.Close)
				{
					// If this side started closing, the close message is the peer's reply and
					// nothing more is sent.
					if (!_closeSent)
					{
						await Close();
					}

					break;
				}

				ms.Seek(0, SeekOrigin.Begin);

				ReceivePacket(ms.ToArray());
			}
			catch (Exception ex)
			{
				// Covers socket failures as well as decode errors and exceptions from incoming
				// handlers raised inside ReceivePacket.
				foreach (var handler in _onSocketReceiveErrorHandlers.Values)
				{
					handler(this, new SocketErrorEventArgs(ex));
				}
			}
		}
	}

	private void ReceivePacket(byte[] packetData)
	{
		// Decoded with the current Serialization, so both ends must agree on it; a failure here
		// throws before BytesReceived is counted.
		var packet = _packetGenerator.CreatePacket(Serialization, packetData);

		BytesReceived += packetData.Length;

		foreach (var handler in _onHandleIncomingPacketHandler.Values)
		{
			handler(this, new HandlePacketEventArgs<TPayload>(packet));
		}
	}
}
