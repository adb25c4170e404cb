/*
 * Adapts the app's tracking interface to the AlviRel agent. Almost every member forwards straight
 * to a static Instrumentation call, so no state is kept in the instance. HTTP calls are reported
 * through a per-request tracker object that is filled in and then finished. User details are
 * written as a fixed set of keyed properties, and a null value removes a key instead of storing
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AlviRel.Agent;
using Quaranor.Core.Models;

namespace Quaranor.Core.Analytics
{
	[SuppressMessage("Potential Code Quality Issues", "RECS0082: Parameter has the same name as a member and hides it")]
	[SuppressMessage("ReSharper", "ParameterHidesMember")]
	public class AlviRelTracker : ITracker
	{
		/// <summary>
		/// Expression-bodied, so the agent's header set is read afresh on every access rather than
		/// cached here.
		/// </summary>
		public IDictionary<string, IList<string>> ServerCorrelationHeaders => AlviRel.Agent.ServerCorrelationHeaders.Generate;

		public void TrackMetric(string name, long value = 1)
		{
			Instrumentation.ReportMetricWithName(name, value);
		}

		public void TrackBreadcrumb(string name, BreadcrumbVisibility breadcrumbVisibility = BreadcrumbVisibility.CrashesAndSessions)
		{
			Instrumentation.LeaveBreadcrumb(name, breadcrumbVisibility);
		}

		public void TrackHttpRequest(
			string uri,
			int statusCode,
			string statusLine,
			IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers,
			Exception exception = null)
		{
			// Uri's constructor throws on a null, relative or malformed string before anything is
			// reported.
			TrackHttpRequest(new Uri(uri), statusCode, statusLine, headers, exception);
		}

		public void TrackHttpRequest(
			Uri uri,
			int statusCode,
			string statusLine,
			IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers,
			Exception exception = null)
		{
			// Status, line and headers are assigned first and ReportDone is called last, after
			// every field is set.
			var httpRequestTracker = HTTPRequestTracker.Create(uri);

			httpRequestTracker.ResponseCode = statusCode;
			httpRequestTracker.StatusLine = statusLine;
			httpRequestTracker.ResponseHeaderFields = headers;

			// Non-null pattern: with no exception the tracker's Exception is left unassigned.
			if (exception is {})
			{
				httpRequestTracker.Exception = exception;
			}

			httpRequestTracker.ReportDone();
		}

		public void TrackException(Exception exception, ErrorSeverityLevel errorSeverityLevel = ErrorSeverityLevel.INFO)
		{
			Instrumentation.ReportError(exception, errorSeverityLevel);
		}

		public void TrackLogin()
		{
			TrackBreadcrumb("Login");
		}

		public void TrackLogout()
		{
			TrackBreadcrumb("Logout");
			// The Logout breadcrumb is left before the next session is started.
			Instrumentation.StartNextSession();
		}

		public void StartTimer(string name)
		{
			Instrumentation.StartTimerWithName(name);
		}

		public void StopTimer(string name)
		{
			Instrumentation.StopTimerWithName(name);
		}

		public IDisposable TrackTiming(string name)
		{
			// Starts the timer now; disposing the result stops the timer of the same name, so a
			// using block times its body.
			return new AlviRelTrackerTimingEventData(name);
		}

		public void SetUserProperties(User user)
		{
			// A null user clears every property instead of leaving the previous user's values in
			// place.
			if (user is null)
			{
				ClearUserProperties();

				return;
			}

			SetUserId(user.Id);
			SetUserProperty("currency_code", user.Currency);
			SetUserProperty("customer_status_type", user.Status);
			SetUserProperty("customer_type", user.CustomerType);
			SetUserProperty("locale", user.Locale);
			SetUserProperty("price_type", user.PriceType);
			SetUserProperty("title_code", user.Title);
		}

		public void ClearUserProperties()
		{
			// Passing null to each key routes every call to RemoveUserData, covering the same
			// seven keys that SetUserProperties writes.
			SetUserId(null);
			SetUserProperty("currency_code", null);
			SetUserProperty("customer_status_type", null);
			SetUserProperty("customer_type", null);
			SetUserProperty("locale", null);
			SetUserProperty("price_type", null);
			SetUserProperty("title_code", null);
		}

		private static void SetUserId(string userId)
		{
			SetUserProperty("user_id", userId);
		}

		private static void SetUserProperty(string key, string value)
		{
			// A null field removes its key, so a user whose Locale is null also wipes a locale
			// stored for an earlier user.
			if (!(value is null))
			{
				Instrumentation.SetUserData(key, value);
			}
			else
			{
				Instrumentation.RemoveUserData(key);
			}
		}
	}
}
