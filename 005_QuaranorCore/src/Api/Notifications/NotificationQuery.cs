/*
 * Describes the filters for fetching notifications. Refit can bind the aliased properties as query
 * parameters, while ToString builds the same query by hand. The nullable flags are write-only and
 * are stored as lowercase strings, which the query, Equals and GetHashCode all use. Equality
 * covers every field, so two queries with the same filters compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Refit;

namespace Quaranor.Core.Api.Notifications
{
	public class NotificationQuery : IEquatable<NotificationQuery>
	{
		/// <summary>
		/// AliasAs gives the name Refit uses for this query parameter.
		/// </summary>
		[AliasAs("startDateAfter")]
		public string StartDateAfter { get; set; }

		[AliasAs("endDateAfter")]
		public string EndDateAfter { get; set; }

		[AliasAs("deleted")]
		public string DeletedString { get; private set; }

		/// <summary>
		/// Write-only: true becomes "true", false "false", and null clears the string so the
		/// parameter is left out.
		/// </summary>
		public bool? Deleted
		{
			set => DeletedString = value?.ToString().ToLowerInvariant();
		}

		[AliasAs("unread")]
		public string UnreadString { get; private set; }

		public bool? Unread
		{
			set => UnreadString = value?.ToString().ToLowerInvariant();
		}

		[AliasAs("subscribedOnly")]
		public string SubscribedOnlyString { get; private set; }

		public bool? SubscribedOnly
		{
			set => SubscribedOnlyString = value?.ToString().ToLowerInvariant();
		}

		[AliasAs("categories")]
		public IList<string> Categories { get; set; }

		[AliasAs("channels")]
		public IList<string> Channels { get; set; }

		/// <summary>
		/// Defaults apply to new instances; ToString also falls back to them when the value is set
		/// to empty or null.
		/// </summary>
		[AliasAs("app")]
		public string App { get; set; } = "quaranor-app";

		[AliasAs("locale")]
		public string Locale { get; set; } = "en_US";

		/// <summary>
		/// Builds the query by hand. App and locale always come first, then one entry per category
		/// and channel with repeated keys, then only the optional values that are set. E.g.
		/// Categories {"a","b"} with Unread=true gives
		/// "app=quaranor-app&amp;locale=en_US&amp;categories=a&amp;categories=b&amp;unread=true".
		/// </summary>
		public override string ToString()
		{
			var arguments = new List<string>
			{
				$"app={(!string.IsNullOrEmpty(App) ? App : "quaranor-app")}", $"locale={(!string.IsNullOrEmpty(Locale) ? Locale : "en_US")}",
			};

			// A null list adds nothing, and each item becomes its own repeated key.
			arguments.AddRange((Categories ?? Enumerable.Empty<string>()).Select(category => $"categories={category}"));
			arguments.AddRange((Channels ?? Enumerable.Empty<string>()).Select(channel => $"channels={channel}"));

			if (!string.IsNullOrEmpty(StartDateAfter))
			{
				// Dates are percent-escaped, so for example a "+" in an offset is sent as %2B.
				arguments.Add($"startDateAfter={Uri.EscapeDataString(StartDateAfter)}");
			}

			if (!string.IsNullOrEmpty(EndDateAfter))
			{
				arguments.Add($"endDateAfter={Uri.EscapeDataString(EndDateAfter)}");
			}

			if (!string.IsNullOrEmpty(DeletedString))
			{
				arguments.Add($"deleted={DeletedString}");
			}

			if (!string.IsNullOrEmpty(UnreadString))
			{
				arguments.Add($"unread={UnreadString}");
			}

			if (!string.IsNullOrEmpty(SubscribedOnlyString))
			{
				arguments.Add($"subscribedOnly={SubscribedOnlyString}");
			}

			return string.Join("&", arguments);
		}

		public bool Equals(NotificationQuery other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Lists go through object.Equals, so two list instances holding the same items match
			// only if their type overrides Equals.
			return StartDateAfter == other.StartDateAfter && EndDateAfter == other.EndDateAfter && DeletedString == other.DeletedString && UnreadString == other.UnreadString &&
			       SubscribedOnlyString == other.SubscribedOnlyString && Equals(Categories, other.Categories) && Equals(Channels, other.Channels) && App == other.App && Locale == other.Locale;
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// An exact type check means a subclass instance is never equal to a base-class
			// instance.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((NotificationQuery)obj);
		}

		public override int GetHashCode()
		{
			// ReSharper disable NonReadonlyMemberInGetHashCode
			unchecked
			{
				// Each field folds in by multiplying by 397 and XOR-ing; unchecked lets the
				// product wrap on overflow instead of throwing.
				var hashCode = StartDateAfter != null ? StartDateAfter.GetHashCode() : 0;
				hashCode = (hashCode * 397) ^ (EndDateAfter != null ? EndDateAfter.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (DeletedString != null ? DeletedString.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (UnreadString != null ? UnreadString.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (SubscribedOnlyString != null ? SubscribedOnlyString.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Categories != null ? Categories.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Channels != null ? Channels.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (App != null ? App.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Locale != null ? Locale.GetHashCode() : 0);

				return hashCode;
			}
			// ReSharper restore NonReadonlyMemberInGetHashCode
		}
	}
}
