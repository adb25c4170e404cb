// Stand-in for the native monitoring agent behind AlviRel.Agent.Droid.Binding: it writes what it is told to the device log.
using System.Collections.Generic;
using Android.Util;

namespace AlviRel.Agent.Droid.Binding
{
    public interface ISessionFrame
    {
        void End();
    }

    public interface IHttpRequestTracker
    {
        IHttpRequestTracker WithThrowable(Java.Lang.Throwable throwable);
        IHttpRequestTracker WithResponseCode(int code);
        IHttpRequestTracker WithResponseHeaderFields(Java.Util.HashMap headers);
        IHttpRequestTracker WithStatusLine(string statusLine);
        void ReportDone();
    }

    public class AgentConfiguration
    {
        internal string AppKey;

        public static Builder InvokeBuilder() => new Builder();

        public class Builder
        {
            private readonly AgentConfiguration _configuration = new AgentConfiguration();

            public Builder WithAutoInstrument(bool value) => this;
            public Builder WithContext(Android.Content.Context context) => this;
            public Builder WithScreenshotsEnabled(bool value) => this;
            public Builder WithAppKey(string appKey) { _configuration.AppKey = appKey; return this; }
            public AgentConfiguration Build() => new AgentConfiguration { AppKey = _configuration.AppKey };
        }
    }

    public static class ServerCorrelationHeaders
    {
        public static IDictionary<string, IList<string>> Generate() => new Dictionary<string, IList<string>>();
    }

    public static class Instrumentation
    {
        private const string Tag = "AlviRel";

        public static void StartFromHybrid(AgentConfiguration configuration, string type, string version) => Log.Info(Tag, $"start {type} {version} key={configuration.AppKey}");
        public static void StartTimer(string name) => Log.Info(Tag, $"timer start {name}");
        public static void StopTimer(string name) => Log.Info(Tag, $"timer stop {name}");
        public static void ReportMetric(string name, long value) => Log.Info(Tag, $"metric {name}={value}");
        public static void LeaveBreadcrumb(string breadcrumb, int mode) => Log.Info(Tag, $"breadcrumb[{mode}] {breadcrumb}");
        public static void SetUserData(string key, string value) => Log.Info(Tag, $"user data {key}={value}");
        public static void ReportError(Java.Lang.Throwable error, int severity) => Log.Error(Tag, $"error[{severity}] {error.Message}");
        public static void StartNextSession() => Log.Info(Tag, "next session");
        public static ISessionFrame StartSessionFrame(string name) { Log.Info(Tag, $"frame start {name}"); return new Frame(name); }
        public static IHttpRequestTracker BeginHttpRequest(Java.Net.URL url) { Log.Info(Tag, $"http begin {url}"); return new RequestTracker(url.ToString()); }
        public static int CreateCrashReport(string dump, string type) { Log.Error(Tag, $"crash report {type} {dump}"); return 0; }

        private class Frame : ISessionFrame
        {
            private readonly string _name;
            public Frame(string name) { _name = name; }
            public void End() => Log.Info(Tag, $"frame end {_name}");
        }

        private class RequestTracker : IHttpRequestTracker
        {
            private readonly string _url;
            private string _outcome = "";
            public RequestTracker(string url) { _url = url; }
            public IHttpRequestTracker WithThrowable(Java.Lang.Throwable throwable) { _outcome += $" error={throwable.Message}"; return this; }
            public IHttpRequestTracker WithResponseCode(int code) { _outcome += $" code={code}"; return this; }
            public IHttpRequestTracker WithResponseHeaderFields(Java.Util.HashMap headers) => this;
            public IHttpRequestTracker WithStatusLine(string statusLine) => this;
            public void ReportDone() => Log.Info(Tag, $"http done {_url}{_outcome}");
        }
    }
}
