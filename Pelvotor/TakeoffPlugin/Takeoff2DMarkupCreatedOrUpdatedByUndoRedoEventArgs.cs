/*
 * Wraps the read-only list of markups that undo or redo created or updated. The list is stored
 * exactly as it was passed in, which may be null.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEventArgs : EventArgs
    {
        public Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEventArgs(IReadOnlyList<Takeoff2DMarkup> markups)
        {
            Markups = markups;
        }

        public IReadOnlyList<Takeoff2DMarkup> Markups { get; private set; }
    }
}
