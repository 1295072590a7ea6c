/*
 * Entity editor for the resource groups table. It uses the same Name, Description and RBS column
 * map as the resource editor and differs only in its table enum and its string prefix.
 */
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class ResourceGroupEditorVM : EntityEditorBaseVM
    {
        public ResourceGroupEditorVM()
            : base(LcTkTableEnum.eRESOURCE_GROUPS)
        { }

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
                // This prefix is distinct from the resource editor's, so the two editors return
                // different values.
                return "Takeoff_ResourceCatalog_ResourceGroupEditor_";
            }
        }
    }
}
