/*
 * Tracks a presentation's download or streaming state.
 */
namespace Quaranor.Core.Enums
{
    public enum PresentationDownloadState
    {
        NotDownloaded,
        Queued,
        Downloaded,
        Incomplete,
        Streaming
    }
}
