using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Quaranor.Core.Identity;
using Quaranor.Core.Models;

namespace Quaranor.Core
{
    /// <summary>
    /// Where the backend is and what every API request carries. All bases derive from one
    /// setting, the QUARANOR_BASE_URL environment variable (unset: http://127.0.0.1:5080/).
    /// Platforms derive from it to set BasicAuthHeader and DeviceID.
    /// </summary>
    public class Config
    {
        public const string BaseUrlSetting = "QUARANOR_BASE_URL";
        public const string DefaultBaseUrl = "http://127.0.0.1:5080/";

        private readonly IDevice _device;
        private readonly ISessionManager _sessionManager;

        public Config(ConfigDomain domain, IDevice device, ISessionManager sessionManager)
        {
            Domain = domain;
            _device = device;
            _sessionManager = sessionManager;

            var baseUrl = Environment.GetEnvironmentVariable(BaseUrlSetting);
            BaseUrl = string.IsNullOrWhiteSpace(baseUrl) ? DefaultBaseUrl : baseUrl.TrimEnd('/') + "/";
        }

        public ConfigDomain Domain { get; }

        public string BaseUrl { get; }

        public string WWWUrlBase => BaseUrl;

        public string ESBUrlBase => BaseUrl;

        public string AuthenticationUrlBase => BaseUrl;

        /// <summary>Ends with "/", so paths are appended directly.</summary>
        public string TodayUrlBase => BaseUrl;

        public string ForgotPasswordUrl => $"{WWWUrlBase}account/forgot-password";

        public string BasicAuthHeader { get; set; }

        public string DeviceID { get; set; }

        /// <summary>The basic-auth and device headers that every API request carries.</summary>
        public IDictionary<string, string> CreateApiHeaders()
        {
            var headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(BasicAuthHeader))
                headers["Authorization"] = BasicAuthHeader;
            var deviceId = DeviceID ?? _device?.Id;
            if (!string.IsNullOrEmpty(deviceId))
                headers["DeviceID"] = deviceId;
            return headers;
        }

        /// <summary>The API headers plus the session token.</summary>
        public IDictionary<string, string> CreateAuthenticatedApiHeaders(string authToken)
        {
            var headers = CreateApiHeaders();
            headers["SecureToken"] = authToken;
            return headers;
        }

        public string GetProductShareUrl(User user, string productId)
            => $"{WWWUrlBase}shop/product/{Uri.EscapeDataString(productId)}?sponsorId={user.Id}";

        public string GetProductListUrl(User user, long shareListId)
            => $"{WWWUrlBase}shop/list/{shareListId}?sponsorId={user.Id}";

        public string GetProductCategoryUrl(User user, long categoryId)
            => $"{WWWUrlBase}shop/category/{categoryId}?sponsorId={user.Id}";

        /// <summary>The signed-in user's shop, in the user's country.</summary>
        public IObservable<string> GetHuiShopUrl()
        {
            return (_sessionManager ?? InjectorHelper.Get<ISessionManager>())
                .GetUser()
                .Select(user => $"{WWWUrlBase}shop/hui?country={user.Country}&sponsorId={user.Id}");
        }
    }
}
