/*
 * Builds hub content links for contests, mapping known ids to a page and falling back to the
 * contest landing page.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Quaranor.Core;

namespace ZenreVik.Core.Utils
{
	public static class ContestUtils
	{
		private static readonly Dictionary<int, string> ContestUrls = new Dictionary<int, string>
		{
			// Check out the travel page.
			{84, "2015progresstravels"}
		};

		public static string GetContestUrl(Config config, int id)
		{
			var url = config.TodayUrlBase + "hub/#/content/";
			// Any id without a mapping, meaning anything but 84, gets the landing page.
			if (!ContestUrls.ContainsKey(id))
			{
				return url + "ContestEventsLanding";
			}
			return url + ContestUrls[id];
		}
	}
}
