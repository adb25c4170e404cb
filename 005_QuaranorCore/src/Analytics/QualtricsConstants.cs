/*
 * Holds the brand, zone and intercept identifiers used for Qualtrics as constant strings.
 */
namespace Quaranor.Core.Analytics
{
    public static class QualtricsConstants
    {
        public const string BrandId = "BRAND_ID_PLACEHOLDER";
        public const string ZoneId = "ZONE_ID_PLACEHOLDER";
        public const string InterceptId = "INTERCEPT_ID_PLACEHOLDER";
    }
}
