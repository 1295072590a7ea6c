/*
 * Provides shared pieces for the Excel export: localized header names for the group, item, step
 * and resource columns, the separators and object column name, a helper that appends an empty row
 * to a DataTable, and the full RBS path of a resource. Each column-name property reads its
 * resource string on every access. GetFullRBS walks the takeoff database from a resource up
 * through its parent resource groups, using the main document's takeoff for the column names.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.XlsIO;
using System.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
    public class ExportExcelHelper
    {
        /// <summary>
        /// Header text of the group column. ExportXls matches pivot fields against it with
        /// Contains, so every field whose name includes this text is treated as a group column.
        /// </summary>
        public static string GroupColumnName
        {
            get
            {
                string columnName = "Group (non-localized)";
                columnName = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Group_Column");
                return columnName;
            }
        }

        public static string ItemColumnName
        {
            get
            {
                string columnName = "Item (non-localized)";
                columnName = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Item_Column");
                return columnName;
            }
        }

        public static string StepColumnName
        {
            get
            {
                string columnName = "Step (non-localized)";
                columnName = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Step_Column");
                return columnName;
            }
        }

        public static string ResourceColumnName
        {
            get
            {
                string columnName = "Resource (non-localized)";
                columnName = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Resource_Column");
                return columnName;
            }
        }
        
        /// <summary>
        /// Looked up on every access, so it follows whatever document is currently the main
        /// document.
        /// </summary>
        private static DocumentTakeoff DocTakeoff
        {
            get { return Application.MainDocument.GetTakeoff(); }
        }

        /// <summary>
        /// Joins the RBS segments in GetFullRBS.
        /// </summary>
        public static string RBSSeparator = ".";
        public static string WBSSeparator = ".";
        public static string ObjectColumnName = "Object";

        /// <summary>
        /// The new row has no values set, so it shows as an empty line when the table is written to
        /// a sheet.
        /// </summary>
        public static void AddBlankRow(DataTable dataTable)
        {
            DataRow dataRow = dataTable.NewRow();
            dataTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// Builds the dotted RBS path by reading the resource's own RBS and then prepending the RBS
        /// of each ancestor resource group, ending at the root.
        /// </summary>
        public static string GetFullRBS(long resourceId)
        {
            string retValue = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resourceId, DocTakeoff.Resources.RBS.Name);

            string parentIdInString = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCES, resourceId, DocTakeoff.Resources.Parent.Name);

            // A null or empty parent value ends the walk. Any other value must parse as a long, or
            // long.Parse throws.
            while (!string.IsNullOrEmpty(parentIdInString))
            {
                string tempParentRbs = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCE_GROUPS, long.Parse(parentIdInString), DocTakeoff.ResourceGroups.RBS.Name);
            
                // Prepending builds the path root first. For resource RBS 3 under group 2 under
                // group 1, the value goes 3, then 2.3, then 1.2.3.
                retValue = tempParentRbs + RBSSeparator + retValue;

                parentIdInString = DatabaseUtilities.SelectEntity(LcTkTableEnum.eRESOURCE_GROUPS, long.Parse(parentIdInString), DocTakeoff.ResourceGroups.Parent.Name);
            }

            return retValue;
        }
    }
}
