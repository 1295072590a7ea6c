/*
 * Entity editor for the resources table. It maps the display columns Name, Description and RBS to
 * their database columns and picks the database table from the helper flag. For helper resources,
 * it overwrites the queried row with a fresh RBS value and a default name.
 */
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using static Autodesk.Pelvotor.TakeoffPlugin.VM.EntityEditorBaseVM;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class ResourceEditorVM : EntityEditorBaseVM
    {
        private bool m_is_editing_helper_resource;

        public ResourceEditorVM()
            : base(LcTkTableEnum.eRESOURCES)
        {}

        /// <summary>
        /// A new dictionary is built on every read. Its keys are EntityRow column names and its
        /// values are database column names, which is how the dialog's GetFields reads it.
        /// </summary>
        public override Dictionary<string, string> ColumnNameMap
        {
            get
            {
                var map = new Dictionary<string, string>();
                map.Add("Name", LcTkUtility.ConfigTableNameColumnName);
                map.Add("Description", LcTkUtility.ConfigTableDescriptionColumnName);
                map.Add("RBS", LcTkUtility.ConfigTableRBSColumnName);
                return map;
            }
        }

        public override string PreStringForCIP
        {
            get
            {
                return "Takeoff_ResourceCatalog_ResourceEditor_";
            }
        }

        /// <summary>
        /// The helper flag selects the helper table; otherwise the name comes from converting
        /// EntityTypeName through the document takeoff.
        /// </summary>
        public override string EntityDbTableName
        {
            get
            {
                if (IsEditingHelperResource)
                {
                    return LcTkUtility.GetDatabaseTableName(LcTkUtility.ResourceHelperTableName);
                }
                else
                {
                    return this.DocTakeoff.ConvertTableEnumToDBTableName(EntityTypeName);
                }
            }
        }

        protected override void QueryProperty()
        {
            // The base query runs first so that the helper defaults below overwrite whatever it
            // loaded into EntityRow.
            base.QueryProperty();

            if (IsEditingHelperResource)
            {
                var new_rbs = CommonUtilities.GetNextAvailableBSValue(null, LcTkTableEnum.eRESOURCES, 1).ToString();
                EntityRow[LcTkUtility.ConfigTableRBSColumnName] = new_rbs;

                var default_name = Application.Resources.TryGetString("Default_Resource_Name");
                EntityRow[LcTkUtility.ConfigTableNameColumnName] = default_name;
            }
        }


        /// <summary>
        /// Both QueryProperty and EntityDbTableName read this flag, so it has to be set before they
        /// run.
        /// </summary>
        public bool IsEditingHelperResource
        {
            get
            {
                return m_is_editing_helper_resource;
            }

            set
            {
                m_is_editing_helper_resource = value;
            }
        }
    }
}
