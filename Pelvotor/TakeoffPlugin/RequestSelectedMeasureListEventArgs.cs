/*
 * A request that starts empty: a handler fills SelectedMarkups, which stays null when no handler
 * answers.
 */
using System.Collections.Generic;
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class RequestSelectedMeasureListEventArgs : EventArgs
    {
        public List<MeasureMarkup> SelectedMarkups { get; set; }
    }
}
