using System;
using System.Reactive.Linq;
using Akavache;
using Newtonsoft.Json;
using Quaranor.Core.Cache;
using Quaranor.Core.Models;
using Quaranor.Core.Services;
using Semver;

namespace Quaranor.Core.App
{
	/// <summary>
	/// Decides whether the installed version must, should or need not be upgraded. A "required"
	/// verdict and each "recommended" prompt are stored in the system cache, keyed by the installed
	/// version.
	/// </summary>
	public class AppUpgradeManager : IAppUpgradeManager
	{
		/// <summary>
		/// Filled with the installed version and the server's current version, so a recommendation
		/// appears once per pair, e.g. "AppUpgradeManager::1.2.0::1.3.0".
		/// </summary>
		private const string CacheKeyFormat = "AppUpgradeManager::{0}::{1}";
		/// <summary>
		/// Keyed only by the installed version, so installing a newer app gives a new key and the
		/// stored "required" verdict no longer applies.
		/// </summary>
		private const string UpgradeRequiredCacheKeyFormat = "AppUpgradeManager::UpgradeRequired::{0}";

		private readonly IAppVersionService _appVersionService;
		private readonly ICacheFactory _cacheFactory;
		private readonly IApp _app;

		/// <summary>
		/// Kept for the life of this instance. Only a successful fetch is stored, so after a
		/// failure the next call asks the service again.
		/// </summary>
		private AppVersion _appVersionFromService;

		public AppUpgradeManager(IAppVersionService appVersionService = null, ICacheFactory cacheFactory = null, IApp app = null)
		{
			_appVersionService = appVersionService ?? InjectorHelper.Get<IAppVersionService>();
			_cacheFactory = cacheFactory ?? InjectorHelper.Get<ICacheFactory>();
			_app = app ?? InjectorHelper.Get<IApp>();
		}

		public IObservable<AppUpgradeStatus> GetAppUpgradeStatus()
		{
			var cache = _cacheFactory.GetSystemCache();
			var upgradeRequiredCacheKey = string.Format(UpgradeRequiredCacheKeyFormat, _app.Version);

			// Only whether the key exists matters; the stored value is never read.
			return cache.GetCreatedAt(upgradeRequiredCacheKey)
				.Select(createdAt => createdAt.HasValue)
				.SelectMany(isUpgradeRequired =>
				{
					if (isUpgradeRequired)
					{
						/*
						 * Don't bother hitting the version service more than once we know an update is required
						 * since we can't verify we arrived at the decision already.
						 */
						return Observable.Return(AppUpgradeStatus.UpgradeRequired);
					}

					// An installed version that doesn't parse as a semantic version is treated as
					// up to date and never blocks the user.
					if (!SemVersion.TryParse(_app.Version, SemVersionStyles.Any, out var version))
					{
						// This really shouldn't happen
						return Observable.Return(AppUpgradeStatus.UpToDate);
					}

					// A service error becomes null here, so a failed check reports UpToDate
					// instead of ending the stream with an error.
					return (_appVersionFromService is null
							? _appVersionService.GetVersion().Do(appVersion => _appVersionFromService = appVersion)
								.Catch<AppVersion, Exception>(_ => Observable.Return<AppVersion>(null))
							: Observable.Return(_appVersionFromService))
							.SelectMany(appVersion =>
							{
								if (appVersion is null)
								{
									// This also shouldn't happen, but at least it's in our control, so we can decide to make this the
									// sort of thing you don't receive in a happy path scenario.
									return Observable.Return(AppUpgradeStatus.UpToDate);
								}

								// The verdict is written before returning, so later calls skip the
								// network and stay blocked even when offline.
								if (version.ComparePrecedenceTo(SemVersion.Parse(appVersion.MinimumSupportedVersion, SemVersionStyles.Any)) < 0)
								{
									// Okay, the user really should be upgrading now.
									return cache.InsertObject(upgradeRequiredCacheKey, true)
										.Select(_ => AppUpgradeStatus.UpgradeRequired);
								}

								// An equal version counts as current; only versions strictly older
								// than CurrentVersion get a recommendation.
								if (version.ComparePrecedenceTo(SemVersion.Parse(_appVersionFromService.CurrentVersion, SemVersionStyles.Any)) >= 0)
								{
									// We're ahead or equal to the version available from the server and should not be nagging
									// about updating.
									return Observable.Return(AppUpgradeStatus.UpToDate);
								}

								/*
								* If we've already checked for upgrades against a server version, we shouldn't bother re-nagging this user.
								*/
								var cacheKey = string.Format(CacheKeyFormat, _app.Version, _appVersionFromService.CurrentVersion);

								// A pair that has already been recommended once reports UpToDate;
								// the first time, the key is written and UpgradeRecommended is
								// returned.
								return cache.GetCreatedAt(cacheKey)
									.Select(createdAt => createdAt.HasValue)
									.SelectMany(hasBeenChecked =>
									{
										if (hasBeenChecked)
										{
											return Observable.Return(AppUpgradeStatus.UpToDate);
										}

										// Okay, this is a new version. Let's nag!
										return cache.InsertObject(cacheKey, true)
											.Select(_ => AppUpgradeStatus.UpgradeRecommended);
									});
							});
				});
		}
	}
}
