/*
 * Callback receiving a list item and the NWCheckState reported for it.
 */
using PelvoTor.Gui.Logic;


namespace PelvoTor.Gui.Events
{
    public delegate void ItemCheckHandler(IListItem listItem, NWCheckState state);
}
