/*
 * Builds an Excel 2010 workbook from the takeoff data with Syncfusion XlsIO. It writes an all-data
 * sheet first, then a raw sheet and a pivot-table sheet for resources and for steps when SheetBase
 * enables them, and always for items and groups. AllDataSheet prepares the DataTables once.
 * CreateRawSheet fills each raw sheet, CreateExcelTable wraps it as a styled Excel table, and the
 * table then feeds the pivot table built on the following worksheet. A running sheetIndex, passed
 * by ref to the pivot helpers, walks the pre-created worksheets in order, and progress is reported
 * through nested sub-progress objects.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Syncfusion.XlsIO;
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.IO;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
    public class ExportXls
    {
        #region Constructor
        
        /// <summary>
        /// Field initializers have already run, so m_unitColumns exists and the pivot row names
        /// hold their defaults. The loop then replaces the object row name with the display name of
        /// the object variable named Object; with several matches, the last one wins.
        /// </summary>
        public ExportXls()
        {
            m_groupLevel = CommonUtilities.GetGroupLevelCount();

            foreach (TakeoffVariableDefinition variable in DocTakeoff.Objects.Variables)
            {
                if (variable.Name.Equals(ExportExcelHelper.ObjectColumnName))
                {
                    this.PivotTableObjectRowName = variable.DisplayName;
                }
            }

            InitializeUnitColomnNames();
        }

        #endregion Constructor

        #region Private Members

        /// <summary>
        /// Names given to the Excel tables (list objects). CreateRawSheet compares against
        /// AllDataListObjectName to decide on the extra all-data processing.
        /// </summary>
        private const string AllDataListObjectName = "AllDataTable";
        private const string ResourceListObjectName = "ResourceTable";
        private const string StepListObjectName = "StepTable";
        private const string ItemListObjectName = "ItemTable";
        private const string GroupListObjectName = "GroupTable";

        /// <summary>
        /// Group level count, read once at construction and handed to every sheet builder.
        /// </summary>
        private int m_groupLevel;
        private List<string> m_costVariablesDisplayName;

        #endregion Private Members

        #region Public Properities

        private DocumentTakeoff DocTakeoff { get { return Application.MainDocument.GetTakeoff(); } }

        /// <summary>
        /// Export indexes into the worksheets created from this count, so it must be at least the
        /// number of sheets the enabled resource and step flags lead it to write. Enterprise and
        /// Backward configurations get seven.
        /// </summary>
        private int GetSheetCount()
        {
            // Raw : All Data, Resource, Step, Item, Group
            // Pivot : Resource, Step, Item, Group
            int sheetCount = 9;
            if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Enterprise ||
                DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Backward)
            {
                sheetCount = 7;
            }
            else if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Efficient)
            {
                // Raw : All Data, Item, Group
                // Pivot : Item, Group
                sheetCount = 5;
            }
            return sheetCount;
        }

        #endregion Public Properities


        #region Private Properities
        public int GroupLevel { get { return m_groupLevel; } }

        /// <summary>
        /// Field names that CreatePivotTableSheet puts on the pivot row axis. The group name is
        /// matched with Contains, the others exactly.
        /// </summary>
        private string PivotTableGroupRowName = ExportExcelHelper.GroupColumnName;
        private string PivotTableItemRowName = ExportExcelHelper.ItemColumnName;
        private string PivotTableStepRowName = ExportExcelHelper.StepColumnName;
        private string PivotTableResourceRowName = ExportExcelHelper.ResourceColumnName;
        /// <summary>
        /// Fallback, kept only if the constructor finds no object variable named Object.
        /// </summary>
        private string PivotTableObjectRowName = "Object (non-localized)";
          
        /// <summary>
        /// Display names of the unit-cost resource variables found at construction. Their pivot
        /// data fields use Max instead of Sum.
        /// </summary>
        private List<string> m_unitColumns = new List<string>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true on success. Returns false when ActionCancelled is raised or SaveAs throws
        /// an IOException. Other exceptions propagate after the finally block closes the workbook.
        /// </summary>
        public bool Export(string fileName, bool exportSeleted)
        {
            bool result = true;
            string exportDaialogTitle = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Dialog_Title");

            // Create an instance of ExcelEngine.
            using (ExcelEngine excelEngine = new ExcelEngine())
            {
                // Instantiate an instance of the application.
                IApplication excelApp = excelEngine.Excel;

                //Set the default version as Excel 2010.
                excelApp.DefaultVersion = ExcelVersion.Excel2010;

                // All worksheets are created up front and are only named as they are filled.
                int sheetCount = GetSheetCount();
                // Create a new workbook with the provided sheet cout.
                IWorkbook workbook = null;
                try
                {
                    
                    workbook = excelApp.Workbooks.Create(sheetCount);
                    int sheetIndex = 0;

                    // Prepare worksheet for all data.
                    IWorksheet allDataWorkSheet = workbook.Worksheets[sheetIndex];
                    allDataWorkSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_All_Data");

                    AllDataSheet allDataSheet = null;
                    using (ProgressDisposable exportProgress =
                    ProgressHelper.BeginProgress(exportDaialogTitle, exportDaialogTitle, false))
                    {
                        // The all-data sheet's sub-progress gets 0.6. Each later sheet passes a
                        // value that grows from 0.6 with its sheetIndex.
                        double allDataSheetWeight = 0.6;

                        using (SubProgressDisposable allDataSubProgress =
                        ProgressHelper.BeginSubProgress(exportProgress.Progress, allDataSheetWeight, allDataWorkSheet.Name))
                        {
                            allDataSheet = new AllDataSheet(GroupLevel, allDataSubProgress.SubProgress, 0, 0.01);
                            // PrepareAllDataSheetData receives the negation of exportSeleted. The
                            // later sheets read their tables from this same allDataSheet object.
                            System.Data.DataTable allDataSheetTable = allDataSheet.PrepareAllDataSheetData(!exportSeleted, allDataSubProgress.SubProgress, 0.01, 0.29);

                            m_costVariablesDisplayName = allDataSheet.CostVariablesDisplayName;

                            //Import all data table to worksheet.
                            CreateRawSheet(allDataWorkSheet, allDataSheetTable, AllDataListObjectName, allDataSubProgress.SubProgress, 0.3, .6);

                            // These deletions come after CreateRawSheet has removed the first two
                            // sheet columns and before CreateExcelTable, so the table leaves the
                            // dropped columns out. The -1 maps the zero-based table index to the
                            // remaining sheet column: index 5 is imported as column 6 and becomes
                            // column 4.
                            if (!SheetBase.ResourceEnable)
                            {
                                allDataWorkSheet.DeleteColumn(allDataSheetTable.Columns.IndexOf(ExportExcelHelper.ResourceColumnName) - 1);
                            }

                            if (!SheetBase.StepEnable)
                            {
                                allDataWorkSheet.DeleteColumn(allDataSheetTable.Columns.IndexOf(ExportExcelHelper.StepColumnName) - 1);
                            }

                            //Create external list object(excel table)
                            CreateExcelTable(allDataWorkSheet, AllDataListObjectName, allDataSubProgress.SubProgress, 0.9, .1);

                            // The all-data sheet used index 0, so the next raw sheet takes index
                            // 1.
                            sheetIndex = sheetIndex + 1;
                            allDataSubProgress.SubProgress.Update(1);
                        }
                        
                        // Prepare worksheet for resource.
                        if (SheetBase.ResourceEnable)
                        {
                            IWorksheet resourceWorkSheet = workbook.Worksheets[sheetIndex];
                            resourceWorkSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Resource_Raw");
                            // With nine sheets, the resource raw sheet at index 1 passes 0.6 + 0.4
                            // × 1 / 8 = 0.65.
                            using (SubProgressDisposable resourceSubProgress =
                                ProgressHelper.BeginSubProgress(exportProgress.Progress, allDataSheetWeight + (1 - allDataSheetWeight) * sheetIndex / (sheetCount - 1), resourceWorkSheet.Name))
                            {
                                ResourceSheet resourceSheet = new ResourceSheet(GroupLevel, resourceSubProgress.SubProgress, 0, 0.01);
                                System.Data.DataTable resourceTable = allDataSheet.ResourceSheetDataTable;
                                //Import resource table to worksheet.
                                CreateRawSheet(resourceWorkSheet, resourceTable, ResourceListObjectName, resourceSubProgress.SubProgress, 0.01, 0.29);

                                // No columns were removed from this sheet, so +1 only turns the
                                // zero-based table index into the one-based column: index 3
                                // becomes column 4.
                                if (!SheetBase.StepEnable)
                                {
                                    resourceWorkSheet.DeleteColumn(resourceTable.Columns.IndexOf(ExportExcelHelper.StepColumnName) + 1);
                                }

                                //Create external list object(excel table)
                                CreateExcelTable(resourceWorkSheet, ResourceListObjectName, resourceSubProgress.SubProgress, 0.3, 0.3);
                                // Advanced before the pivot helper, which takes the following
                                // worksheet and advances the index again through ref.
                                sheetIndex = sheetIndex + 1;

                                // Prepare pivot table sheet for resource.
                                CreateResourcePivotTableSheet(workbook, resourceWorkSheet, ref sheetIndex, resourceSubProgress.SubProgress, 0.6, 0.4);

                                resourceSubProgress.SubProgress.Update(1);
                            }
                        }

                        // Prepare worksheet for step.
                        if (SheetBase.StepEnable)
                        {
                            IWorksheet stepWorkSheet = workbook.Worksheets[sheetIndex];
                            stepWorkSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Step_Raw");
                            using (SubProgressDisposable stepSubProgress =
                                ProgressHelper.BeginSubProgress(exportProgress.Progress, allDataSheetWeight + (1 - allDataSheetWeight) * sheetIndex / (sheetCount - 1), stepWorkSheet.Name))
                            {
                                StepSheet stepSheet = new StepSheet(GroupLevel, stepSubProgress.SubProgress, 0, 0.01);
                                //Import Step table to worksheet.
                                CreateRawSheet(stepWorkSheet, allDataSheet.StepSheetDataTable, StepListObjectName, stepSubProgress.SubProgress, 0.01, 0.29);
                                //Create external list object(excel table)
                                CreateExcelTable(stepWorkSheet, StepListObjectName, stepSubProgress.SubProgress, 0.3, 0.3);
                                sheetIndex = sheetIndex + 1;

                                // Prepare pivot table sheet for step.
                                CreateStepPivotTableSheet(workbook, stepWorkSheet, ref sheetIndex, stepSubProgress.SubProgress, 0.6, 0.4);

                                stepSubProgress.SubProgress.Update(1);
                            }
                        }

                        // Prepare worksheet for item.
                        IWorksheet itemWorkSheet = workbook.Worksheets[sheetIndex];
                        // Item and group sheets are written in every configuration, unlike the
                        // resource and step sheets.
                        itemWorkSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Item_Raw");
                        using (SubProgressDisposable itemSubProgress =
                            ProgressHelper.BeginSubProgress(exportProgress.Progress, allDataSheetWeight + (1 - allDataSheetWeight) * sheetIndex/(sheetCount - 1), itemWorkSheet.Name))
                        {
                            ItemSheet itemSheet = new ItemSheet(GroupLevel, itemSubProgress.SubProgress, 0, 0.01);
                            //Import item table to worksheet.
                            CreateRawSheet(itemWorkSheet, allDataSheet.ItemSheetDataTable, ItemListObjectName, itemSubProgress.SubProgress, 0.01, 0.29);
                            //Create external list object(excel table)
                            CreateExcelTable(itemWorkSheet, ItemListObjectName, itemSubProgress.SubProgress, 0.3, 0.3);
                            sheetIndex = sheetIndex + 1;

                            // Prepare pivot table sheet for item.
                            CreateItemPivotTableSheet(workbook, itemWorkSheet, ref sheetIndex, itemSubProgress.SubProgress, 0.6, 0.4);

                            itemSubProgress.SubProgress.Update(1);
                        }

                        // Prepare worksheet for group.
                        IWorksheet groupWorkSheet = workbook.Worksheets[sheetIndex];
                        groupWorkSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Group_Raw");
                        using (SubProgressDisposable groupSubProgress =
                            ProgressHelper.BeginSubProgress(exportProgress.Progress, allDataSheetWeight + (1 - allDataSheetWeight) * sheetIndex/(sheetCount - 1), groupWorkSheet.Name))
                        {
                            GroupSheet groupSheet = new GroupSheet(GroupLevel, groupSubProgress.SubProgress, 0, 0.01);
                            //Import group table to worksheet.
                            CreateRawSheet(groupWorkSheet, allDataSheet.GroupSheetDataTable, GroupListObjectName, groupSubProgress.SubProgress, 0.01, .29);
                            //Create external list object(excel table)
                            CreateExcelTable(groupWorkSheet, GroupListObjectName, groupSubProgress.SubProgress, 0.30, .30);
                            sheetIndex = sheetIndex + 1;

                            // Prepare pivot table sheet for group.
                            CreateGroupPivotTableSheet(workbook, groupWorkSheet, ref sheetIndex, groupSubProgress.SubProgress, 0.6, 0.3);

                            //Save the file in Excel 2010 format.
                            workbook.Version = ExcelVersion.Excel2010;
                            // An IOException from SaveAs is shown as a warning naming the file and
                            // makes Export return false. The group progress still completes.
                            try
                            {
                                workbook.SaveAs(fileName);
                            }
                            catch(IOException)
                            {
                                string error = string.Format(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_File_Using_With_Another_Thread"), fileName);
                                NWDialogResult dr =  NWMessageBox.Show(error, NWMessageBox.Icon.Warning);
                                result = false;
                            }

                            groupSubProgress.SubProgress.Update(1);
                        }
                    }
                }
                catch(ActionCancelled)
                {
                    // ActionCancelled stops the export wherever it was, skipping the save, and the
                    // method returns false.
                    result = false;
                } 
                finally
                {
                    // Runs after success, cancellation and errors alike, closing the workbook
                    // before the engine is disposed.
                    workbook.Close();

                    //To free some memory used by Excel File.
                    GC.Collect();
                }
            }

            return result;
        }
        
        /// <summary>
        /// Builds the pivot table over the whole used range of the raw sheet, at A1 of
        /// pivotWorksheet, named pivotTableName. A raw sheet with no more than one row gets no
        /// pivot table, so pivotWorksheet stays empty. Each field is routed by name: identity
        /// columns go to rows, unit columns are hidden, unit costs are added with Max, and other
        /// non-ignored numeric variables are added with Sum. Any other field stays off the table.
        /// </summary>
        private void CreatePivotTableSheet(IWorkbook workbook, IWorksheet baseWorksheet, IWorksheet pivotWorksheet, string pivotTableName, Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            if (baseWorksheet.Range.Rows.Length > 1)
            {
                //Create pivot cache using the data source range.
                IPivotCache pivotCache = workbook.PivotCaches.Add(baseWorksheet[baseWorksheet.Range.AddressLocal]);
                // Create pivot table using above pivot cache.
                IPivotTable pivotTable = pivotWorksheet.PivotTables.Add(pivotTableName, pivotWorksheet["A1"], pivotCache);

                // Collect variables for setting row filed.
                List<TakeoffVariableDefinition> allVariables = SheetBase.GetVariableList();

                // Set row fields and value fields.
                for (int i = 0; i < pivotTable.Fields.Count; i++)
                {
                    // Group fields match with Contains, so any field whose name includes the group
                    // header goes to the row axis. Item, step, resource and object fields must
                    // match exactly.
                    if (pivotTable.Fields[i].Name.Contains(PivotTableGroupRowName) ||
                        string.Equals(pivotTable.Fields[i].Name, PivotTableItemRowName) ||
                        string.Equals(pivotTable.Fields[i].Name, PivotTableStepRowName) ||
                        string.Equals(pivotTable.Fields[i].Name, PivotTableResourceRowName) ||
                        string.Equals(pivotTable.Fields[i].Name, PivotTableObjectRowName))
                    {
                        pivotTable.Fields[i].Axis = PivotAxisTypes.Row;

                        // Group rows get no subtotals.
                        if (pivotTable.Fields[i].Name.Contains(PivotTableGroupRowName))
                        {
                            pivotTable.Fields[i].Subtotals = PivotSubtotalTypes.None;
                        }

                        // Item rows in the resource pivot table get no subtotals.
                        if (pivotTableName.Equals(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Resource_Pivot_Table")) &&
                            pivotTable.Fields[i].Name.Contains(PivotTableItemRowName))
                        {
                            pivotTable.Fields[i].Subtotals = PivotSubtotalTypes.None;
                        }
                    }
                    else
                    {
                        IPivotField ipivotField = pivotTable.Fields[i];
                        // WBS, comment and description columns don't show in pivot table.
                        if (ipivotField.Name.Equals(DocTakeoff.ItemGroups.WBS.DisplayName)
                            || ipivotField.Name.Equals(DocTakeoff.ItemGroups.Comment.DisplayName)
                            || ipivotField.Name.Equals(DocTakeoff.Items.Description.DisplayName)
                            || ipivotField.Name.Equals("Description1")
                            || ipivotField.Name.Equals("Description2"))
                        {
                            continue;
                        }

                        // step unit and resource unit columns don't show in pivot table
                        bool isResourceStep = false;
                        // A field counts as a unit column when its name equals
                        // GetUnitColumnDisplayName of some unit variable. These are the same names
                        // SetCellsStyle narrows to width 5.
                        foreach (TakeoffVariableDefinition variable in allVariables)
                        {
                            if (variable.VariableType == VariableType.VarUnit)
                            {
                                string unitColumnName = SheetBase.GetUnitColumnDisplayName(variable.DisplayName);
                                if (ipivotField.Name.Equals(unitColumnName))
                                {
                                    isResourceStep = true;
                                    break;
                                }
                            }
                        }

                        // check whether the field is a variable that is not ignored
                        bool isValueField = false;
                        foreach (TakeoffVariableDefinition variable in allVariables)
                        {
                            // Only number variables whose purpose is not Ignored qualify for Sum.
                            // Text fields stay off the value area, as do fields named after a unit
                            // variable itself.
                            if (variable.VariableType == VariableType.VarNumber && variable.Purpose != Purpose.Ignored && ipivotField.Name.Equals(variable.DisplayName))
                            {
                                isValueField = true;
                                break;
                            }
                        }
                        
                        if (isResourceStep)
                        {
                            pivotTable.Fields[i].Axis = PivotAxisTypes.None;
                            pivotTable.Fields[i].Subtotals = PivotSubtotalTypes.None;
                            continue;
                        }
                        else
                        {
                            // Unit-cost columns are checked before the Sum case, so they use Max
                            // even when they are also numeric variables. A per-unit price
                            // therefore shows its largest value rather than a total.
                            if (m_unitColumns.Contains(ipivotField.Name))
                            {
                                pivotTable.DataFields.Add(ipivotField, ipivotField.Name, PivotSubtotalTypes.Max);
                            }
                            else if (isValueField)
                            {
                                pivotTable.DataFields.Add(ipivotField, ipivotField.Name, PivotSubtotalTypes.Sum);
                            }
                        } 
                    }

                    // The field loop fills at most half of this step's capacity. With 10 fields,
                    // field 4 reports 0.5 × 4 / 10 = 0.2.
                    SheetBase.UpdateProgress(p, baseline, capacity, 0.5 * i / pivotTable.Fields.Count);
                }
                SetPivotTableStyle(pivotTable);
            }
        }
        
        /// <summary>
        /// Names the worksheet at sheetIndex, builds the group pivot on it from groupWorksheet
        /// using the sheet name as the table name, and advances sheetIndex for the caller.
        /// </summary>
        private void CreateGroupPivotTableSheet(IWorkbook workbook, IWorksheet groupWorksheet, ref int sheetIndex, Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            IWorksheet pivotTableSheet = workbook.Worksheets[sheetIndex];
            pivotTableSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Group_Pivot_Table");

            CreatePivotTableSheet(workbook, groupWorksheet, pivotTableSheet, pivotTableSheet.Name, p, baseline, capacity);

            sheetIndex = sheetIndex + 1;
        }

        private void CreateItemPivotTableSheet(IWorkbook workbook, IWorksheet itemWorksheet, ref int sheetIndex, Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            IWorksheet pivotTableSheet = workbook.Worksheets[sheetIndex];
            pivotTableSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Item_Pivot_Table");

            CreatePivotTableSheet(workbook, itemWorksheet, pivotTableSheet, pivotTableSheet.Name, p, baseline, capacity);

            sheetIndex = sheetIndex + 1;
        }

        private void CreateStepPivotTableSheet(IWorkbook workbook, IWorksheet stepWorksheet, ref int sheetIndex, Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            IWorksheet pivotTableSheet = workbook.Worksheets[sheetIndex];
            pivotTableSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Step_Pivot_Table");

            CreatePivotTableSheet(workbook, stepWorksheet, pivotTableSheet, pivotTableSheet.Name, p, baseline, capacity);

            sheetIndex = sheetIndex + 1;
        }

        /// <summary>
        /// The sheet name set here is also the pivot table name, which CreatePivotTableSheet
        /// compares against to drop subtotals from item rows.
        /// </summary>
        private void CreateResourcePivotTableSheet(IWorkbook workbook, IWorksheet resourceWorksheet, ref int sheetIndex, Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            IWorksheet pivotTableSheet = workbook.Worksheets[sheetIndex];
            pivotTableSheet.Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Export_Resource_Pivot_Table");

            CreatePivotTableSheet(workbook, resourceWorksheet, pivotTableSheet, pivotTableSheet.Name, p, baseline, capacity);

            sheetIndex = sheetIndex + 1;
        }

        /// <summary>
        /// Wraps the sheet's whole used range, header included, in a named Excel table. It is
        /// called after any column deletions, so the table covers only the columns that remain.
        /// </summary>
        private void CreateExcelTable(IWorksheet workSheet, string listObjectName, Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            //Create external list object.
            IListObject externalListTable = workSheet.ListObjects.Create(listObjectName, workSheet[workSheet.Range.AddressLocal]);
            SheetBase.UpdateProgress(p, baseline, capacity, 0.5);
            //Apply external list object table style.
            SetTableStyle(externalListTable);
            SheetBase.UpdateProgress(p, baseline, capacity, 1);
        }

        private void CreateRawSheet(IWorksheet workSheet, DataTable dataTable, string listObjectName , Autodesk.Pelvotor.Api.Progress p = null, double baseline = 0, double capacity = 0)
        {
            // Writes the DataTable from A1 with the column names as the header row, then applies
            // the number format and column widths.
            workSheet.ImportDataTable(dataTable, true, 1, 1, true);
            SheetBase.UpdateProgress(p, baseline, capacity, 0.2);
            SetCellsStyle(workSheet);
            SheetBase.UpdateProgress(p, baseline, capacity, 0.5);

            // Only the all-data sheet mixes row kinds. Its first column is compared with each
            // table's DbTableName.
            if(string.Equals(listObjectName, AllDataListObjectName))
            {
                // Remove uneccessary first and second columns; and set style for group rows
                int sumVariableRowCount = 0;
                foreach (IRange row in workSheet.Rows)
                {
                    sumVariableRowCount++;
                }
                int vIndex = 0;
                // Rows whose first cell names the item-group, item, step or step-resource table
                // are bolded. This must run before the deletion below, which removes that first
                // column.
                foreach (IRange row in workSheet.Rows)
                {
                    if (string.Equals(row.Cells[0].Text, DocTakeoff.ItemGroups.DbTableName) ||
                        string.Equals(row.Cells[0].Text, DocTakeoff.Items.DbTableName) ||
                        string.Equals(row.Cells[0].Text, DocTakeoff.Steps.DbTableName) ||
                        string.Equals(row.Cells[0].Text, DocTakeoff.StepResources.DbTableName))
                    {
                        foreach (IRange cell in row.Cells)
                        {
                            cell.CellStyle.Font.Bold = true;
                        }
                    }                 
                }

                // Remove the 'Id' and 'Class' columns
                for (int shiftIndex = 0; shiftIndex < 2; shiftIndex++)
                {
                    // Deleting column 1 twice removes the first two columns, because the second
                    // column shifts into position 1 after the first deletion.
                    workSheet.DeleteColumn(1);
                }

                vIndex = vIndex + 1;
                
                SheetBase.UpdateProgress(p, baseline, capacity, 0.1 + 0.4 * vIndex / sumVariableRowCount);
            }
            SheetBase.UpdateProgress(p, baseline, capacity, 1);
        }

        private void SetTableStyle(IListObject objectTable)
        {
            objectTable.BuiltInTableStyle = TableBuiltInStyles.TableStyleMedium3;
        }

        private void SetPivotTableStyle(IPivotTable pivotTable)
        {
            pivotTable.BuiltInStyle = PivotBuiltInStyles.PivotStyleMedium3;
            // Set Grandtotal no display.
            pivotTable.ShowColumnGrand = false;
        }

        private void SetCellsStyle(IWorksheet workSheet)
        {
            // Suppresses Excel's number-stored-as-text warning across the used range.
            workSheet.UsedRange.IgnoreErrorOptions = ExcelIgnoreError.NumberAsText;
            IRange allUsedRange = workSheet.UsedRange;

            int row = allUsedRange.Row;
            int column = allUsedRange.Column;
            // The top-left cell's style gets the number format and is then applied to the whole
            // used range, so numbers show three decimals with thousands separators: 1234.5
            // displays as 1,234.500.
            IStyle headerStyle = workSheet[row, column].CellStyle;
            headerStyle.NumberFormat = "###,##0.000";
            allUsedRange.CellStyle = headerStyle;
            


            List<TakeoffVariableDefinition> allVariables = SheetBase.GetVariableList();

            List<string> unitColumnDisplayNames = new List<string>();
            List<string> unitCostColumnDisplayNames = new List<string>();
            // Each unit variable's display name is taken once, and its derived unit-column name is
            // collected alongside it.
            foreach (TakeoffVariableDefinition variable in allVariables)
            {

                if (variable.VariableType == VariableType.VarUnit && !unitColumnDisplayNames.Contains(variable.DisplayName))
                {
                    unitColumnDisplayNames.Add(variable.DisplayName);
                    unitCostColumnDisplayNames.Add(SheetBase.GetUnitColumnDisplayName(variable.DisplayName));
                }
            }

            // Widths by display text: derived unit columns get 5, unit variable columns get 15,
            // and every other column, including those without text, gets 20.
            foreach (IRange column2 in workSheet.Columns)
            {
                if (!string.IsNullOrEmpty(column2.DisplayText))
                {
                    if (unitCostColumnDisplayNames.Contains(column2.DisplayText))
                    {
                        column2.ColumnWidth = 5;
                        continue;
                    }
                    else if(unitColumnDisplayNames.Contains(column2.DisplayText))
                    {
                        column2.ColumnWidth = 15;
                        continue;
                    }
                }
                column2.ColumnWidth = 20;
            }

            workSheet.IsGridLinesVisible = false;
        }

        /// <summary>
        /// Looks up the four unit-cost variables by internal name among the resource variables and
        /// keeps their display names. Variables not defined in the document are skipped.
        /// </summary>
        void InitializeUnitColomnNames()
        {
            List<string> unitCostColumnNames = new List<string>()
            {
                "MaterialUnitCost", "LaborUnitCost", "SubcontractorUnitCost", "EquipmentUnitCost"
            };

            foreach (string unitCostColumnName in unitCostColumnNames)
            {
                TakeoffVariableDefinition variable = DocTakeoff.Resources.Variables.FindVariableDefByName(unitCostColumnName);
                if (variable != null)
                {
                    this.m_unitColumns.Add(variable.DisplayName);
                }
            }
        }
        #endregion
    }
}
