/*
 * Passes a JSON crash dump to the native agent, tagged with the fixed type "clrCrashReport", and
 * returns its integer result.
 */
using AlviRel.Agent.Droid.Binding;
using Java.Util;

namespace AlviRel.Agent.Droid
{
	public class CrashReporter
	{
		public static int CreateCrashReport (string crashDump)
		{
			return AlviRel.Agent.Droid.Binding.Instrumentation.CreateCrashReport (crashDump, "clrCrashReport");
		}
	}
}
