/*
 * Gets the current user, or refreshes it and signals completion with Unit.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Quaranor.Core.Models;

namespace Quaranor.Core.Services
{
    public interface IUserService
    {
        IObservable<User> GetUser();

        IObservable<Unit> RefreshUser();
    }
}
