/*
 * Resolves takeoff sheet ids against the main document's sheets: each numeric id is turned into a
 * sheet GUID through the takeoff's SheetIds table, then looked up among the document's children or
 * compared with the current sheet.
 */
using System;
using System.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  public static class SheetManager
  {
    private static DocumentTakeoff DocTakeoff
    {
      // Unlike the check in ModelTakeoffExternalDependence, this assumes a main document is open.
      get { return Application.MainDocument.GetTakeoff(); }
    }

    public static bool IsSheetExisting(long sheetId)
    {
      bool isExisting = false;

      // Ids of zero or below count as missing without any lookup.
      if (sheetId <= 0)
        return isExisting;

       Guid id = DocTakeoff.SheetIds.GetSheetId(sheetId);

      var index = Application.MainDocument.DocumentInfo.Value.Children.IndexOfGuid(id);
      if (index >= 0)
      {
        isExisting = true;
      }

      return isExisting;
    }

    public static bool SheetIDEqualCurrentSheetID(this long sheetId)
    {
      bool equal = false;

      //check current sheet
      Guid curSheetGUID = Application.MainDocument.DocumentInfo.Value.CurrentSheet.Guid;

      Guid objSheetGUID = DocTakeoff.SheetIds.GetSheetId(sheetId);

      // object.Equals boxes both GUIDs and compares their values.
      if (object.Equals(curSheetGUID, objSheetGUID))
      {
        equal = true;
      }

      return equal;
    }

    public static long GetSheetId(DataRow row, LcTkTableEnum tableEnum)
    {
      // -1 is returned for a null row or a non-positive config id; a value that fails to parse
      // becomes 0, as TryParse sets its output to 0 on failure.
      long sheetID = -1;

      if (row == null)
      {
        return sheetID;
      }

      if (tableEnum == LcTkTableEnum.eOBJECTS)
      {
        long.TryParse(row[DocTakeoff.Objects.SheetId.Name].ToString(), out sheetID);
      }
      else
      {
        // Non-object rows reach their sheet through the object their config row references; the
        // cast expects the column to hold a long.
        long configId = (long)row[LcTkUtility.ConfigTableIDColumnName];
        if (configId <= 0)
        {
          return sheetID;
        }
        long objId = TakeoffUtilities.GetReferencedObjectId(tableEnum, configId);
        long.TryParse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, objId, DocTakeoff.Objects.SheetId.Name), out sheetID);
      }
      return sheetID;
    }

    public static string GetSheetName(long sheetId)
    {
      string sheetName = string.Empty;

      Guid id = DocTakeoff.SheetIds.GetSheetId(sheetId);
      var docInfo = Application.MainDocument.DocumentInfo.Value;
      var index = docInfo.Children.IndexOfGuid(id);
      if (index >= 0)
      {
        sheetName = (docInfo.Children[index] as SheetInfo).DisplayName;
      }
      else  // for new created sheet, need to check GetSheetName with GUID
      {
        DocTakeoff.SheetIds.GetSheetName(id, out sheetName);
      }

      return sheetName;
    }
  }
}
