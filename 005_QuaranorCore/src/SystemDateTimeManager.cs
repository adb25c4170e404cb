/*
 * Supplies the real local clock time, with its offset, to IDateTimeManager consumers.
 */
using System;

namespace Quaranor.Core
{
    public class SystemDateTimeManager : IDateTimeManager
    {
        public DateTimeOffset Now => DateTimeOffset.Now;
    }
}
