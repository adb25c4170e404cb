/*
 * Enumerates the kinds of contact history entries, such as calls, emails, texts, notes, reminders,
 * receipts, lead changes and shared items.
 */
namespace CustomerConnect.Core.Enums
{
    public enum HistoryKind
    {
        Call,
        Email,
        EnrollmentLinkSent,
        LeadCreated,
        LeadNote,
        LeadProgressChanged,
        Navigate,
        PresentationShared,
        PresentationViewed,
        PriceListShared,
        ProductCategoryShared,
        ProductListShared,
        ProductShared,
        PwpUrlShared,
        Receipt,
        Reminder,
        ShareArticleShared,
        Text,
        User
    }
}
