/*
 * Holds the snake_case keys under which user attributes are recorded for analytics: user id,
 * locale, currency, price type, title, and customer type and status.
 */
namespace Quaranor.Core.Analytics
{
    public static class UserPropertyConstants
    {
        public const string CurrencyCode = "currency_code";
        public const string CustomerStatusType = "customer_status_type";
        public const string CustomerType = "customer_type";
        public const string Locale = "locale";
        public const string PriceType = "price_type";
        public const string TitleCode = "title_code";
        public const string UserId = "user_id";
    }
}
