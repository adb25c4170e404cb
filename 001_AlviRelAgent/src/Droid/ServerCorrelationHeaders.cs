/*
 * Generate returns one dictionary of correlation headers. The native agent produces it once at
 * static initialization, and every read shares it.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Droid.Binding;

namespace AlviRel.Agent.Droid
{
	public class ServerCorrelationHeaders
	{
		public static IDictionary<String, IList<String>> Generate {
			get {
				return headers;
			}
		}

		private static readonly IDictionary<String, IList<String>> headers = AlviRel.Agent.Droid.Binding.ServerCorrelationHeaders
			.Generate();
	}
}
