/*
 * Holds one notification update request: app and locale as the query, and a list of update items
 * as the JSON body. ToString joins query and body, and Equals compares those strings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quaranor.Core.Api.Notifications
{
	public struct NotificationUpdateInput : IEquatable<NotificationUpdateInput>
	{
		public string App;
		public string Locale;
		public IList<NotificationUpdateBody> Body;

		public string ToBody()
		{
			// A null or empty Body throws, so ToString and Equals throw too unless both inputs
			// have items.
			if (Body is null || Body.Count == 0)
			{
				throw new ArgumentException($"{nameof(Body)} must be assigned");
			}

			return JsonConvert.SerializeObject(Body, new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore,
			});
		}

		public string ToQuery()
		{
			var arguments = new List<string>();

			// Empty or null App and Locale fall back to the same defaults as NotificationQuery.
			arguments.Add($"app={(!string.IsNullOrEmpty(App) ? App : "quaranor-app")}");
			arguments.Add($"locale={(!string.IsNullOrEmpty(Locale) ? Locale : "en_US")}");

			return string.Join("&", arguments);
		}

		public override string ToString() => ToQuery() + "\n" + ToBody();

		public bool Equals(NotificationUpdateInput other)
		{
			return string.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			if (obj is NotificationUpdateInput input)
			{
				return Equals(input);
			}

			return false;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Hashes the strings that Equals compares, so equal inputs hash alike.
				var hashCode = ToQuery().GetHashCode();
				hashCode = (hashCode * 397) ^ (Body != null && Body.Count > 0 ? ToBody().GetHashCode() : 0);
				
				return hashCode;
			}
		}
	}
}
