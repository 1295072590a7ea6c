/*
 * Event data for MeasurementCreatedEvent, holding the MeasureMarkup given to the constructor. The
 * reference cannot be replaced afterwards.
 */
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class MeasurementCreatedEventArgs : EventArgs
    {
        public MeasurementCreatedEventArgs(MeasureMarkup markup)
        {
            Markup = markup;
        }
        
        public MeasureMarkup Markup { get; private set; }
    }
}
