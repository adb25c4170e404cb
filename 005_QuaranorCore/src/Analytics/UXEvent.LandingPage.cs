/*
 * Logs landing page and bottom tab taps as UX analytics events. Each public method uses the
 * tracker it is given or, when none is passed, resolves an IUXTracker through InjectorHelper. It
 * then hands a fixed context string to RecordEvent. Every tap logs the same event name,
 * LANDING_PAGE_EVENT_V1, so the tapped item is told apart only by the Context parameter. The key
 * for that parameter comes from the UXEvent partial class.
 */
using System.Collections.Generic;

namespace Quaranor.Core.Analytics
{
    public static partial class UXEvent
    {        
        public struct LandingPage
        {
            /// <summary>
            /// Shared by all ten tap methods; changing it renames every event this struct logs.
            /// </summary>
            const string EVENT = "LANDING_PAGE_EVENT_V1";

            public static void TappedShareProduct( IUXTracker tracker = null )
            {
                // Passing a tracker skips the injector lookup, so callers can supply their own
                // IUXTracker.
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Share_Product", EVENT );
            }

            public static void TappedSendWebsiteLink( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Send_Website_Link", EVENT );
            }

            public static void TappedShareArticle( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Share_Article", EVENT );
            }

            public static void TappedPresentation( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Presentations", EVENT );
            }

            public static void TappedSendEnrollmentLink( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Send_Enrollment_Link", EVENT );
            }

            public static void TappedPriceLists( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Price_Lists", EVENT );
            }

            public static void TappedLeadList( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Lead_List", EVENT );
            }

            public static void TappedNotification( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Notifications", EVENT );
            }

            // bottom tab menu events
            public static void TappedHomeTab( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Home_Tab", EVENT);
            }

            /// <summary>
            /// Differs from TappedLeadList only by its context, Lead_List_Tab versus Lead_List.
            /// </summary>
            public static void TappedLeadListTab( IUXTracker tracker = null )
            {
                tracker = tracker ?? InjectorHelper.Get<IUXTracker>();

                RecordEvent( tracker, "Lead_List_Tab", EVENT );
            }

            private static void RecordEvent( IUXTracker tracker, string context, string logEvent )
            {
                // Builds a one-entry parameter map; for example, TappedHomeTab logs
                // LANDING_PAGE_EVENT_V1 with Context => Home_Tab.
                var parameters = new Dictionary<string, string>
                {
                    {EVENT_PARAMERTER_CONTEXT, context }
                };

                tracker.LogEvent( logEvent, parameters );
            }
        }
    }
}
