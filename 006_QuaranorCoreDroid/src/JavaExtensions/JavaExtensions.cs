/*
 * Adds an extension that turns a .NET string into a Java.Lang.String by copying its characters.
 */
using System;

namespace Quaranor.Core.Droid.JavaExtensions
{
    public static class JavaExtensions
    {
        public static Java.Lang.String ToJavaString(this string str) {
            return new Java.Lang.String(str.ToCharArray());
        }
    }
}
