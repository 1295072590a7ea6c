using System;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// Wraps one child LogControl, reports child and scroll changes as logic-change events, and
    /// answers the child's help requests when the child has no help of its own.
    /// </summary>
    public class LogControlHolder : LogControl
    {
        private LogControl  contents;
        private bool        scrolling;

        public LogControlHolder()
                             : base()
        { }

        /// <summary>
        /// Handles event inputs and converts those applicable for this object.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">All event argument objects should derive from EventArgs</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            base.EventReceiver(sender, e);
        }

        /// <summary>
        /// Gets/sets the Control/LogControl contained within the holder object.
        /// Depending on the implementation type of the holder, it may contain
        /// either a Control, or a LogControl.
        /// </summary>
        public LogControl ChildControl
        {
            get
            {
                return contents;
            }
            set
            {
                // Assigning the same child again does nothing, so the help handler is never
                // subscribed twice.
                if (contents != value)
                {
                    if (contents != null)
                    {
                        // Unsubscribe from the old child before replacing it, so a detached
                        // control no longer routes help here.
                        contents.OverrideHelpEvent -= new OverrideHelpHandler(OnChildHelpRequest);
                    }

                    contents = value;
                    // The change is announced before the new child's help handler is attached. The
                    // argument may be null when the child is cleared.
                    OnLogicChanged(this, new ControlHolderArgs(ControlHolderArgs.EventType.ControlChanged, contents));

                    if (value != null)
                    {
                        value.OverrideHelpEvent += new OverrideHelpHandler(OnChildHelpRequest);
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets whether the contained control should be placed within an object which
        /// can displayscrollbars.
        /// </summary>
        public bool AutoScroll
        {
            get
            {
                return scrolling;
            }
            set
            {
                // An event is raised only when the value actually changes.
                if (scrolling != value)
                {
                    scrolling = value;
                    OnLogicChanged(this, new ControlHolderArgs(ControlHolderArgs.EventType.AutoScroll, scrolling));
                }
            }
        }

        private void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
        {
            // A request already handled elsewhere is left alone.
            if (e.Handled)
            {
                return;
            }

            // Falls back to the holder's own help when the child has no help file or no help ID.
            // Otherwise the request is left unhandled for the child's own help.
            if (sender.HelpFile == String.Empty || 
                String.IsNullOrEmpty(sender.HelpID))
            {
                ShowHelp();
                e.Handled = true;
            }
        }
    }
}
