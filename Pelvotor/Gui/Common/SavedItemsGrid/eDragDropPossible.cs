/*
 * Kinds of drop a target allows, from none to child or sibling.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public enum eDragDropPossible   { eNONE, eSAME, eSIBLING_ONLY, eCHILD_ONLY, eCHILD_OR_SIBLING };
}
