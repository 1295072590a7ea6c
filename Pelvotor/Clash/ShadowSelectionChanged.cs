/*
 * Declares a Prism event carrying EventArgs, and an args type that adds a selection_changed flag.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Microsoft.Practices.Prism.Events;
    using System;

    public class ShadowSelectionChanged : CompositePresentationEvent<EventArgs>
    {
    }

    public class ShadowSelectionChangedEventArgs : EventArgs
    {
        public bool selection_changed;
    }
}
