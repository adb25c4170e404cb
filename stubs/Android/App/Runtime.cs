// Stand-in for Android.Runtime: the runtime's unhandled-exception hook (raised by the device host), handle
// ownership and the binding attributes; and for Android.Util.Log.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Imitates Android.Runtime's binding attributes, handle ownership and unhandled-exception
    /// event, and Android.Util.Log, which here prints each entry to standard error and keeps it in
    /// Lines rather than writing to logcat.
    /// </summary>
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        public static bool RaiseUnhandled(Exception e)
        {
            var args = new RaiseThrowableEventArgs(e);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }
}

namespace Android.Util
{
    /// <summary>The device log: one line per entry on standard error, kept in memory as well.</summary>
    public static class Log
    {
        public static readonly System.Collections.Concurrent.ConcurrentQueue<string> Lines = new System.Collections.Concurrent.ConcurrentQueue<string>();

        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        private static int Write(string level, string tag, string msg)
        {
            var line = $"{level}/{tag}: {msg}";
            Lines.Enqueue(line);
            System.Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}
