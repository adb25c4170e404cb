/*
 * Static Regex instances, each built once and reused; the email and phone patterns must match the
 * whole input, ignoring case.
 */
using System.Text.RegularExpressions;

namespace Quaranor.Core.Utils
{
    public class RegexUtils
    {
        public static readonly Regex EmailRegex = new Regex(@"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);

        public static readonly Regex PhoneRegex = new Regex(@"^[\dNx#*,;\+\-\(\)\. ]+$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Unanchored, so it finds the pattern inside longer text, e.g. "12.345" in "code 12.345b".
        /// </summary>
        public static readonly Regex BusinessCenterRegex = new Regex(@"\d+\.\d\d\d");
    }
}
