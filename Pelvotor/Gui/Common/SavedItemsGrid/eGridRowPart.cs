/*
 * Band of a grid row, top, centre or bottom, passed to DoDragDrop.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public enum eGridRowPart   { eTOP, eCENTER, eBOTTOM };
}
