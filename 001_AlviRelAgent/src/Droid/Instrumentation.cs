/*
 * Static entry points for the agent. InitWithConfiguration builds the configuration, starts the
 * native agent in hybrid mode with the given type and version, then registers the CLR exception
 * handler. The other methods forward timers, metrics, breadcrumbs, user data, errors and session
 * calls to the native binding.
 */
using System;
using Android.App;
using Android.Runtime;
using Java.Lang;

namespace AlviRel.Agent.Droid
{
	public class Instrumentation
	{
		public static void InitWithConfiguration (IAgentConfiguration iConfig, string hybridAgentType, string hybridAgentVersion)
		{
			// The cast throws InvalidCastException for any IAgentConfiguration other than this
			// platform's AgentConfiguration.
			var config = (AgentConfiguration)iConfig;
			var configuration = config.Build ();

			AlviRel.Agent.Droid.Binding.Instrumentation.StartFromHybrid (configuration, hybridAgentType, hybridAgentVersion);
			// Until this line runs, unhandled CLR exceptions are not sent as crash reports.
			new ADExceptionHandler ().Register ();
		}

		public static void StartTimerWithName (string name)
		{
			AlviRel.Agent.Droid.Binding.Instrumentation.StartTimer (name);
		}

		public static void StopTimerWithName (string name)
		{
			AlviRel.Agent.Droid.Binding.Instrumentation.StopTimer (name);
		}

		public static void ReportMetricWithName (string name, long value)
		{
			AlviRel.Agent.Droid.Binding.Instrumentation.ReportMetric (name, value);
		}

		public static void LeaveBreadcrumb (string breadcrumb, BreadcrumbVisibility mode = BreadcrumbVisibility.CrashesOnly)
		{
			int jMode;

			// Maps the enum to the native integer mode. CrashesOnly is 0, CrashesAndSessions is 1,
			// and any other value falls back to 0.
			if (mode == BreadcrumbVisibility.CrashesOnly) {
				jMode = 0;
			} else if (mode == BreadcrumbVisibility.CrashesAndSessions) {
				jMode = 1;
			} else {
				jMode = 0;
			}

			AlviRel.Agent.Droid.Binding.Instrumentation.LeaveBreadcrumb (breadcrumb, jMode);
		}

		public static void SetUserData (string key, string value)
		{
			AlviRel.Agent.Droid.Binding.Instrumentation.SetUserData (key, value);
		}

		public static void RemoveUserData (string key)
		{
			// Removal is expressed as setting the key's value to null in the native agent.
			AlviRel.Agent.Droid.Binding.Instrumentation.SetUserData (key, null);
		}

		public static void ReportError (System.Exception exception, int severity)
		{
			AlviRel.Agent.Droid.Binding.Instrumentation.ReportError (Java.Lang.Throwable.FromException (exception), severity);
		}


        public static void StartNextSession()
        {
			AlviRel.Agent.Droid.Binding.Instrumentation.StartNextSession();
        }

		public static ISessionFrame StartSessionFrame(string sessionFrameName)
		{
			// The native frame is wrapped with its name, and callers close it through
			// ISessionFrame.End.
			return new SessionFrame(AlviRel.Agent.Droid.Binding.Instrumentation.StartSessionFrame(sessionFrameName), sessionFrameName);
		}
	}
}
