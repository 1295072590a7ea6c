/*
 * Checks whether rows chosen in a takeoff table lead to model items, and replaces the document's
 * current selection with those items. Rows map to takeoff objects in two ways: the child objects
 * of a single row outside the object pane, or each row's own object inside it. An object counts
 * only when it has exactly one non-empty GUID. CanExecute also needs at least one model item found
 * for that GUID. UpdateModelItemsSelection collects the qualifying GUIDs and passes them to
 * AddToModelItemsSelections.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public class SelectModelItems
  {
    public static bool CanExecute(IList<DataRow> selectedRows, LcTkTableEnum entityType)
    {
      // currently we only handle singleselect
      // if object pane
      if (TakeoffUtilities.IsBelongToObjectPane(entityType))
      {
        // In the object pane at least one row is needed, and any number of rows may be selected.
        return selectedRows.Count > 0 && CheckIfContainValidateObjects(selectedRows, entityType);
      }
      else // Non OP
      {
        // Check if has children rows
        if (selectedRows.Count != 1)
          return false;
        var selectedRow = selectedRows[0];
        if (!TakeoffUtilities.CheckIfParentEntityContainsObjects(selectedRow, entityType))
        {
          return false;
        }

        return CheckIfContainValidateObjects(selectedRows, entityType); // If the objects are valid
      }
    }
    public static bool CanExecute(ReadOnlyCollection<object> selectedRowViews, LcTkTableEnum entityType)
    {
      var rows = TakeoffUtilities.GetRowsFromRowViews(selectedRowViews);
      return CanExecute(rows, entityType);
    }


    private static bool CheckIfContainValidateObjects(IList<DataRow> rows, LcTkTableEnum entityType)
    {
      foreach (var selectedRow in rows)
      {
        // Selected row ID
        long selectedRowID = (long)selectedRow[LcTkUtility.ConfigTableIDColumnName];

        if (DatabaseUtilities.IsTableContainsValue(entityType, LcTkUtility.ConfigTableIDColumnName, selectedRowID))
        {
          List<long> posVect;
          if (!TakeoffUtilities.IsBelongToObjectPane(entityType))
          {
            TakeoffUtilities.GetAllChildrenObjectsId(selectedRowID, entityType, out posVect, false);
          }
          else
          {
            posVect = new List<long>();
            posVect.Add(TakeoffUtilities.GetReferencedObjectId(entityType, selectedRowID));
          }

          Guid objectGUID = Guid.Empty;
          foreach (var childrenObjectID in posVect)
          {
            List<Guid> allObjectsGUID;
            TakeoffUtilities.AddAllObjectsGUID(childrenObjectID, LcTkTableEnum.eOBJECTS, out allObjectsGUID);

            // Objects with no GUID, several GUIDs or an empty GUID are skipped.
            if (allObjectsGUID.Count == 1 && allObjectsGUID[0] != Guid.Empty)
            {
              var modelitems = TakeoffUtilities.FindModelItemByGUID(allObjectsGUID[0]);
              if (modelitems != null)
              {
                // Returns true on the first item, so this only tests that the search found
                // something. A non-null but empty result moves on to the next object.
                foreach (var item in modelitems)
                {
                  return true;
                }
              }
            }
          }
        }
      }

      return false;
    }

    private static bool CheckIfContianValidateObjects(ReadOnlyCollection<object> rowViews, LcTkTableEnum entityType)
    {
      var rows = TakeoffUtilities.GetRowsFromRowViews(rowViews);
      return CheckIfContainValidateObjects(rows, entityType);
    }

    public static void UpdateModelItemsSelection(IList<DataRow> selectedRows, LcTkTableEnum entityType)
    {
      // The selection is cleared before any check, so an early return below leaves nothing
      // selected.
      Application.MainDocument.CurrentSelection.Clear();

      var objectGUIDs = new List<Guid>();

      // If not from object pane
      if (!TakeoffUtilities.IsBelongToObjectPane(entityType))
      {
        // only get current row to print. Make this kind of selecting become single select
        DataRow selectedRow = null;
        // Outside the object pane, more than one row, or none, ends here with the selection
        // already cleared.
        if (selectedRows.Count == 1)
        {
          selectedRow = selectedRows[0];
        }
        else
        {
          return;
        }

        // Selected row ID
        long selectedRowID = (long)selectedRow[LcTkUtility.ConfigTableIDColumnName];

        // Collects the GUIDs of all the row's child objects in one call.
        TakeoffUtilities.GetAllChildrenObjectsGUID(selectedRowID, entityType, out objectGUIDs, false);
      }
      else // if from object pane, selected row is the objects themselves.
      {
        foreach (var selectedRow in selectedRows)
        {
          // Selected row ID
          long selectedRowID = (long)selectedRow[LcTkUtility.ConfigTableIDColumnName];

          List<Guid> posVect;
          TakeoffUtilities.AddAllObjectsGUID(selectedRowID, entityType, out posVect);

          // Follows the same rule as the check above: only a single non-empty GUID is used, so
          // rows without one stay out of the selection.
          if (posVect.Count == 1 && posVect[0] != Guid.Empty)
          {
            objectGUIDs.Add(posVect[0]);
          }
        }
      }

      TakeoffUtilities.AddToModelItemsSelections(objectGUIDs);
    }

    public static void UpdateModelItemsSelection(ReadOnlyCollection<object> selectedRowViews, LcTkTableEnum entityType)
    {
      var rows = TakeoffUtilities.GetRowsFromRowViews(selectedRowViews);
      UpdateModelItemsSelection(rows, entityType);
    }
  }
}
