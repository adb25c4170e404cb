/*
 * Reports, as an observable, whether the app needs upgrading.
 */
using System;

namespace Quaranor.Core.App
{
    public interface IAppUpgradeManager
    {
        IObservable<AppUpgradeStatus> GetAppUpgradeStatus();
    }
}
