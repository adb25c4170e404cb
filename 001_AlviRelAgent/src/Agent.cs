/*
 * Exposes the agent's API as plain static calls and hands each one to a matching member under
 * Droid, so callers never name the platform types. InitWithConfiguration first copies the
 * configuration flag and this assembly's version into static fields, then passes the
 * configuration, the hybrid type and that version on. The factory classes return Droid
 * implementations behind the small interfaces declared here. CrashReport turns an exception and
 * the app info into a flat JSON object.
 */
using System;
using System.Collections.Generic;

namespace AlviRel.Agent
{
	public enum BreadcrumbVisibility
	{
		CrashesOnly,
		CrashesAndSessions,
	}

	public interface IAgentConfiguration
	{
		bool EnableAggregateExceptionReporting { get; }
	}

	public interface ISessionFrame
	{
		void End ();
	}

	public interface IHttpRequestTracker
	{
		Exception Exception { set; }
		int ResponseCode { set; }
		string StatusLine { set; }
		IEnumerable<KeyValuePair<string, IEnumerable<string>>> ResponseHeaderFields { set; }
		void ReportDone ();
	}

	/// <summary>
	/// The platform-neutral face of the agent; each call goes to the Android agent.
	/// </summary>
	public static class Instrumentation
	{
		public const string HybridAgentType = "Xamarin";

		/// <summary>
		/// Copied from the configuration by InitWithConfiguration; until that runs it keeps the
		/// default false.
		/// </summary>
		public static bool enableAggregateExceptionReporting;

		public static string appInfo;

		public static void InitWithConfiguration (IAgentConfiguration config)
		{
			enableAggregateExceptionReporting = config.EnableAggregateExceptionReporting;
			appInfo = typeof (Instrumentation).Assembly.GetName ().Version.ToString ();
			// Runs after both fields are set, so the version passed on is the same one stored in
			// appInfo.
			Droid.Instrumentation.InitWithConfiguration (config, HybridAgentType, appInfo);
		}

		public static void StartTimerWithName (string name) => Droid.Instrumentation.StartTimerWithName (name);

		public static void StopTimerWithName (string name) => Droid.Instrumentation.StopTimerWithName (name);

		public static void ReportMetricWithName (string name, long value) => Droid.Instrumentation.ReportMetricWithName (name, value);

		/// <summary>
		/// With no mode given, the breadcrumb is marked CrashesOnly.
		/// </summary>
		public static void LeaveBreadcrumb (string breadcrumb, BreadcrumbVisibility mode = BreadcrumbVisibility.CrashesOnly) => Droid.Instrumentation.LeaveBreadcrumb (breadcrumb, mode);

		public static void SetUserData (string key, string value) => Droid.Instrumentation.SetUserData (key, value);

		public static void RemoveUserData (string key) => Droid.Instrumentation.RemoveUserData (key);

		/// <summary>
		/// The level crosses as its integer value, so the order of members in ErrorSeverityLevel
		/// decides the number sent.
		/// </summary>
		public static void ReportError (Exception exception, ErrorSeverityLevel level) => Droid.Instrumentation.ReportError (exception, (int)level);

		public static void StartNextSession () => Droid.Instrumentation.StartNextSession ();

		/// <summary>
		/// The caller owns the returned frame and closes it with End.
		/// </summary>
		public static ISessionFrame StartSessionFrame (string name) => Droid.Instrumentation.StartSessionFrame (name);
	}

	public static class AgentConfiguration
	{
		public static IAgentConfiguration Create (string appKey) => new Droid.AgentConfiguration (appKey);
	}

	public static class HTTPRequestTracker
	{
		public static IHttpRequestTracker Create (Uri uri) => new Droid.HTTPRequestTracker (uri);
	}

	public static class ServerCorrelationHeaders
	{
		public static IDictionary<string, IList<string>> Generate => Droid.ServerCorrelationHeaders.Generate;
	}

	public static class AgentUtilities
	{
		public static void ValidateAppKey (string appKey)
		{
			// A key of spaces only, such as "  ", is rejected just like null or "".
			if (string.IsNullOrWhiteSpace (appKey))
				throw new ArgumentException ("The app key must not be empty.", nameof (appKey));
		}
	}

	public class CrashReport
	{
		private readonly Exception exception;
		private readonly string appInfo;

		public CrashReport (Exception exception, string appInfo)
		{
			this.exception = exception;
			this.appInfo = appInfo;
		}

		/// <summary>
		/// Every value is a string; a StackTrace that was never set is written as JSON null, and a
		/// null exception fails at GetType.
		/// </summary>
		public string ToJson () => System.Text.Json.JsonSerializer.Serialize (new Dictionary<string, string> {
			["type"] = exception.GetType ().FullName,
			["message"] = exception.Message,
			["stackTrace"] = exception.StackTrace,
			["appInfo"] = appInfo,
		});
	}
}
