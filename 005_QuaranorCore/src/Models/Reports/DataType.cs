/*
 * Holds the lowercase names of report data types: string, date, number, decimal, percent and
 * boolean.
 */
namespace Quaranor.Core.Models.Reports
{
    public static class DataType
    {
        public const string String = "string";

        public const string Date = "date";

        public const string Number = "number";

        public const string Decimal = "decimal";

        public const string Percent = "percent";

        public const string Boolean = "boolean";
    }
}
