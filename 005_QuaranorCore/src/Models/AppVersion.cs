/*
 * Holds the current app version and the minimum supported version as strings.
 */
namespace Quaranor.Core.Models
{
    public class AppVersion
    {
        public string CurrentVersion { get; set; }
        public string MinimumSupportedVersion { get; set; }
    }
}
