/*
 * Supplies the current UTC time through IDateTime by reading DateTime.UtcNow on each access.
 */
using System;

namespace Pelvotor.Glue.Rest
{
    public class DateTimeImpl : IDateTime
    {
        public DateTime UtcNow
        {
            get
            {
                return DateTime.UtcNow;
            }
        }

    }
}
