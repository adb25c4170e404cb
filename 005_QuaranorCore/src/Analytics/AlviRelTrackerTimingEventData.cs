/*
 * Times a named span: the constructor starts the agent timer and Dispose stops the timer with the
 * same name.
 */
using System;
using AlviRel.Agent;

namespace Quaranor.Core.Analytics
{
	public sealed class AlviRelTrackerTimingEventData : IDisposable
	{
		private readonly string _name;

		public AlviRelTrackerTimingEventData(string name)
		{
			_name = name;

			Instrumentation.StartTimerWithName(_name);
		}

		public void Dispose()
		{
			Instrumentation.StopTimerWithName(_name);
		}
	}
}
