/*
 * Adapts one .NET HTTP call to the native agent's request tracker. The constructor begins tracking
 * for the URI's absolute form. Each setter keeps the value in a field and forwards a Java-typed
 * copy to the native tracker right away. ReportDone tells the native tracker the request is
 * finished.
 */
using System;
using Java.Util;
using Java.Net;
using Java.Lang;
using System.Collections.Generic;

namespace AlviRel.Agent.Droid
{
	public class HTTPRequestTracker : IHttpRequestTracker
	{
		private AlviRel.Agent.Droid.Binding.IHttpRequestTracker androidTracker;
		private System.Exception exception;

		private int responseCode;
		IEnumerable<KeyValuePair<string, IEnumerable<string>>> responseHeaderFields;
		private string statusLine;

		public HTTPRequestTracker (Uri uri)
		{
			this.androidTracker = AlviRel.Agent.Droid.Binding.Instrumentation.BeginHttpRequest (new URL (uri.AbsoluteUri));
		}

		public System.Exception Exception {
			set {
				this.exception = value;
				// The Java throwable gets only the message, Source and HelpLink. Stack trace and
				// inner exceptions are not carried over.
				var jException = new Java.Lang.Throwable (value.Message);
				jException.Source = value.Source;
				jException.HelpLink = value.HelpLink;
				androidTracker.WithThrowable(jException);
			}
		}

		#region ServerResponse

		/// <summary>
		/// Maps each header name to a Java ArrayList of its values, so Set-Cookie with values a and
		/// b becomes {Set-Cookie: [a, b]}. A header name that appears twice makes Dictionary.Add
		/// throw.
		/// </summary>
		static Java.Util.HashMap ToHeaderFields(IEnumerable<KeyValuePair<string, IEnumerable<string>>> value)
		{
            Dictionary<string,ArrayList> dict = new Dictionary<string, ArrayList>();
			foreach (var pair in value)
			{
			    List<string> arrList=new List<string>();
				foreach (var valueItem in pair.Value)
				{
					arrList.Add(valueItem);
				}
                dict.Add(pair.Key,new ArrayList(arrList));
			}
		    return new Java.Util.HashMap(dict);
		}

		public int ResponseCode {
			set { 
				this.responseCode = value;
				this.androidTracker.WithResponseCode (value);
			}
		}
		public IEnumerable<KeyValuePair<string, IEnumerable<string>>> ResponseHeaderFields {
			set { 
				this.responseHeaderFields = value;
				var jValue = ToHeaderFields (value);
				this.androidTracker.WithResponseHeaderFields(jValue);
			}
		}

		public string StatusLine{
			set { 
				this.statusLine = value;
				this.androidTracker.WithStatusLine (value);
			}
		}

		public void ReportDone()
		{
			androidTracker.ReportDone ();
		}

		#endregion
	}
}
