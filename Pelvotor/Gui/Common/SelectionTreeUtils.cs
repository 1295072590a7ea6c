/*
 * Turns a selection-tree icon value into the resource path of the image to show for it. The single
 * static method uses a switch that folds the open, close and open-close variants of each kind onto
 * one shared image, so whether a node is open or closed never changes its picture. Values outside
 * the listed kinds fall back to a generic image. No state is kept between calls.
 */
namespace Autodesk.Pelvotor.Gui.Common {
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    
    
    /// <summary>
    /// Maps selection-tree icon kinds to pack URIs inside the pelvotor.gui.common assembly.
    /// </summary>
    public static class SelectionTreeUtils {
        
        /// <summary>
        /// Never returns null: every branch, the default included, assigns a path before the single
        /// return.
        /// </summary>
        public static string FindItemIcon(LcOpSelectionTreeInterfaceIcon iconType) {
            string retURI = null;
            // Each run of three case labels falls through to one assignment; for example
            // IconOpenLayer, IconCloseLayer and IconOpenCloseLayer all yield the layer image.
            switch (iconType) {
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenGroup:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseGroup:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseGroup:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_group.png";
                    break;
                // Insert groups get their own image, distinct from plain groups, even though their
                // open and closed states are folded the same way.
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenInsertGroup:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseInsertGroup:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseInsertGroup:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_insert_group.png";
                    break;
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenObject:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseObject:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseObject:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_object.png";
                    break;
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenGeometry:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseGeometry:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseGeometry:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_geometry.png";
                    break;
                // Insert geometry is likewise kept apart from plain geometry above, so both kinds
                // stay distinguishable in the tree.
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenInsertGeometry:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseInsertGeometry:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseInsertGeometry:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_insert_geometry.png";
                    break;
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenLayer:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseLayer:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseLayer:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_layer.png";
                    break;
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenFile:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseFile:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseFile:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_file.png";
                    break;
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCollection:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconCloseCollection:
                case LcOpSelectionTreeInterfaceIcon.LcOpSelectionTreeInterfaceIconOpenCloseCollection:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_collection.png";
                    break;
                // Reached by any value not named above, including an integer cast to the enum that
                // has no named member, so such items show the generic icon rather than failing.
                default:
                    retURI = "/pelvotor.gui.common;component/resources/images/selection-item-icon_generic.png";
                    break;
            }
            // The path names the pelvotor.gui.common assembly followed by ";component", the
            // relative form WPF resolves against that assembly's embedded resources.
            return retURI;
        }
    }
}
