/*
 * Holds a native session frame returned by Instrumentation.StartSessionFrame, together with the
 * name given there. End forwards to the native frame to close it.
 */
using AlviRel.Agent.Droid.Binding;
using Java.Util;

namespace AlviRel.Agent.Droid
{
    class SessionFrame : ISessionFrame
    {
        private readonly AlviRel.Agent.Droid.Binding.ISessionFrame androidSessionFrame;
        private string sessionFrameName;

        public SessionFrame (AlviRel.Agent.Droid.Binding.ISessionFrame sessionFrame, string name)
        {
            sessionFrameName = name;
            androidSessionFrame = sessionFrame;
        }

        public void End()
        {
            androidSessionFrame.End();
        }
    }
}
