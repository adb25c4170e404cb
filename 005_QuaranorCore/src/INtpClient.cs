/*
 * Fetches the current time from a network time source, asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Quaranor.Core
{
    public interface INtpClient
    {
        Task<DateTimeOffset> GetNetworkTimeAsync();
    }
}
