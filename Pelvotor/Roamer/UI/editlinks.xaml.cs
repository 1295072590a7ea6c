/*
 * Shows the hyperlinks of one model item in a grid driven by a LinksVM and routes the dialog's
 * commands to that view model. Adding or editing a link opens a nested EditLink dialog, whose view
 * model is passed back to LinksVM.Update when the user confirms it. The static factories choose
 * between the single-link editor and this list. LinksGridColumnSizer widens the last star column
 * to fit the longest URL, and sizing is recomputed on load, after edits and whenever the link
 * collection changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// EditLinks.xaml is a modal dialog and editing interface.
    /// </summary>
    public partial class EditLinks : OKCancelDialog
    {
        //the view model
        private LinksVM m_vm;


        //////////////////////////////////////////////////////////////////////////////////////////
        //Setup
        //////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Private constructor.
        /// </summary>
        private EditLinks()
        {
            // Only loads the XAML; no view model, DataContext or command bindings are set up on
            // this path.
            InitializeComponent();
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        /// <param name="vm"></param>
        private EditLinks(LinksVM vm)
        {
            // The view model must be assigned and set as DataContext before InitializeComponent so
            // that the XAML bindings and the bindings below can reach it.
            m_vm = vm;
            m_vm.Links.CollectionChanged += Links_CollectionChanged;
            this.DataContext = m_vm;
            Loaded += EditLinks_Loaded;
            InitializeComponent();
            // Add has no CanExecute handler, and WPF treats a binding that has only an Executed
            // handler as always executable.
            CommandBindings.Add(new CommandBinding(Add, AddLink));
            // Edit and Follow act on the current link, so the view model's HasCurrentOnly decides
            // whether they are enabled.
            CommandBindings.Add(new CommandBinding(Edit, EditLink, m_vm.HasCurrentOnly));
            CommandBindings.Add(new CommandBinding(Follow, m_vm.OpenURL, m_vm.HasCurrentOnly));
            CommandBindings.Add(new CommandBinding(Delete, m_vm.DeleteSelected, m_vm.HasSelection));
            CommandBindings.Add(new CommandBinding(MakeDefault, m_vm.MakeDefault, m_vm.CanMakeDefault));
            CommandBindings.Add(new CommandBinding(Up, m_vm.MoveUp, m_vm.CanMoveUp));
            CommandBindings.Add(new CommandBinding(Down, m_vm.MoveDown, m_vm.CanMoveDown));
        }


        //////////////////////////////////////////////////////////////////////////////////////////
        //Command routing
        //////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Helper function to make a routed command that has a local name and is owned by EditLinks.
        /// </summary>
        /// <param name="cmdName"></param>
        /// <returns></returns>
        private static RoutedCommand MakeCommand(string cmdName)
        {
            // The owner type ties each command's identity to EditLinks; the name is what the
            // command is called.
            return new RoutedCommand(cmdName, typeof(EditLinks));
        }


        //routed commands
        public static readonly RoutedCommand Add = MakeCommand("Add");
        /// <summary>
        /// Static fields are created once per type and are referenced from the XAML command
        /// bindings.
        /// </summary>
        public static readonly RoutedCommand Edit = MakeCommand("Edit");
        public static readonly RoutedCommand Follow = MakeCommand("Follow");
        public static readonly RoutedCommand Delete = MakeCommand("Delete");
        public static readonly RoutedCommand MakeDefault = MakeCommand("MakeDefault");
        public static readonly RoutedCommand Up = MakeCommand("Up");
        public static readonly RoutedCommand Down = MakeCommand("Down");


        //////////////////////////////////////////////////////////////////////////////////////////
        //Event handling
        //////////////////////////////////////////////////////////////////////////////////////////

        private void EditLinks_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid only exists once the XAML is loaded, so the custom sizer is installed here.
            // The reset then forces every column to be measured again.
            u_grid.GridColumnSizer = new LinksGridColumnSizer(u_grid);
            u_grid.GridColumnSizer.ResetAutoCalculationforAllColumns();
            u_grid.RefreshColumns();
        }

        private void Links_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The work is queued on the dispatcher so it runs after the current change
            // notification has finished. This lets the grid see the new rows before the columns
            // are measured.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                u_grid.GridColumnSizer.ResetAutoCalculationforAllColumns();
                u_grid.RefreshColumns();
            }));
        }

        /// <summary>
        /// Called after the dialog's OK button is pressed.
        /// We persist the currently selected links to the document.
        /// </summary>
        protected override void OnOK()
        {
            // Writing to the document happens only here, when OK is pressed; nested EditLink
            // dialogs opened from this one never persist.
            m_vm.Save();
        }

        /// <summary>
        /// Bindings and DataContext are dropped before the view model is disposed and cleared.
        /// Otherwise bindings could still query a disposed object while the window closes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            //cleanup bindings
            CommandBindings.Clear();
            DataContext = null;
            ((Disposing)m_vm).Dispose();
            m_vm = null;
            base.OnClosed(e);
        }

        private void AddLink(object sender, ExecutedRoutedEventArgs e)
        {
            // ForAdd leaves persisting off, so the new link exists only in the child view model
            // until Update hands it to this dialog's view model.
            EditLink dlg = Autodesk.Pelvotor.Roamer.UI.EditLink.ForAdd(m_vm.Item);
            dlg.Owner = this;
            if (DialogHelper.ShowModal(dlg, this).GetValueOrDefault())
            {
                m_vm.Update(dlg.VM);
            }
        }

        private void EditLink(object sender, ExecutedRoutedEventArgs e)
        {
            // Passing false keeps the child from writing its edited copy into the document; this
            // dialog's own Save does that on OK.
            EditLink dlg = Autodesk.Pelvotor.Roamer.UI.EditLink.ForEdit(m_vm.Item, m_vm.CurrentLink, false);
            dlg.Owner = this;
            if (DialogHelper.ShowModal(dlg, this).GetValueOrDefault())
            {
                m_vm.Update(dlg.VM);
                //update again, as URLs can take unusual amounts of space
                u_grid.GridColumnSizer.ResetAutoCalculationforAllColumns();
                u_grid.RefreshColumns();                
            }
        }

        /// <summary>
        /// Create a window that edits the 'current' hyperlink in the document.
        /// </summary>
        /// <returns>The window, or null if the current hyperlink could not be displayed.</returns>
        public static Window EditCurrentHyperlink()
        {
            // When no current hyperlink item is found, no window is created and the caller gets
            // null.
            ModelItem item = Links.GetCurrentHyperlinkItem(Autodesk.Pelvotor.Api.Application.MainDocument);
            if (item != null)
            {
                LinksVM vm = new LinksVM(item);
                Hyperlink current_link = Links.GetCurrentHyperlink(Autodesk.Pelvotor.Api.Application.MainDocument);
                if (current_link != null)
                {
                    // The current link is matched against the item's links with ==, and the first
                    // match becomes the view model's current link.
                    vm.CurrentLink = vm.Links.Where(l => l.Link == current_link).FirstOrDefault();
                }
                // A matched link opens the single-link editor with persisting on, because there is
                // no outer dialog to save it. If nothing matched, the whole list is shown instead.
                if (vm.CurrentLink != null)
                {
                    return Autodesk.Pelvotor.Roamer.UI.EditLink.ForEdit(item, vm.CurrentLink, true);
                }
                else
                {
                    return new EditLinks(vm);
                }
            }
            return null;
        }

        /// <summary>
        /// Create a window which displays links for the currently selected
        /// model item.
        /// </summary>
        /// <returns>A Window, or null if there isn't one.</returns>
        public static Window EditCurrentSelected()
        {
            // Only the first selected item is used. A null result means there is nothing to show.
            ModelItem item = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems.First;
            if (item != null)
            {
                return new EditLinks(new LinksVM(item));
            }
            return null;
        }
    }

    /// <summary>
    /// Special sizer for links grid with 3 'star' columns.
    /// </summary>
    internal class LinksGridColumnSizer : GridColumnSizer
    {
        public LinksGridColumnSizer(SfDataGrid grid)
            : base(grid)
        {
            // The grid's font is copied so that MeasureText measures URLs the same way the grid
            // renders them.
            base.FontFamily = grid.FontFamily;
            base.FontSize = grid.FontSize;
        }

        /// <summary>
        /// Called while the grid spreads the remaining width across its star columns.
        /// </summary>
        protected override void SetStarWidth(double remainingColumnWidth, IEnumerable<GridColumn> remainingColumns)
        {
            //only size by content when exactly 1 star column is left
            if (remainingColumns.Exactly(1))
            {
                // With no records there is nothing to measure, and the base sizing is used.
                var dataRowData = DataGrid.View.Records.GetSource();
                if (dataRowData.Any())
                {
                    //get remaining column and its width
                    GridColumn column = remainingColumns.First();
                    // The column's index is converted to the visual container's scroll index to
                    // read its current rendered width. That width is both the measuring bound and
                    // the threshold for widening.
                    var remainingColumnIndex = DataGrid.Columns.IndexOf(column);
                    var scrollColumnIndex = DataGrid.ResolveToScrollColumnIndex(remainingColumnIndex);
                    double remainingColumnWidth1 = DataGrid.GetVisualContainer().ColumnWidths[scrollColumnIndex];
                    //get grid's line height
                    var dataRowHeight = DataGrid.GetVisualContainer().RowHeights.DefaultLineSize;
                    Size availableSize = new Size(remainingColumnWidth1, dataRowHeight);

                    LinkVM linkVM = null;
                    int max = 0;
                    string maxURL = string.Empty;
                    // Finds the longest URL. Because the test is >=, a tie picks the later row, so
                    // lengths 10, 25, 25 choose the third row. The scan stops at the first row
                    // with a blank URL or no LinkVM, so for 10, blank, 40 it picks the
                    // 10-character URL.
                    for (int i = 0; i < dataRowData.Count(); i++)
                    {
                        LinkVM current = dataRowData[i] as LinkVM;
                        string url = current?.Link?.URL;
                        if (string.IsNullOrWhiteSpace(url))
                        {
                            break;
                        }
                        if (url.Length >= max)
                        {
                            max = url.Length;
                            maxURL = url;
                            linkVM = current;
                        }
                    }
                    // If the very first row has a blank URL, nothing is measured and the base
                    // sizing applies.
                    if (linkVM != null)
                    {
                        //measure text with defined style at full column width
                        var actualSize = MeasureText(availableSize, maxURL, column, linkVM, GridQueryBounds.Width);

                        // The column is only widened, never narrowed. With a 200-wide column, a
                        // 350 measurement sets the width to 350, while a 150 measurement falls
                        // through to the base sizing.
                        if (actualSize.Width > remainingColumnWidth1)
                        {
                            // resize only if measured size is greater than column size
                            SetColumnWidth(column, actualSize.Width);
                            return;
                        }
                    }
                }
            }
            base.SetStarWidth(remainingColumnWidth, remainingColumns);
        }
    }
}
