/*
 * Backs a workbook grid pane with a WorkbookGridTableBuilder that supplies the grid rows and a
 * VisibilityTableBuilder that stores each column's visibility and width. UpdateDetails moves the
 * pane to a new entity: it clears the previous session, rebuilds the table structure when the
 * underlying view table changes, fills data, and resets DisplayColumns, which seeds any missing
 * visibility rows. Selection syncs from the document's takeoff selection into grid rows, and
 * m_internal_selection_changed stops the grid's own selection changes from coming back in a loop.
 * The cell commands (copy value, copy formula, cut, paste, fill down, delete) share the marked
 * cells held on TakeoffWorkbookWindowVM.Instance and the clipboard, and they write through
 * DatabaseUtilities.DBExecute transactions. A status delegate builds one WorkbookCellData per
 * cell, which the view uses for editability, tooltips, hyperlinks and background styling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using System.Windows.Input;


using LcUIAddonLib;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.ColumnChooser;
using Autodesk.Pelvotor.Gui.Utilities;

using Autodesk.Pelvotor.TakeoffPlugin;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using static Autodesk.Pelvotor.TakeoffPlugin.View.GridDataControlAttachedProperty;

using Autodesk.Pelvotor.OdViewDll;

using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
   using ProgressHelper = Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressHelper;
	/// <summary>
	/// Abstract base for workbook grid panes. Derived panes must supply ViewPanel and may override
	/// GetTableSelection, PanelDrop, PanelDragOver, CanPanelDragOver and
	/// ExecuteAddOrUpdateSavedViewpoint. The base versions of these do nothing, return null or
	/// return true.
	/// </summary>
	public abstract class WorkbookGridPaneBaseVM
		:TableViewBaseVM
	{
      #region Ctor and Dtor
      /// <summary>
      /// The builder is passed to the base class and also kept here as the typed
      /// m_wk_table_builder, which every workbook-specific member of this class reads. ViewPanel is
      /// abstract, so its override runs here before the derived constructor body. It must therefore
      /// return its panel without relying on fields that the derived constructor sets.
      /// </summary>
      public WorkbookGridPaneBaseVM(WorkbookGridTableBuilder builder)
         :base(builder)
		{
         m_wk_table_builder = builder;
         // ClearCachedTable is called on the type rather than on the builder instance. It runs
         // before this pane fills any data, so the new pane starts without the builder's
         // previously cached table.
         WorkbookGridTableBuilder.ClearCachedTable();
         // When the builder reports a marked-cell update, OnMarkedCellUpdated drops both the
         // shared mark and the clipboard text. This keeps a later paste from using a source cell
         // that has changed.
         m_wk_table_builder.MarkedCellUpdated += OnMarkedCellUpdated;

         m_visibility_table_builder = new VisibilityTableBuilder(ViewPanel);
      }

      /// <summary>
      /// Unhooks the two chooser handlers that were attached once, when the chooser was created,
      /// and only then lets the base class dispose. VisibilityChooser is read through its lazy
      /// getter, so if the chooser was never built, this line builds it before the handlers are
      /// removed.
      /// </summary>
      protected override void DisposeManaged()
      {
         VisibilityChooser.ChangesAccepted -= OnVisibilityChooseAccepted;
         VisibilityChooser.DialogShowing -= OnChooserDialogShowing;

         base.DisposeManaged();
      }
      #endregion

      #region VM & SM's Overridden Functions
     /// <summary>
     /// One exchanger per pane, exposed as VMStatusExchanger. Most command CanExecute checks read
     /// its IsViewInEditing flag so that cell commands stay disabled while a cell editor is open.
     /// </summary>
     private StatusExchanger m_status_exchanger = new StatusExchanger();
     /// <summary>
     /// Supplied by each derived pane. The constructor passes it to the VisibilityTableBuilder, so
     /// it must be available during construction.
     /// </summary>
     public abstract LcTkUtilityViewPanel ViewPanel { get; }
      #endregion

      #region Public Property
      /// <summary>
      /// Reads straight through to the builder. UpdateDetails sets it to null when no entity is
      /// selected, and FillData then skips loading rows.
      /// </summary>
      public System.Nullable<long> EntityId
      {
         get { return m_wk_table_builder.EntityId; }
      }

      /// <summary>
      /// Also read from the builder. UpdateDetails sets it before the id, so FrozenColumns, IsItem
      /// and GetTableNameSqlText already reflect the new type when the data is filled.
      /// </summary>
      public LcTkTableEnum EntityType
      {
         get { return m_wk_table_builder.EntityType; }
      }

      /// <summary>
      /// Holds one row per grid column, and each row carries the Visibility and Width values.
      /// Rows.Find is called on it with a column name, so its primary key is the column name. It is
      /// assigned only through CreateVisibilityTable.
      /// </summary>
      private DataTable m_visibility_table = null;
      /// <summary>
      /// The private setter raises PropertyChanged only when a different table object is assigned,
      /// so reassigning the same table does not rebind the view.
      /// </summary>
      public DataTable VisibilityTable
      {
         get
         {
            return m_visibility_table;
         }
         private set
         {
            if (value != m_visibility_table)
            {
               m_visibility_table = value;
               OnPropertyChanged(PropertyUtils.GetName(() => VisibilityTable));
            }
         }
      }

      /// <summary>
      /// Exposes the same VisibilityTableBuilder as a plain TableBuilder. CreateVisibilityTable
      /// goes through this property to create and fill the table.
      /// </summary>
      public TableBuilder VisibilityTableProvider
      {
         get
         {
            return m_visibility_table_builder;
         }
      }

      /// <summary>
      /// The name of the boolean column in the visibility table. ConvertVisibilityColumns reads it,
      /// and the chooser-accept handler and ResetColumns write it, so all three must agree on this
      /// name.
      /// </summary>
      public string VisibilityKeyName
      {
         get
         {
            return "Visibility";
         }
      }

      /// <summary>
      /// The name of the width column in the visibility table. The chooser-accept handler and
      /// ResetColumns write to it.
      /// </summary>
      public string WidthKeyName
      {
         get
         {
            return "Width";
         }
      }

      /// <summary>
      /// The columns the grid shows, in display order. ConvertVisibilityColumns builds the chooser
      /// list from it, and FrozenColumns searches it for the Object column.
      /// </summary>
      private List<DisplayColumnInfo> m_display_columns = null;
      /// <summary>
      /// Assigning a new non-null list makes sure every listed column has a visibility row. For
      /// example, if the list is Object, Name and Count and the table already holds a row for
      /// Object, rows for Name and Count are added using their default visibility and width.
      /// Assigning null, or the same list again, adds nothing.
      /// </summary>
      public List<DisplayColumnInfo> DisplayColumns
      {
         get
         {
            return m_display_columns;
         }
         set
         {
            if (value != m_display_columns)
            {
               m_display_columns = value;
               if (m_display_columns != null)
               {
                  // DisplayColumns can be set before FillData has created the visibility table, so
                  // the table is created here on demand using the document's database connection.
                  if (null == VisibilityTable)
                  {
                     CreateVisibilityTable(DocTakeoff.Database.Value);
                  }

                  foreach (DisplayColumnInfo column_info in m_display_columns)
                  {
                     string column_name = column_info.ColumnName;

                     // Rows.Find looks the row up by the primary key (the column name). Columns
                     // that already have a row keep the visibility and width the user saved.
                     DataRow visibility_row = VisibilityTable.Rows.Find(column_name);
                     if (visibility_row == null)
                     {
                        bool visibility = m_visibility_table_builder.GetDefaultVisibilityForColumn(column_name);
                        double width = m_visibility_table_builder.GetDefaultWidthForColumn(column_name);
                        // The new row is added through the builder rather than straight into
                        // VisibilityTable, so it follows the builder's own data path.
                        m_visibility_table_builder.AddColumnToDataTable(column_name, visibility, width);
                     }
                  }
               }
               // FrozenColumns is raised together with DisplayColumns because the frozen count
               // depends on whether the Object column is in the new list.
               OnPropertyChanged(PropertyUtils.GetName(() => DisplayColumns));
               OnPropertyChanged(PropertyUtils.GetName(() => FrozenColumns));
            }
         }
      }

      /// <summary>
      /// Determines whether the given column is required to be displayed in the column chooser.
      /// This is different from bound to required field. Required field are those "Object" column. 
      /// Required to be shown in column chooser are those such as "Status", "Image".
      /// They are associated with more special features and can't be hidden.
      /// </summary>
      public bool  GetIsRequiredForColumn(DisplayColumnInfo columnInfo)
      {
         // For FixedColumn entries, every column is required except the saved viewpoint image, the
         // item description and the config comment columns. For NonNumericInputColumn entries,
         // only the Object column is required. Every other column type returns false. For example,
         // a fixed Status column returns true, and a non-numeric Name column returns false.
         if (columnInfo.ColumnType == ColumnTypeEnum.FixedColumn)
         {
            if (columnInfo.ColumnName.Equals(WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString())
               || columnInfo.ColumnName.Equals(LcTkUtility.ItemTableDescriptionColumnName)
               || columnInfo.ColumnName.Equals(LcTkUtility.ConfigTableCommentColumnName))
            {
               return false;
            }
            else
               return true;
         }
         else if (columnInfo.ColumnType == ColumnTypeEnum.NonNumericInputColumn)
         {
            if (columnInfo.ColumnName.Equals(m_object_column_name))
            {
               return true;
            }
            else
               return false;
         }
         return false;
      }

      /// <summary>
      /// The number of leading grid columns kept frozen. For virtual configuration or composite
      /// entities it is 3, or 2 when the view table is a model item configuration or leaf and the
      /// Object column is not displayed. For model composite, model item composite, step resource
      /// and step out entities it is 2 when the view table is valid. In every other case it is 0.
      /// </summary>
      public int FrozenColumns
      {
         get
         {
            if (EntityType == LcTkTableEnum.eVirtualConfiguration
               || EntityType == LcTkTableEnum.eVirtualComposite)
            {
               // The table kind the builder resolves for the current entity. The leaf and model
               // item configuration kinds are the only ones whose count depends on the Object
               // column.
               LcTkTableEnum tableEnum = m_wk_table_builder.GetTableNameSqlText();
               if (tableEnum == LcTkTableEnum.eModelItemConfiguration
                  || tableEnum == LcTkTableEnum.eModelLeaf
                  || tableEnum == LcTkTableEnum.eVirtualLeaf)
               {
                  // For example, an item showing Object, Name and Count gives 3, while the same
                  // item without the Object column gives 2.
                  if (DisplayColumns.Find(o => o.ColumnName.Equals(m_object_column_name)) != null)
                  {
                     return 3;
                  }
                  return 2;
               }
               return 3;
            }

            if (EntityType == LcTkTableEnum.eModelComposite
               || EntityType == LcTkTableEnum.eModelItemComposite
               || EntityType == LcTkTableEnum.eVirtualStepResource
               || EntityType == LcTkTableEnum.eVirtualStepOut)
            {
               // Here only a valid table kind matters. An INVALID table kind falls through to 0
               // frozen columns.
               LcTkTableEnum tableEnum = m_wk_table_builder.GetTableNameSqlText();
               if (tableEnum != LcTkTableEnum.INVALID)
               {
                  return 2;
               }
            }
            return 0;
         }
      }

		/// <summary>
		/// Cached on the first read of UnitsList and never rebuilt afterwards, so later changes to
		/// the unit set are not picked up by this pane.
		/// </summary>
		private List<string> m_units_list = null;

		/// <summary>
		/// Lists the full names of the units from all unit systems, in the order the native vector
		/// returns them. The default unit's full name is put first only if it is not already in the
		/// list.
		/// </summary>
		public List<string> UnitsList
		{
			get
			{
				if (m_units_list == null)
				{
					m_units_list = new List<string>();
					// A native string vector that GetFullNameUnitStrings fills. The loop copies it
					// into managed strings by index.
					var units_array = new LcUConstWCharPtrVector();
					LcTkUnit.GetFullNameUnitStrings(units_array, TakeoffUnitSystem.eUs_All);

					for (int i = 0; i < units_array.Size(); i++)
					{
						m_units_list.Add(units_array.ItemAt(i));
					}

					// Add the column unit as the first one if it is not in the unit list
					string column_unit_string = string.Empty;
					// The insert at index 0 happens only when the lookup succeeds and the name is
					// missing. If the lookup fails, the list stays exactly as
					// GetFullNameUnitStrings produced it.
					bool get_status = LcTkUnit.GetFullNameByUnit(TakeoffUnits.Default, out column_unit_string);
					if (get_status && !m_units_list.Contains(column_unit_string))
					{
						m_units_list.Insert(0, column_unit_string);
					}
				}

				return m_units_list;
			}
		}
		#endregion

      #region Event Handler
      /// <summary>
      /// Clearing the mark also resets the Marked column of the affected rows and refreshes
      /// PasteDataCell. The clipboard is cleared as well, so neither the mark nor the clipboard
      /// still points at the updated cell.
      /// </summary>
      private void OnMarkedCellUpdated(object sender, EventArgs e)
      {
         ClearMark();
         ClipboardUtils.Clear();
      }
      #endregion

      #region Functions dealing database changed
      /// <summary>
      /// Begins an insert. The expected call order is BeforeDatabaseInsert, then
      /// AfterDatabaseInsert, then ClearSelectedDataCellsSession. Bindings see
      /// AffectSelectedDataCells as false while rows are inserted. m_have_insert records the insert
      /// so that the later session clear triggers a refresh.
      /// </summary>
      public virtual void BeforeDatabaseInsert()
      {
         AffectSelectedDataCells = false;
         m_have_insert = true;
      }

      /// <summary>
      /// Ends the insert window started by BeforeDatabaseInsert. It does not reset m_have_insert;
      /// ClearSelectedDataCellsSession does that.
      /// </summary>
      public virtual void AfterDatabaseInsert()
      {
         AffectSelectedDataCells = true;
      }

      /// <summary>
      /// Runs only after an insert. It pulses RefreshSelectedDataCells to true and back to false,
      /// so bindings get two change notifications, and then it forgets the insert.
      /// </summary>
      public virtual void ClearSelectedDataCellsSession()
      {
         if (m_have_insert)
         {
            RefreshSelectedDataCells = true;
            // Setting the flag back to false right away leaves the property false between pulses.
            // The RefreshSelectedDataCells setter has no equality check, so both assignments
            // notify.
            RefreshSelectedDataCells = false;
            m_have_insert = false;
         }
      }
      private bool m_affect_selected_data_cells = true;
      /// <summary>
      /// True except during a database insert. The setter raises PropertyChanged only when the
      /// value actually changes.
      /// </summary>
      public bool AffectSelectedDataCells
      {
         get
         {
            return m_affect_selected_data_cells;
         }
         set
         {
            if (value != m_affect_selected_data_cells)
            {
               m_affect_selected_data_cells = value;
               OnPropertyChanged(PropertyUtils.GetName(() => AffectSelectedDataCells));
            }
         }
      }

      private bool m_retrieve_selected_data_cells = false;
      /// <summary>
      /// This setter deliberately notifies on every assignment, even of the same value, and
      /// ClearSelectedDataCellsSession depends on that for its true-then-false pulse.
      /// </summary>
      public bool RefreshSelectedDataCells
      {
         get
         {
            return m_retrieve_selected_data_cells;
         }
         set
         {
            m_retrieve_selected_data_cells = value;
            OnPropertyChanged(PropertyUtils.GetName(() => RefreshSelectedDataCells));
         }
      }

      /// <summary>
      /// Created on first read, so SelectedDataCells never returns null and callers can use .Cells
      /// and .Clear() without a null check.
      /// </summary>
      private SelectedCellsInfo  m_selected_cells = null;
      /// <summary>
      /// Assigning a different SelectedCellsInfo raises PropertyChanged, re-evaluates the cell
      /// commands through RaiseCommandStateChanged, and raises SelectedCellChanged, in that order.
      /// Assigning the same instance does none of this.
      /// </summary>
      public SelectedCellsInfo SelectedDataCells
      {
         get
         {
            if (m_selected_cells == null)
            {
               m_selected_cells = new SelectedCellsInfo();
            }

            return m_selected_cells;
         }
         set
         {
            if (value != m_selected_cells)
            {
               m_selected_cells = value;
               OnPropertyChanged(PropertyUtils.GetName(() => SelectedDataCells));
               RaiseCommandStateChanged();

               // Notify other VM that current selection changed
               OnCellSelectionChanged();
            }
         }
      }

      /// <summary>
      /// Set by UpdateDetails to whether the entity type is eVirtualStepResource. It notifies only
      /// when the value changes.
      /// </summary>
      private bool m_is_step_resource = false;
      public bool IsStepResource
      {
         get
         {
            return m_is_step_resource;
         }
         private set
         {
            if (m_is_step_resource != value)
            {
               m_is_step_resource = value;
               OnPropertyChanged(PropertyUtils.GetName(() => IsStepResource));
            }
         }
      }

      /// <summary>
      /// Derived from the builder's entity type on each read, so it needs no notification of its
      /// own. UpdateDetails reads it right after setting the type.
      /// </summary>
      public bool IsItem
      {
         get
         {
            return EntityType == LcTkTableEnum.eVirtualConfiguration;
         }
      }

      /// <summary>
      /// Caches whether model takeoff to the selection can run. It is refreshed in
      /// OnTakeoffSelectionChanged and OnDocumentSelectionChanged so the view can bind to it
      /// without calling the check itself.
      /// </summary>
      private bool m_is_binding_to_selected = false;
      public bool IsBindingToSelectedCommand
      {
         get
         {
            return m_is_binding_to_selected;
         }
         set
         {
            if (m_is_binding_to_selected != value)
            {
               m_is_binding_to_selected = value;
               OnPropertyChanged(PropertyUtils.GetName(() => IsBindingToSelectedCommand));
            }
         }
      }

      /// <summary>
      /// Set by UpdateDetails as IsItem OR IsStepResource. For example, a virtual configuration
      /// gives true, a step resource gives true, and a model composite gives false.
      /// </summary>
      private bool m_is_item_or_step_resource = false;
      public bool IsItemOrStepResource
      {
         get
         {
            return m_is_item_or_step_resource;
         }
         private set
         {
            if (m_is_item_or_step_resource != value)
            {
               m_is_item_or_step_resource = value;
               OnPropertyChanged(PropertyUtils.GetName(() => IsItemOrStepResource));
            }
         }
      }

      /// <summary>
      /// Runs before the deletions are applied, while the deleted rows can still be found in the
      /// builder's table. Each such row is removed from both the row selection and the cell
      /// selection, all within one PerformEdit scope. When Changes is null, the selection is left
      /// alone.
      /// </summary>
      public virtual void BeforeDatabaseChange(DatabaseChangedEventList args)
      {
         if (args.Changes == null)
         {
            return;
         }
         using (UnSafeEditableSelectedRows.PerformEdit())
         {
            foreach (TakeoffDatabaseChange change in args.Changes)
            {
               if (change.ChangedType == DatabaseChangeTypes.DeletedRow)
               {
                  LcTkTableEnum tableType = change.TableType;
                  // The lookup uses the change's own table type, so a deleted row from any table
                  // shown in the grid can be matched. Rows that are not in the grid table return
                  // null and are skipped.
                  DataRow theRow = m_wk_table_builder.GetRowFromTable(m_wk_table_builder.Table, change.RowId, tableType);
                  if (theRow != null)
                  {
                     RemoveRowFromSelection(theRow);
                     RemoveSelectedDataCellsOfRow(theRow);
                  }
               }
            }
         }
      }

      /// <summary>
      /// After rows are inserted into or deleted from the model item configuration table, refreshes
      /// whether SelectCorrespondingModelItems can run. It returns at the first such change,
      /// because one refresh covers them all.
      /// </summary>
      public virtual void AfterDatabaseChange(DatabaseChangedEventList args)
      {
         foreach (TakeoffDatabaseChange change in args.Changes)
         {
            LcTkTableEnum tableType = change.TableType;
            if (change.ChangedType == DatabaseChangeTypes.InsertedRow || change.ChangedType == DatabaseChangeTypes.DeletedRow)
            {
               // after relationship change, requery the linking item
               if (LcTkTableEnum.eModelItemConfiguration == tableType)
               {
                  SelectCorrespondingModelItems.RaiseCanExecuteChanged();
                  return;
               }
            }
         }
      }

      /// <summary>
      /// Removes every selected cell that belongs to the given row. The matches are collected first
      /// and removed in a second pass, because removing items from a List while enumerating it with
      /// foreach throws. The edits happen inside the PrepareEditSelectedCells scope.
      /// </summary>
      private void RemoveSelectedDataCellsOfRow(DataRow row)
      {
         List<CellInfo> toBeDelete = new List<CellInfo>();
         List<CellInfo> selections = null;
         using (SelectedDataCells.PrepareEditSelectedCells(out selections))
         {
            foreach (CellInfo cell in selections)
            {
               if (cell.Row == row)
               {
                  toBeDelete.Add(cell);
               }
            }

            foreach (CellInfo cell in toBeDelete)
            {
               selections.Remove(cell);
            }
         }
      }
      #endregion

      #region Handling Comment
      /// <summary>
      /// Points the comment utility at the selected row's type and row id, or clears it when no row
      /// is selected. The id is read from the RowId column with long.Parse, so that column must
      /// hold a numeric value.
      /// </summary>
      protected virtual void UpdateCommentToSelectedRow()
      {
         if (SelectedRow != null)
         {
            DataRow row = SelectedRow.Row;
            WorkbookGridTableBuilder customerTableBuilder = this.DataBuilder as WorkbookGridTableBuilder;
            if (customerTableBuilder != null)
            {
               long id = long.Parse(row[DocTakeoff.Objects.RowId.Name].ToString());
               TakeoffCommentUtility.ChangeCommentEntity(WorkbookGridTableBuilder.GetRowType(row), id);
            }
         }
         else
         {
            TakeoffCommentUtility.ClearCommentEntity();
         }
      }
      #endregion

      #region Bidirection Function with selection in model view
      /// <summary>
      /// Mirrors an external takeoff selection into the grid. It returns at once while
      /// m_internal_selection_changed is set, so selections that this pane makes itself do not come
      /// back in a loop. In the base class GetTableSelection returns null, so nothing is reselected
      /// unless a derived pane supplies a selection.
      /// </summary>
      protected virtual void OnTakeoffSelectionChanged(object sender, TakeoffSelectionChangeEventArgs args)
      {
         if (m_internal_selection_changed)
         {
            return;
         }
         m_internal_selection_changed = true;
         TakeoffTableSelection objectSelection = null;
         DataRow row = null;
         bool hasChanged = false;
         LcTkTableEnum tableName = m_wk_table_builder.GetTableNameSqlText();
         objectSelection = GetTableSelection(tableName);

         // TableType and SelectionChanged are TakeoffTableType flags. The grid is reselected only
         // when the change touches a table kind that this selection covers.
         if (objectSelection != null && 
            ((objectSelection.TableType & args.SelectionChanged) != TakeoffTableType.None))
         {
            hasChanged = true;
         }

         if (hasChanged)
         {
            // The old row selection is cleared in its own edit scope, and the cell selection is
            // cleared after it. The new rows are then added in a second scope, so the view first
            // sees an empty selection and then the new one.
            using (UnSafeEditableSelectedRows.PerformEdit())
            {
               UnSafeEditableSelectedRows.Clear();
            }
            SelectedDataCells.Clear();

            using (UnSafeEditableSelectedRows.PerformEdit())
            {
               Dictionary<DataRow, DataRowView> allRows = null;
               // Ids whose rows are not in the builder's table are skipped. If no id resolves, the
               // grid is left with an empty selection.
               foreach (long id in objectSelection)
               {
                  row = m_wk_table_builder.GetRowFromTable(m_wk_table_builder.Table, id, tableName);
                  if (row != null)
                  {
                     // The row-to-view map is built once, on the first id that resolves. Each
                     // later id is a dictionary lookup instead of another scan of DefaultView.
                     if (allRows == null)
                     {
                        allRows = new Dictionary<DataRow, DataRowView>();
                        // Only rows visible in DefaultView are mapped. A row filtered out of the
                        // view is found in the table but is never added to the selection.
                        foreach (DataRowView drv in GridTable.DefaultView)
                        {
                           allRows.Add(drv.Row, drv);
                        }
                     }
                     DataRowView toBeSelect = null;
                     if (allRows.TryGetValue(row, out toBeSelect))
                     {
                        UnSafeEditableSelectedRows.Add(toBeSelect);
                     }
                  }
               }
            }
         }

         // The guard is released before UpdateCommentToSelectedRow, so the comment entity follows
         // whatever rows were just selected.
         IsBindingToSelectedCommand = ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection);
         m_internal_selection_changed = false;
         UpdateCommentToSelectedRow();
      }

      /// <summary>
      /// Selects a single row by table type and id. The guard is held for the duration, so any
      /// takeoff selection event raised meanwhile is ignored. Returns true only when the row exists
      /// and is visible in the grid's view.
      /// </summary>
      public virtual bool SelectEntity(LcTkTableEnum type, long id)
      {
         m_internal_selection_changed = true;
         var result = SelectEntityImp(type, id);
         m_internal_selection_changed = false;
         return result;
      }

      /// <summary>
      /// Finds the DataRowView by a linear scan of DefaultView, replaces the row selection with
      /// that one view, and returns true. When the row is missing or filtered out, the existing
      /// selection is left untouched and the method returns false.
      /// </summary>
      protected bool SelectEntityImp(LcTkTableEnum type, long id)
      {
         bool result = false;

         DataRow row = m_wk_table_builder.GetRowFromTable(m_wk_table_builder.Table, id, type);
         if (row != null)
         {
            DataRowView rowView = null;

            foreach (DataRowView drv in GridTable.DefaultView)
            {
               if (drv.Row == row)
               {
                  rowView = drv;
                  break;
               }
            }

            if (rowView != null)
            {
               using (UnSafeEditableSelectedRows.PerformEdit())
               {
                  UnSafeEditableSelectedRows.Clear();
               }

               using (UnSafeEditableSelectedRows.PerformEdit())
               {
                  UnSafeEditableSelectedRows.Add(rowView);
               }

               result = true;
            }
         }

         return result;
      }

      /// <summary>
      /// After the base handler runs, both commands whose CanExecute reads SelectedRows are
      /// re-evaluated.
      /// </summary>
      protected override void OnSelectionChanged(object sender, GridTreeSelectionChangedEventArgs args)
      {
         base.OnSelectionChanged(sender, args);
         SelectCorrespondingModelItems.RaiseCanExecuteChanged();
         SelectRow.RaiseCanExecuteChanged();
      }

      /// <summary>
      /// A hook for derived panes. Returning null, as the base does, turns off takeoff-to-grid
      /// selection syncing in OnTakeoffSelectionChanged.
      /// </summary>
      protected virtual TakeoffTableSelection GetTableSelection(LcTkTableEnum tableName)
      {
         return null;
      }

      /// <summary>
      /// The takeoff commands are refreshed only when the document has at least one model item
      /// selected. When the selection becomes empty, their state is not refreshed here.
      /// </summary>
      protected override void OnDocumentSelectionChanged(object sender, EventArgs e)
      {
         if (CommonUtilities.GetModelItemSize() > 0)
         {
            IsBindingToSelectedCommand = ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection);
            ModelTakeoffToSelected.RaiseCanExecuteChanged();
            ModelTakeoffToNew.RaiseCanExecuteChanged();
            SelectCorrespondingModelItems.RaiseCanExecuteChanged();
         }
      }
      #endregion

      #region Notification to data cell VM
      /// <summary>
      /// Invoking this event to inform its subscriber, that current data cell
      /// selection is changed;
      /// </summary>
      public event EventHandler SelectedCellChanged;

      /// <summary>
      /// Raised from the SelectedDataCells setter after PropertyChanged and the command refresh, so
      /// subscribers see the new selection and up-to-date command states.
      /// </summary>
      private void OnCellSelectionChanged()
      {
         if (SelectedCellChanged != null)
         {
            SelectedCellChanged(this, EventArgs.Empty);
         }
      }
      #endregion

      #region Accessors for data cell VM
      /// <summary>
      /// Update the cell's value or formula
      /// </summary>
      public void UpdateCellValueOrFormula(string newValue, System.Data.DataRow row,string columnName)
      {
          // The value stored in the row cell is a BaseCell object, not a plain value. Cells that
          // are not editable ignore the call. Only leading spaces are trimmed, and trailing spaces
          // are kept.
          BaseCell theCell = (BaseCell)row[columnName];
          if (theCell.ValueOrFormula_Editable)
          {
              //have to trim the blank at the head
              string formulaorValue = newValue.TrimStart(' ');

              //for number column, if there is =, need to remove it
              if (theCell is NumericInputCell)
              {
                  // An empty value is stored as 0
                  if (string.IsNullOrEmpty(formulaorValue))
                  {
                      theCell.ValueOrFormulaForEditing = 0;
                      return;
                  }
                  else if (formulaorValue.StartsWith("="))
                  {
                      formulaorValue = formulaorValue.Substring(1);
                  }
              }
              theCell.ValueOrFormulaForEditing = formulaorValue;
          }
      }

      /// <summary>
      /// Get single row and column's value or formula
      /// </summary>
      public bool GetFocusedCellValueOrFormula(out string val,out bool isEditable, out System.Data.DataRow row, out string columnName)
      {
          // The outputs are set to defaults first, so callers get an empty value, an editable
          // flag, a null row and an empty column name whenever the method returns false.
          val = string.Empty;
          isEditable = true;
          row = null;
          columnName = string.Empty;

          // Returns a value only for a single selected cell. Multiple selected cells, or none,
          // return false.
          if (!SelectedDataCells.IsSingleCellSelected)
          {
              return false;
          }

          if (SelectedDataCells.Cells[0] == null)
          {
              return false;
          }

          columnName = SelectedDataCells.Cells[0].Column;
          row = SelectedDataCells.Cells[0].Row;

          // Get its cell
          BaseCell cellProperty = (BaseCell)row[columnName];
          // The editing form, which for a formula cell may be the formula text rather than the
          // computed value, is passed to the caller as text.
          val = cellProperty.ValueOrFormulaForEditing.ToString();
          isEditable = cellProperty.ValueOrFormula_Editable;
          return true;
      }

      /// <summary>
      /// Builds a new delegate on every read. The view binds to it to check input before a cell is
      /// committed.
      /// </summary>
      public CellValidationDelegate ValidateDataProp
      {
          get
          {
              return new CellValidationDelegate(ValidateData);
          }
      }

      /// <summary>
      /// Passes validation straight to the builder, which returns the text to store and an error
      /// message through the out parameters.
      /// </summary>
      public bool ValidateData(System.Data.DataRow row, string columnName, string formulaText, out string storageFormulaText, out string errorMessage)
      {
          return GridDataBuilder.ValidateColumn(row,columnName, formulaText, out storageFormulaText, out errorMessage);
      }
      #endregion

      #region Visibility Chooser for View
      private ColumnChooserDialogVM m_visibility_chooser = null;
      /// <summary>
      /// Created on first read from the current visibility state. The ChangesAccepted and
      /// DialogShowing handlers are attached only at that point, and DisposeManaged removes them.
      /// </summary>
      public ColumnChooserDialogVM VisibilityChooser
      {
         get
         {
            if (m_visibility_chooser == null)
            {
               // The names given to the dialog's six buttons, in the order the chooser expects:
               // move up, move down, show all, hide all, OK, cancel.
               string[] controlNames = { "dlg_Takeoff_ColumnChooser_MoveUp_Btn", "dlg_Takeoff_ColumnChooser_MoveDown_Btn", "dlg_Takeoff_ColumnChooser_ShowAll_Btn",
                                       "dlg_Takeoff_ColumnChooser_HideAll_Btn", "dlg_Takeoff_ColumnChooser_OK_Btn", "dlg_Takeoff_ColumnChooser_Cancel_Btn" };

               // Will be showing dialog when needed
               m_visibility_chooser = new ColumnChooserDialogVM(ConvertVisibilityColumns(), controlNames, null, true, false);

               // Hook to event of changes accepted
               m_visibility_chooser.ChangesAccepted += OnVisibilityChooseAccepted;

               // Hook to event of preparation of dialog
               m_visibility_chooser.DialogShowing += OnChooserDialogShowing;
            }
            return m_visibility_chooser;
         }
      }

      /// <summary>
      /// Builds one chooser Column for each display column, in DisplayColumns order, starting as
      /// visible and carrying its required flag. It then copies the saved visibility from every
      /// visibility row whose column the builder also lists. Returns an empty list when the
      /// visibility table or DisplayColumns is null.
      /// </summary>
      private IList<Column> ConvertVisibilityColumns()
      {
         List<Column> colVisibilityChooser = new List<Column>();
         List<string> colIds = new List<string>();

         if (VisibilityTable != null && DisplayColumns != null)
         {
            LcTkTableEnum col_visibility_table = m_wk_table_builder.GetTableNameSqlText();
            TakeoffTable table = DocTakeoff.GetTakeoffTable(col_visibility_table);
            foreach (DisplayColumnInfo dci in DisplayColumns)
            {
               bool isRequired = GetIsRequiredForColumn(dci);

               colVisibilityChooser.Add(new Column(dci.ColumnName, dci.ColumnDisplayName, true, isRequired));
               // colIds runs in parallel with colVisibilityChooser, so IndexOf on a column name
               // gives the position of that column's Column object.
               colIds.Add(dci.ColumnName);
            }
            foreach (DataRow row in VisibilityTable.Rows)
            {
               string columnName = row[DocTakeoff.GetColumnVisibilityTable().Column.Name].ToString();
               if (GridDataBuilder.FindDisplayColumnByName(columnName) != null)
               {
                  Column column = colVisibilityChooser[colIds.IndexOf(columnName)];
                  // The stored boolean overrides the default visible state. For example, a row
                  // saying Count is hidden makes the Count entry start unchecked in the dialog.
                  column.Visible = (bool)row[VisibilityKeyName];
               }
            }
         }

         return colVisibilityChooser;
      }

      /// <summary>
      /// Rebuilds the chooser's columns just before the dialog opens, so it shows changes made
      /// since it was created, such as a reset or a different entity.
      /// </summary>
      private void OnChooserDialogShowing(object sender, EventArgs args)
      {
         // Update column info to reflect current column visibilities
         VisibilityChooser.Columns = ConvertVisibilityColumns();
      }

      /// <summary>
      /// Writes the chooser's accepted visibilities back into the visibility table inside one
      /// committed database transaction. Only columns whose flag changed are written, and columns
      /// with no visibility row are skipped.
      /// </summary>
      private void OnVisibilityChooseAccepted(object sender, EventArgs args)
      {
         DatabaseUtilities.DBExecute(connect =>
         {
            try
            {
               // With this builder flag off, the writes below are kept as changes. The finally
               // block turns it back on even if a write throws, so other code paths keep the
               // builder's usual handling of equal-value writes.
               m_visibility_table_builder.m_reject_changes_when_set_equal_value = false;
               foreach (Column columnVal in VisibilityChooser.Columns)
               {
                  DataRow rowFound = VisibilityTable.Rows.Find(columnVal.Id);

                  if (rowFound != null)
                  {
                     if ((bool)rowFound[VisibilityKeyName] != columnVal.Visible)
                     {
                        rowFound[VisibilityKeyName] = columnVal.Visible;
                        // This is a fake assignment, just to tell data engine something has been
                        // changed to save it to db
                        rowFound[WidthKeyName] = rowFound[WidthKeyName];
                     }
                  }
               }
            }
            finally
            {
               m_visibility_table_builder.m_reject_changes_when_set_equal_value = true;
            }
            return EndTransactionType.Commit;
         },
         Application.Resources.TryGetString("TakeoffPlugin_Workbook_Visibility_Chooser_Update_ToolTip"),
         (Autodesk.Pelvotor.Api.Data.DatabaseChangedAction)DatabaseChangedAction.Commit);
      }

      /// <summary>
      /// Assigns the new table to VisibilityTable first, which notifies bindings, and then fills it
      /// from the given connection. Bindings therefore receive the table object before its rows are
      /// loaded.
      /// </summary>
      private void CreateVisibilityTable(PelvotorConnection connection)
      {
         VisibilityTable = VisibilityTableProvider.CreateTable();
         VisibilityTableProvider.FillTableData(connection);
      }
      #endregion

      #region Check Status for View
      /// <summary>
      /// Builds a new delegate on every read. The view calls it for each cell to get the styling
      /// and state data built by CheckStatusAtCurrentCell.
      /// </summary>
      public CheckStatusDelegate CheckCellStatusProp
      {
         get
         {
            return new CheckStatusDelegate(CheckStatusAtCurrentCell);
         }
      }

      /// <summary>
      /// Only model leaf and virtual leaf view tables map a row to an object id. The row's RowId is
      /// cast directly to long and looked up in that table. Any other table kind returns null.
      /// </summary>
      private long? GetObjectID(DataRow row)
      {
         long? objectID = null;
         if (m_wk_table_builder.GetTableNameSqlText() == LcTkTableEnum.eModelLeaf)
         {
            objectID = CommonUtilities
               .GetObjectId(LcTkTableEnum.eModelLeaf, 
               (long)row[DocTakeoff.Objects.RowId.Name]);
         }
         else if (m_wk_table_builder.GetTableNameSqlText() == LcTkTableEnum.eVirtualLeaf)
         {
            objectID = CommonUtilities
               .GetObjectId(LcTkTableEnum.eVirtualLeaf, 
               (long)row[DocTakeoff.Objects.RowId.Name]);
         }

         return objectID;
      }

      /// <summary>
      /// Check whether the cell have viewpoint.
      /// </summary>
      private void CheckViewpointAtCurrentCell(DataRow row, string columnName, CellData cellData)
      {
            // Check whether has viewpoint
         LcTkTableEnum tablename = m_wk_table_builder.GetTableNameSqlText();

         // In configuration and leaf views, the viewpoint image cell is enabled only when
         // SavedViewpointId parses as a Guid. DBNull turns into an empty string, which fails to
         // parse and disables the button. In other views, rows whose type equals the view table
         // get highlight colors instead.
         if(tablename == LcTkTableEnum.eModelItemConfiguration
             || tablename == LcTkTableEnum.eModelLeaf
             || tablename == LcTkTableEnum.eVirtualLeaf)
         {
             if (string.Equals(columnName, WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString())
                    && row.Table.Columns.Contains(DocTakeoff.Objects.SavedViewpointId.Name))
             {
                 Guid savedviewpoint;
                 if (Guid.TryParse(row[DocTakeoff.Objects.SavedViewpointId.Name].ToString(), out savedviewpoint))
                 {
                     // Has viewpoint, enable saved viewpoint button.
                     (cellData as WorkbookCellData).ViewpointType = WorkbookGridTableBuilder.ViewpointType.Enabled;
                 }
                 else
                 {
                     // No viewpoint, disable saved viewpoint button.
                     (cellData as WorkbookCellData).ViewpointType = WorkbookGridTableBuilder.ViewpointType.Disabled;
                 }
             }
         }
         else if (m_wk_table_builder.GetTableNameSqlText() == WorkbookGridTableBuilder.GetRowType(row))
         {
             // Selected step should highlight
             cellData.Background = new System.Windows.Media.SolidColorBrush(
                       System.Windows.Media.Color.FromRgb(99, 156, 226));
             cellData.Foreground = System.Windows.SystemColors.HighlightTextBrush;
         }
      }


      /// <summary>
      /// Check whether  the cell has tooltip.
      /// </summary>
      private void CheckTooltipAtCurrentCell(DataRow row, string columnName, CellData cellData)
      {
         // Only the Status column of configuration or composite views gets a tooltip. For any
         // other cell the method returns early and leaves the type, status and sheet fields as
         // they were.
         int  statusValue = 0;
         string statusColumnName = DocTakeoff.Objects.Status.Name;

         // Check tooltip
         LcTkTableEnum tablename = m_wk_table_builder.GetTableNameSqlText();
         if (tablename == LcTkTableEnum.eModelItemConfiguration
            || tablename == LcTkTableEnum.eVirtualConfiguration
            || tablename == LcTkTableEnum.eVirtualComposite)
         {
            // Check if Status
            if (string.Compare(columnName, statusColumnName, true) == 0)
            {
               // Set the has tooltip
               cellData.HasTooltip = true;
            }
         }

         if (!cellData.HasTooltip)
         {
            return;
         }

         // Read the type
         cellData.Type = (LcTkTableEnum)Enum.Parse(typeof(LcTkTableEnum),
            row[WorkbookGridTableBuilder.ExtensionField.Type.ToString()].ToString());

         // Read the status
         if (int.TryParse(row[statusColumnName].ToString(), out statusValue))
         {
            cellData.Status = (ModelRefreshStatus)statusValue;
         }

         // Check whether the row is on the current active sheet.
         string sheetIDColumnName = DocTakeoff.Objects.SheetId.Name;
         string currentActiveSheetIDColumnName = WorkbookGridTableBuilder
                                                 .ExtensionField.CurrentActiveSheetId.ToString();
         // Only model item configuration rows are checked against the active sheet. A DBNull sheet
         // id counts as not on the sheet.
         if (tablename == LcTkTableEnum.eModelItemConfiguration)
         {
            // Equals on the two boxed values is true only when both the type and the value match,
            // so a sheet id stored as a different numeric type than the active-sheet id counts as
            // a different sheet.
            if (row[sheetIDColumnName] is System.DBNull
               || !row[sheetIDColumnName].Equals(row[currentActiveSheetIDColumnName]))
            { 
               cellData.NotOnSheet = true;

               //Retrieve sheet name
               int sheet_id = 0;
               // The sheet name is looked up only when the sheet id converts to an int. A DBNull
               // id leaves NotOnSheet true with no sheet name.
               if (int.TryParse(row[sheetIDColumnName].ToString(), out sheet_id))
               {
                  cellData.SheetName = QuantityTakeOff.SheetManager.GetSheetName(sheet_id);
               }
            }
         }
      }

      /// <summary>
      /// Check whether the hyperlink column and get the hypertype value.
      /// </summary>
      private void CheckHyperlinkAtCurrentCell(DataRow row, string columnName, CellData cellData)
      {
         // Check hyperlink
         int val = int.Parse(row[WorkbookGridTableBuilder.ExtensionField.Hyperlink.ToString()].ToString());
         // The Hyperlink extension column is parsed with int.Parse for every cell, so it must hold
         // an integer on every row. The value is applied only to the Object and Name cells, as a
         // HyperlinkType.
         if (string.Equals(columnName, m_object_column_name) || string.Equals(columnName, m_name_column_name))
         {
            (cellData as WorkbookCellData).HyperlinkType = (WorkbookGridTableBuilder.HyperlinkType)val;
         }
      }

      /// <summary>
      /// Check whether status is gray
      /// </summary>
      private static System.Windows.Media.SolidColorBrush GrayStatusForeGround = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(192, 192, 192));
      /// <summary>
      /// Rows from configuration or leaf views that are not on the active sheet get the shared
      /// static gray brush as background. This uses the same sheet-id test as the tooltip check,
      /// but here it covers leaf rows as well.
      /// </summary>
      private void CheckGrayCurrentCell(DataRow row, string columnName, CellData cellData)
      {
         // Check Gray
         LcTkTableEnum tablename = m_wk_table_builder.GetTableNameSqlText();
         if (tablename == LcTkTableEnum.eModelItemConfiguration
            || tablename == LcTkTableEnum.eModelLeaf
            || tablename == LcTkTableEnum.eVirtualLeaf)
         {
            string sheetIDColumnName = DocTakeoff.Objects.SheetId.Name;
            string currentActiveSheetIDColumnName = WorkbookGridTableBuilder
                                                    .ExtensionField.CurrentActiveSheetId.ToString();
            // If not on current sheet, use gray format.
            if (row[sheetIDColumnName] is System.DBNull
               || !row[sheetIDColumnName].Equals(row[currentActiveSheetIDColumnName]))
            {
               cellData.Background = GrayStatusForeGround;
            }

         }
      }

      /// <summary>
      /// Check wheher has error
      /// </summary>
      private CellData CheckStatusAtCurrentCell(DataRow row, string columnName)
      {
         // Builds the WorkbookCellData for one cell. Later steps can overwrite the Background set
         // by earlier ones: gray for off-sheet rows is set before the cut mark, and the cut mark's
         // light gray, applied last, takes precedence.
         CellData cellData = new WorkbookCellData(false, false);
         BaseCell cellProperty = row[columnName] as BaseCell;
         if ( cellProperty != null)
         {
             // The Object column is compared without regard to case and is never editable for
             // entity or units. Other columns copy their editability from the cell.
             if (string.Compare(columnName, m_object_column_name, true) == 0)
             {
                 (cellData as WorkbookCellData).IsEntityEditable = false; //since those two columns have no meaning for undefined object
                 (cellData as WorkbookCellData).IsUnitsEditable = false;
             }
             else
             {
                 (cellData as WorkbookCellData).IsEntityEditable = cellProperty.ValueOrFormula_Editable;
                 (cellData as WorkbookCellData).IsUnitsEditable = cellProperty.Units_Editable;
             }


            cellData.IsValueOverride = cellProperty.ValueOrFormula_Override;
            cellData.IsUnitsOverride = cellProperty.Units_Override;
            cellData.PropertyStatus = cellProperty.PropertyStatus;

            // Any formula error code other than eFE_NoError marks the cell as having an error.
            // Values that are not a BaseCell skip this block and keep the defaults from the
            // constructor.
            LcTkFormulaErrorCode  result = cellProperty.Error;
            if (result != LcTkFormulaErrorCode.eFE_NoError)
            {
               cellData.HasError = true;
            }
         }

         CheckTooltipAtCurrentCell(row, columnName, cellData);

         CheckHyperlinkAtCurrentCell(row, columnName, cellData);

         CheckViewpointAtCurrentCell(row, columnName, cellData);

         CheckGrayCurrentCell(row, columnName, cellData);

         // This shouldn't be here, but according to requirement
         // we must do, because mark to MarkedCells did  not affect at real time
         // Before update UI, it was better to store marked CellInfo in WorkbookGridTableBuilder
         if (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.Cut 
            && row == (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells[0]).Row 
            && columnName == (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells[0]).Column)
         {
            cellData.Background = System.Windows.Media.Brushes.LightGray;
         }

         return cellData;
      }

      #endregion

      #region Common Functions for implementing Commands
      /// <summary>
      /// Called from the SelectedDataCells setter whenever the selection object changes. It is
      /// virtual so derived panes can refresh more commands.
      /// </summary>
      protected virtual void RaiseCommandStateChanged()
      {
         CopyValueDataCell.RaiseCanExecuteChanged();
         CopyFormulaDataCell.RaiseCanExecuteChanged();
         CutDataCell.RaiseCanExecuteChanged();
         PasteDataCell.RaiseCanExecuteChanged();
         FillDownDataCells.RaiseCanExecuteChanged();
         DeleteDataCell.RaiseCanExecuteChanged();
         AddOrUpdateObjectViewpoint.RaiseCanExecuteChanged();
         RemoveObjectViewpoint.RaiseCanExecuteChanged();
      }

      /// <summary>
      /// These commands are re-evaluated through ContextMenuOpening when the menu opens, rather
      /// than on every cell selection change.
      /// </summary>
      protected virtual void RaiseCommandStateChangedWhenMenuOpening()
      {
          RemoveOverride.RaiseCanExecuteChanged();
         SelectRow.RaiseCanExecuteChanged();
         ModelTakeoffToSelected.RaiseCanExecuteChanged();
         ModelTakeoffToNew.RaiseCanExecuteChanged();
         VirtualTakeoffToSelected.RaiseCanExecuteChanged();
         VirtualTakeoffToNew.RaiseCanExecuteChanged();
         SelectCorrespondingMarkups.RaiseCanExecuteChanged();
      }

      /// <summary>
      /// Clear Marked Data, and update corresponding cells
      /// </summary>
      protected void ClearMark()
      {
         // Reset Marked Column for these rows
         string strMarked = WorkbookGridTableBuilder.ExtensionField.Marked.ToString();
         // Each marked cell's row has its Marked extension column reset to None before the list is
         // emptied. Rows that share several marked cells are simply reset more than once.
         foreach (CellInfo cellI in TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells)
         {
            // Mark
            cellI.Row[strMarked] = MarkedType.None;
         }

         // The list and the command type live on the shared window VM, so clearing them here
         // affects every pane that reads MarkedCells.
         TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Clear();
         TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType = MarkedType.None;
         // CanPaste depends on the mark type and on the mark count, so the paste command is
         // re-evaluated once both have been reset.
         PasteDataCell.RaiseCanExecuteChanged();
      }
      #endregion
      #region Copy and paste functions
      /// <summary>
      /// Get the serialized string of copied cells.
      /// </summary>
      /// <param name="type"></param>
      /// <returns></returns>
      private string SerializeCopiedString(MarkedType type)
      {
         // Serializes the marked cells, not the selected ones, as tab-separated columns and
         // newline-separated rows in row-major order. For example, cells (2,1)=a, (2,2)=b,
         // (3,1)=c, (3,2)=d give "a", a tab, "b", a NewLine, "c", a tab, "d".
         List<CellInfo> listCells = SortSelectedCells();
         StringBuilder strBuilder = new StringBuilder();

         CellInfo cellI = null;
         int preRow = 0;
         int preCol = 0;
         for (int i = 0; i < listCells.Count; i++)
         {
            cellI = listCells[i];
            BaseCell bcell = (BaseCell)cellI.Row[cellI.Column];
            // Record previous
            if (i == 0)
            {
               preRow = cellI.VisibleRowIndex;
               preCol = cellI.VisibleColumnIndex;
            }

            // Determin whether to add newline or tabular
            if (preRow == cellI.VisibleRowIndex)
            {
               if (preCol != cellI.VisibleColumnIndex)
               {
                  strBuilder.Append("\t");
               }
            }
            else
            {
               strBuilder.Append(Environment.NewLine);
            }

            // Append Value.
            if (type == MarkedType.CopyFormula)
            {
               strBuilder.Append(bcell.Formula);
            }
            else
            {
               strBuilder.Append(bcell.ValueOrErrorForViewing);
            }

            // Set previous
            preRow = cellI.VisibleRowIndex;
            preCol = cellI.VisibleColumnIndex;
         }


         return strBuilder.ToString();
      }


      /// <summary>
      /// Sorted by row and then column.
      /// </summary>
      /// <returns></returns>
      private List<CellInfo> SortSelectedCells()
      {
         // Computes the bounding box of the marked cells' visible indices, places each cell in a
         // 2D array offset by the minimum row and column, and reads the array back. For example,
         // cells at (5,3), (4,7) and (4,3) give a 2 by 5 array, read out as (4,3), (4,7), (5,3).
         CellInfo cellInfo;
         int min_row = 0;
         int max_row = 0;
         int min_col = 0;
         int max_col = 0;

         // get the MIN/MAX row and cell index.
         for (int i = 0; i < TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Count; i++)
         {
            cellInfo = TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells[i];

            if (i == 0)
            {
               min_row = max_row = cellInfo.VisibleRowIndex;
               min_col = max_col = cellInfo.VisibleColumnIndex;
            }
            else
            {
               // else-if is enough here, because a value below the minimum cannot also be above
               // the maximum, given that min <= max from the first cell onward.
               if (cellInfo.VisibleRowIndex < min_row)
               {
                  min_row = cellInfo.VisibleRowIndex;
               }
               else if (cellInfo.VisibleRowIndex > max_row)
               {
                  max_row = cellInfo.VisibleRowIndex;
               }


               if (cellInfo.VisibleColumnIndex < min_col)
               {
                  min_col = cellInfo.VisibleColumnIndex;
               }
               else if (cellInfo.VisibleColumnIndex > max_col)
               {
                  max_col = cellInfo.VisibleColumnIndex;
               }
            }
         }

         // Enlarge copied array to normal
         CellInfo[,] array = new CellInfo[max_row - min_row + 1, max_col - min_col + 1];
         foreach (CellInfo ci in TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells)
         {
            array[ci.VisibleRowIndex - min_row, ci.VisibleColumnIndex - min_col] = ci;
         }


         // Sort by row then by column
         List<CellInfo> sortedCells = new List<CellInfo>();
         // foreach over a rectangular array visits the last index fastest, which yields row-major
         // order. Empty slots in the bounding box are skipped.
         foreach (CellInfo dc in array)
         {
            if (dc != null)
            {
               sortedCells.Add(dc);
            }
         }

         return sortedCells;
      }

      /// <summary>
      /// A null cell counts as not editable, so callers need no separate null check.
      /// </summary>
      private bool CheckDataCellEditability(BaseCell variableCell)
      {
         return (variableCell != null && variableCell.ValueOrFormula_Editable);
      }

      /// <summary>
      /// Check whether the copied string contains newlines and tabulars.
      /// If it does, it is not a single cell.
      /// </summary>
      private bool CheckSingleCellsCopied(string text)
      {
         // Empty text cannot paste, and text containing any tab is treated as several columns.
         // Callers trim the clipboard first, so a trailing newline does not count.
         if (string.IsNullOrEmpty(text))
         {
            return false;
         }

         if (text.Contains("\t"))
         {
            return false;
         }


         // Text passes when the first and last positions of NewLine are the same, meaning it holds
         // exactly one NewLine. Text with two or more fails.
         if (text.Contains(Environment.NewLine))
         {
            int head = text.IndexOf(Environment.NewLine, 0);
            int rear = text.LastIndexOf(Environment.NewLine);

            if (head != rear)
            {
               return false;
            }
         }

         return true; 
      }

      /// <summary>
      /// Requires a rectangular selection in which at least one numeric input column has a
      /// companion formula column in the grid table. For example, a column named Length needs a
      /// column named Length_Formula, the suffix coming from the enum member's name.
      /// </summary>
      private bool CanCopyFormula()
      {
         if (!SelectedDataCells.IsSelectionRectangular)
         {
            return false;
         }

         string column;
         foreach (CellInfo cellI in SelectedDataCells.Cells)
         {
            column = cellI.Column;
            if (GridDataBuilder.IsColumnOfType(column, ColumnTypeEnum.NumericInputColumn))
            {
               if (GridTable.Columns.Contains(column + "_" + WorkbookGridTableBuilder.ConfigColumnSuffix.Formula.ToString()))
               {
                  return true;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Cutting works on exactly one selected cell, and that cell must be editable.
      /// </summary>
      private bool CanCut()
      {
         if (!SelectedDataCells.IsSingleCellSelected)
         {
            return false;
         }

         CellInfo cellI = SelectedDataCells.Cells[0];
         BaseCell variableCell = (BaseCell)cellI.Row[cellI.Column];
         return CheckDataCellEditability(variableCell);
      }

      /// <summary>
      /// The paste target must be a single editable cell. When nothing is marked, the trimmed
      /// clipboard text must look like a single cell. When cells are marked by cut or copy, exactly
      /// one must be marked, and the clipboard text is not checked.
      /// </summary>
      private bool CanPaste()
      {
         if ((!SelectedDataCells.IsSingleCellSelected))
         {
             return false;
         }

         string copiedString = ClipboardUtils.GetText();
         if (!string.IsNullOrEmpty(copiedString))
         {
             copiedString = copiedString.Trim();
         }

         // If not cut, we check the copied
         if (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.None)
         {
            if (!CheckSingleCellsCopied(copiedString))
            {
               return false;
            }
         }
         else if(TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.Cut
             || TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.CopyValue
             || TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.CopyFormula)
         {
                 if(TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Count != 1)
                     return false;
         }

         CellInfo cellI = SelectedDataCells.Cells[0];
         BaseCell variableCell = (BaseCell)cellI.Row[cellI.Column];
         return CheckDataCellEditability(variableCell);
      }

      /// <summary>
      /// Enabled as soon as any selected cell is editable. An empty selection returns false.
      /// </summary>
      private bool CanDelete()
      {
         foreach (CellInfo cellI in SelectedDataCells.Cells)
         {
            BaseCell variableCell = (BaseCell)cellI.Row[cellI.Column];
            // Enable delete, when any cell can be deleted.
            if (CheckDataCellEditability(variableCell))
            {
               return true;
            }
         }
         return false;
      }
       
     
      /// <summary>
      /// Stored both in MarkedCommandType on the shared window VM and in each marked row's Marked
      /// extension column. None means no pending copy or cut.
      /// </summary>
      public enum MarkedType
      {
         None,
         CopyValue,
         CopyFormula,
         Cut,
      }
      #endregion

      #region Common Functions for Add Or Update Viewpoint
      /// <summary>
      /// Empty in the base class. AddOrUpdateObjectViewpoint calls it, so a pane that does not
      /// override it enables the command but does nothing when it runs.
      /// </summary>
      protected virtual void ExecuteAddOrUpdateSavedViewpoint()
      {
         
      }
      #endregion

      #region Commands
      private DelegateCommand<object> m_copy_value_data_cell = null;
      /// <summary>
      /// Replaces any earlier mark with every selected cell, serializes their values, and stores
      /// the string both on the window VM and on the clipboard. PasteDataCell later compares the
      /// clipboard against the stored copy to tell whether the clipboard was changed elsewhere.
      /// </summary>
      public DelegateCommand<object> CopyValueDataCell
      {
         get
         {
            if (m_copy_value_data_cell == null)
            {
               m_copy_value_data_cell = new DelegateCommand<object>(
                  p =>
                  {
                     ClearMark();
                     ClipboardUtils.Clear();

                     foreach (CellInfo cellinfo in SelectedDataCells.Cells)
                     {

                        TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Add(cellinfo);
                     }
                     TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType = MarkedType.CopyValue;
                     TakeoffWorkbookWindowVM.Instance.SerializedCopiedString
                        = SerializeCopiedString(TakeoffWorkbookWindowVM
                                               .Instance.MarkedCells.MarkedCommandType);
                     ClipboardUtils.SetText(TakeoffWorkbookWindowVM.Instance.SerializedCopiedString);
                  },
                  p =>
                  {
                     // Any rectangular selection can be copied by value, including cells that are
                     // not editable.
                     return !VMStatusExchanger.IsViewInEditing && SelectedDataCells.IsSelectionRectangular;
                  });
            }
            return m_copy_value_data_cell;
         }
      }

      private DelegateCommand<object> m_copy_formula_data_cell = null;
      /// <summary>
      /// The same flow as CopyValueDataCell, but it serializes each cell's Formula. It is enabled
      /// only when CanCopyFormula finds a formula column in the selection.
      /// </summary>
      public DelegateCommand<object> CopyFormulaDataCell
      {
         get
         {
            if (m_copy_formula_data_cell == null)
            {
               m_copy_formula_data_cell = new DelegateCommand<object>(
                  p =>
                  {
                     ClearMark();
                     ClipboardUtils.Clear();

                     foreach (CellInfo cellinfo in SelectedDataCells.Cells)
                     {

                         TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Add(cellinfo);
                     }
                     TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType = MarkedType.CopyFormula;
                     TakeoffWorkbookWindowVM.Instance.SerializedCopiedString
                        = SerializeCopiedString(TakeoffWorkbookWindowVM
                                               .Instance.MarkedCells.MarkedCommandType);
                     ClipboardUtils.SetText(TakeoffWorkbookWindowVM.Instance.SerializedCopiedString);
                  },
                  p =>
                  {
                     return !VMStatusExchanger.IsViewInEditing &&  CanCopyFormula();
                  });
            }
            return m_copy_formula_data_cell;
         }
      }

      private DelegateCommand<object> m_add_or_update_object_viewpoint = null;
      /// <summary>
      /// Delegates to the virtual ExecuteAddOrUpdateSavedViewpoint. Whether it is enabled is
      /// decided by the saved viewpoints manager, not by the grid selection.
      /// </summary>
      public DelegateCommand<object> AddOrUpdateObjectViewpoint
      {
          get
          {
              if (m_add_or_update_object_viewpoint == null)
              {
                  m_add_or_update_object_viewpoint = new DelegateCommand<object>(
                  p =>
                  {
                      ExecuteAddOrUpdateSavedViewpoint();
                  },
                 p =>
                 {
                     return TakeoffSavedViewpointsManager.CanAddOrUpdateSavedViewpoint();
                 });
              }
              return m_add_or_update_object_viewpoint;
          }
      }

      private DelegateCommand<object> m_remove_object_viewpoint = null;
      /// <summary>
      /// Removes saved viewpoints from the document's currently selected objects, not from the grid
      /// cells. The ids are copied into a new list before the call.
      /// </summary>
      public DelegateCommand<object> RemoveObjectViewpoint
      {
          get
          {
              if (m_remove_object_viewpoint == null)
              {
                  m_remove_object_viewpoint = new DelegateCommand<object>(
                  p =>
                  {
                      List<long> lstIds = new List<long>(DocTakeoff.CurrentSelection.Objects);
                      TakeoffSavedViewpointsManager.RemoveSavedViewpoint(lstIds);
                  },
                 p =>
                 {
                     return TakeoffSavedViewpointsManager.CanRemoveSavedViewpoint();
                 });
              }
              return m_remove_object_viewpoint;
          }
      }
      
      private DelegateCommand<object> m_cut_data_cell = null;
      /// <summary>
      /// Marks exactly one cell as cut and puts its editing text on the clipboard. The cell is not
      /// cleared here; PasteDataCell clears the source cell when the cut is pasted.
      /// </summary>
      public DelegateCommand<object> CutDataCell
      {
         get
         {
            if (m_cut_data_cell == null)
            {
               m_cut_data_cell = new DelegateCommand<object>(
                  p =>
                  {
                     ClearMark();
                     ClipboardUtils.Clear();

                     CellInfo cell = SelectedDataCells.Cells[0];
                     TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Add(cell);
                     BaseCell variabeCell = (BaseCell)cell.Row[cell.Column];
                     // This is only needed when copied value from other program
                     // We can't copy value.
                     TakeoffWorkbookWindowVM.Instance.SerializedCopiedString = variabeCell.ValueOrFormulaForEditing.ToString();
                     ClipboardUtils.SetText(TakeoffWorkbookWindowVM.Instance.SerializedCopiedString);

                     TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType = MarkedType.Cut;
                     // The row's Marked extension column records the cut, and ClearMark later
                     // resets it to None.
                     cell.Row[WorkbookGridTableBuilder.ExtensionField.Marked.ToString()] = MarkedType.Cut;
                  },
                  p =>
                  {
                     return !VMStatusExchanger.IsViewInEditing && CanCut();
                  });
            }
            return m_cut_data_cell;
         }
      }


      private DelegateCommand<object> m_paste_data_cell = null;
      /// <summary>
      /// Writes one value into the single selected cell inside a committed database transaction.
      /// The source is either the one marked cell or the trimmed clipboard text, and the undo
      /// tooltip changes to the cut text when a cut is completed.
      /// </summary>
      public DelegateCommand<object> PasteDataCell
      {
         get
         {
            if (m_paste_data_cell == null)
            {
               m_paste_data_cell = new DelegateCommand<object>(
                  p =>
                  {
                     object source_entity = DBNull.Value;
                     bool hasSourceEntity = false;

                     string tooltip = Application.Resources.TryGetString(
                        "TakeoffPlugin_Workbook_Copy_Paste_ToolTip");
                     DatabaseUtilities.DBExecute( connection =>
                     {
                        // Copied or Cuted
                        if (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Count == 1)
                        {
                           CellInfo markedInfo = TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells[0];
                           BaseCell sourceCell = (BaseCell)markedInfo.Row[markedInfo.Column];

                           // CopyValue pastes the source's computed Value. CopyFormula and Cut
                           // paste its editing form, so a formula is carried over as a formula.
                           if (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.CopyValue)
                           {
                              source_entity = sourceCell.Value;
                           }
                           else
                           {
                              source_entity = sourceCell.ValueOrFormulaForEditing;
                           }
                           hasSourceEntity = true;

                           
                           string copiedString = ClipboardUtils.GetText();
                           if (!string.IsNullOrEmpty(copiedString))
                           {
                               copiedString = copiedString.Trim();
                           }

                           // If the trimmed clipboard no longer matches the string this pane
                           // stored, another program changed it. The clipboard text then wins, and
                           // the mark is dropped.
                           if (string.Compare(TakeoffWorkbookWindowVM.Instance.SerializedCopiedString, copiedString)
                              != 0)
                           {
                              source_entity = copiedString;
                              if (source_entity != null)
                              {
                                 hasSourceEntity = true;
                              }

                              // Clear previous marked
                              ClearMark();
                           }

                           // Finishing a cut resets the mark, clears the source cell if it is
                           // editable, and empties the clipboard, so the same cut cannot be pasted
                           // twice.
                           if (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType == MarkedType.Cut)
                           {
                              // Clear marked
                              TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType = MarkedType.None;
                              markedInfo.Row[WorkbookGridTableBuilder.ExtensionField.Marked.ToString()]
                                 = MarkedType.None;

                              if (sourceCell.ValueOrFormula_Editable)
                              {
                                 sourceCell.ClearValueOrFormula();
                              }

                              ClipboardUtils.Clear();
                              ClearMark();

                              tooltip = Application.Resources.TryGetString(
                                 "TakeoffPlugin_Workbook_Cut_Paste_ToolTip");
                           }
                        }
                        // Extended to multiple line
                        else
                        {
                           // With zero marked cells (or more than one), the trimmed clipboard text
                           // is the only source.
                           string copiedString = ClipboardUtils.GetText();
                           if (!string.IsNullOrEmpty(copiedString))
                           {
                               copiedString = copiedString.Trim();
                           }

                           source_entity = copiedString;
                           if (source_entity != null)
                           {
                              hasSourceEntity = true;
                           }
                        }

                        // Get Pasted
                        CellInfo pasteInfo = SelectedDataCells.Cells[0];
                        BaseCell pasteCell = (BaseCell)pasteInfo.Row[pasteInfo.Column];

                        if (hasSourceEntity && pasteCell.ValueOrFormula_Editable)
                        {
                           // DBNull is kept as DBNull. Anything else is written as its string form
                           // through ValueOrFormulaForEditing.
                           if (source_entity is System.DBNull)
                           {
                              pasteCell.ValueOrFormulaForEditing = DBNull.Value;
                           }
                           else
                           {
                              pasteCell.ValueOrFormulaForEditing = source_entity.ToString();
                           }
                        }

                        return EndTransactionType.Commit;
                     }, tooltip,
                     (Autodesk.Pelvotor.Api.Data.DatabaseChangedAction)DatabaseChangedAction.Commit);

                  },
                  p =>
                  {
                     return !VMStatusExchanger.IsViewInEditing && CanPaste();
                  });
            }
            return m_paste_data_cell;
         }
      }


      private DelegateCommand<object> m_fill_down_data_cells = null;
      /// <summary>
      /// Copies the top cell's editing value and units down through the rest of a single-column
      /// selection, inside one database transaction with a cancellable progress. Cancelling rolls
      /// back every cell already written.
      /// </summary>
      public DelegateCommand<object> FillDownDataCells
      {
         get
         {
            if (m_fill_down_data_cells == null)
            {
               m_fill_down_data_cells = new DelegateCommand<object>(
                  p =>
                  {
                     // Fewer than two cells, or cells spread over more than one visible column,
                     // leave the command with nothing to do.
                     if (SelectedDataCells.Cells.Count <= 1)
                     {
                        return;
                     }

                     CellInfo top_cell = FindTopCellInSelecteCellsIfSameColumn();
                     if (null == top_cell)
                     {
                        return;
                     }

                     BaseCell top_base_cell = (BaseCell)top_cell.Row[top_cell.Column];
                     // The value and units are captured before any writes, so a formula in the top
                     // cell is copied as its editing text rather than re-read from each cell as
                     // the loop goes.
                     object source_entity = top_base_cell.ValueOrFormulaForEditing;
                     object source_units = top_base_cell.Units;
                     bool has_source_units = top_base_cell.HasUnitsColumn;
                     string tooltip = Application.Resources.TryGetString(
                        "TakeoffPlugin_Workbook_Fill_Down_ToolTip");

                     using (ProgressHelper.BeginProgress(tooltip, tooltip, true))
                     {
                        DatabaseUtilities.DBExecute(connection =>
                        {
                           using (ProgressDisposable d = ProgressHelper.BeginProgress(tooltip, tooltip, false))
                           {
                              using (SubProgressDisposable d1 = ProgressHelper.BeginSubProgress(d.Progress, 1.0, null))
                              {
                                 int total_cells = SelectedDataCells.Cells.Count;
                                 int current_cell = 0;
                                 bool is_cancelled = false;

                                 foreach (CellInfo cell in SelectedDataCells.Cells)
                                 {
                                    current_cell++;
                                    BaseCell variableCell = (BaseCell)cell.Row[cell.Column];
                                    // The top cell is skipped by reference, but still counts in
                                    // current_cell. For example, with 4 cells and the top cell
                                    // first, the progress steps are 2/4, 3/4 and 4/4.
                                    if (variableCell != top_base_cell)
                                    {
                                       if (variableCell.ValueOrFormula_Editable)
                                       {
                                          if (source_entity is System.DBNull)
                                          {
                                             variableCell.ValueOrFormulaForEditing = DBNull.Value;
                                          }
                                          else
                                          {
                                             variableCell.ValueOrFormulaForEditing = source_entity.ToString();
                                          }
                                       }
                                       // Units are copied only when both the top cell and the
                                       // target have a units column and the target's units are
                                       // editable. A target whose value is not editable can still
                                       // receive units.
                                       if (has_source_units && variableCell.HasUnitsColumn && variableCell.Units_Editable)
                                       {
                                          variableCell.Units = source_units;
                                       }

                                       d1.SubProgress.Update((double)current_cell / total_cells);
                                       // Cancellation is checked after each written cell. The
                                       // break is followed by Rollback, so no partial fill is
                                       // kept.
                                       if (d1.SubProgress.IsCanceled)
                                       {
                                          is_cancelled = true;
                                          break;
                                       }
                                    }
                                 }

                                 if (!is_cancelled)
                                 {
                                    return EndTransactionType.Commit;
                                 }
                                 return EndTransactionType.Rollback;
                              }
                           }
                        }, tooltip,
                        (Autodesk.Pelvotor.Api.Data.DatabaseChangedAction)DatabaseChangedAction.Commit);
                     }
                  },
                  p =>
                  {
                     // The CanExecute side uses the same single-column rule and is enabled only
                     // when at least one cell other than the top cell is editable.
                     if (SelectedDataCells.Cells.Count <= 1)
                     {
                        return false;
                     }

                     CellInfo top_cell = FindTopCellInSelecteCellsIfSameColumn();
                     if (null == top_cell)
                     {
                        return false;
                     }

                     BaseCell top_base_cell = (BaseCell)top_cell.Row[top_cell.Column];
                     bool canFillDown = false;
                     foreach (CellInfo cell in SelectedDataCells.Cells)
                     {
                        BaseCell variableCell = (BaseCell)cell.Row[cell.Column];
                        if (variableCell != top_base_cell && variableCell.ValueOrFormula_Editable)
                        {
                           canFillDown = true;
                           break;
                        }
                     }

                     if (!canFillDown)
                     {
                        return false;
                     }

                     return true;
                  });
            }
            return m_fill_down_data_cells;
         }
      }

      /// <summary>
      /// Returns the cell with the smallest visible row index, or null when the selection is empty
      /// or any cell's visible column differs from the first cell's. When two cells share the
      /// smallest row, the earlier one in the list wins because the comparison is strict.
      /// </summary>
      private CellInfo FindTopCellInSelecteCellsIfSameColumn()
      {
         if (SelectedDataCells.Cells.Count <= 0)
         {
            return null;
         }

         CellInfo first_cell = SelectedDataCells.Cells[0];
         CellInfo top_cell = null;
         int min_row = int.MaxValue;

         foreach (CellInfo cell in SelectedDataCells.Cells)
         {
            if (cell.VisibleRowIndex < min_row)
            {
               min_row = cell.VisibleRowIndex;
               top_cell = cell;
            }
            if (first_cell.VisibleColumnIndex != cell.VisibleColumnIndex)
            {
               // Different column.
               return null;
            }
         }

         return top_cell;
      }

      private DelegateCommand<object> m_delete_data_cell = null;
      /// <summary>
      /// Clears the value or formula of every editable selected cell, and sets their units to 0
      /// where a units column exists and is editable. Everything runs in one database transaction
      /// that is rolled back if the progress is cancelled.
      /// </summary>
      public DelegateCommand<object> DeleteDataCell
      {
         get
         {
            if (m_delete_data_cell == null)
            {
               m_delete_data_cell = new DelegateCommand<object>(
                  p =>
                  {
                     string message = Application.Resources.TryGetString(
                        "TakeoffPlugin_Workbook_Delete_Data_Cell_ToolTip");

                     using (ProgressHelper.BeginProgress(message, message, true))
                     {
                        DatabaseUtilities.DBExecute(connect =>
                        {
                           // The mark and the clipboard are dropped first, so a pending cut or
                           // copy cannot refer to values that are being deleted.
                           ClearMark();
                           ClipboardUtils.Clear();

                           using (ProgressDisposable d = ProgressHelper.BeginProgress(message, message, false))
                           {
                              using (SubProgressDisposable d1 = ProgressHelper.BeginSubProgress(d.Progress, 1.0, null))
                              {
                                 int total_cells = SelectedDataCells.Cells.Count;
                                 int current_cell = 0;
                                 bool is_cancelled = false;

                                 foreach (CellInfo cellI in SelectedDataCells.Cells)
                                 {
                                    current_cell++;
                                    BaseCell variableCell = (BaseCell)cellI.Row[cellI.Column];
                                    if (variableCell.ValueOrFormula_Editable)
                                    {
                                       variableCell.ClearValueOrFormula();
                                    }
                                    if (variableCell.HasUnitsColumn && variableCell.Units_Editable)
                                    {
                                       // Now clear units with the column unit
                                       variableCell.Units = 0;
                                    }

                                    d1.SubProgress.Update((double)current_cell / total_cells);
                                    if (d1.SubProgress.IsCanceled)
                                    {
                                       is_cancelled = true;
                                       break;
                                    }
                                 }

                                 if (!is_cancelled)
                                 {
                                    return EndTransactionType.Commit;
                                 }
                                 return EndTransactionType.Rollback;
                              }
                           }
                        }, message,
                        (Autodesk.Pelvotor.Api.Data.DatabaseChangedAction)DatabaseChangedAction.Commit);
                     }
                  },
                  p =>
                  {
                     return !VMStatusExchanger.IsViewInEditing && CanDelete();
                  });
            }
            return m_delete_data_cell;
         }
      }

      private DelegateCommand<object> m_reset_data_cell = null;
      /// <summary>
      /// Passes the whole cell selection to ModelRefreshUpdate, which decides itself whether any
      /// overrides can be removed.
      /// </summary>
      public DelegateCommand<object> RemoveOverride
      {
          get
          {
              if (m_reset_data_cell == null)
              {
                  m_reset_data_cell = new DelegateCommand<object>(
                     p =>
                     {
                        SelectedCellsInfo roi = SelectedDataCells;
                        ModelRefreshUpdate.RemoveOverrides(roi);
                     },
                     p =>
                     {
                        return !VMStatusExchanger.IsViewInEditing && ModelRefreshUpdate.CanRemoveOverrides(SelectedDataCells);
                     });
              }
              return m_reset_data_cell;
          }

      }

      private DelegateCommand<object> m_select_model_items = null;
      /// <summary>
      /// Selects the model items linked to the selected rows inside a committed document
      /// transaction. The row type of the first selected row is used for every selected row.
      /// </summary>
      public DelegateCommand<object> SelectCorrespondingModelItems
      {
         get
         {
            if (m_select_model_items == null)
            {
               m_select_model_items = new DelegateCommand<object>(
                  p =>
                  {
                     // The transaction is disposed by using, so it is committed only when
                     // UpdateModelItemsSelection returns normally.
                     using (Autodesk.Pelvotor.Api.Transaction t =
                        Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(
                           TakeoffWorkbookPanePlugin.MyPlugin.TryGetString(
                           "TakeoffPlugin_Transaction_Select_Model_Items")))
                     {
                        DataRowView rowView = SelectedRows[0] as DataRowView;
                        LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(rowView.Row);

                        SelectModelItems.UpdateModelItemsSelection(SelectedRows, rowType);
                        t.Commit();
                     }
                  },
                  p =>
                  {
                     if (SelectedRows.Count > 0)
                     {
                        DataRowView rowView = SelectedRows[0] as DataRowView;
                        LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(rowView.Row);

                        return SelectModelItems.CanExecute(SelectedRows, rowType);
                     }

                     return false;
                  });
            }
            return m_select_model_items;
         }
      }

      private DelegateCommand<object> m_select_markups = null;
      /// <summary>
      /// Selects the markups linked to the selected rows, typed by the first selected row, and then
      /// moves focus to the viewer window. It is disabled while the configuration has no markup
      /// table.
      /// </summary>
      public DelegateCommand<object> SelectCorrespondingMarkups
      {
         get
         {
            if (m_select_markups == null)
            {
               m_select_markups = new DelegateCommand<object>(
                  p =>
                  {
                     DataRowView rowView = SelectedRows[0] as DataRowView;
                     LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(rowView.Row);

                     SelectMarkups.Execute(SelectedRows, rowType);
                     Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                  },
                  p =>
                  {
                     if (SelectedRows.Count > 0)
                     {
                        if (!LcTkConfigManager.Instance.IsMarkupTableExist())
                        {
                           return false;
                        }

                        DataRowView rowView = SelectedRows[0] as DataRowView;
                        LcTkTableEnum rowType = WorkbookGridTableBuilder.GetRowType(rowView.Row);

                        return SelectMarkups.CanExecute(SelectedRows, rowType);
                     }

                     return false;
                  });
            }
            return m_select_markups;
         }
      }

      

      private DelegateCommand<object> m_select_row = null;
      /// <summary>
      /// Turns the current cell-level selection into whole-row selection of the same rows, by
      /// clearing rows and cells and then adding the same row views back.
      /// </summary>
      public DelegateCommand<object> SelectRow
      {
         get
         {
            if (m_select_row == null)
            {
               m_select_row = new DelegateCommand<object>(
                  p =>
                  {
                     // In case, it will be set to false in Selecting New Row,
                     // Without this Marker, Multiple Data Cells will be Cleared
                     m_is_selected_row = true;
                     var tempRows = new List<object>();

                     // Because UnSafeEditableSelectedRows will only hold selected rows,
                     // when we wanted to select a row, the old selections will be discarded.
                     // Thus we need a temp list item to hold old selection.
                     tempRows.AddRange(SelectedRows);
                     
                     using (UnSafeEditableSelectedRows.PerformEdit())
                     {
                        //Clear selection,
                        UnSafeEditableSelectedRows.Clear();
                     }

                     // Will trigger the re-creation of selected cells collection
                     // which don't want any more
                     SelectedDataCells.Clear();

                     using (UnSafeEditableSelectedRows.PerformEdit())
                     {
                        // Select the previously selected rows back.
                        foreach (object drv in tempRows)
                        {
                           UnSafeEditableSelectedRows.Add(drv);
                        }
                     }

                     // Set the marker back
                     m_is_selected_row = false;
                  },
                  p =>
                  {
                     // Enabled when any row is selected and no cell is being edited.
                     return !VMStatusExchanger.IsViewInEditing && SelectedRows.Count > 0;
                  });
            }
            return m_select_row;
         }
      }

      private DelegateCommand<object> m_model_takeoff = null;
      /// <summary>
      /// Each run creates its own ModelTakeoff, which takes off into the current selection.
      /// CanExecute uses the static check, the same one cached in IsBindingToSelectedCommand.
      /// </summary>
      public DelegateCommand<object> ModelTakeoffToSelected
      {
         get
         {
            if (m_model_takeoff == null)
            {
               m_model_takeoff = new DelegateCommand<object>(
                  p =>
                  {
                     ModelTakeoff takeoff = new ModelTakeoff();
                     takeoff.ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection);
                  },
                  p =>
                  {
                     return ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection);
                  });
            }
            return m_model_takeoff;
         }
      }

      private DelegateCommand<object> m_model_takeoff_to_new = null;
      /// <summary>
      /// The same as ModelTakeoffToSelected, but taking off to the root. The static check is made
      /// with the matching operation type.
      /// </summary>
      public DelegateCommand<object> ModelTakeoffToNew
      {
         get
         {
            if (m_model_takeoff_to_new == null)
            {
               m_model_takeoff_to_new = new DelegateCommand<object>(
                  p =>
                  {
                     ModelTakeoff takeoff = new ModelTakeoff();
                     takeoff.ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot);
                  },
                  p =>
                  {
                     return ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot);
                  });
            }
            return m_model_takeoff_to_new;
         }
      }

      private DelegateCommand<object> m_virtual_takeoff = null;
      /// <summary>
      /// Takes off into the selected item. The explanatory message returned by CanExecute is
      /// discarded, so the menu only shows the command as enabled or disabled.
      /// </summary>
      public DelegateCommand<object> VirtualTakeoffToSelected
      {
         get
         {
            if (m_virtual_takeoff == null)
            {
               m_virtual_takeoff = new DelegateCommand<object>(
                  p =>
                  {
                     VirtualTakeoff takeoff = new VirtualTakeoff();
                     takeoff.TakeOffToSeletedItem();
                  },
                  p =>
                  {
                     string no_implement_message;
                     return VirtualTakeoff.CanExecute(true, out no_implement_message);
                  });
            }
            return m_virtual_takeoff;
         }
      }

      private DelegateCommand<object> m_virtual_takeoff_to_new = null;
      /// <summary>
      /// Takes off into a new item. The first argument to CanExecute is false here, whereas
      /// VirtualTakeoffToSelected passes true.
      /// </summary>
      public DelegateCommand<object> VirtualTakeoffToNew
      {
         get
         {
            if (m_virtual_takeoff_to_new == null)
            {
               m_virtual_takeoff_to_new = new DelegateCommand<object>(
                  p =>
                  {
                     VirtualTakeoff takeoff = new VirtualTakeoff();
                     takeoff.TakeOffToNewItem();
                  },
                  p =>
                  {
                     string no_implement_message;
                     return VirtualTakeoff.CanExecute(false, out no_implement_message);
                  });
            }
            return m_virtual_takeoff_to_new;
         }
      }

      private DelegateCommand<object> m_clean_marked_cells = null;
      /// <summary>
      /// Drops the clipboard and any pending mark. It is enabled only while at least one cell is
      /// marked.
      /// </summary>
      public DelegateCommand<object> CleanMarkedData
      {
         get
         {
            if (m_clean_marked_cells == null)
            {
               m_clean_marked_cells = new DelegateCommand<object>(
                  p =>
                  {
                     ClipboardUtils.Clear();
                     ClearMark();
                  },
                  p =>
                  {
                     return TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Count > 0;
                  });
            }
            return m_clean_marked_cells;
         }
      }

      private DelegateCommand<object> m_context_menu_opening = null;
      /// <summary>
      /// Bound to the grid's context menu opening. It refreshes the commands that
      /// RaiseCommandStateChanged does not cover, and it is always enabled.
      /// </summary>
      public DelegateCommand<object> ContextMenuOpening
      {
         get
         {
            if (m_context_menu_opening == null)
            {
               m_context_menu_opening = new DelegateCommand<object>(
                  p =>
                  {
                     RaiseCommandStateChangedWhenMenuOpening();
                  },
                  p =>
                  {
                     return true;
                  });
            }
            return m_context_menu_opening;
         }
      }

      private DelegateCommand<object> m_reset_columns = null;
      /// <summary>
      /// Sets every visibility row back to the builder's default visibility and width in one
      /// committed database transaction. As in the chooser-accept handler, the reject flag is
      /// turned off only inside try/finally.
      /// </summary>
      public DelegateCommand<object> ResetColumns
      {
         get
         {
            if (m_reset_columns == null)
            {
               m_reset_columns = new DelegateCommand<object>(
                  p =>
                  {
                     DatabaseUtilities.DBExecute(connect =>
                     {
                        try
                        {
                           m_visibility_table_builder.m_reject_changes_when_set_equal_value = false;
                           foreach (DataRow row in VisibilityTable.Rows)
                           {
                              // Visibility must be reset first
                              // Because setting width to visible column will 
                              // make it display to user...
                              // it's an annoying behavior
                              string columnName = row[DocTakeoff.GetColumnVisibilityTable().Column.Name].ToString();
                              bool visibility = m_visibility_table_builder.GetDefaultVisibilityForColumn(columnName);
                              double width = m_visibility_table_builder.GetDefaultWidthForColumn(columnName);
                              row[VisibilityKeyName] = visibility;
                              row[WidthKeyName] = width;
                           }
                        }
                        finally
                        {
                           m_visibility_table_builder.m_reject_changes_when_set_equal_value = true;
                        }
                        return EndTransactionType.Commit;
                     },
                     Application.Resources.TryGetString("TakeoffPlugin_Workbook_Reset_Columns_ToolTip"),
                     (Autodesk.Pelvotor.Api.Data.DatabaseChangedAction)DatabaseChangedAction.Commit);
                  },
                  p =>
                  {
                     return true;
                  });
            }
            return m_reset_columns;
         }
      }
      #endregion

      #region Update
      /// <summary>
      /// Switches the pane to a new entity. Passing the current entity is a no-op. Otherwise the
      /// previous session is cleared first, and then either the builder is reset to no entity, or
      /// the type and id are set and the data is refilled.
      /// </summary>
      public void UpdateDetails(long? entityId, LcTkTableEnum entityType)
      {
         if (entityType == EntityType
            && entityId == EntityId)
         {
            // Safe here
            return;
         }

         // In any -update- case, clear the selections at first
         ClearLastSession();

         // Set as current "Entity" 
         if (null == entityId 
            || entityType == LcTkTableEnum.INVALID)
         {
            // Our direct SM tells us that user not selects any entity
            m_wk_table_builder.EntityType = LcTkTableEnum.INVALID;
            // With no entity, DisplayColumns is set to null, which leaves the visibility table
            // rows alone.
            m_wk_table_builder.EntityId = null;
            DisplayColumns = null;
            return;
         }

         LcTkTableEnum old_view_table = m_wk_table_builder.GetTableNameSqlText();

         // The type is set before the id so that GetTableNameSqlText and IsItem already reflect
         // the new entity.
         m_wk_table_builder.EntityType = entityType;
         IsStepResource = EntityType == LcTkTableEnum.eVirtualStepResource;
         IsItemOrStepResource = IsItem || IsStepResource;

         // A type with no view table keeps its id but loads no data and no columns.
         if (m_wk_table_builder.GetTableNameSqlText() == LcTkTableEnum.INVALID)
         {
            // Just Set the Id,
            m_wk_table_builder.EntityId = entityId;
            DisplayColumns = null;
            return;
         }
         else if (old_view_table != m_wk_table_builder.GetTableNameSqlText())
         {
            // The view table has been changed
            // We should rebuild our table
            BuildStructure();
         }

         // Set the Id
         m_wk_table_builder.EntityId = entityId;

         // Fill the data to row
         // It will be update immediately when connection, otherwise it will waiting for connection
         FillData(m_connection);

         // Update Visibility Information(or column chooser)
         if (old_view_table != m_wk_table_builder.GetTableNameSqlText())
         {
            // DisplayColumns is reassigned only after a rebuild, which also seeds visibility rows
            // for any columns new to this view table.
            DisplayColumns = m_wk_table_builder.DisplayColumns;
         }
      }
      #endregion

      #region override from tableviewbasevm
      /// <summary>
      /// Makes sure the visibility table exists, loads the rows only when both the entity id and
      /// the type are set, and otherwise saves the connection for UpdateDetails. It subscribes to
      /// takeoff selection changes on every call, and ClearLastSession removes that subscription,
      /// so the two are meant to be called in pairs.
      /// </summary>
      public override void FillData(PelvotorConnection connection)
      {
         if (null == VisibilityTable)
         {
            CreateVisibilityTable(connection);
         }

         if (EntityId.HasValue && EntityType != LcTkTableEnum.INVALID)
         {
            base.FillData(connection);
         }
         else
         {
            // Save connection for later use
            m_connection = connection;
         }

         // Listening changes event from dgx
         // We wanted react when user's select changes
         m_take_off_selection.Changed += OnTakeoffSelectionChanged;
      }

      /// <summary>
      /// The order is: notify the helper, drop the mark, stop listening to takeoff selection, clear
      /// the selected cells, then let the base class clear the content. The selected cells are
      /// cleared before the rows they refer to go away.
      /// </summary>
      public override void ClearLastSession()
      {
         GridDataHelper.RaiseBeforeClearSession();

         // Clear All Marked Cells
         ClearMark();

         // Listen no more
         m_take_off_selection.Changed -= OnTakeoffSelectionChanged;

         // Clear selected rows/columns infomation
         SelectedDataCells.Clear();

         // Clear the content
         base.ClearLastSession();
      }
      #endregion

      #region Drag/Drop
      /// <summary>
      /// Created on first read. It routes drops to the virtual PanelDrop, which does nothing in the
      /// base class.
      /// </summary>
      public ICommand DropCommand
      {
         get
         {
            if (m_drop_command == null)
            {
               m_drop_command = new DelegateCommand<GridDataControlDragDropInfo?>(PanelDrop);
            }

            return m_drop_command;
         }
      }
      private ICommand m_drop_command = null;

      /// <summary>
      /// Routes drag-over to PanelDragOver, gated by CanPanelDragOver. Both are virtual, with base
      /// defaults of doing nothing and returning true.
      /// </summary>
      public ICommand DragOverCommand
      {
         get
         {
            if (m_dragover_command == null)
            {
               m_dragover_command = new DelegateCommand<GridDataControlDragDropInfo?>(PanelDragOver,CanPanelDragOver);
            }

            return m_dragover_command;
         }
      }
      private ICommand m_dragover_command = null;

      protected virtual void PanelDrop(GridDataControlDragDropInfo? info)
      {
      }

      protected virtual void PanelDragOver(GridDataControlDragDropInfo? info)
      {
      }

      protected virtual bool CanPanelDragOver(GridDataControlDragDropInfo? info)
      {
         return true;
      }

      /// <summary>
      /// Does nothing for a count of zero or less, or when the resource string is missing.
      /// Otherwise it formats the string with the count as its only argument and shows it in an
      /// information box.
      /// </summary>
      protected virtual void PromptMessage(int not_taken_off_count)
      {
         if (not_taken_off_count <= 0)
         {
            return;
         }

         string message = string.Empty;
         message = Autodesk.Pelvotor.Api.Application.Resources.TryGetString(
             "TakeoffPlugin_N_Model_Items_Not_Taken_off");

         if (!string.IsNullOrEmpty(message))
         {
            message = string.Format(message, not_taken_off_count);
            NWMessageBox.Show(message, NWMessageBox.Icon.Information);
         }
      }
      #endregion

      #region Listening On Data Deleting
      /// <summary>
      /// Before a grid row is deleted, the row is removed from the cell selection and from the
      /// shared marked cells, and only then does the base class handle the deletion. Marked cells
      /// are collected first and removed in a second pass, because a List cannot change while
      /// foreach enumerates it.
      /// </summary>
      protected override void OnTableRowDeleting(object sender, DataRowChangeEventArgs args)
      {
         DataRow row = args.Row;
         GridDataHelper.RaiseBeforeDelete(row);

         // Remove status in selected cells collection
         RemoveSelectedDataCellsOfRow(row);

         // clear from marked cells
         List<CellInfo> to_be_removed_cells = new List<CellInfo>();
         foreach (CellInfo cell in TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells)
         {
            if (cell.Row == row)
            {
               to_be_removed_cells.Add(cell);
            }
         }
         foreach (CellInfo cell in to_be_removed_cells)
         {
            TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Remove(cell);
         }

         // When no marked cells remain, the mark type goes back to None, so CanPaste and the cut
         // highlight no longer refer to the deleted row.
         if (TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCells.Count == 0)
         {
            TakeoffWorkbookWindowVM.Instance.MarkedCells.MarkedCommandType = MarkedType.None;
         }

         base.OnTableRowDeleting(sender, args);
      }

      /// <summary>
      /// Reacts only to changes in the Object_Value column and does not call the base handler.
      /// Changes to any other column are ignored here.
      /// </summary>
      protected override void OnTableColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
      {
         // Workbook only

         // This is for the candidate driven logic in the case with rows in multiple tables.
         // We only trigger this logic when the Object column associated with config table is changed.
         // Computer should find candidates after "Object" column changed.
         if (string.Equals(e.Column.ColumnName, m_object_value_column_name))
         {
            // Both operands are typed as object, so != compares references. Two equal boxed values
            // that are separate objects still count as a change and raise the event.
            if (e.Row[e.Column] != e.ProposedValue)
            {
               GridDataHelper.RaiseAfterObjectColumnChanged();
            }
         }
      }


      private GridDataHelper m_grid_data_helper = null;
      /// <summary>
      /// Created on first read and kept for the pane's lifetime. ClearLastSession,
      /// OnTableRowDeleting and OnTableColumnChanged raise their notifications through this single
      /// instance.
      /// </summary>
      public GridDataHelper GridDataHelper
      {
         get
         {
            if (m_grid_data_helper == null)
            {
               m_grid_data_helper = new GridDataHelper();
            }

            return m_grid_data_helper;
         }
      }
      #endregion

      #region Implementation of Add Comments

      /// <summary>
      /// The same builder object as m_wk_table_builder, exposed publicly for bindings and for the
      /// validation and column lookups in this class.
      /// </summary>
      public WorkbookGridTableBuilder GridDataBuilder
      {
          get
          {
              return m_wk_table_builder;
          }
      }

      public StatusExchanger VMStatusExchanger
      {
         get
         {
            return m_status_exchanger;
         }
      }

      private DelegateCommand<object> m_add_comment = null;
      /// <summary>
      /// Opens the add-comment dialog for the selected row. Leaf rows are first redirected to their
      /// linked model item configuration row, and if no linked row exists, the dialog is not shown.
      /// </summary>
      public DelegateCommand<object> AddComments
      {
          get
          {
              if (m_add_comment == null)
              {
                  m_add_comment = new DelegateCommand<object>(
                  p =>
                  {
                      DataRow row = SelectedRow.Row;
                      WorkbookGridTableBuilder customerTableBuilder = this.DataBuilder as WorkbookGridTableBuilder;
                      if (customerTableBuilder != null)
                     {
                        // As in UpdateCommentToSelectedRow, the RowId column must hold a value
                        // that long.Parse can read.
                        long id = long.Parse(row[DocTakeoff.Objects.RowId.Name].ToString());
                        LcTkTableEnum selRowType = WorkbookGridTableBuilder.GetRowType(row);
                        // For model item leaf, we need switch its linked config table's row.
                        if (selRowType == LcTkTableEnum.eModelLeaf 
                           || selRowType == LcTkTableEnum.eVirtualLeaf)
                        {
                           // For a leaf row, the comment is attached to the configuration row that
                           // its object id resolves to, so the type becomes
                           // eModelItemConfiguration along with the id.
                           long? config_id = CommonUtilities.GetObjectId(selRowType, id);
                           if (!config_id.HasValue)
                           {
                              return;
                           }
                           id = config_id.Value;
                           selRowType = LcTkTableEnum.eModelItemConfiguration;
                        }
                        TakeoffCommentUtility.ChangeCommentEntity(selRowType, id);

                        Autodesk.Pelvotor.OdViewDll.Bridge.DisplayAddCommentDialog();
                      }
                  },
                  p =>
                  {
                     // Enabled only when the pane's DataBuilder is a WorkbookGridTableBuilder and
                     // a row is selected.
                     WorkbookGridTableBuilder customerTableBuilder = this.DataBuilder as WorkbookGridTableBuilder;
                     if (customerTableBuilder == null)
                     {
                         return false;
                     }
                     return SelectedRow != null;
                  });
              }
              return m_add_comment;
          }
      }
      #endregion

      #region constant
      /// <summary>
      /// The names of the columns this class looks up by string. The Object name drives the
      /// required, frozen, hyperlink and editability rules, and Object_Value drives the
      /// column-changed handler.
      /// </summary>
      public const string m_object_value_column_name = "Object_Value";
      public const string m_object_column_name = "Object";
      public const string m_status_column_name = "Status";
      public const string m_count_column_name = "Count";
      public const string m_name_column_name = "Name";
      public const string m_savedviewpointid_column_name = "SavedViewpointId";
      public const string m_reserved_string1 = "Description1";
      public const string m_reserved_string2 = "Description2";
      #endregion

      #region Others
      /// <summary>
      /// Protected, so derived panes share the same builder. It is set once in the constructor.
      /// </summary>
      protected WorkbookGridTableBuilder m_wk_table_builder;
      /// <summary>
      /// Protected. It owns the visibility table's defaults and its add path, and its reject flag
      /// is toggled around the chooser and reset writes.
      /// </summary>
      protected VisibilityTableBuilder m_visibility_table_builder;

      /// <summary>
      /// Re-entrancy guard shared with derived panes. It is true during SelectEntity and during
      /// OnTakeoffSelectionChanged, and while it is set, further takeoff selection events are
      /// ignored.
      /// </summary>
      protected bool  m_internal_selection_changed = false;
      /// <summary>
      /// Protected flag that is true only while SelectRow rebuilds the row selection, for code that
      /// has to tell that rebuild apart from a user selection.
      /// </summary>
      protected bool m_is_selected_row = false;

      /// <summary>
      /// Set by BeforeDatabaseInsert and cleared by ClearSelectedDataCellsSession once it has
      /// pulsed RefreshSelectedDataCells.
      /// </summary>
      private bool m_have_insert = false;
      #endregion
   }
}
