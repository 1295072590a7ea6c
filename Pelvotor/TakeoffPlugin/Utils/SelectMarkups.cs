/*
 * Decides whether markups can be selected for rows chosen in a takeoff table, and performs that
 * selection. Each row's ID is turned into object IDs: the child objects for tables outside the
 * object pane, or the one referenced object inside it. CanExecute accepts when at least one such
 * object lies on the current sheet and has a row in the markup table. Execute hands the object IDs
 * to the markup manager. When more than one markup ends up selected, it raises an event that
 * switches the markup tool to Select.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public class SelectMarkups
  {
    public static bool CanExecute(ReadOnlyCollection<object> selectedRowViews, LcTkTableEnum entityType)
    {
      var rows = TakeoffUtilities.GetRowsFromRowViews(selectedRowViews);
      return CanExecute(rows, entityType);
    }

    /// <summary>
    /// Outside the object pane only a single row is accepted, and its parent entity must hold
    /// objects before the objects themselves are checked. In the object pane any number of rows is
    /// checked; an empty list yields false because no row is visited.
    /// </summary>
    public static bool CanExecute(IList<DataRow> selectedRows, LcTkTableEnum entityType)
    {
      if (!TakeoffUtilities.IsBelongToObjectPane(entityType))
      {
        if (selectedRows.Count != 1)
          return false;
        var selectedRow = selectedRows[0];

        if (!TakeoffUtilities.CheckIfParentEntityContainsObjects(selectedRow, entityType))
        {
          return false;
        }

        return CheckIfContainValidateObjects(selectedRows, entityType); // If the objects are valid

      }
      else
      {
        return CheckIfContainValidateObjects(selectedRows, entityType);
      }
    }

    public static void Execute(ReadOnlyCollection<object> selectedRowViews, LcTkTableEnum entityType)
    {
      var rows = TakeoffUtilities.GetRowsFromRowViews(selectedRowViews);
      Execute(rows, entityType);
    }

    public static void Execute(IList<DataRow> selectedRows, LcTkTableEnum entityType)
    {
      List<long> entityIds = new List<long>();

      foreach (var row in selectedRows)
      {
        long selectedRowID = (long)row[LcTkUtility.ConfigTableIDColumnName];

        // A row whose ID is not in the entity table contributes no object IDs.
        if (DatabaseUtilities.IsTableContainsValue(entityType, LcTkUtility.ConfigTableIDColumnName, selectedRowID))
        {
          if (!TakeoffUtilities.IsBelongToObjectPane(entityType))
          {
            TakeoffUtilities.GetAllChildrenObjectsId(selectedRowID, entityType, out entityIds, false);
          }
          else
          {
            entityIds.Add(TakeoffUtilities.GetReferencedObjectId(entityType, selectedRowID));
          }
        }
      }

      var manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
      manager.SelectedObjectsCorrespondingMarkups(entityIds, true, true);

      var selected_markup_ids = manager.SelectedMarkupCollection.ToList();
      // With more than one markup selected, the tool switches to Select, and the switch is flagged
      // as automatic logic.
      if (selected_markup_ids.Count > 1)
      {
        TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(
          MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
      }
    }


    /// <summary>
    /// Returns true at the first object that lies on the current sheet and has a markup. For
    /// example, two rows whose objects all lie on other sheets give false.
    /// </summary>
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

          Guid sheetGUID = Guid.Empty;
          foreach (var childrenObjectID in posVect)
          {
            sheetGUID = TakeoffUtilities.GetSheetGuidByIDAndType(childrenObjectID, LcTkTableEnum.eOBJECTS);

            if (IsEqualsWithCurrectSheet(sheetGUID) && IsMarkupExist(childrenObjectID))
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// object.Equals on the boxed Guids compares their values, so two equal GUIDs match.
    /// </summary>
    private static bool IsEqualsWithCurrectSheet(Guid sheet_guid)
    {
      var current_sheet_guid = Application.MainDocument.DocumentInfo.Value.CurrentSheet.Guid;

      if (object.Equals(sheet_guid, current_sheet_guid))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Looks up the object ID in the markup table's object-ID column.
    /// </summary>
    private static bool IsMarkupExist(long objectId)
    {
      return DatabaseUtilities.IsTableContainsValue(LcTkTableEnum.Markup, LcTkUtility.MarkupTableObjectIdColumnName,
          objectId);
    }

  }
}
