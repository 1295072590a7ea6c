/*
 * Callback receiving a list item and whether it is selected.
 */
using PelvoTor.Gui.Logic;


namespace PelvoTor.Gui.Events
{
    public delegate void SelectionHandler(IListItem listItem, bool selected);
}
