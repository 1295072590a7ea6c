/*
 * Signature of IListItem.ItemChanged, passing the item and its ListItemArgs.
 */
using PelvoTor.Gui.Logic;

namespace PelvoTor.Gui.Events
{
    public delegate void ListItemHandler(IListItem sender, ListItemArgs e);
}
