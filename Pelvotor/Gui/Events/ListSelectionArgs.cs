using System;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument for a selection event involving a NWListItem..
    /// </summary>
    ///
    /// <seealso cref="T:Autodesk.Pelvotor.Gui.Events.ListSelectionArgs" />
    public class ListSelectionArgs : EventArgs
    {
        /// <summary>
        /// A flag indicating whether the item concerned is selected
        /// </summary>
        private bool m_selected;

        /// <summary>
        /// The NWListItem that is affected by the event.
        /// </summary>
        private IListItem m_item;

        /// <summary>
        /// Constructor for use by the NWListItem selection event.
        /// </summary>
        ///
        /// <param name="item">     The item. </param>
        /// <param name="selected">    True if the item is selected. </param>
        public ListSelectionArgs(IListItem item, bool selected)
        {
            // The item is held by reference, so reading it later reflects its current state, which
            // may differ from the Selected flag recorded here.
            Item = item;
            // Selected captures the state at the time of the event and does not track later
            // changes.
            Selected = selected;
        }

        /// <summary>
        /// Read/write access to the affected NWListItem.
        /// </summary>
        ///
        /// <value>  The item. </value>
        public IListItem Item
        {
            get { return m_item; }
            // Writable; null is not rejected.
            set { m_item = value; }
        }

        /// <summary>
        /// Read/write access to the selected field.
        /// </summary>
        ///
        /// <value>
        /// True if selected - false if not selected .
        /// </value>
        public bool Selected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }
    }
}
