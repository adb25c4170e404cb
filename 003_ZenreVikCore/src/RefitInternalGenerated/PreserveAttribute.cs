/*
 * Declares an internal, sealed marker attribute with no behaviour of its own. It may be placed on
 * types, members, delegates and enums, and carries two public boolean fields, AllMembers and
 * Conditional.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenreVik.Core.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : System.Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
