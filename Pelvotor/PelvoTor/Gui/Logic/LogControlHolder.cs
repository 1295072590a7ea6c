using System;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Utilities;
using PelvoTor.Api.Logging;
using System.Windows.Forms;

namespace PelvoTor.Gui.Logic
{
    /// <summary>
    ///          General control for holding another logical control.
    ///          
    ///          Used as the root control for any dialog/pane/etc.
    /// </summary>
    public class LogControlHolder : LogControl
    {
        #region Member Variables

        /// <summary>
        /// Only this holder subscribes to the held control's help event; it is removed when the
        /// child is replaced.
        /// </summary>
        private LogControl contents;    /// <summary> The held control </summary>
        private bool scrolling;         /// <summary> Auto scrolling? </summary>

        #endregion

        #region Constructor

        /// <summary>
        ///          Constructor.
        /// </summary>
        public LogControlHolder()
        {
        }

        /// <summary>
        ///          Receives an event is sent from this or another logical holder.
        /// </summary>
        /// <param name="sender">The control sending the event.</param>
        /// <param name="e">The arguments for the event.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            base.EventReceiver(sender, e);
        }

        #endregion
        
        #region Logic Holder Methods

        /// <summary>
        ///          The sub control to be displayed; set to null to set to empty.
        /// </summary>
        public LogControl ChildControl
        {
            set
            {
                // Assigning the same control again is a no-op and raises no event.
                if (contents != value)
                {
                    // It's different so make the change then throw the "changed" event.

                    // Clear the previous held control's help events first.
                    if (contents != null)
                    {
                        // Unsubscribes the old child so a replaced control no longer sends help
                        // requests through this holder.
                        contents.OverrideHelpEvent -= OnChildHelpRequest;
                    }

                    // Set the new control.
                    contents = value;

                    // Call the method that catches the event, passing it the nature
                    // of the event and the value of the particular event.
                    OnLogicChanged(
                        this, 
                        new ControlHolderArgs(ControlHolderArgs.EventType.ControlChanged, contents));

                    // Register for the new one.
                    if (value != null)
                    {
                        // Subscribes after OnLogicChanged has run, so the child's help requests
                        // come here only after listeners have seen the change.
                        value.OverrideHelpEvent += OnChildHelpRequest;
                    }
                }
            }
            get
            {
                return contents;
            }
        }

        /// <summary>
        ///          Should the container automatically scroll it's child control to 
        ///          make sure it fits (if the window is too small).
        /// </summary>
        public bool AutoScroll
        {
            get
            {
                return scrolling;
            }
            set
            {
                // Assigning the same value again raises no event.
                if (scrolling != value)
                {
                    scrolling = value;

                    // Call the method that catches the event, passing it the nature
                    // of the event and the value of the particular event.
                    OnLogicChanged(
                        this, 
                        new ControlHolderArgs(ControlHolderArgs.EventType.AutoScroll, scrolling));
                }
            }
        }

        #endregion

        #region Help System Methods

        // This isn't strictly correct; but the idea is to pretend that
        // the holder is transparent as far as the help is concerned, 
        // Without this method, the held control would fire the help to whoever's
        // connected to the Holder (ie. no one). With it, the Holder told us about
        // the help, so we can ask the contained control about it...
        private void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
        {
            // The first handler to set Handled stops the request here.
            if (e.Handled)
                return;


            // This should be handled by the child control, but just in case dozens of
            // other containers all assume that someone else will do this...

            if (sender.HelpFile == string.Empty || sender.HelpID == 0)
            {
                // Used only when the sender has no help file or a zero help ID. The holder then
                // shows its own help and marks the request handled.
                ShowHelp();
                e.Handled = true;
            }
        }
        #endregion
    }
}
