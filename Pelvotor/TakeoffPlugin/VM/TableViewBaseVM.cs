// Written from its callers (TreeViewBaseVM, WorkbookGridPaneBaseVM and the workbook window): the base of the
// takeoff grid view models. It holds the builder's table, the grid's selected rows, the document's takeoff
// selection, and forwards table and selection events to the virtual hooks its subclasses override.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public abstract class TableViewBaseVM : BaseVM, ITKWorkFlow
    {
        protected readonly TableBuilder m_table_builder;
        private DataTable m_grid_table;
        private readonly GridTreeSelectionCollection m_selected_rows = new GridTreeSelectionCollection();
        private ReadOnlyObservableCollection<object> m_read_only_selected_rows;
        private readonly Autodesk.Pelvotor.Api.Selection m_document_selection;

        protected PelvotorConnection m_connection;
        protected TakeoffSelection m_take_off_selection;

        protected TableViewBaseVM(TableBuilder builder)
            : base("TableViewBaseVM")
        {
            m_table_builder = builder;
            m_take_off_selection = DocTakeoff.CurrentSelection;
            m_selected_rows.GridTreeSelectionChanged += OnSelectionChanged;
            m_document_selection = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection;
            m_document_selection.Changed += OnDocumentSelectionChanged;
        }

        protected override void DisposeManaged()
        {
            m_document_selection.Changed -= OnDocumentSelectionChanged;
            m_selected_rows.GridTreeSelectionChanged -= OnSelectionChanged;
            GridTable = null;
            base.DisposeManaged();
        }

        /// <summary> Raised after the grid's selected rows changed. */
        public event EventHandler SelectionChanged;

        public TableBuilder DataBuilder
        {
            get { return m_table_builder; }
        }

        protected DocumentTakeoff DocTakeoff
        {
            get { return Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff(); }
        }

        /// <summary> The builder's table the grid shows; its row and column events reach the hooks below. */
        public DataTable GridTable
        {
            get { return m_grid_table; }
            private set
            {
                if (value != m_grid_table)
                {
                    if (m_grid_table != null)
                    {
                        m_grid_table.RowDeleting -= OnTableRowDeleting;
                        m_grid_table.ColumnChanged -= OnTableColumnChanged;
                    }
                    m_grid_table = value;
                    if (m_grid_table != null)
                    {
                        m_grid_table.RowDeleting += OnTableRowDeleting;
                        m_grid_table.ColumnChanged += OnTableColumnChanged;
                    }
                    OnPropertyChanged(PropertyUtils.GetName(() => GridTable));
                }
            }
        }

        /// <summary> Selection bound to the grid; edits inside PerformEdit reach OnSelectionChanged once. */
        public GridTreeSelectionCollection UnSafeEditableSelectedRows
        {
            get { return m_selected_rows; }
        }

        public ReadOnlyObservableCollection<object> SelectedRows
        {
            get
            {
                if (m_read_only_selected_rows == null)
                    m_read_only_selected_rows = new ReadOnlyObservableCollection<object>(m_selected_rows);
                return m_read_only_selected_rows;
            }
        }

        /// <summary> The row selected last, null when none is selected. */
        public DataRowView SelectedRow
        {
            get { return m_selected_rows.Count == 0 ? null : m_selected_rows[m_selected_rows.Count - 1] as DataRowView; }
        }

        /// <summary> Creates the table structure (columns) of the builder; the rows come with FillData. */
        public virtual void BuildStructure()
        {
            using (m_selected_rows.PerformEdit())
                m_selected_rows.Clear();
            GridTable = m_table_builder.CreateTable();
        }

        public virtual void FillData(PelvotorConnection connection)
        {
            m_connection = connection;
            if (GridTable == null)
                BuildStructure();
            if (connection != null)
                m_table_builder.FillTableData(connection);
        }

        /// <summary> Drops the selection and the rows; the structure and the connection stay for the next fill. */
        public virtual void ClearLastSession()
        {
            using (m_selected_rows.PerformEdit())
                m_selected_rows.Clear();
            m_table_builder.ClearTable();
        }

        public DataRowView ConvertRowToRowView(DataRow row)
        {
            if (row == null || GridTable == null)
                return null;
            return GridTable.DefaultView.Cast<DataRowView>().FirstOrDefault(view => view.Row == row);
        }

        public object FindItemInSelection(DataRow row)
        {
            return m_selected_rows.OfType<DataRowView>().FirstOrDefault(view => view.Row == row);
        }

        protected void RemoveRowFromSelection(DataRow row)
        {
            object item = FindItemInSelection(row);
            if (item != null)
                m_selected_rows.Remove(item);
        }

        protected virtual void OnTableRowDeleting(object sender, DataRowChangeEventArgs args)
        {
            using (m_selected_rows.PerformEdit())
                RemoveRowFromSelection(args.Row);
        }

        protected virtual void OnTableColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
        }

        protected virtual void OnSelectionChanged(object sender, GridTreeSelectionChangedEventArgs args)
        {
            NotifySelectionRelatedProperties();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void NotifySelectionRelatedProperties()
        {
            OnPropertyChanged(PropertyUtils.GetName(() => SelectedRow));
        }

        protected virtual void OnDocumentSelectionChanged(object sender, EventArgs e)
        {
        }
    }
}
