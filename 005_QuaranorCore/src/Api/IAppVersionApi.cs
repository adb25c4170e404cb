/*
 * Refit declaration of a GET that fetches version.json for an app, with the domain key and
 * platform filling the path segments.
 */
using System;
using System.Net.Http;
using System.Reactive.Linq;
using Newtonsoft.Json.Linq;
using Refit;
using Quaranor.Core.Models;

namespace Quaranor.Core.Api
{
    public interface IAppVersionApi
    {
        [Get( "/mobile/apps/{appVersionDomainKey}/{appVersionPlatform}/version.json" )]
        IObservable<AppVersion> GetVersion( [AliasAs( "appVersionDomainKey" )] string appVersionDomainKey, [AliasAs( "appVersionPlatform" )] string appVersionPlatform );
    }
}
