/*
 * Sends CLR crashes to the native Android agent. Register hooks both the unobserved-task and
 * Android unhandled-exception events. Report unwraps an AggregateException into its inner
 * exceptions when the agent flag allows it. ReportSingleException turns each exception into a JSON
 * crash report for CrashReporter, and logs any failure while doing so instead of rethrowing it.
 */
using System;
using Android.Runtime;
using Java.Lang;
using System.Threading.Tasks;
using AlviRel.Agent.Droid.Binding;
using Java.Util;

namespace AlviRel.Agent.Droid
{
	public class ADExceptionHandler
	{
		public void Register ()
		{
			TaskScheduler.UnobservedTaskException += (sender, e) => {
				Report (e.Exception);
			};
			AndroidEnvironment.UnhandledExceptionRaiser += (s, e) => {
				Report (e.Exception);
			};
		}

		private void Report (System.Exception exception)
		{
			var ae = exception as AggregateException;

			// An AggregateException produces no report in two cases: when the flag is off, and
			// when InnerExceptions is null. In neither case is the wrapper itself reported.
			if (ae != null) {
				var shouldReportInnerExceptions = AlviRel.Agent.Instrumentation.enableAggregateExceptionReporting;
				if (ae.InnerExceptions != null) {
					// we only want to report each inner exception
					if (shouldReportInnerExceptions) {
						foreach (var nestedException in ae.InnerExceptions) {
							ReportSingleException (nestedException);
						}
					}
				}
			} else {
				ReportSingleException (exception);
			}
		}

		private void ReportSingleException (System.Exception exception)
		{
			try {
				var report = new CrashReport (exception, AlviRel.Agent.Instrumentation.appInfo);
				AlviRel.Agent.Droid.CrashReporter.CreateCrashReport (report.ToJson ());
			} catch (System.Exception e) {
				Console.WriteLine ("E/AlviRel: Couldn't create crash report. Exception: {0}", e);
			}
		}
	}
}
