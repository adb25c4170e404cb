using System;

namespace Quaranor.Core.CoreExtensions
{
    public static class CoreExtension
    {
        /// <summary>Parses an enum member by name, ignoring case.</summary>
        public static T GetEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
