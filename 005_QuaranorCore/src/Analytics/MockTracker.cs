/*
 * Satisfies the tracking interface while recording nothing: each method body is empty and has no
 * side effects. It can stand in for the agent-backed tracker wherever a tracker is injected, for
 * instance in tests. Callers that wrap code in using or read correlation headers still get usable
 * values back.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent;
using Quaranor.Core.Models;

namespace Quaranor.Core.Analytics
{
	public class MockTracker : ITracker
	{
		public void ClearUserProperties()
		{
		}

		public void StartTimer(string name)
		{
		}

		public void StopTimer(string name)
		{
		}

		public IDisposable TrackTiming(string name)
		{
			// Rx's empty disposable does nothing when disposed, so using blocks around TrackTiming
			// still compile and run.
			return System.Reactive.Disposables.Disposable.Empty;
		}

		public void SetUserProperties(User user)
		{
		}

		public void TrackHttpRequest(
			string uri,
			int statusCode,
			string statusLine,
			IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers,
			Exception exception = null)
		{
		}

		public void TrackHttpRequest(
			Uri uri,
			int statusCode,
			string statusLine,
			IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers,
			Exception exception = null)
		{
		}

		public void TrackMetric(string name, long value = 1)
		{
		}

		public void TrackBreadcrumb(string name, BreadcrumbVisibility breadcrumbVisibility = BreadcrumbVisibility.CrashesAndSessions)
		{
		}

		public void TrackLogin()
		{
		}

		public void TrackLogout()
		{
		}

		public void TrackException(Exception exception, ErrorSeverityLevel errorSeverityLevel = ErrorSeverityLevel.INFO)
		{
		}

		/// <summary>
		/// Created once per instance; every read returns the same empty dictionary.
		/// </summary>
		public IDictionary<string, IList<string>> ServerCorrelationHeaders { get; } =
			new Dictionary<string, IList<string>>();
	}
}
