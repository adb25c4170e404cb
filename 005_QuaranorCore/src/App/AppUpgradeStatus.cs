/*
 * Ranks how urgent an app upgrade is, from up to date through recommended to required.
 */
namespace Quaranor.Core.App
{
    public enum AppUpgradeStatus
    {
        UpToDate,
        UpgradeRecommended,
        UpgradeRequired,
    }
}
