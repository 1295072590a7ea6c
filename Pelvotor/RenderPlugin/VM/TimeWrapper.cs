/*
 * Holds a time of day with its display text, and lists every quarter hour of one day.
 */
using System;
using System.Linq;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class TimeWrapper
    {
        public TimeSpan Span { get; set; }
        public string Display { get; set; }

        public TimeWrapper[] GetTimeInDay()
        {
            // 24 hours times minutes 0, 15, 30, 45 gives 96 entries in hour order. Display uses
            // the current culture's short time format.
            return 0.To(23)
                .SelectMany(hour => 0.To(59, 15), (hour, minute) => new TimeWrapper()
                {
                    Span = new TimeSpan(hour, minute, 0),
                    Display = DateTime.Today.AddHours(hour).AddMinutes(minute).ToShortTimeString()
                }).ToArray();
        }
    }
}
