/*
 * Hosts the selection inspector grid and keeps it in step with the document. Once loaded, it takes
 * its SelectionInspectorVM from DataContext and builds the columns. It then subscribes to
 * selection, document, global-option, named-set and view-model changes. A column rebuild clears
 * the view-model's Columns, adds three fixed template columns and lets the view-model append the
 * property columns, while a selection change rebuilds only the rows. Every refresh is skipped
 * while PanelIsVisible is false; export commands write the grid to an .xlsx or comma-separated
 * file, and CustomCopyPaste limits copying to the current cell's column.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.SelectionInspector.VM;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.XlsIO;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    /// <summary>
    /// SfDataGrid based view for <see cref="SelectionInspectorVM"/>.
    /// </summary>
    public partial class SelectionInspectorWin : UserControl
    {
        #region Properties

        /// <summary>
        /// Observed property for <see cref="DockPanelLayout.PanelIsVisible"/>.
        /// </summary>
        public bool PanelIsVisible
        {
            get
            {
                return m_panelIsVisible;
            }
            set
            {
                // Only a real change rebuilds; becoming visible catches up on changes missed while
                // hidden, because the handlers below return early when the panel is hidden.
                if (m_panelIsVisible != value)
                {
                    m_panelIsVisible = value;
                    RebuildColumns();
                }
            }
        }

        /// <summary>
        /// CSV export button command.
        /// </summary>
        public DelegateCommand<Object> CSVExportCommand
        {
            get
            {
                if (m_csv_export_command == null)
                {
                    // Export is enabled only when a view-model exists and has at least one row;
                    // the change handlers call RaiseCanExecuteChanged so the buttons follow the
                    // selection.
                    m_csv_export_command = new DelegateCommand<Object>((obj) => ExportToCSV(),
                        (obj) => { return m_vm != null && m_vm.CurrentSelection.Any(); });
                }
                return m_csv_export_command;
            }
        }

        /// <summary>
        /// Excel export button command.
        /// </summary>
        public DelegateCommand<Object> ExcelExportCommand
        {
            get
            {
                if (m_excel_export_command == null)
                {
                    m_excel_export_command = new DelegateCommand<Object>((obj) => ExportToExcel(),
                        (obj) => { return m_vm != null && m_vm.CurrentSelection.Any(); });
                }
                return m_excel_export_command;
            }
        }

        /// <summary>
        /// Keyboard down command for grid.
        /// </summary>
        public DelegateCommand<Object> KeyboardDownCommand
        {
            get
            {
                if (m_keyboard_down_command == null)
                {
                    m_keyboard_down_command = new DelegateCommand<Object>(o =>
                    {
                        // Down moves only when a row is already selected; Up stops at the first
                        // row, so the index never drops below zero.
                        if (u_selectionGrid.SelectedIndex >= 0)
                        {
                            u_selectionGrid.SelectedIndex++;
                        }
                    });
                }
                return m_keyboard_down_command;
            }
        }

        /// <summary>
        /// Keyboard up command for grid.
        /// </summary>
        public DelegateCommand<Object> KeyboardUpCommand
        {
            get
            {
                if (m_keyboard_up_command == null)
                {
                    m_keyboard_up_command = new DelegateCommand<Object>(o =>
                    {
                        if (u_selectionGrid.SelectedIndex > 0)
                        {
                            u_selectionGrid.SelectedIndex--;
                        }
                    });
                }
                return m_keyboard_up_command;
            }
        }
        #endregion

        #region Constructor / Event handlers

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SelectionInspectorWin()
        {
            InitializeComponent();
            Loaded += SelectionInspectorWin_Loaded;

            // Set here so every copy goes through CustomCopyPaste, including the view-model's
            // CopyCommand, which calls GridCopyPaste.Copy.
            u_selectionGrid.GridCopyPaste = new CustomCopyPaste(u_selectionGrid);
        }

        private void SelectionInspectorWin_Loaded(object sender, RoutedEventArgs e)
        {
            //note: won't work in designer view
            u_selectionGrid.GridColumnSizer = new ColumnSizerExt(u_selectionGrid);

            // Setting the field directly avoids a rebuild through the setter; the rebuild runs
            // explicitly below, once m_vm is known.
            m_panelIsVisible = true;
            m_vm = DataContext as SelectionInspectorVM;
            // Without a SelectionInspectorVM as DataContext, nothing is built or subscribed.
            if (m_vm != null)
            {
                RebuildColumns();
                InitEventHandlers();

                m_vm.PropertyChanged += VM_PropertyChanged;

                PropertyNameSetStore.Instance.NamedSetsChanged += (_s, _e) =>
                {
                    RebuildColumns();
                };
            }
        }
        #endregion
        #region Methods

        // called whenever the VM properities are modified, intended to identify changes to model settings.
        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a PropertySet change needs new columns; other view-model notifications such as
            // CurrentSelection or Count are ignored.
            if (e.PropertyName == "PropertySet")
                RebuildColumns();


        }

        private void InitEventHandlers()
        {
            Application.MainDocument.CurrentSelection.Changed += OnCurrentSelectionChanged;
            Application.MainDocument.DocumentInfo.Changed += OnDocumentChanged;
            MainDocumentInteropExtensions.GlobalOptionsChanged += GlobalOptionsChanged;

            // Called once directly, so the grid and export buttons reflect the document that is
            // already open.
            OnDocumentChanged(null, null);
        }

        private void GlobalOptionsChanged(object sender, System.EventArgs e)
        {
            RebuildColumns();
        }

        private void OnDocumentChanged(object sender, SavedItemChangedEventArgs e)
        {
            if (PanelIsVisible)
            {
                RebuildColumns();
                CSVExportCommand.RaiseCanExecuteChanged();
                ExcelExportCommand.RaiseCanExecuteChanged();
            }
        }

        private void OnCurrentSelectionChanged(object sender, EventArgs e)
        {
            if (!PanelIsVisible)
                return;

            // Columns from index 3 on are the property columns that follow the three fixed ones;
            // their width is reset to NaN so they are no longer held at a size chosen for the
            // earlier rows.
            for (int i = 3; i < u_selectionGrid.Columns.Count; i++)
                u_selectionGrid.Columns[i].Width = Double.NaN;

            m_vm.RebuildCurrentSelection();
            CSVExportCommand.RaiseCanExecuteChanged();
            ExcelExportCommand.RaiseCanExecuteChanged();
        }

        private void RebuildColumns()
        {
            // Relies on m_vm being set; PanelIsVisible is first made true in the Loaded handler,
            // which also sets m_vm.
            if (!PanelIsVisible) return;

            var cols = m_vm.Columns;
            cols.Clear();
            // All columns, including the view-model's property columns, are added while the
            // collection is suspended; Resume and RefreshColumns then apply them to the grid in
            // one go.
            cols.Suspend();

            // The three fixed columns have an empty MappingName, which the export excludes. The
            // first two hold the show and deselect buttons at width 20, and the icon column has
            // only a minimum width.
            cols.Add(new GridTemplateColumn
            {
                AllowDragging = false,
                AllowFiltering = false,
                AllowResizing = false,
                AllowSorting = false,
                MappingName = "",
                HeaderText = "",
                CellTemplate = this.FindResource("ShowItemTemplate") as DataTemplate,
                Width = 20,
            });

            cols.Add(new GridTemplateColumn
            {
                AllowDragging = false,
                AllowFiltering = false,
                AllowResizing = false,
                AllowSorting = false,
                MappingName = "",
                HeaderText = "",
                CellTemplate = this.FindResource("DeselectTemplate") as DataTemplate,
                Width = 20,
            });

            cols.Add(new GridTemplateColumn
            {
                AllowDragging = false,
                AllowFiltering = false,
                AllowResizing = false,
                AllowSorting = false,
                MappingName = "",
                HeaderText = "",
                CellTemplate = this.FindResource("IconTemplate") as DataTemplate,
                MinimumWidth = 20,
            });


            // Appends the property columns after the fixed ones, then rebuilds the rows.
            m_vm.RebuildVariantDataColumns();

            cols.Resume();

            u_selectionGrid.RefreshColumns();
        }

        private void ExportToCSV()
        {
            Export(false);
        }

        private void ExportToExcel()
        {
            Export(true);
        }

        private void Export(bool toExcel)
        {
            //Dialog's properties

            SaveFileDialog sfd = new SaveFileDialog();
            if (toExcel)
            {
                sfd.Title = UIStrings.ExportToExcel;
                sfd.Filter = "Excel (*.xlsx)|*.xlsx";
            }
            else
            {
                sfd.Title = UIStrings.ExportToCSV;
                sfd.Filter = "CSV (*.csv)|*.csv";
            }

            //show dialog, output csv
            if (sfd.ShowDialog() == true)
            {
                // The progress helper is disposed when the block ends, including on the early
                // return after a cancel.
                using (ProgressHelper ph = new ProgressHelper(Application.MainDocument))
                {

                    var selection = m_vm.CurrentSelection;
                    var count = selection.Count;
                    var progress = 0;

                    // Properties are resolved for every row before export (loading a row resolves
                    // them), because the export writes cell values and a row that has not been
                    // resolved has none. This phase takes up the first 80% of the progress bar.
                    foreach (var mod in selection)
                    {
                        var resolved = mod.Item;

                        // If Update returns false, the export is cancelled before any file is
                        // written. With 10 rows, the sixth pass reports 5 / 10 × 0.8 = 0.4.
                        if (!ph.Progress.Update((double)progress / count * 0.8))
                            return;

                        progress++;
                    }

                    // Value mode writes cell values, and excluding the empty mapping name drops
                    // the three fixed template columns.
                    var options = new ExcelExportingOptions()
                    {
                        ExportMode = ExportMode.Value,
                        ExcludeColumns = { "" }
                    };

                    // The grid view is exported to an in-memory workbook; the CSV path saves that
                    // same workbook with a comma separator.
                    IWorkbook workBook = u_selectionGrid.ExportToExcel(u_selectionGrid.View, options).Excel.Workbooks[0];
                    workBook.Version = Syncfusion.XlsIO.ExcelVersion.Excel2016;

                    // Marks the end of the 80% row-resolution phase; no further progress is
                    // reported while saving.
                    ph.Progress.Update(0.8);

                    if (toExcel)
                    {
                        workBook.SaveAs(sfd.FileName);
                    }
                    else
                    {
                        workBook.SaveAs(sfd.FileName, ",");
                    }
                }
            }
        }

        #endregion

        #region Members

        private DelegateCommand<Object> m_csv_export_command;
        private DelegateCommand<Object> m_excel_export_command;
        private DelegateCommand<Object> m_keyboard_down_command;
        private DelegateCommand<Object> m_keyboard_up_command;
        private bool m_panelIsVisible;

        SelectionInspectorVM m_vm;

        #endregion
    }

    /// <summary>
    /// Copies only the cell in the current cell's column, so each copied record gives one value
    /// instead of the whole row.
    /// </summary>
    public class CustomCopyPaste : GridCutCopyPaste
    {
        public CustomCopyPaste(SfDataGrid sfGrid):base(sfGrid)
        {
        }

        protected override void CopyCell(object record, GridColumn column, ref StringBuilder text)
        {
            if (this.dataGrid.SelectionController.CurrentCellManager.CurrentCell?.ColumnIndex == this.dataGrid.Columns.IndexOf(column))
            {
                base.CopyCell(record, column, ref text);
                try
                {
                    // Removes a tab only when it is the first character; when the text is empty
                    // the call throws, and the catch leaves the text as it is.
                    text.Replace("\t", null, 0, 1);
                }
                catch
                {
                }
            }
        }
    }
}
