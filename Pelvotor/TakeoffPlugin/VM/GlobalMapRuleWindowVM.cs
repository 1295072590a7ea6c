/*
 * Edits the global takeoff mapping rules in a modal dialog. Each rule links a takeoff property to
 * a category and a property display name, and is held as one row of an in-memory DataTable that a
 * grid binds to. OnDialogShowing clears state, then loads the takeoff properties from the
 * mapped-item table definition, then the stored rules; that order lets stored internal names be
 * shown by their display names. Grid commands copy, cut, paste and delete cells or whole rows
 * through the clipboard as tab-separated text, and the category and property combo lists are
 * filled lazily from the property map manager as the active cell moves. OnDialogAccepted replaces
 * the stored global rules with the table's rows inside one database transaction.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using static Autodesk.Pelvotor.TakeoffPlugin.View.ComboBoxAttachedProperty;
using static Autodesk.Pelvotor.TakeoffPlugin.View.GridDataControlAttachedProperty;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.Windows.Controls.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Text;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// The IModalAcceptCancelVM members below are the dialog lifecycle hooks: showing reloads
    /// everything, accepting writes everything back, and cancelling does nothing.
    /// </summary>
    public class GlobalMapRuleWindowVM : BaseVM, IModalAcceptCancelVM
    {
        /// <summary>
        /// The table schema is built first, so MapRuleTable is not null once construction ends. The
        /// readonly flag is already false by default, so its setter would raise nothing; the
        /// explicit OnPropertyChanged makes bound views read the initial value anyway.
        /// </summary>
        public GlobalMapRuleWindowVM() : base("GlobalMapRuleWindowVM")
        {
            BuildMapRuleTableStruct();

            TakeoffPropertyReadonly = false;
            OnPropertyChanged(PropertyUtils.GetName<Object>(() => TakeoffPropertyReadonly));
        }

        private bool m_takeoff_property_readonly;
        private DataRowView m_selected_map_rule;
        private DataTable m_map_rule_table;
        private CellPos m_map_rule_active_cell;
        private GridDataHelper m_grid_data_helper;
        /// <summary>
        /// The category and property dictionaries are keyed by display name, with the internal name
        /// as value. Each refill adds the empty key first, so the combo boxes offer a blank choice.
        /// </summary>
        private Dictionary<string, string> m_category_name_dic = new Dictionary<String, String>();
        private Dictionary<string, string> m_property_name_dic = new Dictionary<String, String>();
        /// <summary>
        /// Keyed the other way round, from internal takeoff property name to display name.
        /// TakeoffPropertyList exposes the values, so any lookup from a display name has to scan
        /// the pairs.
        /// </summary>
        private Dictionary<string, string> m_takeoff_properties = new Dictionary<string, string>();

        /// <summary>
        /// Resets per-showing state before a reload. Clearing the category dictionary matters:
        /// UpdateCategoryDisplayNameList skips reloading while it holds more than one entry, so
        /// stale categories would otherwise survive into the next showing. Only the rows are
        /// removed; the table's columns stay.
        /// </summary>
        private void Clear()
        {
            m_selected_map_rule = null;
            m_map_rule_active_cell = null;

            m_category_name_dic.Clear();
            m_property_name_dic.Clear();
            m_takeoff_properties.Clear();

            if (MapRuleTable != null)
            {
                MapRuleTable.Rows.Clear();
            }
        }

        /// <summary>
        /// The setter is private and only BuildMapRuleTableStruct assigns it. Row edits do not pass
        /// through it, so batches of edits raise the MapRuleTable change explicitly afterwards.
        /// </summary>
        public DataTable MapRuleTable
        {
            get { return m_map_rule_table; }
            private set
            {
                if (m_map_rule_table != value)
                {
                    m_map_rule_table = value;
                    OnPropertyChanged(PropertyUtils.GetName<Object>(() => MapRuleTable));
                }
            }
        }

        /// <summary>
        /// The selected row drives AddMapRuleCommand and DeleteMapRuleCommand. The setter raises no
        /// property change of its own; it only re-queries command states so their enabled state
        /// follows the selection.
        /// </summary>
        public DataRowView SelectedMapRule
        {
            get
            {
                return m_selected_map_rule;
            }
            set
            {
                if (m_selected_map_rule != value)
                {
                    m_selected_map_rule = value;

                    RaiseMapRuleCommandStateChanged();
                }
            }
        }

        public ICollection<string> CategoryDisplayNameList
        {
            get
            {
                return m_category_name_dic.Keys;
            }
        }

        public ICollection<string> PropertyDisplayNameList
        {
            get
            {
                return m_property_name_dic.Keys;
            }
        }

        /// <summary>
        /// Yields display names, not the internal names that are the dictionary's keys. Several
        /// methods call GetTakeoffProperties when this is empty, so it also serves as a lazy-load
        /// check.
        /// </summary>
        public ICollection<string> TakeoffPropertyList
        {
            get
            {
                return m_takeoff_properties.Values;
            }
        }

        /// <summary>
        /// The getter creates a CellPos on first read, so callers can test IsValidPos without a
        /// null check. Clear resets the field to null, so a fresh one is made after each reload.
        /// </summary>
        public CellPos MapRuleActiveCell
        {
            get
            {
                if (m_map_rule_active_cell == null)
                {
                    m_map_rule_active_cell = new CellPos();
                }

                return m_map_rule_active_cell;
            }
            set
            {
                if (value != m_map_rule_active_cell)
                {
                    m_map_rule_active_cell = value;
                    OnPropertyChanged(PropertyUtils.GetName<Object>(() => MapRuleActiveCell));

                    // Moving into the category column fills the category list only if it has not
                    // been loaded yet. Moving into the property column also needs the category
                    // dictionary, because the row's category display name must be mapped to its
                    // internal name before properties can be requested.
                    if (m_map_rule_active_cell != null && m_map_rule_active_cell.IsValidPos)
                    {
                        int category_index = m_map_rule_table.Columns.IndexOf(MapRuleTableColumns.CategoryDisplayName.ToString());
                        int property_index = m_map_rule_table.Columns.IndexOf(MapRuleTableColumns.PropertyDisplayName.ToString());
                        if (m_map_rule_active_cell.TableColumnIndex == category_index)
                        {
                            UpdateCategoryDisplayNameList();
                        }
                        else if (m_map_rule_active_cell.TableColumnIndex == property_index)
                        {
                            UpdateCategoryDisplayNameList();
                            UpdatePropertyDisplayNameList();
                        }
                    }

                    RaiseMapRuleCommandStateChanged();
                }
            }
        }

        public bool TakeoffPropertyReadonly
        {
            get { return m_takeoff_property_readonly; }
            set
            {
                if (m_takeoff_property_readonly != value)
                {
                    m_takeoff_property_readonly = value;
                    OnPropertyChanged(PropertyUtils.GetName<Object>(() => TakeoffPropertyReadonly));
                }
            }
        }

        /// <summary>
        /// Created lazily and exposed to the grid. RaiseMoveToCell on it asks the grid to move
        /// focus to a given row and column after rows are added or removed.
        /// </summary>
        public GridDataHelper MapRuleGridDataHelper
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

        /// <summary>
        /// Returns a new delegate over UpdateCategoryDisplayNameList on every read. Its
        /// add_more_items parameter lets the caller ask for a longer list than the first load gave.
        /// </summary>
        public MoreItemsDelegate MoreCategoryItems
        {
            get { return new MoreItemsDelegate(this.UpdateCategoryDisplayNameList); }
        }

        /// <summary>
        /// Same pattern for properties. The property list depends on the category in the active
        /// row, so the result changes as the active cell moves.
        /// </summary>
        public MoreItemsDelegate MorePropertyItems
        {
            get { return new MoreItemsDelegate(this.UpdatePropertyDisplayNameList); }
        }

        /// <summary>
        /// Copy, cut and delete of a single cell use the same test: a valid active cell whose row
        /// exists and whose text is not empty. A DBNull cell prints as an empty string, so unset
        /// cells count as empty.
        /// </summary>
        private bool CanCopyMapRuleCell()
        {
            if (!MapRuleActiveCell.IsValidPos)
            {
                return false;
            }

            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
            if (selected_map_rule == null)
            {
                return false;
            }

            var cell_data = selected_map_rule[MapRuleActiveCell.TableColumnIndex].ToString();
            if (string.IsNullOrEmpty(cell_data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enabled unless all three visible columns of the active row are empty. The hidden ID and
        /// TakeoffProperty columns are neither copied nor checked.
        /// </summary>
        private bool CanCopyMapRule()
        {
            if (!MapRuleActiveCell.IsValidPos)
            {
                return false;
            }

            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
            if (selected_map_rule == null)
            {
                return false;
            }

            var column_takeoff_property = selected_map_rule[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()].ToString();
            var column_category = selected_map_rule[MapRuleTableColumns.CategoryDisplayName.ToString()].ToString();
            var column_property = selected_map_rule[MapRuleTableColumns.PropertyDisplayName.ToString()].ToString();
            if (string.IsNullOrEmpty(column_takeoff_property) &&
                string.IsNullOrEmpty(column_category) &&
                string.IsNullOrEmpty(column_property))
            {
                return false;
            }

            return true;
        }

        private bool CanCopyAllMapRule()
        {
            if (MapRuleTable.Rows.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With an active cell, any non-blank clipboard text enables paste, since the text will
        /// overwrite cells starting at that cell. With no active cell, paste only creates rows. In
        /// that case at least one line needs three or more tab fields whose third-from-last field
        /// exactly matches a known takeoff display name. For "Length\tWalls\tArea" that field is
        /// "Length", and for "x\tLength\tWalls\tArea" it is also "Length".
        /// </summary>
        private bool CanPasteMapRule()
        {
            var clipbaord_text = ClipboardUtils.GetText();
            if (!string.IsNullOrEmpty(clipbaord_text))
            {
                clipbaord_text = clipbaord_text.Trim();
            }

            if (string.IsNullOrEmpty(clipbaord_text))
            {
                return false;
            }

            if (MapRuleActiveCell.IsValidPos)
            {
                DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
                if (selected_map_rule == null)
                {
                    return false;
                }
            }
            else
            {
                // Loads the takeoff properties on demand, because this test can run before
                // anything has filled them.
                if (TakeoffPropertyList.Count == 0)
                {
                    GetTakeoffProperties();
                }

                // Lines are split on CRLF only, and empty lines are dropped. The Trim above has
                // already removed the trailing newline that the copy commands leave.
                string[] rowStrArray = clipbaord_text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var rowStr in rowStrArray)
                {
                    string[] columnStrArray = rowStr.Split('\t');
                    if (columnStrArray.Length >= 3 && TakeoffPropertyList.Contains(columnStrArray[columnStrArray.Length - 3]))
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        private bool CanCutMapRule()
        {
            if (!MapRuleActiveCell.IsValidPos)
            {
                return false;
            }

            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
            if (selected_map_rule == null)
            {
                return false;
            }

            var cell_data = selected_map_rule[MapRuleActiveCell.TableColumnIndex].ToString();
            if (string.IsNullOrEmpty(cell_data))
            {
                return false;
            }

            return true;
        }

        private bool CanDeleteMapRule()
        {

            if (!MapRuleActiveCell.IsValidPos)
            {
                return false;
            }

            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
            if (selected_map_rule == null)
            {
                return false;
            }

            var cell_data = selected_map_rule[MapRuleActiveCell.TableColumnIndex].ToString();
            if (string.IsNullOrEmpty(cell_data))
            {
                return false;
            }

            return true;
        }

        private DelegateCommand<object> m_copy_all_map_rules;
        private DelegateCommand<object> m_cut_data_cell;
        /// <summary>
        /// The old text is read before the cell is blanked, then placed on the clipboard. No
        /// AcceptChanges follows, so the edited row stays in the Modified state.
        /// </summary>
        public DelegateCommand<object> CutDataCell
        {
            get
            {
                if (m_cut_data_cell == null)
                {
                    m_cut_data_cell = new DelegateCommand<object>(
                        (p) => {
                            ClipboardUtils.Clear();

                            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
                            if (selected_map_rule != null)
                            {
                                var cell_data = selected_map_rule[MapRuleActiveCell.TableColumnIndex].ToString();
                                selected_map_rule[MapRuleActiveCell.TableColumnIndex] = string.Empty;
                                ClipboardUtils.SetText(cell_data);
                            }
                        },
                        (p) => { return CanCutMapRule(); });
                }
                return m_cut_data_cell;
            }
        }

        private DelegateCommand<object> m_copy_map_rule_data_cell;
        private DelegateCommand<object> m_copy_value_data_cell;
        public DelegateCommand<object> CopyValueDataCell
        {
            get
            {
                if (m_copy_value_data_cell == null)
                {
                    m_copy_value_data_cell = new DelegateCommand<object>(
                        (p) => {
                            ClipboardUtils.Clear();

                            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
                            if (selected_map_rule != null)
                            {
                                var column_data = selected_map_rule[MapRuleActiveCell.TableColumnIndex].ToString();
                                ClipboardUtils.SetText(column_data);
                            }
                        },
                        (p) => { return CanCopyMapRuleCell(); });
                }
                return m_copy_value_data_cell;
            }
        }

        /// <summary>
        /// Copies one rule as a single line: takeoff display name, category and property, separated
        /// by tabs. PasteToMapRuleTable and CanPasteMapRule read back this same layout.
        /// </summary>
        public DelegateCommand<object> CopyMapRule
        {
            get
            {
                if (m_copy_map_rule_data_cell == null)
                {
                    m_copy_map_rule_data_cell = new DelegateCommand<object>(
                        (p) => {
                            ClipboardUtils.Clear();

                            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
                            if (selected_map_rule != null)
                            {
                                StringBuilder str_building = new StringBuilder();

                                var column_takeoff_property = selected_map_rule[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()].ToString();
                                var column_category = selected_map_rule[MapRuleTableColumns.CategoryDisplayName.ToString()].ToString();
                                var column_property = selected_map_rule[MapRuleTableColumns.PropertyDisplayName.ToString()].ToString();

                                str_building.AppendLine(string.Format("{0}\t{1}\t{2}", column_takeoff_property, column_category, column_property));

                                ClipboardUtils.SetText(str_building.ToString());
                            }
                        },
                        (p) => { return CanCopyMapRule(); });
                }

                return m_copy_map_rule_data_cell;
            }
        }

        /// <summary>
        /// Builds one such line per row, in table order. AppendLine ends every line with a newline,
        /// including the last one, which paste later trims away.
        /// </summary>
        public DelegateCommand<object> CopyAllMapRules
        {
            get
            {
                if (m_copy_all_map_rules == null)
                {
                    m_copy_all_map_rules = new DelegateCommand<object>(
                        (p) => {
                            ClipboardUtils.Clear();

                            StringBuilder str_building = new StringBuilder();
                            foreach (DataRow data_row in MapRuleTable.Rows)
                            {
                                var row_takeoff_property = data_row[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()].ToString();
                                var row_category = data_row[MapRuleTableColumns.CategoryDisplayName.ToString()].ToString();
                                var row_property = data_row[MapRuleTableColumns.PropertyDisplayName.ToString()].ToString();

                                str_building.AppendLine(string.Format("{0}\t{1}\t{2}", row_takeoff_property, row_category, row_property));
                            }

                            ClipboardUtils.SetText(str_building.ToString());
                        },
                        (p) => { return CanCopyAllMapRule(); });
                }

                return m_copy_all_map_rules;
            }
        }

        private DelegateCommand<object> m_paste_data_cell;
        /// <summary>
        /// CanExecute reads the clipboard only when command states are raised. The enabled state
        /// therefore reflects the clipboard as it was at the last RaiseMapRuleCommandStateChanged.
        /// </summary>
        public DelegateCommand<object> PasteDataCell
        {
            get
            {
                if (m_paste_data_cell == null)
                {
                    m_paste_data_cell = new DelegateCommand<object>(
                        (p) => {
                            PasteToMapRuleTable();
                        },
                        (p) => { return CanPasteMapRule(); });
                }

                return m_paste_data_cell;
            }
        }

        private DelegateCommand<object> m_delete_data_cell;
        /// <summary>
        /// Blanks only the active cell; the row stays in the table. Removing a whole rule is done
        /// by DeleteMapRuleCommand.
        /// </summary>
        public DelegateCommand<object> DeleteDataCell
        {
            get
            {
                if (m_delete_data_cell == null)
                {
                    m_delete_data_cell = new DelegateCommand<object>(
                        (p) => {
                            DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
                            if (selected_map_rule != null)
                            {
                                selected_map_rule[MapRuleActiveCell.TableColumnIndex] = string.Empty;
                            }
                        },
                        (p) => { return CanDeleteMapRule(); });
                }

                return m_delete_data_cell;
            }
        }

        private DelegateCommand<object> m_add_map_rule_command;
        /// <summary>
        /// Always enabled. With no selection, the new row takes the first takeoff property the
        /// dictionary enumerates; both names stay empty if there are none. With a selection, it
        /// takes the property after the selected row's one, so repeated adds walk through the
        /// properties. Each new row gets ID -1, which OnDialogAccepted passes on as the rule id.
        /// </summary>
        public DelegateCommand<object> AddMapRuleCommand
        {
            get
            {
                if (m_add_map_rule_command == null)
                {
                    m_add_map_rule_command = new DelegateCommand<object>(
                        (p) => {
                            DataRow new_row = null;

                            if (this.SelectedMapRule == null)
                            {
                                if (TakeoffPropertyList.Count == 0)
                                {
                                    GetTakeoffProperties();
                                }

                                string next_takeoff_property = string.Empty;
                                string next_takeoff_property_display_name = string.Empty;
                                if (TakeoffPropertyList.Count > 0)
                                {
                                    foreach (var kvPair in m_takeoff_properties)
                                    {
                                        next_takeoff_property = kvPair.Key;
                                        next_takeoff_property_display_name = kvPair.Value;
                                        break;
                                    }
                                }

                                new_row = MapRuleTable.NewRow();
                                new_row[MapRuleTableColumns.ID.ToString()] = -1;
                                new_row[MapRuleTableColumns.TakeoffProperty.ToString()] = next_takeoff_property;
                                new_row[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()] = next_takeoff_property_display_name;
                                new_row[MapRuleTableColumns.CategoryDisplayName.ToString()] = string.Empty;
                                new_row[MapRuleTableColumns.PropertyDisplayName.ToString()] = string.Empty;
                            }
                            else
                            {
                                if (TakeoffPropertyList.Count == 0)
                                {
                                    GetTakeoffProperties();
                                }

                                string current_takeoff_property = string.Empty;
                                // The selected row's display name is matched back to its internal
                                // name by an exact, case-sensitive comparison. If nothing matches,
                                // the internal name stays empty and GetNextTakeoffProperty finds
                                // no index. The new row then repeats the selected display name
                                // with an empty internal name.
                                string current_takeoff_property_display_name = SelectedMapRule[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()].ToString();
                                if (TakeoffPropertyList.Count > 0)
                                {
                                    foreach (var kvPair in m_takeoff_properties)
                                    {
                                        if (string.Equals(current_takeoff_property_display_name, kvPair.Value))
                                        {
                                            current_takeoff_property = kvPair.Key;
                                            break;
                                        }
                                    }
                                }

                                string next_takeoff_property = current_takeoff_property;
                                string next_takeoff_property_display_name = current_takeoff_property_display_name;
                                GetNextTakeoffProperty(current_takeoff_property, ref next_takeoff_property, ref next_takeoff_property_display_name);

                                new_row = MapRuleTable.NewRow();
                                new_row[MapRuleTableColumns.ID.ToString()] = -1;
                                new_row[MapRuleTableColumns.TakeoffProperty.ToString()] = next_takeoff_property;
                                new_row[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()] = next_takeoff_property_display_name;
                                new_row[MapRuleTableColumns.CategoryDisplayName.ToString()] = string.Empty;
                                new_row[MapRuleTableColumns.PropertyDisplayName.ToString()] = string.Empty;
                            }

                            // Focus moves to the takeoff column of the new row. AcceptChanges then
                            // marks the row Unchanged, so the table holds no pending row states.
                            MapRuleTable.Rows.Add(new_row);
                            MapRuleGridDataHelper.RaiseMoveToCell(new_row, MapRuleTableColumns.TakeoffPropertyDisplayName.ToString());

                            MapRuleTable.AcceptChanges();
                            OnPropertyChanged(PropertyUtils.GetName<Object>(() => MapRuleTable));
                            RaiseMapRuleCommandStateChanged();

                        },
                        (p) => { return true; });
                }

                return m_add_map_rule_command;
            }
        }

        private DelegateCommand<object> m_delete_map_rule_command;
        /// <summary>
        /// Enabled only while a row is selected. The selection is cleared before the delete, which
        /// also refreshes command states.
        /// </summary>
        public DelegateCommand<object> DeleteMapRuleCommand
        {
            get
            {
                if (m_delete_map_rule_command == null)
                {
                    m_delete_map_rule_command = new DelegateCommand<object>(
                       (p) => {
                            if (SelectedMapRule != null)
                            {
                                DataRow to_remove_data_row = SelectedMapRule.Row;
                                this.SelectedMapRule = null;

                                int delete_row_index = MapRuleTable.Rows.IndexOf(to_remove_data_row);

                                // For a row not in the Added state, Delete only marks it Deleted,
                                // and it stays in Rows until the AcceptChanges below. The count
                                // read next therefore still includes it.
                                to_remove_data_row.Delete();

                                int rows_data_count = MapRuleTable.Rows.Count;
                                if (rows_data_count > 0)
                                {
                                    // The index is capped at the last row index, count - 1. With a
                                    // count of 5, index 3 stays 3 and index 4 stays 4; any index
                                    // at or past the count becomes 4.
                                    delete_row_index = delete_row_index < rows_data_count - 1 ? delete_row_index : rows_data_count - 1;
                                    MapRuleGridDataHelper.RaiseMoveToCell(MapRuleTable.Rows[delete_row_index], MapRuleTableColumns.TakeoffPropertyDisplayName.ToString());
                                }

                                MapRuleTable.AcceptChanges();
                                OnPropertyChanged(PropertyUtils.GetName<Object>(() => MapRuleTable));
                            }

                            RaiseMapRuleCommandStateChanged();
                        },
                        (p) => { return SelectedMapRule != null; });
                }

                return m_delete_map_rule_command;
            }
        }

        /// <summary>
        /// Column order matters because UpdateMapRule writes pasted fields by index, starting at
        /// the active column. Pasting three fields with the active cell on
        /// TakeoffPropertyDisplayName (index 2) fills columns 2, 3 and 4. ID is a long and holds -1
        /// for rules not yet stored.
        /// </summary>
        private void BuildMapRuleTableStruct()
        {
            DataTable new_table = new DataTable();
            new_table.Columns.Add(MapRuleTableColumns.ID.ToString(), typeof(long));
            new_table.Columns.Add(MapRuleTableColumns.TakeoffProperty.ToString(), typeof(string));
            new_table.Columns.Add(MapRuleTableColumns.TakeoffPropertyDisplayName.ToString(), typeof(string));
            new_table.Columns.Add(MapRuleTableColumns.CategoryDisplayName.ToString(), typeof(string));
            new_table.Columns.Add(MapRuleTableColumns.PropertyDisplayName.ToString(), typeof(string));

            MapRuleTable = new_table;
        }

        /// <summary>
        /// Must run after GetTakeoffProperties. Each stored variable name is shown by its display
        /// name, falling back to the stored name when it is not among the loaded takeoff
        /// properties. Null items are skipped. AcceptChanges leaves every loaded row Unchanged, and
        /// the method returns true in every case.
        /// </summary>
        private bool FillMapRuleTable()
        {
            LcTkMapRuleDic global_map_rules = new LcTkMapRuleDic();
            LcTkConfigManager.Instance.GetGlobalMapRules(global_map_rules);

            int ruleCount = global_map_rules.NumItem;
            for (int i = 0; i < ruleCount; i++)
            {
                SearchCondition value = global_map_rules.GetItem(i);
                if (value != null)
                {
                    DataRow new_row = MapRuleTable.NewRow();

                    new_row[MapRuleTableColumns.ID.ToString()] = global_map_rules.GetId(i);

                    string take_off_name = global_map_rules.GetVariableName(i);
                    string take_off_display_name = take_off_name;
                    if (!m_takeoff_properties.TryGetValue(take_off_name, out take_off_display_name))
                    {
                        take_off_display_name = take_off_name;
                    }

                    new_row[MapRuleTableColumns.TakeoffProperty.ToString()] = take_off_name;
                    new_row[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()] = take_off_display_name;

                    new_row[MapRuleTableColumns.CategoryDisplayName.ToString()] = value.CategoryCombinedName.DisplayName;
                    new_row[MapRuleTableColumns.PropertyDisplayName.ToString()] = value.PropertyCombinedName.DisplayName;

                    MapRuleTable.Rows.Add(new_row);
                }
            }

            MapRuleTable.AcceptChanges();
            return true;
        }

        /// <summary>
        /// Without add_more_items, a dictionary holding more than the blank entry counts as loaded:
        /// an empty list is returned and nothing changes. Otherwise the list is rebuilt: the blank
        /// entry, then each category with a new display name, then a MoreItemsText entry if the
        /// manager reports that more categories remain. For duplicate display names the first
        /// internal name wins.
        /// </summary>
        private ICollection<string> UpdateCategoryDisplayNameList(bool add_more_items = false)
        {
            if (!add_more_items)
            {
                if (m_category_name_dic == null || m_category_name_dic.Count > 1)
                {
                    return new List<string>();
                }
            }

            m_category_name_dic.Clear();
            m_category_name_dic.Add(string.Empty, string.Empty);

            LcUConstWCharPtrVector cate_internal_name_list = new LcUConstWCharPtrVector();
            LcUConstWCharPtrVector cate_display_name_list = new LcUConstWCharPtrVector();
            bool reach_end = true;
            // reach_end starts true and the manager sets it. add_more_items is passed through, so
            // a later call can ask for a larger list.
            LcTkPropertyMapManager.Instance.GetPropertyCategoryList(cate_internal_name_list, cate_display_name_list, ref reach_end, add_more_items);
            // If the manager returns name and display lists of different lengths, they cannot be
            // paired. Only the blank entry is kept and an empty list is returned.
            if (cate_internal_name_list.Size() != cate_display_name_list.Size())
            {
                return new List<string>();
            }

            for (int i = 0; i < cate_internal_name_list.Size(); ++i)
            {
                string cate_display_name = cate_display_name_list.ItemAt(i);
                if (!m_category_name_dic.ContainsKey(cate_display_name))
                {
                    m_category_name_dic.Add(cate_display_name, cate_internal_name_list.ItemAt(i));
                }
            }

            if (!reach_end)
            {
                if (!m_category_name_dic.ContainsKey(ComboBoxAttachedProperty.MoreItemsText))
                {
                    m_category_name_dic.Add(ComboBoxAttachedProperty.MoreItemsText, ComboBoxAttachedProperty.MoreItemsText);
                }
            }

            OnPropertyChanged(PropertyUtils.GetName<Object>(() => CategoryDisplayNameList));

            return CategoryDisplayNameList;
        }

        /// <summary>
        /// Always resets the property list to just the blank entry, then fills it for the category
        /// shown in the active row. With no valid active cell or an empty category, the list stays
        /// blank-only and an empty list is returned.
        /// </summary>
        private ICollection<string> UpdatePropertyDisplayNameList(bool add_more_items = false)
        {
            string display_category_name = string.Empty;
            
            if (MapRuleActiveCell.IsValidPos)
            {
                DataRow selected_map_rule = MapRuleTable.Rows[MapRuleActiveCell.TableRowIndex];
                if (selected_map_rule != null)
                {
                    display_category_name = selected_map_rule[MapRuleTableColumns.CategoryDisplayName.ToString()].ToString();
                }
            }

            m_property_name_dic.Clear();
            m_property_name_dic.Add(string.Empty, string.Empty);

            if (string.IsNullOrEmpty(display_category_name))
            {
                return new List<string>();
            }

            string internal_category_name = string.Empty;
            m_category_name_dic.TryGetValue(display_category_name, out internal_category_name);
            // The row's category may be missing from the loaded list, for example after a paste.
            // The manager is then asked for its internal name with an index of Count - 2, floored
            // at 0: with 12 entries the index is 10, and with one or two entries it is 0. The
            // category list is then reloaded with add_more_items set.
            if (string.IsNullOrEmpty(internal_category_name))
            {
                int check_index = m_category_name_dic.Count - 2 > 0 ? m_category_name_dic.Count - 2 : 0;
                internal_category_name = LcTkPropertyMapManager.Instance.GetCategoryInternalName(display_category_name, check_index);
                UpdateCategoryDisplayNameList(true);
                OnPropertyChanged(PropertyUtils.GetName<Object>(() => CategoryDisplayNameList));
            }

            NamedConstant namedConstant = new NamedConstant(internal_category_name, display_category_name);

            LcUConstWCharPtrVector prop_internal_name_list = new LcUConstWCharPtrVector();
            LcUConstWCharPtrVector prop_display_name_list = new LcUConstWCharPtrVector();
            bool reach_end = true;
            LcTkPropertyMapManager.Instance.GetPropertyNameList(namedConstant, prop_internal_name_list, prop_display_name_list, ref reach_end, add_more_items);
            if (prop_internal_name_list.Size() != prop_display_name_list.Size())
            {
                return new List<string>();
            }

            for (int i = 0; i < prop_internal_name_list.Size(); ++i)
            {
                string prop_display_name = prop_display_name_list.ItemAt(i);
                if (!m_property_name_dic.ContainsKey(prop_display_name))
                {
                    m_property_name_dic.Add(prop_display_name, prop_internal_name_list.ItemAt(i));
                }
            }

            if (!reach_end)
            {
                if (!m_property_name_dic.ContainsKey(ComboBoxAttachedProperty.MoreItemsText))
                {
                    m_property_name_dic.Add(ComboBoxAttachedProperty.MoreItemsText, ComboBoxAttachedProperty.MoreItemsText);
                }
            }

            OnPropertyChanged(PropertyUtils.GetName<Object>(() => PropertyDisplayNameList));

            return PropertyDisplayNameList;
        }

        /// <summary>
        /// Rebuilds the takeoff properties from the mapped-item table definition. Only columns
        /// whose Purpose is Reference are kept, keyed by internal name. Dictionary.Add throws if
        /// two such columns share a name.
        /// </summary>
        private void GetTakeoffProperties()
        {
            m_takeoff_properties.Clear();

            LcTkTableDef managed_table_def = LcTkConfigManager.Instance.GetTableDef(LcTkTableEnum.LCTK_PM_MAPPED_ITEM);

            long columnid_count = managed_table_def.ColumnRefNum;
            for (int columnidindex = 0; columnidindex < columnid_count; columnidindex++)
            {
                TakeoffVariableDefinition column_managed_table_def = managed_table_def.GetColumnRef(columnidindex);
                if (column_managed_table_def.Purpose == Purpose.Reference)
                {
                    m_takeoff_properties.Add(column_managed_table_def.Name, column_managed_table_def.DisplayName);
                }
            }

            OnPropertyChanged(PropertyUtils.GetName<Object>(() => TakeoffPropertyList));
        }

        /// <summary>
        /// Each clipboard line is one rule. With no active cell, every line becomes a new rule: one
        /// field gives a takeoff name, two also give a category, and three or more use the last
        /// three fields. With an active cell, line n overwrites the row n rows below the active
        /// row, starting at the active column. Lines past the last row are appended only if they
        /// carry three or more fields.
        /// </summary>
        private void PasteToMapRuleTable()
        {
            var clipbaord_text = ClipboardUtils.GetText();
            if (!string.IsNullOrEmpty(clipbaord_text))
            {
                clipbaord_text = clipbaord_text.Trim();
            }

            if (string.IsNullOrEmpty(clipbaord_text))
            {
                return;
            }

            bool is_selected = MapRuleActiveCell.IsValidPos;

            int selected_row_index = MapRuleActiveCell.TableRowIndex;
            int selected_column_index = MapRuleActiveCell.TableColumnIndex;

            string[] rowStrArray = clipbaord_text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            int rowIndex = 0;
            foreach (var rowStr in rowStrArray)
            {
                string[] columnStrArray = rowStr.Split('\t');

                bool is_reach_the_end = rowIndex + selected_row_index >= MapRuleTable.Rows.Count;

                if (!is_selected)
                {
                    if (columnStrArray.Length == 1)
                    {
                        CreateMapRule(columnStrArray[0], null, null);
                    }
                    else if (columnStrArray.Length == 2)
                    {
                        CreateMapRule(columnStrArray[0], columnStrArray[1], null);
                    }
                    else if (columnStrArray.Length >= 3)
                    {
                        CreateMapRule(columnStrArray[columnStrArray.Length - 3], columnStrArray[columnStrArray.Length - 2], columnStrArray[columnStrArray.Length - 1]);
                    }
                }
                else
                {
                    if (is_reach_the_end)
                    {
                        if (columnStrArray.Length >= 3)
                        {
                            CreateMapRule(columnStrArray[columnStrArray.Length - 3], columnStrArray[columnStrArray.Length - 2], columnStrArray[columnStrArray.Length - 1]);
                        }
                    }
                    else
                    {
                        if (columnStrArray.Length == 1)
                        {
                            UpdateMapRule(rowIndex + selected_row_index, selected_column_index, columnStrArray[0]);
                        }
                        else if (columnStrArray.Length == 2)
                        {
                            UpdateMapRule(rowIndex + selected_row_index, selected_column_index, columnStrArray[0], columnStrArray[1]);
                        }
                        else if (columnStrArray.Length >= 3)
                        {
                            UpdateMapRule(rowIndex + selected_row_index, selected_column_index, columnStrArray[columnStrArray.Length - 3], columnStrArray[columnStrArray.Length - 2], columnStrArray[columnStrArray.Length - 1]);
                        }
                    }
                }

                ++rowIndex;
            }

            // One AcceptChanges and one notification close the batch; rows updated in place stay
            // Modified until here.
            MapRuleTable.AcceptChanges();
            OnPropertyChanged(PropertyUtils.GetName<Object>(() => MapRuleTable));

            RaiseMapRuleCommandStateChanged();
        }

        /// <summary>
        /// Writes up to three fields into consecutive columns starting at column_index, stopping at
        /// the first null field or at the table's last column. Pasting three fields with the active
        /// cell on CategoryDisplayName (index 3) fills columns 3 and 4 and drops the third field.
        /// The hidden TakeoffProperty column is not updated; OnDialogAccepted resolves names from
        /// the display column instead.
        /// </summary>
        private void UpdateMapRule(int row_index, int column_index, string current_column_name, string next_column_name = null, string third_column_name = null)
        {
            if (row_index < 0 || row_index >= MapRuleTable.Rows.Count)
            {
                return;
            }

            if (column_index < 0 || column_index >= MapRuleTable.Columns.Count)
            {
                return;
            }

            DataRow row_data = MapRuleTable.Rows[row_index];
            if(row_data == null)
            {
                return;
            }

            row_data[column_index] = current_column_name;

            if(next_column_name == null)
            {
                return;
            }

            if(column_index + 1 >= MapRuleTable.Columns.Count)
            {
                return;
            }

            row_data[column_index + 1] = next_column_name;

            if(third_column_name == null)
            {
                return;
            }

            if(column_index + 2 >= MapRuleTable.Columns.Count)
            {
                return;
            }

            row_data[column_index + 2] = third_column_name;
        }

        /// <summary>
        /// Skips lines whose takeoff name is empty or does not exactly match a display name. The
        /// internal name is then taken from the first pair that matches case-insensitively under
        /// the current culture. A missing category or property becomes an empty string. Each call
        /// commits its own row and moves grid focus to it.
        /// </summary>
        private void CreateMapRule(string takeoff_property_display_name, string category_display_name, string property_display_name)
        {
            if (string.IsNullOrEmpty(takeoff_property_display_name))
            {
                return;
            }

            if(TakeoffPropertyList.Count == 0)
            {
                GetTakeoffProperties();
            }

            if (!TakeoffPropertyList.Contains(takeoff_property_display_name))
            {
                return;
            }

            string takeoff_property = null;
            foreach (var takeoff_property_pair in m_takeoff_properties)
            {
                if (string.Equals(takeoff_property_display_name, takeoff_property_pair.Value, StringComparison.CurrentCultureIgnoreCase))
                {
                    takeoff_property = takeoff_property_pair.Key;
                    break;
                }
            }

            if(category_display_name == null)
            {
                category_display_name = string.Empty;
            }

            if(property_display_name == null)
            {
                property_display_name = string.Empty;
            }

            DataRow new_row = MapRuleTable.NewRow();
            new_row[MapRuleTableColumns.ID.ToString()] = -1;
            new_row[MapRuleTableColumns.TakeoffProperty.ToString()] = takeoff_property;
            new_row[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()] = takeoff_property_display_name;
            new_row[MapRuleTableColumns.CategoryDisplayName.ToString()] = category_display_name;
            new_row[MapRuleTableColumns.PropertyDisplayName.ToString()] = property_display_name;

            MapRuleTable.Rows.Add(new_row);
            MapRuleGridDataHelper.RaiseMoveToCell(new_row, MapRuleTableColumns.TakeoffPropertyDisplayName.ToString());

            MapRuleTable.AcceptChanges();
        }

        /// <summary>
        /// Treats the dictionary's key order as a ring. With keys A, B, C, current B gives C, and
        /// current C gives (2 + 1) % 3 = 0, which is A. When the current name is not a key, the
        /// refs are left untouched and false is returned; the caller ignores the result.
        /// </summary>
        private bool GetNextTakeoffProperty(string current_takeoff_property, ref string next_takeoff_property, ref string next_takeoff_property_display_name)
        {
            var keys = new List<String>(m_takeoff_properties.Keys);
            int cur_index = keys.IndexOf(current_takeoff_property);
            if (cur_index >= 0)
            {
                int next_index = (cur_index + 1) % keys.Count;
                next_takeoff_property = keys[next_index];

                string display_name = string.Empty;
                if (m_takeoff_properties.TryGetValue(next_takeoff_property, out display_name))
                {
                    next_takeoff_property_display_name = display_name;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-queries the commands whose CanExecute can change; AddMapRuleCommand is left out
        /// because it is always enabled. Reading each property also creates its command on first
        /// use.
        /// </summary>
        protected void RaiseMapRuleCommandStateChanged()
        {
            CopyAllMapRules.RaiseCanExecuteChanged();
            CopyMapRule.RaiseCanExecuteChanged();
            CopyValueDataCell.RaiseCanExecuteChanged();
            CutDataCell.RaiseCanExecuteChanged();
            PasteDataCell.RaiseCanExecuteChanged();
            DeleteDataCell.RaiseCanExecuteChanged();

            DeleteMapRuleCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Rebuilds the whole rule set from the table. Rows with no takeoff display name, or whose
        /// display name exactly matches no loaded takeoff property, are dropped. Each kept row
        /// becomes a search condition on the category and property display names, with empty
        /// internal names and both ignore options set.
        /// </summary>
        public void OnDialogAccepted(object param)
        {
            LcTkMapRuleDic map_rules = new LcTkMapRuleDic();

            foreach (DataRow row_data in MapRuleTable.Rows)
            {
                if (!string.IsNullOrEmpty(row_data[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()].ToString()))
                {
                    var category_display_name = row_data[MapRuleTableColumns.CategoryDisplayName.ToString()].ToString();
                    var property_display_name = row_data[MapRuleTableColumns.PropertyDisplayName.ToString()].ToString();
                    if(category_display_name == null)
                    {
                        category_display_name = string.Empty;
                    }
                    
                    if(property_display_name == null)
                    {
                        property_display_name = string.Empty;
                    }

                    var take_off_name = string.Empty;
                    var take_off_display_name = row_data[MapRuleTableColumns.TakeoffPropertyDisplayName.ToString()].ToString();
                    foreach (var kvPair in m_takeoff_properties)
                    {
                        if (string.Equals(kvPair.Value, take_off_display_name))
                        {
                            take_off_name = kvPair.Key;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(take_off_name))
                    {
                        NamedConstant combined_category_name = new NamedConstant(string.Empty, category_display_name);
                        NamedConstant combined_property_name = new NamedConstant(string.Empty, property_display_name);

                        SearchCondition new_search_condition = new SearchCondition(combined_category_name,
                            combined_property_name,
                            SearchConditionOptions.IgnoreCategoryName | SearchConditionOptions.IgnorePropertyName,
                            SearchConditionComparison.Equal,
                            VariantData.FromNone());

                        // The ID is parsed from its text form: a stored rule keeps its ID, and
                        // rows added in this dialog pass -1.
                        long id = Convert.ToInt64(row_data[MapRuleTableColumns.ID.ToString()].ToString());
                        map_rules.AddItem(take_off_name, new_search_condition, id);
                    }
                }
            }

            // Delete-all and insert run in one transaction, committed by the callback's return
            // value, so the stored rules are replaced as a whole. The resource string labels the
            // change.
            DatabaseUtilities.DBExecute(
               connection =>
               {
                   LcTkConfigManager.Instance.DeleteGlobalMapRules();
                   LcTkConfigManager.Instance.InsertGlobalMapRules(map_rules);

                   return EndTransactionType.Commit;
               }
           , Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Property_Mapping"), DatabaseChangedAction.None);
        }

        /// <summary>
        /// The dialog's accept action is never disabled by this view model.
        /// </summary>
        public bool IsAcceptingEnabled(object param)
        {
            return true;
        }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        /// <summary>
        /// Nothing needs undoing: edits live only in MapRuleTable, and the next OnDialogShowing
        /// clears the table and reloads it from configuration.
        /// </summary>
        public void OnDialogCancelled(object param)
        {
        }

        /// <summary>
        /// Order matters. Clear runs first so no rows or lists carry over, and GetTakeoffProperties
        /// runs before FillMapRuleTable so stored names resolve to display names.
        /// </summary>
        public void OnDialogShowing(object param)
        {
            Clear();

            GetTakeoffProperties();
            FillMapRuleTable();
            OnPropertyChanged(PropertyUtils.GetName<Object>(() => MapRuleTable));

            RaiseMapRuleCommandStateChanged();
        }

        /// <summary>
        /// Checks for subscribers before raising, and passes null as the event arguments.
        /// </summary>
        private void OnIsAcceptingEnableChanged()
        {
            if (IsAcceptingEnabledChanged != null)
            {
                IsAcceptingEnabledChanged(this, null);
            }
        }
    }
}
