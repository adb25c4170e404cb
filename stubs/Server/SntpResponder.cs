// Stand-in that replaces the app's backend for local runs: the time server the app's network-time
// client asks. A plain SNTP server (RFC 4330) on a loopback UDP port: each 48-byte client request
// (mode 3) gets a mode 4 reply whose transmit timestamp is this machine's UTC clock.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Quaranor.StubServer
{
    internal sealed class SntpResponder : IHostedService, IDisposable
    {
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly IPAddress _address;
        private readonly int _requestedPort;
        private readonly ILogger _logger;
        private UdpClient _socket;
        private CancellationTokenSource _stop;
        private Task _loop;

        public SntpResponder(IPAddress address, int port, ILogger logger)
        {
            _address = address;
            _requestedPort = port;
            _logger = logger;
        }

        /// <summary>The bound UDP port once started (useful when 0 was asked for); 0 before.</summary>
        public int Port { get; private set; }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            _socket = new UdpClient(new IPEndPoint(_address, _requestedPort));
            Port = ((IPEndPoint)_socket.Client.LocalEndPoint).Port;
            _stop = new CancellationTokenSource();
            _loop = Task.Run(() => Serve(_stop.Token));
            _logger.LogInformation("SNTP answering on udp://{Address}:{Port}", _address, Port);
            return Task.CompletedTask;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            var stop = _stop;
            if (stop == null)
            {
                return;
            }
            stop.Cancel();
            _socket.Dispose();
            try
            {
                await _loop.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>Safe to call more than once (the container may hold this instance twice).</summary>
        public void Dispose()
        {
            var stop = Interlocked.Exchange(ref _stop, null);
            if (stop == null)
            {
                return;
            }
            stop.Cancel();
            _socket?.Dispose();
            stop.Dispose();
        }

        private async Task Serve(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                UdpReceiveResult request;
                try
                {
                    request = await _socket.ReceiveAsync(token).ConfigureAwait(false);
                }
                catch (Exception e) when (e is OperationCanceledException || e is ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException e)
                {
                    // On some platforms an ICMP "port unreachable" from an earlier reply surfaces
                    // here; it concerns that client only.
                    _logger.LogDebug(e, "SNTP receive failed");
                    continue;
                }

                var received = DateTime.UtcNow;
                var reply = CreateReply(request.Buffer, received, DateTime.UtcNow);
                if (reply == null)
                {
                    continue;
                }
                try
                {
                    await _socket.SendAsync(reply, reply.Length, request.RemoteEndPoint).ConfigureAwait(false);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    _logger.LogDebug(e, "SNTP send failed");
                }
            }
        }

        /// <summary>
        /// The reply to one request, or null when the packet is not an SNTP client request (shorter
        /// than 48 bytes or not mode 3).
        /// </summary>
        internal static byte[] CreateReply(byte[] request, DateTime receivedUtc, DateTime transmitUtc)
        {
            if (request == null || request.Length < 48 || (request[0] & 0x7) != 3)
            {
                return null;
            }

            var version = (request[0] >> 3) & 0x7;
            if (version < 1 || version > 4)
            {
                version = 4;
            }

            var reply = new byte[48];
            reply[0] = (byte)((0 << 6) | (version << 3) | 4); // LI 0, VN copied, mode 4 (server)
            reply[1] = 1;                                      // stratum 1: own reference clock
            reply[2] = request[2];                             // poll copied from the request
            reply[3] = unchecked((byte)(sbyte)-20);            // precision about a microsecond
            // Root delay (4-7) and root dispersion (8-11) stay zero.
            Encoding.ASCII.GetBytes("LOCL").CopyTo(reply, 12);  // reference identifier
            WriteTimestamp(reply, 16, receivedUtc);            // reference timestamp
            Array.Copy(request, 40, reply, 24, 8);             // originate = client's transmit
            WriteTimestamp(reply, 32, receivedUtc);            // receive timestamp
            WriteTimestamp(reply, 40, transmitUtc);            // transmit timestamp
            return reply;
        }

        internal static void WriteTimestamp(byte[] buffer, int offset, DateTime utc)
        {
            var ticks = (utc - NtpEpoch).Ticks;
            var seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
            var fraction = (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x1_0000_0000UL / TimeSpan.TicksPerSecond;
            var value = (seconds << 32) | fraction;
            for (var i = 7; i >= 0; i--)
            {
                buffer[offset + i] = (byte)(value & 0xFF);
                value >>= 8;
            }
        }
    }
}
