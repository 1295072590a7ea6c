// Written from its callers (TakeoffWorkbookWindowVM and the objects pane view): the workbook's objects pane, the
// grid of the objects (object steps, object resources) that the entity selected in the navigator took off. Its
// row selection and the document's takeoff selection follow each other.
using System;
using System.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class WorkbookObjectsPaneVM : WorkbookGridPaneBaseVM
    {
        public WorkbookObjectsPaneVM()
            : base(new WorkbookObjectsTableBuilder())
        {
            // Inserts reported from the database arrive row by row; the pane holds its cell
            // selection still while they do.
            m_wk_table_builder.BeforeInsertRow += OnBeforeInsertRow;
            m_wk_table_builder.AfterInsertRow += OnAfterInsertRow;
        }

        public override LcTkUtilityViewPanel ViewPanel
        {
            get { return LcTkUtilityViewPanel.LcTk_View_Quantify; }
        }

        /// <summary> Drops the object rows the builder keeps cached between entities. */
        public void ClearSharedCache()
        {
            ((WorkbookObjectsTableBuilder)m_wk_table_builder).ClearCache();
        }

        /// <summary> Detaches the builder's insert events attached by the constructor. */
        public void ClearRegisteredEvent()
        {
            m_wk_table_builder.BeforeInsertRow -= OnBeforeInsertRow;
            m_wk_table_builder.AfterInsertRow -= OnAfterInsertRow;
        }

        private void OnBeforeInsertRow(object sender, EventArgs e)
        {
            BeforeDatabaseInsert();
        }

        private void OnAfterInsertRow(object sender, EventArgs e)
        {
            AfterDatabaseInsert();
        }

        protected override TakeoffTableSelection GetTableSelection(LcTkTableEnum tableName)
        {
            return m_take_off_selection.GetTableSelection(tableName);
        }

        /// <summary>
        /// The rows selected in the grid become the takeoff selection of the table the pane shows,
        /// so the commands that read the document's takeoff selection act on them.
        /// </summary>
        protected override void OnSelectionChanged(object sender, GridTreeSelectionChangedEventArgs args)
        {
            base.OnSelectionChanged(sender, args);

            if (m_internal_selection_changed)
                return;

            TakeoffTableSelection rows = GetTableSelection(m_wk_table_builder.GetTableNameSqlText());
            if (rows == null)
                return;

            m_internal_selection_changed = true;
            using (m_take_off_selection.PerformEdit())
            {
                rows.Clear();
                foreach (object item in SelectedRows)
                {
                    DataRowView view = item as DataRowView;
                    if (view == null || view.Row.RowState == DataRowState.Deleted || view.Row.RowState == DataRowState.Detached)
                        continue;

                    long id;
                    if (long.TryParse(view.Row[DocTakeoff.Objects.RowId.Name].ToString(), out id))
                        rows.Add(id);
                }
            }
            m_internal_selection_changed = false;
        }
    }
}
