/*
 * Shows a flat list of saved items as a tree-like grid with a header strip, a painted row area and
 * a vertical scrollbar. A single IUpdateGrid interface must be set before any Update; it supplies
 * the items and fills the per-cell values. Update rebuilds the entry list, keeps the selection and
 * then calls FixUpScroll and UpdateDatas. FixUpScroll clamps m_first_element and syncs the
 * scrollbar. UpdateDatas refills m_datas, a cell cache indexed by visible row, which the paint
 * handler and the click handler both read. Mouse and key handlers change m_selection and
 * m_first_element, and mouse drags end in DoDragDrop, either directly or through a shared popup
 * menu whose state lives in GridStatics. Nested changes are guarded by the m_modifying flag so
 * that scrollbar and column events raised by our own writes are ignored.
 */
using System;
using System.Linq;

using System.Windows.Forms;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

using System.Drawing.Drawing2D;

using Autodesk.Pelvotor.Gui.WinformsWrappers;

using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    using PelvoTor.clr;
    public partial class Grid<SavedType> : LogComposite, IGridBase, IKeypressNavigator where SavedType : SavedItem
    {
        /// <summary>
        /// Builds a two-row grid panel: the header at cell (0,0), the painted grid at (0,1), and
        /// the scrollbar in column 1 spanning both rows. It then wires the input and paint
        /// handlers, adds the tree "name" column first and, once per process, loads the drop-menu
        /// commands.
        /// </summary>
        public Grid()
        {
            this.InternalSpacing = false;
            this.AutoSize = false;

            var grid_props
                = base.Layout.AddGridPanel();
            grid_props.LayoutProperties.Dock = DockPosition.Fill;
            this.Name = "SavedItemsGrid";

            m_columns.View = System.Windows.Forms.View.Details;
            m_columns.Name = "Columns";
            AddControl(m_columns);
            m_columns.Height = HeaderStrip.HEIGHT;
            m_columns.MinimumSize = new System.Drawing.Size(HeaderStrip.MIN_COLUMN_WIDTH, HeaderStrip.HEIGHT); ;
            m_columns.Scrollable = false;
            m_columns.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            m_columns.ColumnWidthChanging += m_columns_ColumnWidthChanging;
            m_columns.ColumnWidthChanged += m_columns_ColumnWidthChanged;

            // Setup Header layout
            var header_props = grid_props.AddControl(m_columns);
            // The header fills vertically in its cell; the painted grid below fills horizontally.
            header_props.CellProperties = new CellProperties(0, 0, NWDirection.Vertical);

            m_grid = new GridControlI<SavedType>(this);
            m_grid.Name = "SavedItemsGridEX";
            AddControl(m_grid);

            var gridev_props = grid_props.AddControl(m_grid);
            gridev_props.CellProperties = new CellProperties(0, 1, NWDirection.Horizontal);

            // Starts the scrollbar as tall as header plus grid so the layout has a minimum height
            // to work with before the first resize.
            m_scroll.Size = new System.Drawing.Size(m_scroll.Width, m_grid.Height + m_columns.Height);
            m_scroll.MinimumSize = m_scroll.Size;
            // Key presses that land on the scrollbar are routed to the same handler as the grid's
            // own KeyUp, so arrow keys keep navigating rows.
            m_scroll.KeyUpEvent += m_grid_KeyUp;
            AddControl(m_scroll);

            var scroll_props = grid_props.AddControl(m_scroll);
            scroll_props.CellProperties = new CellProperties(startCellY: 0, spanY: 2,
                                                             startCellX: 1, spanX: 1,
                                                             h: AlignH.Right, v: AlignV.Fill,
                                                             fill: NWDirection.Vertical);

            m_grid.Paint += m_grid_Paint;

            m_grid.MouseUp += m_grid_MouseUp;

            m_grid.MouseDown += m_grid_MouseDown;
            m_grid.MouseMove += m_grid_MouseMove;

            m_grid.KeyUp += m_grid_KeyUp;
            m_grid.MouseWheel += m_grid_MouseWheel;

            m_grid.Disposed += m_grid_Disposed;

            m_grid.SizeChanged += m_grid_SizeChanged;

            // The header never keeps focus; clicking it hands focus to the painted grid, which
            // owns keyboard navigation.
            m_columns.GotFocus += (a, b) => m_grid.Focus();

            // Scrollbar moves made by FixUpScroll itself are ignored inside ScrollChanged through
            // m_modifying.
            m_scroll.ValueChanged += (a, b) => ScrollChanged();

            SavedItemsGridTreeCell.SetUpStyle(m_grid.Font, System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText),
                                                           System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.HighlightText));


            // AddColumn returns the new column's index, which later code uses to find the tree
            // column for expander hits and name-width bookkeeping.
            m_name_column = AddColumn(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_NameColumn"), eColumnType.Tree);
            // The command definitions and their handlers are registered in static state, so only
            // the first grid created loads GridCommands.xml; later grids share the same menu.
            if (!GridStatics.s_dropmenu_loaded)
            {
                string filepath;
                if (!LcUResource.FindDataFile(DisplaySettings.LayoutSubDir, "GridCommands.xml", out filepath))
                {
                    // Error Report file not found
                    bool fail_on_msgbox = false;
                    // The missing-file path only logs and passes false, so no message box is
                    // requested.
                    string foo = DisplaySettings.LogMissingCommandFile(System.IO.Path.Combine(DisplaySettings.LayoutSubDir, "GridCommands.xml"), fail_on_msgbox);
                }
                else
                {
                    CommandDocument cmd_doc = CommandDocument.LoadFile(filepath);

                    if (cmd_doc != null)
                    {
                        CommandManager.AddCommands(cmd_doc.GetCommandStructureDefinition());
                        // The handlers are static and act on whichever grid last opened the drop
                        // popup (see GridMenuDrop). Their CanExecute state comes from the
                        // s_can_move and s_can_copy flags set in DoDragDropPopup.
                        CommandManager.AddCommandHandlers("SavedItemsGrid_MoveHere",
                                                          new CommandExecuteHandler((ToggleCommand a) => GridMenuDrop(false)),
                                                          new CommandCanExecuteHandler((ToggleCommand cmd) => cmd.Enabled = GridStatics.s_can_move));
                        CommandManager.AddCommandHandlers("SavedItemsGrid_CopyHere",
                                                          new CommandExecuteHandler((ToggleCommand a) => GridMenuDrop(true)),
                                                          new CommandCanExecuteHandler((ToggleCommand cmd) => cmd.Enabled = GridStatics.s_can_copy));
                    }
                }
                // Set even when the file was not found, so later grids do not retry the lookup.
                GridStatics.s_dropmenu_loaded = true;


            }
            // Ticks every 250 ms while it runs; each tick may scroll the rows (see
            // m_scroll_timer_Tick).
            m_scroll_timer.Interval = 250;
            m_scroll_timer.Tick += new System.EventHandler(this.m_scroll_timer_Tick);
        }

        public bool Focused
        {
            get { return m_grid.Focused; }
        }

        private EntryT<SavedType> MakeFolderEntry(SavedType item)
        {
            // Only folders are expandable, and a folder counts as expanded unless its stored GUI
            // state is explicitly collapsed, so a folder with no stored state shows expanded.
            EntryT<SavedType> ret = new EntryT<SavedType>(item, m_elements);

            var isfolder = m_interface.IsFolder(item);
            ret.IsFolder = isfolder;
            ret.IsExpandable = isfolder;
            ret.IsExpanded = isfolder && (LcOpSavedItem.GetGuiExpanded(item) != LcOpSavedItemGuiState.eFLAG_GUI_COLLAPSED);
            ret.Icon = m_interface.ImageFor(item);
            return ret;
        }


        /// <summary>
        /// Paints the cache-driven view: it fills the background, then for each visible row walks
        /// the columns left to right. It picks the cell painter from the column's Tag type, and the
        /// tree column is rebuilt from the item each time instead of from m_datas. Rows are 22
        /// pixels tall throughout this class.
        /// </summary>
        private void m_grid_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlDark));
            int width = m_grid.Width;
            e.Graphics.FillRectangle(b, 0, 0, width, m_grid.Height);

            int rows_to_draw = NumVisibleRows;
            int first_row = m_first_element;
            // Caps at the entry count. For example, with 12 entries, m_first_element 10 and 5
            // visible rows, only rows 10 and 11 are painted.
            int last_row = Math.Min(first_row + rows_to_draw, m_entries.Count);
            int vis_rows = last_row - first_row;

            int cols = Columns.Count;
            int last_col = cols - 1;

            bool grid_focus = m_grid.Focused;

            for (int r = 0; r != vis_rows; r++)
            {
                int row = r + first_row;
                SavedType ent = m_elements.GetItem(m_entries[row]);
                int x = 0;
                bool hilited = (m_selection == row);

                for (int j = 0; j != cols; j++)
                {
                    var head = Columns[j];
                    int col_width = head.Width;
                    int y = r * 22;
                    System.Drawing.Rectangle cell_rec = new System.Drawing.Rectangle(x, y, col_width, 22);
                    if (j == last_col)
                    {
                        // The last column stretches to the grid's right edge but never below the
                        // minimum width. For example, with a grid 500 wide and the last column
                        // starting at x 380, it is drawn 120 wide even if its header is narrower.
                        cell_rec.Width = Math.Max(width - x, HeaderStrip.MIN_COLUMN_WIDTH);
                    }

                    GridElement dat = null;
                    // m_datas is indexed by visible row, not by entry index, and may have fewer
                    // rows than are painted right after a resize, and fewer columns once a column
                    // is added after it was built.
                    if (r < m_datas.GetLength(0) && j < m_datas.GetLength(1))
                    {
                        dat = m_datas[r, j];
                    }
                    // A null Tag marks the tree column (see AddColumn), which paints name, indent,
                    // expander and icon from a fresh entry.
                    if (head.Tag == null) // Special tag to be Tree
                    {
                        Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.Entry f
                            = MakeFolderEntry(ent);
                        SavedItemsGridTreeCell.Paint(e.Graphics, cell_rec, f, hilited, grid_focus, false);
                    }
                    else if (dat != null)
                    {
                        // Cells with no cached element are skipped for typed columns, which leaves
                        // the dark background showing.
                        if ((System.Type)head.Tag == typeof(bool))
                        {
                            m_bool_checkbox.Paint(e.Graphics, cell_rec, dat.Value,
                                                  dat.Hidden, dat.Disabled, false,
                                                  hilited, grid_focus);
                        }
                        else if ((System.Type)head.Tag == typeof(NWCheckState))
                        {
                            m_tri_checkbox.Paint(e.Graphics, cell_rec, dat.Value,
                                                 dat.Hidden, dat.Disabled, false,
                                                 hilited, grid_focus);
                        }
                        else if ((System.Type)head.Tag == typeof(string))
                        {
                            // Text cells draw their value in the tree column's colours, greyed when disabled.
                            Borders.DrawBackground(e.Graphics, cell_rec, hilited, grid_focus);
                            // Hidden text cells still get their background and border so the row
                            // looks continuous.
                            if (!dat.Hidden)
                                TextRenderer.DrawText(e.Graphics, Convert.ToString(dat.Value), m_grid.Font, cell_rec,
                                                      dat.Disabled ? System.Drawing.SystemColors.GrayText : ((hilited && grid_focus) ? System.Drawing.SystemColors.HighlightText : System.Drawing.SystemColors.ControlText),
                                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                            Borders.DrawBorder(e.Graphics, cell_rec, hilited);
                        }
                    }

                    x += col_width;
                }
            }
        }

        /// <summary>
        /// A full Update runs only when more rows are visible than m_datas has cells, which is also
        /// the case when it is null. Otherwise the existing cache is refilled for the new first row
        /// by FixUpScroll.
        /// </summary>
        void m_grid_SizeChanged(object sender, EventArgs e)
        {
            int datlen = m_datas != null ? m_datas.Length : 0;
            int num_visrow = NumVisibleRows;
            if (num_visrow > datlen)
            {
                Update();
            }
            FixUpScroll();
            Invalidate();
        }

        /// <summary>
        /// Clamps m_first_element so the last page is full, refills the cell cache for the new
        /// first row, and syncs the scrollbar. It then raises Scrolled. It sets m_modifying itself
        /// so the scrollbar writes do not re-enter ScrollChanged, and resets it to false at the
        /// end, so Scrolled fires even when the caller had set the flag.
        /// </summary>
        private void FixUpScroll()
        {

            m_modifying = true;
            int fullyVisible = this.NumFullyVisibleRows;
            // Example: 30 entries, 4 fully visible rows and m_first_element 28 gives 28+4 > 30, so
            // it becomes 26 and rows 26 to 29 fill the view. With fewer entries than visible rows
            // the result is 0.
            if (m_first_element + fullyVisible > m_entries.Count)
            {
                m_first_element = Math.Max(m_entries.Count - fullyVisible, 0);
            }
            else if (m_first_element < 0)
            {
                m_first_element = 0;
            }
            UpdateDatas();


            int sz = m_entries.Count;
            int diff = sz - fullyVisible;
            bool vis = diff > 0;

            // The scrollbar shows only when some entries do not fit fully. Its Maximum is the
            // entry count and a page is the number of fully visible rows.
            m_scroll.Visible = vis;
            if (vis)
            {
                m_scroll.Maximum = sz;
                m_scroll.Value = m_first_element;
                m_scroll.LargeChange = fullyVisible;
                m_scroll.SmallChange = 1;
            }


            m_modifying = false;

            FireScrollEvent();
        }


        GridScrollbar m_scroll = new GridScrollbar();

        /// <summary>
        /// Runs when the scrollbar value changes. Changes made while m_modifying is set come from
        /// FixUpScroll and are ignored; user scrolling moves the first row, re-clamps it through
        /// FixUpScroll and returns focus.
        /// </summary>
        void ScrollChanged()
        {
            if (m_modifying)
            {
                return;
            }

            m_first_element = m_scroll.Value;
            FixUpScroll();
            this.SetFocus();
            Invalidate();
        }

        /// <summary>
        /// Refills m_datas for the rows now on screen: row i of the cache holds entry
        /// m_first_element + i. The array is only ever grown, when more rows are visible than it
        /// holds, and its column count is fixed at that moment.
        /// </summary>
        private void UpdateDatas()
        {
            int prevsz = m_datas != null ? m_datas.GetLength(0) : 0;
            int rows = NumVisibleRows;
            // Reallocation drops all cached values; every cell then starts as a fresh GridElement
            // with no value, shown and enabled.
            if (rows > prevsz)
            {
                int cols = Columns.Count;

                m_datas = new GridElement[rows, cols];
                for (int j = 0; j != rows; j++)
                {
                    for (int i = 0; i != cols; i++)
                    {
                        m_datas[j,i] = new GridElement();
                    }
                }
            }
            // Stops at the last entry, so cache rows past the end keep whatever values they held
            // before.
            int todo = Math.Min(rows, (m_entries.Count - m_first_element));
            for (int i = 0; i < todo; i++)
            {
                int entry_index = i + m_first_element;

                SavedType item = m_elements.GetItem(m_entries[entry_index]);

                RowEntry row = new RowEntry(this, entry_index);
                // Each cell is reset to visible and enabled before the interface fills the row, so
                // flags set for the item that was in this row before do not carry over.
                for (int j = 0; j != Columns.Count; j++)
                {
                    var col = row[j];
                    col.Visible = true;
                    col.Enabled = true;
                }


                m_interface.UpdateFrom(item, row);
            }
        }


        /// <summary>
        /// Acts as a toggle: if a name edit is open it commits it and returns, otherwise it opens
        /// the editor over the selected row's tree cell. The editor's y is 22 times the row's
        /// offset from the first visible row, for example 66 for selection 13 with first row 10.
        /// </summary>
        public void EditName()
        {
            m_grid.Focus();
            if (SavedItemsGridTreeCell.IsEditing())
            {
                SavedItemsGridTreeCell.EndEdit();
                return;
            }

            int selre = m_selection;
            if (selre != -1)
            {
                Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.Entry ent = GetRowEntry(selre);
                if (ent != null)
                {
                    int viewrow = selre - m_first_element;
                    SavedItemsGridTreeCell.BeginEdit(m_grid, ent, new System.Drawing.Point(0, 22 * viewrow));
                }
            }
            
        }

        /// <summary>
        /// Holds -1 until the first IdleUpdate has sized the name column; after that it holds the
        /// last header width and is used by m_columns_Resize.
        /// </summary>
        int m_prev_name_column_width = -1;
        System.Windows.Forms.Timer m_scroll_timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Runs periodic housekeeping. It drops a drag whose mouse capture has been lost, does
        /// one-time sizing of the name column, and handles a cell click recorded by ClickRow in
        /// m_column_changed.
        /// </summary>
        public virtual void IdleUpdate()
        {
            if (!m_grid.Capture && IsDraggingAny())
            {
                CancelDrag();
            }


            // On the first call, the name column takes whatever header width the other columns
            // leave. For example, a header 400 wide with two 45-wide checkbox columns gives the
            // name column 310.
            if (m_prev_name_column_width == -1) // First -> setup 
            {
                int nf = 0;
                for (int j = 0; j < Columns.Count; j++)
                {
                    if (j != m_name_column)
                    {
                        nf += Columns[j].Width;
                    }
                }

                int head = m_columns.Width;
                int nw = head - nf;

                m_columns.Width = head;
                m_prev_name_column_width = head;
                m_columns.Columns[m_name_column].Width = nw;

                // Resize tracking is attached only after this first sizing, so m_columns_Resize
                // always has a valid previous width to diff against.
                m_columns.Resize += m_columns_Resize;


            }
            // Column changes are reported here, not in the click handler. The interface gets
            // ColumnChanged and then UpdateFrom on the selected row, and m_column_changed goes
            // back to -1.
            if (m_column_changed != -1)
            {
                SavedType firstSelection = Selection;
                // With no selection it returns without clearing m_column_changed, so the pending
                // change is handled on a later idle call once something is selected.
                if (firstSelection == null)
                    return;

                EntryT<SavedType> f = new EntryT<SavedType>(firstSelection, m_elements);
                var row = new RowEntry(this, m_selection);
                Interface.ColumnChanged(f, row, m_column_changed);
                Interface.UpdateFrom(f.ItemT, row);
                m_column_changed = -1;
            }

        }


        /// <summary>
        /// Maps the absolute index m_selection back to an item through the element interface; an
        /// out-of-range index yields the default (no selection).
        /// </summary>
        public SavedType Selection
        {
            get 
            { 
                if (m_selection >= 0 && m_selection < m_entries.Count)
                {
                    SavedItemPathInt find = m_entries[m_selection];
                    IUpdateGrid<SavedType> intr = m_interface;
                    return intr.GetElementInterface().GetItem(find);
                }
                return default(SavedType);
            }
            set
            {
                // Writes made during Update or FixUpScroll are ignored, so rebuilding code cannot
                // move the selection through this setter.
                if (m_modifying)
                {
                    return;
                }
                int index = m_entries.IndexOf(value);
                m_selection = index;
                // Raises SelectionChanged on every set, even when the same item is set again, and
                // repaints.
                if (SelectionChanged != null)
                {
                    this.SelectionChanged(this, new System.EventArgs());
                }
                Invalidate();
            }
        }

        // If the currently selected element is not (fully) visible
        // then this makes it visible.
        public void FixSelectionVisible()
        {
            // Scrolls so the selected row lies fully inside the view. An empty list clears the
            // selection. A selection above the view becomes the first row. One below the view
            // becomes the last fully visible row; for example, selection 20 with 5 fully visible
            // rows sets the first row to 16, showing 16 to 20.
            if (m_selection == -1)
            {
                return;
            }

            if (m_entries.Count == 0)
            {
                m_selection = -1;
            }
            else if (m_selection < m_first_element)
            {
                m_first_element = m_selection;
            }
            else if (m_selection >= m_first_element + NumFullyVisibleRows)
            {
                m_first_element = Math.Max(m_selection - NumFullyVisibleRows + 1, 0);
            }
            FixUpScroll();
        }

        /// <summary>
        /// The grid's top y equals the header height because the header sits directly above it in
        /// the layout panel.
        /// </summary>
        public int HeaderHeight
        {
            get
            {
                return m_grid.Location.Y;
            }
        }


        public int FirstVisibleElement
        {
            get
            {
                return m_first_element;
            }
        }

        public int LastVisibleElement
        {
            get
            {
                // Index of the last row that is at least partly on screen. For example, first 10,
                // 5 visible rows and 12 entries give min(14, 11) = 11.
                return Math.Min(m_first_element + NumVisibleRows - 1, (m_entries.Count - 1));
            }
        }

        public int NumVisibleRows
        {
            get
            {
                // Counts a partly visible bottom row: height 100 gives (99/22)+1 = 5 rows. Like
                // NumFullyVisibleRows, the result is capped by the entry count.
                int rows = (m_grid.Size.Height - 1)/ 22 + 1;
                return Math.Min(rows, m_entries.Count);
            }
        }

        public int NumFullyVisibleRows
        {
            get
            {
                // Counts only complete rows: height 100 gives 100/22 = 4.
                int rows = (m_grid.Size.Height)/ 22;
                return Math.Min(rows, m_entries.Count);
            }
        }

        public RowItemIterator<SavedType> GetRowItemIterator()
        {
            int first = FirstVisibleElement;
            int rows = NumVisibleRows;
            return new RowItemIterator<SavedType>(m_entries, m_interface.GetElementInterface(), this);
        }


        private void m_columns_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Blocks dragging a header below the minimum width, except while the header strip is
            // serialising columns, and repaints the grid live so cells follow the header.
            if((!m_columns.SerialisingColumns) && (e.NewWidth < HeaderStrip.MIN_COLUMN_WIDTH))
            {
                e.Cancel = true;
            }

            m_grid.Refresh();
        }

        private void m_columns_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Width writes from RecalcMinWidth raise this event again; m_modifying makes those
            // nested calls return at once.
            if (m_modifying)
            {
                return;
            }

            if (!m_columns.SerialisingColumns)
            {
                // Make sure we dont get too small
                foreach (ColumnHeader j in Columns)
                {
                    if (j.Width < HeaderStrip.MIN_COLUMN_WIDTH)
                    {
                        j.Width = HeaderStrip.MIN_COLUMN_WIDTH;
                    }
                }
            }
            RecalcMinWidth();
            m_grid.Invalidate();
        }

        private void RecalcMinWidth()
        {
            // Fits the columns to the header width. If even the minimum widths do not fit, every
            // column gets the minimum. If the last column would start within one minimum width of
            // the right edge, the spare width is split in proportion to each column's width above
            // the minimum. Otherwise only the last column is stretched to the edge, plus one
            // pixel.
            m_modifying = true;

            // Handle the scenario where m_columns +  are not equal, (i.e. pathological area
            // when resizing the header when m_columns is not big enough to hold all
            int cols = Columns.Count;
            if (cols <= 0)
            {
                m_modifying = false;
                return;
            }
            int last_col = cols - 1;
            int[] offsets = new int[cols];
            int run = 0;
            for (int i = 0; i != cols; i++)
            {
                offsets[i] = run;
                run += Columns[i].Width;
            }

            // With M as the minimum column width and 3 columns, mincol is 3M, and xspare is
            // whatever the header width leaves above that.
            int mincol = HeaderStrip.MIN_COLUMN_WIDTH * cols;
            int imwidth = Math.Max(m_columns.Width, mincol);
            int xspare = imwidth - mincol;

            int last_coords = offsets[last_col];
            if (xspare <= 0)
            {
                foreach(ColumnHeader j in Columns)
                {
                    j.Width = HeaderStrip.MIN_COLUMN_WIDTH;
                }
            }
            else if ((last_coords + HeaderStrip.MIN_COLUMN_WIDTH) > imwidth)
            {
                // Columns are too big ->re-calc
                double[] weights = new double[cols];
                double sum = 0;

                // Example: header 3M+240 wide, widths M+180, M+130 and M+80. The last column
                // starts at 2M+310, past the edge, so the weights are 180, 130 and 80 (sum 390).
                // The adjusts are 110, 80 and 49, and the widths become M+110, M+80 and M+49+2.
                // The sum is always positive here, because the branch is only reached when the
                // columns before the last already exceed their minimums.
                for (int i = 0; i != cols; i++)
                {
                    double w = Math.Max(Columns[i].Width - HeaderStrip.MIN_COLUMN_WIDTH, 0);
                    weights[i] = w;
                    sum += w;
                }

                double scale = (double)xspare;
                // Weighted Adjust Columns
                for (int i = 0; i != cols; i++)
                {
                    int adjust = (int)((weights[i] / sum) * scale);
                    // The last column gets cols/2+1 extra pixels; for 3 columns that is 2.
                    int tweak = (i == last_col) ? (cols / 2 + 1) : 0;
                    Columns[i].Width = (HeaderStrip.MIN_COLUMN_WIDTH + adjust + tweak);
                }
            }
            else
            {
                // Enough space all round, fix last col up
                Columns[cols - 1].Width = imwidth - last_coords + 1;
            }
            m_modifying = false;
        }

        /// <summary>
        /// Gives every change in header width to the name column. For example, going from 400 to
        /// 450 widens it by 50, and shrinking does the reverse. The new width is then remembered
        /// for the next diff.
        /// </summary>
        private void m_columns_Resize(object sender, EventArgs e)
        {
            if (m_prev_name_column_width != -1)
            {
                int dif = m_columns.Width - m_prev_name_column_width;

                int new_width = Columns[m_name_column].Width + dif;
                Columns[m_name_column].Width = new_width;
                m_prev_name_column_width = Math.Max(m_columns.Width, HeaderStrip.MIN_COLUMN_WIDTH);

            }
        }



        private void m_grid_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel event moves one row whatever the delta magnitude; a positive delta (wheel
            // away from the user) scrolls up. FixUpScroll clamps the result into range.
            int delta = e.Delta > 0 ? -1 : 1;
            m_first_element += delta;
            FixUpScroll();
            Invalidate();
        }

        private void m_grid_KeyUp(object sender, KeyEventArgs e)
        {
            KeyPressed(e.KeyCode);
        }

        /// <summary>
        /// The shared keyboard entry point for the grid, the scrollbar and IKeypressNavigator
        /// callers. Every key, handled or not, ends with FinishedUpdating on the interface.
        /// </summary>
        public void KeyPressed(Keys key)
        {
            switch (key)
            {
                case Keys.F2:  EditName(); break;

                // Up and Down call FixUpScroll again after the move, on top of the one
                // MoveSelectionBy does through FixSelectionVisible.
                case Keys.Up: MoveSelectionBy(-1); FixUpScroll(); break;
                case Keys.Down: MoveSelectionBy(1); FixUpScroll(); break;

                // Moving by the full entry count is always clamped by MoveSelectionBy to the first
                // or last row.
                case Keys.Home: MoveSelectionBy(-m_entries.Count); break; // a lot 
                case Keys.End: MoveSelectionBy(m_entries.Count); break; // a lot

                case Keys.PageUp: MoveSelectionBy(-NumVisibleRows); break;
                case Keys.PageDown:  MoveSelectionBy(NumVisibleRows); break;


                case Keys.Escape: Selection = default(SavedType); break;
                case Keys.Delete: m_interface.DeletePressed(); break;
                case Keys.Left: case Keys.Right: case Keys.Add: case Keys.Subtract:
                    m_grid_KeyExpansionFunc(key);
                    break;
            }

            this.Interface.FinishedUpdating();
        }

        /// <summary>
        /// Handles the tree keys on the selected row. Add and Subtract expand and collapse. Right
        /// expands, or if the row is already expanded moves to the next row when the item is a
        /// group with children. Left collapses, or if the row is not expanded selects the nearest
        /// row above whose item is its parent.
        /// </summary>
        private void m_grid_KeyExpansionFunc(Keys key)
        {
            var selent = this.GetSelectedEntry();
            if(selent == null)
            {
                return;
            }

            bool redraw = false;
            bool isexpandable = selent.IsExpandable;
            bool isexpanded = ((isexpandable) && (selent.IsExpanded == true));
            switch(key)
            {
                case Keys.Add:
                    if (isexpandable && !isexpanded)
                    {
                        selent.IsExpanded = true;
                        redraw = true; 
                    }
                    break;

                case Keys.Subtract:
                    if (isexpandable && isexpanded)
                    {
                        selent.IsExpanded = false;
                        redraw = true;
                    }
                    break;

                case Keys.Right:
                    if (isexpandable)
                    {
                        if (isexpanded)
                        {
                            if ((m_selection < (m_entries.Count - 1)))
                            {
                                // If expanded group with children select child.
                                var g = selent.ItemT as GroupItem;
                                if ((g !=  null) && (g.Children.Count > 0))
                                {
                                    // Selects the row directly below, taking it as the group's
                                    // first child.
                                    this.Selection = this.GetRowEntry(m_selection + 1).ItemT;
                                }
                            }
                        }
                        else
                        {
                            selent.IsExpanded = true;
                            redraw = true;
                        }
                    }
                    break;

                case Keys.Left:
                    if (isexpanded)
                    {
                        if (isexpandable)
                        {
                            selent.IsExpanded = false;
                            redraw = true;
                        }
                    }
                    else                    
                    {
                        // Walks upward one row at a time comparing each row's item with
                        // refitem.Parent by reference; it stops at the first match or at row 0.
                        int parent_search_row = m_selection - 1;
                        var refitem = selent.Item;
                        for(SavedItem par = refitem.Parent;
                                      par != null && parent_search_row >= 0;
                                      parent_search_row-- )
                        {
                            SavedType parentcand = this.GetRowEntry(parent_search_row).ItemT;
                            if(NativeHandle.ReferenceEquals(parentcand, par))
                            {
                                this.Selection = parentcand;
                                break;
                            }
                        }
                    }
                    break;
            }
            if (redraw)
            {
                // The new stored state is the opposite of the state read before the switch; Update
                // then rebuilds the entry list so children appear or disappear.
                LcOpSavedItemGuiState newstate = isexpanded ? LcOpSavedItemGuiState.eFLAG_GUI_COLLAPSED : LcOpSavedItemGuiState.eFLAG_GUI_EXPANDED;
                LcOpSavedItem.SetGuiExpanded(selent.Item, newstate);
                Update();
            }
        }


        private static int MOUSE_DRAG_THRESHOLD = 3;


        /// <summary>
        /// Ends a mouse gesture. A drag in progress is dropped on the row under the cursor: the
        /// right button opens the copy/move popup, the left button moves directly. A drag that
        /// never started is cancelled and the release is handled as a click, which is then passed
        /// on as an NWMouseArgs Click event.
        /// </summary>
        private void m_grid_MouseUp(object sender, MouseEventArgs e)
        {
            if(IsDragging())
            {
                System.Drawing.Point pnt = e.Location;
                int row = GetRowAt(pnt);
                eGridRowPart rowpart = GetRowPart(pnt.Y);
                if (e.Button == MouseButtons.Right)
                {
                    DoDragDropPopup(row, rowpart);
                    return;
                }
                else
                {
                    DoDragDrop(row, false, rowpart);
                    return;
                }

            }
            else if(IsPendingDrag())
            {
                CancelDrag();
            }

            // Do mouseclick logic
            int current_row = GetRowAt(e.Location);
            m_grid.Focus();
            ClickRow(current_row, e);

            NWMouseArgs args = WinformsBridge.DefineMouseEvent(m_grid, e);
            args.Type = NWMouseArgs.EventType.Click;

            OnMouseEvent(args);
            m_interface.FinishedUpdating();

        }

        /// <summary>
        /// Applies a click to a row. A left click on the expander box of the tree column toggles
        /// expansion and leaves the selection alone. A left click on the tree column of the already
        /// selected row starts a name edit. Any other click selects the row and may toggle a
        /// checkbox cell; a click below the last row clears the selection.
        /// </summary>
        private void ClickRow(int current_row, MouseEventArgs e)
        {
            var ent = GetRowEntry(current_row);
            if (current_row != -1)
            {
                // Check For Expander
                int col = GetColumnIndex(e.X);
                bool left_pressed = (e.Button == MouseButtons.Left);
                if (left_pressed && (col == m_name_column))
                {
                    int local_pos = e.X - m_grid.Location.X;
                    // The expander box is 12 pixels wide and indented 12 pixels per depth level.
                    // For example, at depth 2 a local x from 24 to 35 hits it.
                    int depth_pos = (local_pos - (ent.Depth * 12));
                    if (ent.IsExpandable && ((depth_pos >= 0) && (depth_pos < 12)))
                    {
                        SavedType item = ent.ItemT;
                        LcOpSavedItemGuiState oppstate = ent.IsExpanded ?  LcOpSavedItemGuiState.eFLAG_GUI_COLLAPSED : LcOpSavedItemGuiState.eFLAG_GUI_EXPANDED;
                        LcOpSavedItem.SetGuiExpanded(item, oppstate);
                        this.Update();
                        return; // Don't do anything with the selection
                    }
                    else if (current_row == m_selection)
                    {
                        this.EditName();
                        return;
                    }
                }
                this.Selection = ent.ItemT;
                if (left_pressed && (col != -1))
                {
                    var type = (Columns[col].Tag as Type);
                    var dat = GetCellValue(current_row, col) as GridElement;
                    // Only visible, enabled cells in bool or tri-state columns toggle. A cell with
                    // no value yet is treated as false or Unchecked before toggling.
                    if (dat != null && !dat.Hidden && !dat.Disabled && type != null)
                    {
                        if (type == typeof(bool))
                        {
                            dat.Value = m_bool_checkbox.Toggle((bool)(dat.Value ?? false));
                        }
                        else if (type == typeof(NWCheckState))
                        {
                            dat.Value = m_tri_checkbox.Toggle((NWCheckState)(dat.Value ?? NWCheckState.Unchecked));
                        }
                    }
                }

                // Records the clicked column (or -1) so IdleUpdate later reports it to the
                // interface.
                m_column_changed = col;

            }
            else
            {
                this.Selection = default(SavedType);
            }

            // A right click is passed on only when the interface also implements IUpdateGridEx;
            // the item is the clicked row's item, or the default when no row was hit.
            if (e.Button == MouseButtons.Right)
            {
                var RedBallUser = this.Interface as IUpdateGridEx<SavedType>;
                if (RedBallUser != null)
                {
                    var item = (ent != null) ? ent.ItemT : default(SavedType);
                    RedBallUser.RightClick(item);
                }
            }
        }

        /// <summary>
        /// Finds the column under x by adding up header widths. For example, widths 120, 45 and 45
        /// with x 130 give column 1. An x past the last column or negative gives -1.
        /// </summary>
        int GetColumnIndex(int xpos)
        {
            if(xpos < 0)
            {
                return -1;
            }
            int run = 0;
            for (int i = 0; i != Columns.Count; i++)
            {
                run += m_columns.Columns[i].Width;
                if ( run > xpos)
                {
                    return i;
                }
            }

            return -1;
        }


        public enum eColumnType
        {
            Tree,
            Text,
            CheckBox,
            CheckBoxTriState
        };


        /// <summary>
        /// Appends a column of the given kind, 45 pixels wide for checkboxes and 120 for text and
        /// tree, and returns its index. It then raises both minimum widths to fit every column at
        /// the minimum width. The column's Tag stores the cell value type that the painter and
        /// click handler switch on; an unknown kind throws ArgumentException.
        /// </summary>
        public int AddColumn(string title, eColumnType type)
        {
            int width = -1;
            Type optype = null;
            ColumnHeader co = null;
            // Start
            switch (type)
            {
                case eColumnType.CheckBox:
                    {
                        optype = typeof(bool);
                        width = 45;
                        break;
                    }

                case eColumnType.CheckBoxTriState:
                    {
                        optype = typeof(NWCheckState);
                        width = 45;
                        break;
                    }

               
                case eColumnType.Text:
                    {
                        co = new System.Windows.Forms.ColumnHeader();
                        optype = typeof(string);
                        width = 120;
                        break;
                    }
                case eColumnType.Tree:
                    {
                        optype = null; // Use the null as special type tells cellpaint to use the tree type
                        width = 120;
                        break;
                    }
                default:
                    {
                        throw new ArgumentException("Unrecognised column type");
                    }
            }
            co = MakeCommonColumnProps(title, type, width);
            m_columns.MinimumSize = new System.Drawing.Size(m_columns.Columns.Count * HeaderStrip.MIN_COLUMN_WIDTH,HeaderStrip.HEIGHT);
            m_grid.MinimumSize = new System.Drawing.Size(m_columns.MinimumSize.Width,m_grid.MinimumSize.Height);
            // The new column is always the last one, whether MakeCommonColumnProps added it or
            // reused an unnamed single column.
            int retindex = m_columns.Columns.Count - 1;
            /*
              We are overloading Tag because we overload settings
              Null::Tree
              bool::Checkbox
              NWCheckState::TriStateCheckBox
            */
            co.Tag = optype;
            return retindex;
        }

        public Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.EntryT<SavedType> GetSelectedEntry()
        {
            int selrow = GetSelectedRow();
            return GetRowEntry(selrow);
                
        }

        /// <summary>
        /// Resets a selection index that points past the current entries to -1 before returning it.
        /// </summary>
        public int GetSelectedRow()
        {
            if(m_selection >= m_entries.Count)
            {
                m_selection = -1;
            }

            return m_selection;
        }


        public event EventHandler SelectionChanged;

        public event EventHandler Scrolled;

        /// <summary>
        /// Rebuilds the entry list from the interface and finds the previously selected item again
        /// by identity. The grid then re-clamps the view and refills the cell cache. While
        /// m_rebuilding is set, GetRowEntry returns null so nothing reads rows from a list that is
        /// being rebuilt.
        /// </summary>
        public void Update()
        {
            m_modifying = true;
            m_rebuilding = true;
            SavedType selected = Selection;
            if(m_interface == null)
            {
               throw new System.InvalidOperationException("Interface needs to be set before any updates on grid");
            }
            m_entries.Update();

            int sel = -1;
            if(selected != null)
            {
                sel = m_entries.IndexOf(selected);
            }
            // The old item's new index, or -1 when it is no longer in the list.
            m_selection = sel;
            // Need normal rebuild mode to be deactivated to get 
            m_rebuilding = false;
            // SelectionChanged is raised here only when the selected item disappeared in the
            // rebuild; an item that only moved rows raises nothing.
            if ((selected != null) && (Selection == null) && (SelectionChanged != null))
            {
                this.SelectionChanged(this, new System.EventArgs());
            }

            FixUpScroll();

            UpdateDatas();

            m_modifying = false;
            m_grid.Invalidate();

            m_interface.FinishedUpdating();
        }

        public IUpdateGrid<SavedType> Interface
        {
            get
            {
                return m_interface;
            }
            // The interface can be set once and never to null. Setting it also fixes the element
            // accessor and creates the entry list that Update later refreshes.
            set
            {
                if (value == null)
                {
                    throw new System.NullReferenceException();
                }
                if(m_interface != null)
                {
                    throw new System.InvalidOperationException("Cannot change the interface on a grid once added");
                }
                m_interface = value;
                m_elements = value.GetElementInterface();
                m_entries = new Entries<SavedType>(value);
            }

        }


        public void Rebuild()
        {
            Update();
        }

        #region ComponentFunctions

        public void Invalidate()
        {
            m_grid.Invalidate();
        }

        #endregion

        /// <summary>
        /// Ignores selection changes made while m_modifying is set. Otherwise it raises
        /// SelectionChanged and lets the interface refill the selected row.
        /// </summary>
        private void m_grid_SelectionChanged(object sender, EventArgs e)
        {
            if (m_modifying)
            {
                return; // This our code
            }
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, new System.EventArgs());
            }
            SavedType sel = Selection;
            if (sel != null)
            {
                EntryT<SavedType> ee = new EntryT<SavedType>(sel, m_elements);
                var row = new RowEntry(this, m_selection);
                Interface.UpdateFrom(sel, row);
            }
            m_interface.FinishedUpdating();
        }

        /// <summary>
        /// Scrolled fires only outside m_modifying and only when someone is subscribed;
        /// FinishedUpdating is called only in that case.
        /// </summary>
        private void FireScrollEvent()
        {
            if (!m_modifying)
            {
                if (Scrolled != null)
                {
                    this.Scrolled(this, new System.EventArgs());
                    m_interface.FinishedUpdating();
                }
            }
        }

        /// <summary>
        /// Returns the item's row relative to the first visible row, which is negative when it lies
        /// above the view, or -1 when the item is null or not listed. A result of -1 can therefore
        /// also mean the row just above the view.
        /// </summary>
        private int FindVisibleRow(SavedType item, bool expandTo)
        {
            if(item == null)
            {
                return -1;
            }

            int index = m_entries.IndexOf(item);
            if(index == -1)
            {
                return -1;
            }

            return index - m_first_element;
        }

        private SavedType GetRowData(int row)
        {
            var ent = GetRowEntry(row);
            if(ent != null)
            {
                return ent.ItemT;
            }
            else 
            {
                return default(SavedType);

            }
        }

        /// <summary>
        /// Moves the selection by delta rows and clamps it to the list. With no selection, it
        /// starts from the first visible row for negative moves or the last visible row for
        /// positive ones, without adding delta. For example, 10 entries, selection 8 and PageDown
        /// with 5 rows give 13, clamped to 9. If the row does not change, no event fires.
        /// </summary>
        private void MoveSelectionBy(int delta)
        {
            if (m_entries.Count == 0)
            {
                return;
            }
            int row = m_selection;
            if (row == -1)
            {
                if (delta < 0)
                {
                    row = FirstVisibleElement;
                }
                else
                {
                    row = LastVisibleElement;
                }
            }
            else
            {
                row += delta;
            }

            if (row >= m_entries.Count)
            {
                row = m_entries.Count - 1;
            }

            else if (row < 0)
            {
                row = 0;
            }

            if (row == m_selection)
            {
                return;
            }
            m_selection = row;
           
            FixSelectionVisible();

            if (SelectionChanged != null)
            {
                SelectionChanged(this, new System.EventArgs());
            }

            m_interface.FinishedUpdating();
        }

        System.Windows.Forms.ListView.ColumnHeaderCollection Columns
        {
            get
            {
                return this.m_columns.Columns;
            }
        }

        /// <summary>
        /// Builds a fresh entry for an absolute row. Returns null for -1, for rows past the end,
        /// and for any row while Update is rebuilding.
        /// </summary>
        Autodesk.Pelvotor.Gui.Common.SavedItemsGrid.EntryT<SavedType> GetRowEntry(int row)
        {
            if ((row == -1) || (row >= m_entries.Count))
            {
                return null;
            }

            if (m_rebuilding)
            {
                return null;

            }


            
            SavedItemPathInt sip = m_entries[row];
            SavedType ct = m_elements.GetItem(sip);

            

            return MakeFolderEntry(ct);

        }

        /// <summary>
        /// Widens the header by the new column's width and makes the control as wide as the header.
        /// If the header holds exactly one unnamed column, that column is reused in place of adding
        /// another, and the header width is reset to this column's width.
        /// </summary>
        private System.Windows.Forms.ColumnHeader MakeCommonColumnProps(string title, eColumnType type, int width)
        {

            if (m_columns.Columns.Count == 0 || (m_columns.Columns.Count == 1 && m_columns.Columns[0].Name == string.Empty) )
            {
                m_columns.Width = width;
            }
            else
            {
                m_columns.Width = m_columns.Width + width;
            }


            ColumnHeader ret;
            if(m_columns.Columns.Count == 1 && m_columns.Columns[0].Name == string.Empty)
            {
                ret = m_columns.Columns[0];
                
            }
            else
            {
                ret = m_columns.Columns.Add(title);
            }

            ret.Text = title;
            ret.Name = title;
            ret.Width = width;
            

            this.Size = new System.Drawing.Size(m_columns.Width, m_columns.Height + m_grid.Height);

            return ret;
            
            
        }


        /// <summary>
        /// A button recorded in MouseDown means a press is in progress, so movement feeds DragMove.
        /// </summary>
        private void m_grid_MouseMove(object sender, MouseEventArgs e)
        {
            if(m_dragbutton != System.Windows.Forms.MouseButtons.None)
            {
                DragMove(e.Location);
            }
        }


        /// <summary>
        /// Drag state: m_drag_item set with m_is_dragging false is a pending drag (pressed but not
        /// yet started); m_is_dragging true is an active drag. m_drag_can_move is written by
        /// DragPossible.
        /// </summary>
        private System.Windows.Forms.MouseButtons m_dragbutton = System.Windows.Forms.MouseButtons.None;
        System.Drawing.Point m_dragstart;
        EntryT<SavedType> m_drag_item = null;
        bool m_is_dragging = false;
        bool m_drag_can_move = true;

        /// <summary>
        /// A second press during any drag cancels it. Otherwise a left or right press records the
        /// button, the start point and the entry under the cursor, which starts a pending drag.
        /// </summary>
        private void m_grid_MouseDown(object sender, MouseEventArgs e)
        {
            if(IsDragging() || IsPendingDrag())
            {
                CancelDrag();
            }
            else if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                m_dragbutton = e.Button;
                m_dragstart = e.Location;
                m_drag_item = GetRowEntry(GetRowAt(e.Location));
            }
        }

        /// <summary>
        /// Maps a point in grid coordinates to an absolute row: y/22 plus the first visible row.
        /// For example, y 50 with first row 10 gives row 12. Points outside the control or below
        /// the last entry give -1.
        /// </summary>
        private int GetRowAt(System.Drawing.Point point)
        {
            if(point.X >= m_grid.Width || point.Y > m_grid.Height || point.X < 0 || point.Y < 0)
            {
                return -1;
            }
            int row_sum = point.Y/22;
            int row = row_sum + m_first_element;
            if( row >= m_entries.Count)
            {
                return -1;
            }

            return row;
        }


        public Entry EntryAt(int row)
        {
            SavedType item = GetRowData(row);
            if(item == null)
            {
                return null;
            }
            return new EntryT<SavedType>(item, m_elements);
        }

        /// <summary>
        /// Looks up the cached cell for an absolute row. Rows outside the visible cache or columns
        /// beyond its width return null.
        /// </summary>
        public IGridElement GetCellValue(int row, int column)
        {            
            int viewrow = row - m_first_element;
            if (m_datas != null)
            {
                int rcount = m_datas.GetLength(0);
                int ccount = m_datas.GetLength(1);
                if (viewrow >= 0 && viewrow < rcount && column >= 0 && column < ccount)
                {
                    return m_datas[viewrow,column];
                }
            }
            return null;
        }

        /// <summary>
        /// One cached cell: its value and its hidden and disabled flags. The interface fills these
        /// through UpdateFrom, the painter reads them and ClickRow toggles the value in place.
        /// </summary>
        private class GridElement : IGridElement, IHideable, IDisableable
        {
            public object Value
            {
                get
                {
                    return m_value;
                }
                set
                {
                    this.m_value = value;
                }
            }

            public bool Hidden
            {
                get
                {
                    return this.m_hidden;
                }
                set
                {
                    this.m_hidden = value;
                }
            }

            public bool Disabled
            {
                get
                {
                    return this.m_disabled;
                }
                set
                {
                    this.m_disabled = value;
                }
            }

            object m_value;
            bool m_disabled;
            bool m_hidden;
        }

        /// <summary>
        /// Decides where the dragged item may go relative to the target row. It writes canCopy and
        /// the m_drag_can_move field, which DoDragDrop and DoDragDropPopup both read. The result
        /// combines whether the target itself is a group that accepts the item's type (child) and
        /// whether the target's parent accepts it (sibling).
        /// </summary>
        eDragDropPossible DragPossible(EntryT<SavedType> dragging, EntryT<SavedType> target, out bool canCopy)
        {
            canCopy = true;
            m_drag_can_move = true;
            if (dragging == null || target == null)
            {
                return eDragDropPossible.eNONE;
            }

            SavedType di = dragging.ItemT as SavedType;
            SavedType ti = target.ItemT as SavedType;
            if(di == null || ti == null)
            {
                return eDragDropPossible.eNONE;
            }
            // Cannot drag on self
            if(NativeHandle.ReferenceEquals(di,ti))
            {
                // Dropping an item on itself gives eSAME, which DoDragDrop treats as nothing to
                // do.
                return eDragDropPossible.eSAME;
            }
            // Cant drag with children
            for(var scan = ti.Parent; scan != null; scan = scan.Parent)
            {
                // The target is inside the dragged item's own subtree, so dropping there is
                // refused.
                if(NativeHandle.ReferenceEquals(scan,di))
                {
                    return eDragDropPossible.eNONE;
                }
            }

            // Ok -> Is the caller interested in the choices
            var inter = m_interface as IUpdateGridEx<SavedType>;
            if (inter != null)
            {
                bool canMove = true;
                bool canCop = true;
                // The interface's flags are used only when CanDrag returns true; when it refuses
                // both copy and move, the drop is refused.
                if( inter.CanDrag(di, ti,  ref canMove, ref canCop ) )
                {
                    canCopy = canCop;
                    m_drag_can_move = canMove;
                    if(!canCop && !canMove)
                    {
                        return eDragDropPossible.eNONE;
                    }
                }
            }

            // Check group capability
            bool ins_there = false; 
            bool ins_child = false;
            GroupItem g = ti as GroupItem;
            if (g != null)
            {
                // Adding as a child is possible only when the target is a group that accepts the
                // dragged item's saved-item type.
                if (LcOpGroupItem.CanAddType(g, LcOpSavedItem.GetSavedItemType(di)))
                {
                    ins_there = true; // They are there
                }
            }

            GroupItem par = ti.Parent;
            if (par != null)
            {
                // Adding as a sibling is possible only when the target's parent group accepts the
                // type.
                if (LcOpGroupItem.CanAddType(par, LcOpSavedItem.GetSavedItemType(di)))
                {
                    ins_child = true; // They are child
                }
            }

            eDragDropPossible ret;
            // Child and sibling both possible gives eCHILD_OR_SIBLING, only child gives
            // eCHILD_ONLY, only sibling gives eSIBLING_ONLY, and neither gives eNONE.
            if (ins_there)
            {
                ret = ins_child ? eDragDropPossible.eCHILD_OR_SIBLING : eDragDropPossible.eCHILD_ONLY;
            }
            else
            {
                ret = ins_child ? eDragDropPossible.eSIBLING_ONLY : eDragDropPossible.eNONE;
            }
            return ret;
        }

        private bool IsDraggingAny()
        {
            return IsDragging() || IsPendingDrag();
        }

        private bool IsDragging()
        {
            return m_is_dragging;
        }

        private bool IsPendingDrag()
        {
            return m_drag_item != null && !m_is_dragging;
        }

        // Cancels this drag and any other drag going on.
        private void CancelDrag()
        {
            // Resets all drag state, stops auto-scroll, releases mouse capture, restores the arrow
            // cursor and clears the static popup target. This lets IdleUpdate and MouseDown call
            // it whenever a drag must end.
            m_scroll_timer.Stop();
            m_dragbutton = MouseButtons.None;
            m_drag_item = null;
            m_is_dragging = false;
            if (m_grid.Capture)
            {
                m_grid.Capture = false;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow; // Sigh
            GridStatics.s_dragging_grid = null;
            GridStatics.s_drop_row = -1;
        }

        /// <summary>
        /// Carries out a drop of the dragged item on targetRow, as a copy or a move, inside a
        /// KernelLock named after the target. The row part decides child versus sibling when both
        /// are possible. Every path, including no drag and row -1, ends with CancelDrag and
        /// FinishedUpdating.
        /// </summary>
        public void DoDragDrop(int targetRow, bool copy, eGridRowPart barsection)
        {
            if (IsDragging() && (targetRow != -1))
            {
                EntryT<SavedType> target_entry = GetRowEntry(targetRow);
                SavedItem targetitem = target_entry.ItemT;
                var itemToDrop = m_drag_item.ItemT;

                if (itemToDrop == null)
                {
                    // Something is wrong
                    CancelDrag();
                    m_interface.FinishedUpdating();
                    return;
                }

                // Is drop possible
                bool canCopy;
                eDragDropPossible drop_possible = DragPossible(m_drag_item, target_entry, out canCopy);
                // A move is refused when DragPossible or the interface disallowed moving; copies
                // are not affected by this check.
                if (!copy && !m_drag_can_move)
                {
                    drop_possible = eDragDropPossible.eNONE;
                }

                string scopeFormat = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(copy != false ? "GenericGUI_CopyGridElement{0}" : "GenericGUI_MoveGridElement{0}");


                // Now we know we have someting
                string scope = string.Format(scopeFormat, targetitem.DisplayName); 
                // The edit runs under a KernelLock on the interface's state, named with the
                // resource text for copy or move and the target's display name.
                using (KernelLock kl = new KernelLock(Interface.GetState(), scope))
                {
                    bool done = true;
                    int ipos = 0;


                    // Both are possible, so a drop on the middle of the row goes into the target
                    // group and a drop near the top or bottom edge goes beside it.
                    if (drop_possible == eDragDropPossible.eCHILD_OR_SIBLING)
                    {
                        if (barsection == eGridRowPart.eCENTER) // If the middle then make a child (or sibling on no group)
                        {
                            drop_possible = eDragDropPossible.eCHILD_ONLY;
                        }
                        else
                        {
                            drop_possible = eDragDropPossible.eSIBLING_ONLY;
                        }

                    }

                    if (drop_possible == eDragDropPossible.eSIBLING_ONLY)
                    {
                        // For a sibling drop the parent becomes the destination group. The item
                        // goes before the target row, or after it when dropped on the bottom part.
                        // For example, a target at index 3 gives position 3, or 4 for the bottom
                        // part.
                        GroupItem par = targetitem.Parent;
                        ipos = par.Children.IndexOf(targetitem);
                        targetitem = par;
                        if ( barsection == eGridRowPart.eBOTTOM )
                        {
                            ipos++;
                        }
                    }
                    else if (drop_possible != eDragDropPossible.eCHILD_ONLY)
                    {
                        // eSAME and eNONE end here without changing anything.
                        CancelDrag();
                        m_interface.FinishedUpdating();
                        return;
                    }

                    var ei = Interface.GetElementInterface();

                    // A child drop keeps ipos 0, which puts the item first in the target group. A
                    // copy inserts a new copy of the item; a move re-selects the moved item
                    // afterwards.
                    if (copy)
                    {
                        itemToDrop = (SavedType)itemToDrop.CreateCopy();
                        done = ei.InsertItem(targetitem as GroupItem, ipos, itemToDrop);
                    }
                    else
                    {
                        done = ei.MoveItem(targetitem as GroupItem, ipos, itemToDrop);
                        Selection = itemToDrop;
                    }




                }
            }
            CancelDrag();
            m_interface.FinishedUpdating();
        }


        /// <summary>
        /// Auto-scrolls while the cursor is above or below the grid. The step grows with the
        /// logarithm of the distance: (int)ln(|dist|/8 + 1) rows per tick. The integer division
        /// makes distances up to 15 pixels give 0 rows, 40 pixels gives (int)ln 6 = 1 row and 100
        /// pixels gives (int)ln 13 = 2 rows.
        /// </summary>
        private void m_scroll_timer_Tick(object sender, EventArgs e)
        {
            // Ok lets scroll 
            // Get the location of the mouse in screen coordinates.
            int yoffs = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Rectangle scrrec = m_grid.RectangleToScreen(m_grid.ClientRectangle);
            int dist = 0;
            if (yoffs < scrrec.Y)
            {
                dist = yoffs - scrrec.Y;
            }
            else if (yoffs > scrrec.Bottom)
            {
                dist = yoffs - scrrec.Bottom;
            }
            if (dist == 0)
            {
                return;
            }
            // Calc dist 
            bool up = dist < 0;
            int numAdjust = ((int)Math.Log((Math.Abs(dist)/8)+1));
            if (up)
            {
                numAdjust = -numAdjust;
            }

            m_first_element += numAdjust;
            FixUpScroll();
            Invalidate();
            m_interface.FinishedUpdating();
        }


        /// <summary>
        /// Splits a row into parts by the y offset inside it divided by QUARTER_HEIGHT. Offsets 0
        /// to 4 are the top, 15 to 19 the bottom, and every other offset the center.
        /// </summary>
        private static eGridRowPart GetRowPart(int yoffs)
        {
            int row_offs = yoffs % 22;
            switch (row_offs / QUARTER_HEIGHT)
            {
                case 0:
                    return eGridRowPart.eTOP;
                case 3:
                    return eGridRowPart.eBOTTOM;
                default:
                    break;
            }
            return eGridRowPart.eCENTER;
        }


        /// <summary>
        /// Looks the context menu up by name on first use and caches it in static state shared by
        /// all grids.
        /// </summary>
        private static IPopupMenu GetDropMenu()
        {
            if (GridStatics.s_drop_menu == null)
            {
                GridStatics.s_drop_menu = Autodesk.Pelvotor.Gui.Command.CommandManager.FindMenu("SavedItemsGrid_ContextMenu");
            }
            return GridStatics.s_drop_menu;
        }

        /// <summary>
        /// Static command handler for the popup's Move Here and Copy Here items. It reaches the
        /// grid that opened the popup through a weak reference, so a grid that has since been
        /// collected is ignored, and drops on the row and part recorded there.
        /// </summary>
        private static void GridMenuDrop(bool copy)
        {
            IGridBase gb = GridStatics.s_dragging_grid != null ? (IGridBase)GridStatics.s_dragging_grid.Target : null;
            if (gb != null)
            {
                gb.DoDragDrop(GridStatics.s_drop_row, copy, GridStatics.s_drop_row_part);
            }
        }

        /// <summary>
        /// Puts an item directly after target in target's parent group, inserting it when copying
        /// and moving it otherwise.
        /// </summary>
        private bool MoveAsSibling(SavedType target, SavedType item, bool copy)
        {
            GroupItem par = target.Parent;
            int pos = par.Children.IndexOf(target);
            var ret = this.Interface.GetElementInterface();
            if (copy)
            {
                return ret.InsertItem(par, pos+1, item);
            }
            return ret.MoveItem(par, pos+1, item);
        }


        /// <summary>
        /// Records this grid and the drop row in static state for GridMenuDrop and stops
        /// auto-scroll. It then sets the enable flags read by the menu's CanExecute handlers and
        /// shows the menu at the cursor; the drop itself happens only if a menu command runs.
        /// </summary>
        private void DoDragDropPopup(int row, eGridRowPart rowpart)
        {
            GridStatics.s_dragging_grid = new System.WeakReference(this);
            GridStatics.s_drop_row = row;
            GridStatics.s_drop_row_part = rowpart;

            m_scroll_timer.Stop();
            
            


            bool canCopy;
            eDragDropPossible drop_possible = DragPossible(m_drag_item,GetRowEntry(row), out canCopy);
            // Move is offered only when some placement is possible and moving was not refused;
            // copy likewise depends on canCopy.
            GridStatics.s_can_move = drop_possible != eDragDropPossible.eNONE && m_drag_can_move;
            GridStatics.s_can_copy = drop_possible != eDragDropPossible.eNONE && canCopy;

            var menu = GetDropMenu();
            menu.ShowPopupMenu(System.Windows.Forms.Cursor.Position, string.Empty);
        }



        /// <summary>
        /// If this grid owns the pending popup drop, the static state is cleared so a late menu
        /// command cannot act on it. The entry list is disposed here because it was created by the
        /// Interface setter.
        /// </summary>
        private void m_grid_Disposed(object sender, System.EventArgs e)
        {
            if(GridStatics.s_dragging_grid != null && GridStatics.s_dragging_grid.Target == this)
            {
                GridStatics.s_dragging_grid = null;
                GridStatics.s_drop_row = -1;
            }
            if(m_entries != null)
            {
                m_entries.Dispose();
            }
        }

        /// <summary>
        /// A scrollbar that never keeps focus. A left button release in its non-client area and
        /// every key-up move focus back to the parent, and the key is forwarded through KeyUpEvent
        /// so the grid handles it. Both messages are marked handled.
        /// </summary>
        private class GridScrollbar : System.Windows.Forms.VScrollBar
        {
            private const int WM_NCLBUTTONUP = 0xA2;
            private const int WM_KEYUP = 0x101;

            public override bool PreProcessMessage(ref System.Windows.Forms.Message msg)
            {
                switch (msg.Msg)
                {
                    case WM_NCLBUTTONUP:
                        this.Parent.Focus();
                        return true;

                    case WM_KEYUP:
                        this.Parent.Focus();
                        Keys key = (Keys)msg.WParam.ToInt32();
                        KeyUpEvent(this, new KeyEventArgs(key));
                        return true;
                }
                return base.PreProcessMessage(ref msg);
            }

            public event KeyEventHandler KeyUpEvent;
        }

        GridControlI<SavedType> m_grid;
        HeaderStrip m_columns = new HeaderStrip();
        /// <summary>
        /// Flattened list of visible tree entries, indexed by absolute row; it is created by the
        /// Interface setter and refreshed by Update.
        /// </summary>
        Entries<SavedType> m_entries;
        /// <summary>
        /// Absolute index of the top row on screen; FixUpScroll keeps it between 0 and the count
        /// minus the fully visible rows.
        /// </summary>
        int m_first_element = 0;
        /// <summary>
        /// Set while this class makes its own changes, so that scrollbar, selection and
        /// column-width events raised by them are ignored.
        /// </summary>
        bool m_modifying = false;
        bool m_rebuilding = false;
        /// <summary>
        /// Absolute entry index of the selected row, or -1 for none.
        /// </summary>
        int m_selection = -1;
        IUpdateGrid<SavedType> m_interface = null;
        ISavedItemElement<SavedType> m_elements;
        /// <summary>
        /// A quarter of the 22-pixel row height, rounded down, used by GetRowPart.
        /// </summary>
        const int QUARTER_HEIGHT = 5;
        const int THREE_QUARTER_HEIGHT = 15;
        SavedItemCheckboxCell m_bool_checkbox = new SavedItemCheckboxCell();
        SavedItemCheckboxTriStateCell m_tri_checkbox = new SavedItemCheckboxTriStateCell();
        /// <summary>
        /// Column of the last cell click waiting for IdleUpdate, or -1 for none.
        /// </summary>
        int m_column_changed = -1;

        /// <summary>
        /// Cell cache indexed [visible row, column]; row 0 is the entry at m_first_element.
        /// </summary>
        GridElement[,] m_datas;
        /// <summary>
        /// Index of the tree column that shows names and expanders, set in the constructor from
        /// AddColumn.
        /// </summary>
        int m_name_column;
    }
}
