/*
 * Takes an exception with an optional description and returns a bool.
 */
using System;

namespace Quaranor.Core.Exceptions
{
    public interface IExceptionManager
    {
        bool Handle( Exception exception, string description = null );
    }
}
