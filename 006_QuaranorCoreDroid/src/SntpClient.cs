using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Quaranor.Core.Droid
{
    /// <summary>
    /// Network time over SNTP (RFC 4330): one request to the time server named by the
    /// QUARANOR_NTP_HOST setting ("host:port"; unset, 127.0.0.1:1123), whose answer gives the
    /// device clock's offset. Throws when no answer comes within three seconds.
    /// </summary>
    public class SntpClient : INtpClient
    {
        public const string HostSetting = "QUARANOR_NTP_HOST";
        public const string DefaultHost = "127.0.0.1:1123";

        private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public async Task<DateTimeOffset> GetNetworkTimeAsync()
        {
            var host = Environment.GetEnvironmentVariable(HostSetting);
            host = string.IsNullOrWhiteSpace(host) ? DefaultHost : host.Trim();
            var colon = host.LastIndexOf(':');
            using (var udp = new UdpClient())
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(3)))
            {
                udp.Connect(colon < 0 ? host : host.Substring(0, colon), colon < 0 ? 123 : int.Parse(host.Substring(colon + 1)));
                var request = new byte[48];
                request[0] = 0x23; // leap indicator 0, version 4, mode 3 (client)
                var sent = DateTime.UtcNow;
                Write(request, 40, sent);
                await udp.SendAsync(request, timeout.Token);
                var reply = (await udp.ReceiveAsync(timeout.Token)).Buffer;
                var received = DateTime.UtcNow;
                if (reply.Length < 48 || (reply[0] & 7) != 4) throw new InvalidOperationException($"No SNTP answer from {host}");
                // The offset averages the two legs: ((server receive - sent) + (server transmit - received)) / 2.
                var offset = ((Read(reply, 32) - sent) + (Read(reply, 40) - received)) / 2;
                return new DateTimeOffset(received + offset);
            }
        }

        private static DateTime Read(byte[] buffer, int offset)
        {
            ulong value = 0;
            for (var i = 0; i < 8; i++) value = value << 8 | buffer[offset + i];
            return Epoch.AddTicks((long)(value >> 32) * TimeSpan.TicksPerSecond + (long)((value & 0xFFFFFFFF) * TimeSpan.TicksPerSecond >> 32));
        }

        private static void Write(byte[] buffer, int offset, DateTime utc)
        {
            var ticks = (utc - Epoch).Ticks;
            var value = (ulong)(ticks / TimeSpan.TicksPerSecond) << 32 | (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;
            for (var i = 7; i >= 0; i--, value >>= 8) buffer[offset + i] = (byte)value;
        }
    }
}
