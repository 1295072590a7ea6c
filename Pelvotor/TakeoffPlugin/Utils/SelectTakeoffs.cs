/*
 * Selects, inside a TakeoffSelection, every child row of the takeoff row the user picked. Execute
 * maps the row's table to its child table through TableDisplayRelationMap. It then collects child
 * IDs through that table's parent column and replaces the matching table selection within a
 * PerformEdit block. CanExecute only asks whether the row's entity holds objects, and rejects a
 * null row.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public class SelectTakeoffs
  {
    public static bool CanExecute(DataRowView selectedRow, LcTkTableEnum entityType)
    {
      if (selectedRow == null)
        return false;

      return TakeoffUtilities.CheckIfParentEntityContainsObjects(selectedRow.Row, entityType);
    }
    public static void Execute(DataRowView selectedRow, LcTkTableEnum entityType, TakeoffSelection take_off_selection)
    {
      long selectedRowID = (long)selectedRow.Row[LcTkUtility.ConfigTableIDColumnName];
      var sub_table_type = CommonUtilities.TableDisplayRelationMap[entityType];
      if (sub_table_type == LcTkTableEnum.INVALID)
      {
        return;
      }

      // An empty child list returns before the edit, so the existing selection stays as it is.
      var children_ids = GetAllIDsInObjectPane(entityType, selectedRowID, sub_table_type);
      if (children_ids.Count < 1)
        return;

      // Clear and AddRange happen inside one PerformEdit scope, which ends when the using block
      // disposes it.
      using (take_off_selection.PerformEdit())
      {
        var ts = GetChildrenTableSelection(sub_table_type, take_off_selection);
        if (ts != null)
        {
          // The table's previous selection is replaced, not extended. For example, children 4 and
          // 7 leave exactly 4 and 7 selected.
          ts.Clear();
          ts.AddRange(children_ids);
        }
      }
    }


    private static List<long> GetAllIDsInObjectPane(LcTkTableEnum parentType, long parentID, LcTkTableEnum childrenType)
    {
      List<long> posVect = new List<long>();

      string parent_column_name = TakeoffUtilities.GetParentColumnNameInChildrenTable(childrenType);

      // Item groups hold items rather than children directly. The group's items are found first,
      // then each item's children are appended. For other tables the children are read straight
      // from the parent ID.
      if (parentType == LcTkTableEnum.eITEM_GROUPS)
      {
        var item_ids = new List<long>();
        TakeoffUtilities.GetItemsID(parentID, parentType, ref item_ids, false);

        foreach (long itemId in item_ids)
        {
          var childList = TakeoffUtilities.GetAllSubEntitiesIDbyParentID(childrenType, itemId, LcTkUtility.ConfigTableIDColumnName, parent_column_name);
          if (childList != null)
          {
            posVect.AddRange(childList);
          }
        }
      }
      else
      {
        var childList = TakeoffUtilities.GetAllSubEntitiesIDbyParentID(
          childrenType, parentID, LcTkUtility.ConfigTableIDColumnName, parent_column_name);
        if (childList != null)
        {
          posVect.AddRange(childList);
        }
      }

      return posVect;
    }

    /// <summary>
    /// Only the object, object resource and object step tables have a selection here. Any other
    /// table yields null, and Execute then changes nothing.
    /// </summary>
    private static TakeoffTableSelection GetChildrenTableSelection(LcTkTableEnum tableName, TakeoffSelection take_off_selection)
    {
      switch (tableName)
      {
        case LcTkTableEnum.eOBJECTS:
          {
            return take_off_selection.Objects;
          }
        case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
          {
            return take_off_selection.ObjectResources;
          }
        case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
          {
            return take_off_selection.ObjectSteps;
          }
      }

      return null;
    }

    private static DocumentTakeoff DocTakeoff => Application.MainDocument.GetTakeoff();
  }
}
