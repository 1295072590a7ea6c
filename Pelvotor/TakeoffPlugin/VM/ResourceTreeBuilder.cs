/*
 * Describes the resource catalog tree to the base TreeTableBuilder. Resource groups nest under
 * resource groups, and resources nest under resource groups. Both levels use the parent, RBS and
 * name configuration columns.
 */
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class ResourceTreeBuilder : TreeTableBuilder
	{
        protected override void DefineTableHierarchy()
        {
            // The dictionary is recreated on each call, so calling this again replaces the
            // descriptions instead of adding to them.
            m_descriptions = new Dictionary<LcTkTableEnum, TableDesc>();
            var baseResourceGroupTableDesc
                = new TableDesc(
                    LcTkTableEnum.eRESOURCE_GROUPS,
                    LcTkTableEnum.eRESOURCE_GROUPS,
                    LcTkTableEnum.eRESOURCE_GROUPS,
                    LcTkUtility.ConfigTableParentColumnName,
                    LcTkUtility.ConfigTableRBSColumnName,
                    LcTkUtility.ConfigTableNameColumnName,
                    true);

            var baseResourceTableDesc
                = new TableDesc(
                    LcTkTableEnum.eRESOURCES,
                    LcTkTableEnum.eRESOURCE_GROUPS,
                    LcTkTableEnum.eRESOURCE_GROUPS,
                    LcTkUtility.ConfigTableParentColumnName,
                    LcTkUtility.ConfigTableRBSColumnName,
                    LcTkUtility.ConfigTableNameColumnName,
                    true);

            // The descriptions are keyed by TableName, so Add throws ArgumentException if both
            // descriptions report the same TableName.
            m_descriptions.Add(baseResourceGroupTableDesc.TableName, baseResourceGroupTableDesc);
            m_descriptions.Add(baseResourceTableDesc.TableName, baseResourceTableDesc);
        }
    }
}
