using System;

using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// A base interface to share common elements for all members of the list 
    /// control family.
    /// </summary>
    public interface IListItem : IComparable<IListItem>
    {
        #region Properties

        /// <summary>
        /// Text is the value a list control shows for the item.
        /// </summary>
        string Text { get; set; }

        object Data { get; set; }

        /// <summary>
        /// This is declared again here so that every item has to supply its own display string.
        /// </summary>
        string ToString();

        NWCheckState CheckState { get; set; }

        bool Selected { get; set; }

        /// <summary>
        /// Raised when the item changes, with the item passed as the sender.
        /// </summary>
        event ListItemHandler ItemChanged;

        #endregion Properties
    }
}
