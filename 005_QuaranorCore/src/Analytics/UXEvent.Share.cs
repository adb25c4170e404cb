/*
 * Logs share actions as the single event Share_V1. Context names the channel (Email, Sms or
 * Other), and With_Photo records whether a photo was attached. When no tracker is passed, each
 * public method resolves an IUXTracker through InjectorHelper.
 */
using System.Collections.Generic;

namespace Quaranor.Core.Analytics
{
    public static partial class UXEvent
    {
        public struct Share
        {
            const string EVENT = "Share_V1";
            const string EVENT_PARAMERTER_WITH_PHOTO = "With_Photo";

            public static void Email( bool hasPhotoAttached, IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Email", hasPhotoAttached, EVENT );
            }

            public static void Sms( bool hasPhotoAttached, IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Sms", hasPhotoAttached, EVENT );
            }

            public static void Other( bool hasPhotoAttached, IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Other", hasPhotoAttached, EVENT );
            }

            private static void RecordEvent( IUXTracker tracker, string context, bool hasPhotoAttached, string logEvent )
            {
                // Booleans go out as uppercase strings; for example, Sms(true) logs Share_V1 with
                // Context => Sms and With_Photo => TRUE.
                var parameters = new Dictionary<string, string>
                {
                    {EVENT_PARAMERTER_CONTEXT, context },
                    {EVENT_PARAMERTER_WITH_PHOTO, hasPhotoAttached ? "TRUE" : "FALSE" },
                };

                tracker.LogEvent( logEvent, parameters );
            }
        }
    }
}
