/*
 * Produces the object-level sheet. CreateItemSheetDataTable defines the columns.
 * PrepareItemSheetData queries every object row with its variables, then resolves group names,
 * item name and comment for each row. FillFixedColumnsCellValue copies the WBS, group, item and
 * comment cells from a prepared row into a new row. The object ID is selected only to drive the
 * per-row lookups and is dropped before the table is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
  public class ItemSheet : SheetBase
  {
    public ItemSheet(int groupLevel, Progress p = null, double baseline = 0.0, double capacity = 0.0)
        : base(groupLevel, p)
    {
    }

    private ObjectTable ObjectTable
    {
      get { return DocTakeoff.Objects; }
    }

    /// <summary>
    /// When fullWBS is set and a parent row exists, the WBS cell is prefixed with the parent's
    /// WBS/RBS path and the export separator. Otherwise it is the old row's value as text.
    /// </summary>
    public void FillFixedColumnsCellValue(DataRow parentDataRow, DataRow oldDr, string oldDrWBSColumName, DataRow newDr,
                                          string newDrWBSColumName, bool fullWBS)
    {
      FillGroupNames(ref newDr, parentDataRow);
      //fill Item row value 
      newDr[ExportExcelHelper.ItemColumnName] = parentDataRow[ExportExcelHelper.ItemColumnName];
      //fill WBS or Wbs/RBS row value
      if (fullWBS)
      {
        if (parentDataRow != null)
        {
          string wbsPath = parentDataRow[WBSAndRBSColumnName] + ExportExcelHelper.WBSSeparator +
                           oldDr[oldDrWBSColumName];
          newDr[newDrWBSColumName] = wbsPath;
        }
        else
        {
          newDr[newDrWBSColumName] = oldDr[oldDrWBSColumName].ToString();
        }
      }
      else
      {
        newDr[newDrWBSColumName] = oldDr[oldDrWBSColumName].ToString();
      }

      //fill comment row value
      foreach (string commentName in CommentHeader)
      {
        //firs tk comment, second tk comment xml
        if (oldDr.Table.Columns.Contains(commentName))
        {
          //for tk comment
          byte[] commentData = oldDr[commentName] as byte[];
          // Each comment header present in the old row's table is checked in turn, so a later
          // match overwrites the TKComment written by an earlier one. A byte array is decoded
          // through GetComment, a string is copied as is, and any other value, DBNull included,
          // leaves the cell unchanged.
          if (commentData != null)
          {
            newDr[TKComment] = GetComment(commentData);
          }
          //for tk comment xml
          string commentDataXml = oldDr[commentName] as string;
          if (commentDataXml != null)
          {
            newDr[TKComment] = commentDataXml;
          }
        }
      }
    }

    public DataTable CreateItemSheetDataTable()
    {
      DataTable datatable = new DataTable();
      datatable.Columns.Add(DocTakeoff.Objects.WBS.DisplayName);
      datatable.Columns.Add(TKComment);
      foreach (string columnName in GetGroupNames())
      {
        datatable.Columns.Add(columnName, typeof(string));
      }
      datatable.Columns.Add(ExportExcelHelper.ItemColumnName, typeof(string));
      foreach (TakeoffVariableDefinition tvd in ObjectTable.Variables)
      {
        datatable.Columns.Add(tvd.DisplayName, ConvertDbTypeToType(tvd.ValueDbType));
        if (tvd.VariableType == VariableType.Number)
        {
          string unitColumnName = GetUnitColumnDisplayName(tvd.DisplayName);
          datatable.Columns.Add(unitColumnName, typeof(string));
        }
      }
      return datatable;
    }

    public DataTable PrepareItemSheetData()
    {
      StringBuilder variableSqlBuilder = new StringBuilder();
      foreach (TakeoffVariableDefinition tvd in ObjectTable.Variables)
      {
        if (tvd.Purpose == Purpose.Input)
        {
          variableSqlBuilder.Append(BuildInputVariablesSQLCommand(tvd, null));
        }
        else
        {
          variableSqlBuilder.Append(BuildVariablesSQLCommand(tvd, null));
        }
      }
      // Removes the second-to-last character, which is the trailing comma when the last fragment
      // ends in a comma and a space, and keeps the space before From. With no variables the
      // builder is empty and Remove throws, so at least one variable is expected.
      variableSqlBuilder.Remove(variableSqlBuilder.Length - 2, 1);
      string strSQL =
            string.Format("Select ID, {0} '' as '{1}', {2}From {3}",
              BuildGroupsSQLCommand(), ExportExcelHelper.ItemColumnName, variableSqlBuilder, DocTakeoff.Objects.DbTableName);
      PelvotorCommand cmd = new PelvotorCommand(strSQL, Application.MainDocument.Database.Value);
      PelvotorDataAdapter da = new PelvotorDataAdapter(cmd);
      DataTable table = new DataTable();
      da.Fill(table);
      foreach (DataRow row in table.Rows)
      {
        long? groupId = null;
        CommonUtilities.GetGroupNameOfObject((long)row[IDColumnName], out groupId);
        if (groupId != null)
        {
          Dictionary<int, string> allGroupLevelName = GetAllGroupLevelName((long)groupId);
          // The level map is read in reverse. For three levels, i = 3 fills Group1 from key 3 and
          // i = 1 fills Group3 from key 1, so the keys must run from 1 to Count.
          for (int i = allGroupLevelName.Count; i > 0; i--)
          {
            string groupColumnName = ExportExcelHelper.GroupColumnName + (allGroupLevelName.Count - i + 1);
            row[groupColumnName] = allGroupLevelName[i];
          }
        }


        string itemName = string.Empty;
        long itemId = -1;
        itemName = CommonUtilities.GetItemNameOfObject((long)row[IDColumnName], out itemId);
        row[ExportExcelHelper.ItemColumnName] = itemName;


        //TKComment
        CommentCollection comments = new CommentCollection();
        // Comments are looked up by object ID in the filter configuration table. The cell is
        // written only when at least one comment exists; otherwise it is left untouched.
        LcTkConfigManager.Instance.GetCommentList(LcTkConfigTableEnum.TK_CONFIG_FILTER,  (long)row[IDColumnName], comments);
        if (comments.Count > 0)
        {
          row[TKComment] = GetComment(comments);
        }
      }
      table.Columns.Remove(IDColumnName);
      return table;
    }
  }
}
