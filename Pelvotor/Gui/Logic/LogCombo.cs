using Autodesk.Pelvotor.Gui.Events;

using System;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// LogCombo is a LogListControl that has editable items and drops down lists
    /// of the ListItems.
    /// </summary>
    public class LogCombo : LogListControl
    {
        public LogCombo()
        { }

        public LogCombo(bool sortedList)
                   : base(sortedList)
        { }

        #region Public Interface *************************************************

        /// <summary>
        /// Handles event inputs and converts those applicable for this object.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">All event argument objects should derive from EventArgs</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            // Only DropDownArgs are consumed here. Everything else goes to the base list handling.
            DropDownArgs eventArg = e as DropDownArgs;
            if (eventArg != null)
            {
                // The combo itself is passed as sender, not the original sender, so DropDown
                // handlers always receive this LogCombo.
                OnDropDown(this, e);
            }
            else
            {
                base.EventReceiver(sender, e);
            }
        }

        #endregion Public Interface *********************************************

        #region Event Triggers ***************************************************

        protected void OnDropDown(object o, EventArgs e)
        {
            // With no subscribers the drop-down request is dropped.
            if (DropDown != null)
            {
                DropDown(o, e);
            }
        }

        #endregion Event Triggers ************************************************

        #region Events ***********************************************************

        /// <summary>
        /// DropDown Event class is a simple event type.  This class refects the
        /// user's input to show or hide an editable dropdown list of items.
        /// </summary>		
        public event EventHandler DropDown;

        #endregion Events *******************************************************
    }
}
