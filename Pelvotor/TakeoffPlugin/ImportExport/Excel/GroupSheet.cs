/*
 * Builds the data table for a group-level sheet and fills its fixed cells from a data reader row,
 * using column names, group naming and comment formatting supplied by the base class.
 * CreateGroupSheetDataTable sets the column layout, and FillFixedColumnsCellValue then writes the
 * WBS path, comment and description into rows of that table, nesting them under a parent row when
 * one is given.
 */
using System;
using System.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
  public class GroupSheet : SheetBase
  {
    public GroupSheet(int groupLevel, Progress p = null, double baseline = 0, double capacity = 0)
        : base(groupLevel, p)
    {
    }

    private ItemTable ItemTable
    {
      get { return DocTakeoff.Items; }
    }

    /// <summary>
    /// With a parent row, the WBS cell becomes the parent's path, then the export separator, then
    /// this row's WBS, so a parent path P and a WBS of 3 give P, separator, 3. Without a parent it
    /// is the row's own WBS. The reader must expose both the item WBS and the group description
    /// columns.
    /// </summary>
    public void FillFixedColumnsCellValue(DataRow parentDataRow, PelvoTorDataReader dataReader, DataRow dr)
    {
      if (parentDataRow != null)
      {
        FillGroupNames(ref dr, parentDataRow);
        string wbsPath = parentDataRow[WBSAndRBSColumnName] + ExportExcelHelper.WBSSeparator +
                         dataReader[DocTakeoff.Items.WBS.Name];
        dr[WBSAndRBSColumnName] = wbsPath;
        dr[TKComment] = GetComment(dataReader);
        dr[TKDescription] = dataReader[DocTakeoff.ItemGroups.Description.Name].ToString();
      }
      else
      {
        dr[WBSAndRBSColumnName] = dataReader[DocTakeoff.Items.WBS.Name].ToString();
        dr[TKComment] = GetComment(dataReader);
        dr[TKDescription] = dataReader[DocTakeoff.ItemGroups.Description.Name].ToString();
      }
    }

    public DataTable CreateGroupSheetDataTable()
    {
      DataTable datatable = new DataTable();
      datatable.Columns.Add(DocTakeoff.ItemGroups.WBS.DisplayName);
      datatable.Columns.Add(TKDescription);
      datatable.Columns.Add(TKComment);
      foreach (string columnName in GetGroupNames())
      {
         datatable.Columns.Add(columnName, typeof (string));
      }
      datatable.Columns.Add(ExportExcelHelper.ItemColumnName, typeof (string));
      // Each numeric variable gets a string unit column placed right after its value column.
      foreach (TakeoffVariableDefinition tvd in ItemTable.Variables)
      {
         datatable.Columns.Add(tvd.DisplayName,ConvertDbTypeToType(tvd.ValueDbType));
        if (tvd.VariableType == VariableType.Number)
        {
          string unitColumnName = GetUnitColumnDisplayName(tvd.DisplayName);
          datatable.Columns.Add(unitColumnName, typeof (string));
        }
      }
      return datatable;
    }

  }
}
