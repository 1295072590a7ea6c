/*
 * Asks the user, through a three-button warning dialog, how to settle a catalog item conflict
 * during import, and turns the answer into a CatalogItemConflictResult.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility
{
    public sealed class ResolveCatalogItemConflict : IResolveCatalogItemConflict
    {
        public CatalogItemConflictResult ResolveConflict(string message, string caption)
        {
            // Button captions come from resource strings and are passed in the order Replace,
            // Keep, Cancel.
            string btnReplace = Application.Resources.TryGetString(@"TakeoffPlugin_Catalog_Import_Conflict_Replace");
            string btnKeep    = Application.Resources.TryGetString(@"TakeoffPlugin_Catalog_Import_Conflict_Keep");
            string btnCancel  = Application.Resources.TryGetString(@"TakeoffPlugin_Catalog_Import_Conflict_Cancel");

            NWDialogResult res = NWMessageBox.Show(message, caption, DialogButtons.ThreeCustom, NWMessageBox.Icon.Warning, btnReplace, btnKeep, btnCancel);

            // Cancel is preset, so any dialog result other than Custom3 or Custom4, not just
            // Cancel itself, ends as Cancel; Custom3 maps to Replace and Custom4 to Keep.
            CatalogItemConflictResult result = CatalogItemConflictResult.Cancel;
            switch (res)
            {
                case NWDialogResult.Custom3 : result = CatalogItemConflictResult.Replace;  break;
                case NWDialogResult.Custom4 : result = CatalogItemConflictResult.Keep;     break;
                case NWDialogResult.Cancel  : result = CatalogItemConflictResult.Cancel;   break;
            }

            return result;
        }
    }
}
