/*
 * Turns one SheetInfo into a display row for the search results list. The sheet's id and name are
 * copied, and a localized type label and icon are chosen by sheet type. Size and author are picked
 * out of the sheet's property categories by their internal property names. All values are set once
 * in the constructor and raise no change notification.
 */
using System;

using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.MultiSheetSearch.VM
{
    public class SheetListItemVM : BaseVM
    {
        /// <summary>
        /// Internal, so only code in this assembly, such as BuildFindResultsList, creates rows.
        /// </summary>
        internal SheetListItemVM(SheetInfo sheetInfo) : base("SheetListItemVM")
        {
            SetSheetInfo(sheetInfo);
        }

        public string ID { get; private set; }
        public string Name { get; private set; }
        public string Author { get; private set; }
        public string Type { get; private set; }
        public string Size { get; private set; }
        public string TypeIcon { get; private set; }

        private void SetSheetInfo(SheetInfo sheetInfo)
        {
            ID = sheetInfo.Id;

            Name = sheetInfo.DisplayName;

            // For a sheet type other than 2D or 3D, Type and TypeIcon stay null.
            if (sheetInfo.SheetType == SheetType.SheetType2D)
            {

                Type = MultiSheetSearchPane.MyPlugin.TryGetString("SheetType_2D");
                TypeIcon = "/pelvotor.roamer.plugin;component/resources/images/multi-sheet_2D_sheet.png";
            }
            else if (sheetInfo.SheetType == SheetType.SheetType3D)
            {
                Type = MultiSheetSearchPane.MyPlugin.TryGetString("SheetType_3D");
                TypeIcon = "/pelvotor.roamer.plugin;component/resources/images/multi-sheet_3D_sheet.png";
            }

            // Every category is scanned. A property whose value is not a display string is
            // skipped, so Size or Author can stay null. If a name repeats, the last matching value
            // wins.
            foreach (InfoPropertyCategory prop_cate in sheetInfo.PropertyCategories)
            {
                foreach (DataProperty data_prop in prop_cate.Properties)
                {
                    if (!String.IsNullOrEmpty(data_prop.Name))
                    {
                        if (String.Equals(data_prop.Name, "lclddwf_PROP_SHEET_SIZE") && data_prop.Value.IsDisplayString)
                        {
                            Size = data_prop.Value.ToDisplayString();
                        }
                        else if (String.Equals(data_prop.Name, "lclddwf_PROP_AUTHOR") && data_prop.Value.IsDisplayString)
                        {
                            Author = data_prop.Value.ToDisplayString();
                        }
                    }
                }
            }
        }
    }
}
