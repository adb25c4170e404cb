/*
 * Gets the app version info as an observable, taking no arguments.
 */
using System;
using Quaranor.Core.Models;

namespace Quaranor.Core.Services
{
    public interface IAppVersionService
    {
        IObservable<AppVersion> GetVersion();
    }
}
