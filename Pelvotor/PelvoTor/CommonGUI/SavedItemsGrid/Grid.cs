/*
 * Shows a collection of saved items as an owner-drawn, scrolling tree grid. A ListView header
 * strip supplies the columns, a plain inner control is painted row by row at 22 pixels per row,
 * and a separate vertical scroll bar moves the first visible entry. The Interface setter must run
 * first, because it creates the Entries list that Update rebuilds. Update restores the selection,
 * clamps scrolling and refills the per-row cell table that painting and clicks read. Clicks and
 * keys change the selection, expansion and check-box values, and drags move or copy items directly
 * or through a shared drop menu.
 */
using System;
using PelvoTor.Gui;
using PelvoTor.clr;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Command;
using PelvoTor.Gui.ToolkitWrappers;
using System.Drawing;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    /// <summary>
    /// Grid of saved items
    /// </summary>
    public partial class Grid<SavedType> : LogComposite, IGridBase, IKeypressNavigator
               where SavedType : LcOpSavedItem
    {
        #region Internal types
        /// <summary>
        /// Spreadsheet column types. The 'CheckBox' types uses a generic check-box in each
        /// item's cell. The actual check-box style is determined by the 'LcOpSavedItem'
        /// type in the list. If one of the elements in the list is 'bool' then an ordinary Windows-style
        /// check-box is employed; a 'NWCheckState' type will use the TriState checkbox.
        /// If the list contains any other types, the check-box style is unpredictable.
        /// 
        /// The types 'Tree' and 'Text' are fairly self-explanatory.
        /// </summary>
        public enum eColumnType
        {
            /// <summary>
            /// Show a "standard" checkbox in the column
            /// </summary>
            CheckBox = 2,
            /// <summary>
            /// Show a "tri-state" checkbox in the column
            /// </summary>
            CheckBoxTriState = 3,
            /// <summary>
            /// Show a tree column
            /// </summary>
            Tree = 0,
            /// <summary>
            /// Show a text column
            /// </summary>
            Text = 1,
        }
        #endregion

        #region Members
        /// <summary>
        /// Height in pixels of one section of a 22-pixel row; GetRowPart divides the offset within
        /// a row by this to pick the drop position.
        /// </summary>
        private const int QUATER_HEIGHT = 5;
        private const int THREE_QUATER_HEIGHT = 15;

        /// <summary>
        /// Inner control that receives painting, mouse and keyboard events; rows are drawn into it
        /// from the top with no gaps.
        /// </summary>
        private GridControlI m_grid;
        /// <summary>
        /// Flattened list of the items that can be shown, indexed by absolute row; created by the
        /// Interface setter and rebuilt by Update.
        /// </summary>
        private Entries<SavedType> m_entries;
        /// <summary>
        /// Absolute index in m_entries of the row drawn at the top of m_grid; FixUpScroll keeps it
        /// within range.
        /// </summary>
        private int m_first_element;
        /// <summary>
        /// Set while the grid changes its own state, so that scroll-bar, column-width and selection
        /// callbacks raised by those changes are ignored.
        /// </summary>
        private bool m_modifying;
        /// <summary>
        /// True only while Update rebuilds m_entries; GetRowEntry returns null during that time.
        /// </summary>
        private bool m_rebuilding;
        /// <summary>
        /// Supplies items, icons, folder tests and cell values, and is told about changes; may be
        /// set only once.
        /// </summary>
        private IUpdateGrid<SavedType> m_interface;
        /// <summary>
        /// Resolves an entry path in m_entries to its item; taken from the interface when it is
        /// set.
        /// </summary>
        private ISavedItemElement<SavedType> m_elements;
        /// <summary>
        /// Cell values for the visible rows, indexed [visible row, column]; it only grows, and its
        /// rows are refilled by UpdateDatas.
        /// </summary>
        private GridElement[,] m_datas;
        /// <summary>
        /// Column index of the tree/name column, which takes up any change in the header strip's
        /// width.
        /// </summary>
        private int m_name_column;
        /// <summary>
        /// Mouse button that started a possible drag, or None when no drag is being tracked.
        /// </summary>
        private MouseButtons m_dragbutton;
        private Point m_dragstart;
        /// <summary>
        /// Entry under the cursor when the button went down; a non-null value with m_is_dragging
        /// false marks a pending drag.
        /// </summary>
        private EntryT<SavedType> m_drag_item;
        private bool m_is_dragging;
        /// <summary>
        /// Whether the current drag may move its item, as decided by DragPossible; DoDragDrop
        /// refuses a move when it is false.
        /// </summary>
        private bool m_can_move = true;
        private HeaderStrip m_columns = new HeaderStrip();
        private GridScrollbar m_scroll = new GridScrollbar();
        /// <summary>
        /// Absolute row of the selected entry, or -1 when nothing is selected.
        /// </summary>
        private int m_selection = -1;
        /// <summary>
        /// Renderers shared by every check-box cell of the matching column type; they also compute
        /// toggled values on click.
        /// </summary>
        private SavedItemCheckboxCell m_bool_checkbox = new SavedItemCheckboxCell();
        private SavedItemCheckboxTriStateCell m_tri_checkbox = new SavedItemCheckboxTriStateCell();
        /// <summary>
        /// Column last clicked in the selected row, kept until IdleUpdate reports it to the
        /// interface; -1 when nothing is pending.
        /// </summary>
        private int m_column_changed = -1;
        /// <summary>
        /// Header strip width after the last name-column adjustment; -1 until IdleUpdate first
        /// sizes the name column and hooks the resize handler.
        /// </summary>
        private int m_prev_name_column_width = -1;
        /// <summary>
        /// Scrolls the grid while a drag is held above or below it.
        /// </summary>
        private System.Windows.Forms.Timer m_scroll_timer = new System.Windows.Forms.Timer();
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the header strip, inner grid and scroll bar in a grid panel, wires their events,
        /// adds the tree column and loads the shared drop-menu layout once per process.
        /// </summary>
        public Grid()
        {
            // Layout is not normal - cannot use logical or absolute layouts
            base.InternalSpacing = false;
            // Size comes from the columns instead: MakeCommonColumnProps sets this control's size
            // whenever a column is added.
            this.AutoSize = false;

            // Create manual layout
            IControlLayout layout = base.Layout.AddGridPanel();
            layout.LayoutProperties.Dock = DockPosition.Fill;
            
            this.Name = "SavedItemsGrid";

            // The header strip is a details-view ListView used only for its column headers; its
            // own rows are never shown.
            m_columns.View = View.Details;
            m_columns.Name = ("Columns");
            AddControl(m_columns);
            // The header is 20 pixels high, and that height is part of the control height set in
            // MakeCommonColumnProps.
            m_columns.Height = 20;
            m_columns.MinimumSize = new Size(16, 20);
            m_columns.Scrollable = false;
            m_columns.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            m_columns.ColumnWidthChanging += new ColumnWidthChangingEventHandler(m_columns_ColumnWidthChanging);
            m_columns.ColumnWidthChanged += new ColumnWidthChangedEventHandler(m_columns_ColumnWidthChanged);

            // The header strip, grid and scroll bar are each placed in their own cell of the
            // panel.
            IControlLayoutItem colitem = layout.AddControl(m_columns);
            colitem.CellProperties = new CellProperties(0, 0, NWDirection.eDOWN);

            m_grid = new GridControlI();
            m_grid.Name = "SavedItemsGridEX";
            AddControl(m_grid);

            IControlLayoutItem griditem = layout.AddControl(m_grid);
            griditem.CellProperties = new CellProperties(0, 1, NWDirection.eRIGHT);

            // The scroll bar starts as tall as the header and grid together, and that height
            // becomes its minimum.
            m_scroll.Size = new Size(m_scroll.Width, m_grid.Height+m_columns.Height);
            m_scroll.MinimumSize = m_scroll.Size;
            // Key releases on the scroll bar come back as KeyUpEvent and go through the same key
            // handling as the grid.
            m_scroll.KeyUpEvent += new KeyEventHandler(m_grid_KeyUp);
            AddControl(m_scroll);

            IControlLayoutItem scrollitem = layout.AddControl(m_scroll);
            scrollitem.CellProperties = new CellProperties(1, 0, 1, 2, AlignH.eCENTER, AlignV.eTOP, NWDirection.eNEG_X);

            // The grid is painted, clicked and scrolled entirely by this class, so every relevant
            // event is routed to a handler here.
            m_grid.Paint += new PaintEventHandler(m_grid_Paint);
            m_grid.MouseUp += new MouseEventHandler(m_grid_MouseUp);
            m_grid.MouseDown += new MouseEventHandler(m_grid_MouseDown);
            m_grid.MouseMove += new MouseEventHandler(m_grid_MouseMove);
            m_grid.KeyUp += new KeyEventHandler(m_grid_KeyUp);
            m_grid.MouseWheel += new MouseEventHandler(m_grid_MouseWheel);
            m_grid.Disposed += new EventHandler(m_grid_Disposed);
            m_grid.SizeChanged += new EventHandler(m_grid_SizeChanged);

            // Focus that lands on the header is passed to the grid, so keyboard navigation keeps
            // working.
            m_columns.GotFocus += (e, o) => m_grid.Focus();
            // User scrolling moves the first visible row; changes made by FixUpScroll itself are
            // filtered out in ScrollChanged.
            m_scroll.ValueChanged += (e, o) => ScrollChanged();

            // Tree cells draw with the grid's font and the system text and highlight-text colours.
            SavedItemsGridTreeCell.SetUpStyle(m_grid.Font, Color.FromKnownColor(KnownColor.ControlText), Color.FromKnownColor(KnownColor.HighlightText));

            // Tree is the one column type whose Tag stays null, and painting treats a null Tag as
            // the tree column.
            m_name_column = AddColumn(NWString.GetResString("GenericGUI_NameColumn"), Grid<SavedType>.eColumnType.Tree);
                            
            // The drop-menu command layout is added to the main window once per process; the
            // static flag stops later grids adding it again.
            if (GridStatics.s_dropmenu_loaded == false)
            {
                string xamlpath;
                // Finds the layout data file in the display settings layout subdirectory.
                LcUResource.FindDataFile(DisplaySettings.LayoutSubDir, "GridCommands.xml", out xamlpath, 60u);
                NWCommandDocument doc = new NWCommandDocument(xamlpath);
                NWForm.ApplicationMainWnd.AddCommandLayout(doc.GetLayout());
                GridStatics.s_dropmenu_loaded = true;
            }

            // Initialise the scroll timer. I know this isn't exact timing but it's simple enough and
            // only the one timer, so it's fine.
            m_scroll_timer.Interval = (250);
            // While the timer runs, each 250 ms tick scrolls by an amount that depends on how far
            // the cursor is outside the grid.
            m_scroll_timer.Tick += new EventHandler(m_scroll_timer_Tick);
        }


        #endregion

        #region Focus
        /// <summary>
        /// Whether the grid area has the keyboard focus
        /// </summary>
        public bool Focused
        {
            // Only the inner grid's focus counts, not the header's or the scroll bar's.
            get { return m_grid.Focused; }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Wraps an item as a tree entry for drawing and hit-testing. Only folders can expand, and
        /// a folder counts as expanded unless its saved GUI state is collapsed, so a folder with no
        /// stored state shows expanded.
        /// </summary>
        private EntryT<SavedType> MakeFolderEntry(SavedType item)
        {
            EntryT<SavedType> entry = new EntryT<SavedType>(item, m_elements);
            bool is_folder = m_interface.IsFolder(item);
            entry.IsFolder = is_folder;
            entry.IsExpandable = is_folder;
            entry.IsExpanded = is_folder && item.GetGuiExpanded() != LcOpSavedItem.GuiState.SAVED_GUI_STATE_COLLAPSED;
            entry.Icon = m_interface.ImageFor(item);
            return entry;
        }

        /// <summary>
        /// Paints only the visible rows, reading check-box and text values from m_datas and
        /// building tree cells afresh from each item. Rows start at y = 0 in m_grid, and columns
        /// are laid out left to right using the header widths.
        /// </summary>
        void m_grid_Paint(object sender, PaintEventArgs e)
        {
            // The whole area is filled with the dark control colour first, so space below the last
            // row stays filled.
            SolidBrush backbrush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
            int width = m_grid.Width;
            e.Graphics.FillRectangle(backbrush, 0, 0, width, m_grid.Height);

            int maxrows = NumVisibleRows;
            int firstelem = m_first_element;
            // Rows drawn run from m_first_element up to one page or the end of the list; for
            // example with 25 entries, first element 20 and 10 visible rows, only rows 20–24 are
            // drawn.
            int lastelem = System.Math.Min(firstelem + maxrows, m_entries.Count);
            int rows = lastelem - firstelem;
            int cols = Columns.Count;
            // The last header column is the one stretched to the right edge of the grid, whichever
            // column holds the names.
            int nameCol = cols - 1;

            // Are we drawing with focus or not?
            bool focus = m_grid.Focused;

            // i is the visible row, which indexes m_datas; ri is the absolute row, which indexes
            // m_entries.
            for (int i = 0; i != rows; ++i)
            {
                int ri = i + firstelem;
                SavedType sit = m_elements.GetItem(m_entries[ri]);

                // Draw the columns
                int x = 0;

                // Are we drawing a selected cell?
                bool selected = m_selection == ri;

                for (int j = 0; j != cols; ++j)
                {
                    ColumnHeader col = Columns[j];
                    int colwidth = col.Width;
                    // Each visible row is 22 pixels high, so visible row 3 starts at y = 66.
                    int y = i * 22;
                    Rectangle rect = new Rectangle(x, y,
                                                colwidth, 22);
                    // The last column fills the rest of the grid width, but never less than 16
                    // pixels; other columns use their header width.
                    if (j == nameCol)
                    {
                        rect.Width = System.Math.Max(width - x, 16);
                    }

                    GridElement data = null;
                    // m_datas may have fewer rows or columns than are being drawn, so out-of-range
                    // cells are treated as absent and only the tree column is drawn for them.
                    if (i < m_datas.GetLength(0) && j < m_datas.GetLength(1))
                        data = m_datas[i, j];

                    // The tree column is the only one drawn without a cell value; the other column
                    // types draw nothing when their GridElement is null.
                    if (col.Tag == null)
                    {
                        Entry ent = MakeFolderEntry(sit);
                        SavedItemsGridTreeCell.Paint(e.Graphics, rect, ent, selected, focus, false);
                    }
                    else if (data != null)
                    {
                        // Tag holds the cell type given in AddColumn: bool for plain check boxes,
                        // NWCheckState for tri-state ones, and string for text.
                        if      (col.Tag == typeof(bool))             
                            m_bool_checkbox.Paint(e.Graphics, rect, data.Value,
                                                 data.Hidden, data.Disabled, false, selected, focus);
                        else if (col.Tag == typeof(NWCheckState))
                            m_tri_checkbox.Paint(e.Graphics, rect, data.Value,
                                                data.Hidden, data.Disabled, false, selected, focus);
                        else if (col.Tag == typeof(string))
                        {
                            // Text cells draw their value in the tree column's colours, greyed when disabled.
                            Borders.DrawBackground(e.Graphics, rect, selected, focus);
                            // A hidden text cell still gets its background and border but no text.
                            if (!data.Hidden)
                                TextRenderer.DrawText(e.Graphics, Convert.ToString(data.Value), m_grid.Font, rect,
                                                      data.Disabled ? SystemColors.GrayText : ((selected && focus) ? SystemColors.HighlightText : SystemColors.ControlText),
                                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                            Borders.DrawBorder(e.Graphics, rect, selected);
                        }
                    }

                    // Advances by the header width, not by the stretched width, since only the
                    // last column is stretched.
                    x += colwidth;
                }
            }
        }

        /// <summary>
        /// Resizing can reveal more rows, so cell storage is rebuilt if needed, scrolling is
        /// clamped to the new page size, and the grid is repainted.
        /// </summary>
        private void m_grid_SizeChanged(object sender, EventArgs e)
        {
            // Length is the total number of cells (rows times columns), and Update runs only when
            // the number of visible rows is greater than that.
            int current_visible = m_datas != null ? m_datas.Length : 0;
            int needed_visible = NumVisibleRows;
            if (needed_visible > current_visible)
                Update(); // Sorts out the combination of size and datas, and lays out the scroller

            // Runs even when Update did not, because the page size for the scroll bar and for
            // clamping has changed.
            FixUpScroll();

            Invalidate();
        }
        #endregion

        #region Scroller
        /// <summary>
        /// Clamps m_first_element so that the last page is full, refreshes the visible cells, and
        /// sets the scroll bar to match. The scroll bar is hidden when everything fits. m_modifying
        /// is set while the bar changes so ScrollChanged ignores those changes, and it is cleared
        /// at the end whatever it was on entry.
        /// </summary>
        private void FixUpScroll()
        {
            // Update the scroll bar at the same time.
            m_modifying = true;

            // Clamping uses fully visible rows, so a partly shown bottom row does not count as a
            // page row.
            int maxrows = NumFullyVisibleRows;

            // Example: with 30 entries, 10 full rows and m_first_element 25, the top becomes 20;
            // negative values, such as from the wheel or the drag timer, become 0.
            if (m_first_element + maxrows > m_entries.Count)
            {
                m_first_element = System.Math.Max(m_entries.Count - maxrows, 0);
            }
            else if (m_first_element < 0)
            {
                m_first_element = 0;
            }


            // Has the position of the start of the range changed?
            UpdateDatas();

            // The bar is shown only when some entries do not fit; for example 30 entries with 10
            // full rows leaves 20 extra, so it is visible.
            int count = m_entries.Count;
            int extra = count - maxrows;
            bool anymore = extra > 0;
            m_scroll.Visible = anymore;
            if (anymore)
            {
                // Maximum is the entry count and LargeChange one page, so the bar's top position
                // can reach about count − page + 1; FixUpScroll clamps any overshoot when
                // ScrollChanged calls it.
                m_scroll.Maximum = count;
                m_scroll.Value = m_first_element;
                m_scroll.LargeChange = maxrows; // One page width
                m_scroll.SmallChange = 1; // One "standard" item height
            }

            // m_modifying is cleared before FireScrollEvent, because that method raises Scrolled
            // only when the flag is clear.
            m_modifying = false;
            
            FireScrollEvent();
        }
        /// <summary>
        /// Handles user scrolling: the bar's value becomes the first visible entry, it is clamped
        /// again, and focus returns to the grid so keys keep working.
        /// </summary>
        void ScrollChanged()
        {
            // Values set by FixUpScroll arrive while m_modifying is true and are ignored, which
            // stops it calling itself again.
            if (m_modifying == false)
            {
                m_first_element = m_scroll.Value;
                FixUpScroll();
                this.SetFocus();
                Invalidate();
            }
        }
        #endregion

        #region Contents
        /// <summary>
        /// Makes sure m_datas has a row for every visible row, then asks the interface to fill each
        /// visible row's cells from its item. Cells are reset to visible and enabled first, so the
        /// interface only has to mark exceptions.
        /// </summary>
        private void UpdateDatas()
        {
            // Compares rows, not cells; the table is replaced only when more rows are needed, so
            // shrinking keeps the larger table.
            int current_visible = m_datas != null ? m_datas.GetLength(0) : 0;
            int needed_visible = NumVisibleRows;
            // Reconstruct the table index
            if (needed_visible > current_visible)
            {
                // We need a bigger table
                int cols = Columns.Count;
                // A new table takes the current column count, so columns added later are picked up
                // only the next time more rows are needed.
                m_datas = new GridElement[needed_visible, cols];

                for (int i = 0; i != needed_visible; ++i)
                    for (int j = 0; j != cols; ++j)
                        m_datas[i, j] = new GridElement();
            }

            // Build the entries
            int vis = System.Math.Min(needed_visible, m_entries.Count - m_first_element);
            // Stops at the end of the list; for example with 12 entries, first element 8 and 5
            // visible rows, only 4 rows are filled.
            for (int i = 0; i < vis; ++i)
            {
                int ri = i + m_first_element;
                SavedType sit = m_elements.GetItem(m_entries[ri]);

                // Build new range
                RowEntry row_entry = new RowEntry(this, ri);
                for (int j = 0; j != Columns.Count; ++j)
                {
                    CellEntry iet = row_entry[j];
                    iet.Visible = true;
                    iet.Enabled = true;
                }
                // The interface writes this row's values through row_entry; painting reads them
                // back from m_datas.
                m_interface.UpdateFrom(sit, row_entry);
            }
        }
        #endregion

        #region Selection
        /// <summary>
        /// Toggles name editing: it finishes an edit already in progress, or otherwise starts
        /// editing the selected row's name at that row's position in the grid.
        /// </summary>
        public void EditName()
        {
            // Give us the focus because it's keyboard-driven...
            m_grid.Focus();

            if (SavedItemsGridTreeCell.IsEditing())
            {
                SavedItemsGridTreeCell.EndEdit();
                return;
            }

            // Editing needs a selected row whose entry can be built; during a rebuild GetRowEntry
            // returns null and nothing happens.
            int curident = m_selection;
            if (curident != -1)
            {
                Entry curel = GetRowEntry(curident);
                if (curel != null)
                {
                    // Find the edit rect
                    int visrow = curident - m_first_element;
                    // The edit position is the selected row's offset from the top; for example
                    // selection 14 with first element 10 gives y = 88.
                    SavedItemsGridTreeCell.BeginEdit(m_grid, curel, new Point(0, visrow * 22));
                }
            }
        }
        /// <summary>
        /// Does the work left for idle time: it cancels drags that lost mouse capture, sizes the
        /// name column once, and reports a pending cell click to the interface.
        /// </summary>
        public virtual void IdleUpdate()
        {
            // Is a drag going on with no capture? If so, cancel it
            if (m_grid.Capture == false && IsDraggingAny())
            {
                CancelDrag();
            }

            // On the first call the name column gets whatever width the other columns leave; for
            // example a 300-pixel strip with two 45-pixel columns gives it 210. The resize handler
            // is hooked here, so it runs only after this baseline exists.
            if (m_prev_name_column_width == -1)
            {
                int widthNotName = 0;
                for (int i = 0; i < Columns.Count; ++i)
                {
                    if (i != m_name_column)
                        widthNotName += Columns[i].Width;
                }
                int curwidth = m_columns.Width;
                int nameNewWidth = curwidth - widthNotName;
                m_columns.Width = curwidth;
                m_prev_name_column_width = curwidth;
                m_columns.Columns[m_name_column].Width = nameNewWidth;
                m_columns.Resize += new EventHandler(m_columns_Resize);
            }

            // A click recorded by ClickRow is reported here, outside the mouse handler, as
            // ColumnChanged followed by a refresh of the row.
            if (m_column_changed != -1)
            {
                SavedType sit = Selection;
                // With no selection this returns before clearing m_column_changed, so the report
                // is tried again on the next idle call.
                if (sit == null)
                    return;

                EntryT<SavedType> ity = new EntryT<SavedType>(sit, m_elements);
                RowEntry row_entry = new RowEntry(this, m_selection);

                Interface.ColumnChanged(ity, row_entry, m_column_changed);
                Interface.UpdateFrom(ity.ItemT, row_entry);
                // Cleared only after the interface has processed the change.
                m_column_changed = -1;
            }
        }

        /// <summary>
        /// Gets or sets the selected element in the grid. If multiple items
        /// can be selected then this indicates the last selected item.
        /// </summary>
        public SavedType Selection
        {
            // Returns null when the index is -1 or past the end, which can happen after entries
            // shrink and before GetSelectedRow resets it.
            get
            {
                if (m_selection >= 0
                    && m_selection < m_entries.Count)
                {
                    return m_interface.GetElementInterface().
                                        GetItem(m_entries[m_selection]);
                }
                else
                    return null;
            }
            // Stores the item's index in m_entries and raises SelectionChanged even when the value
            // has not changed. The whole set is skipped while m_modifying is true, so assignments
            // made during Update or FixUpScroll have no effect.
            set
            {
                if (m_modifying == false)
                {
                    int idx = m_entries.IndexOf(value);
                    m_selection = idx;

                    if (SelectionChanged != null)
                        SelectionChanged(this, new EventArgs());
                    Invalidate();
                    return;
                }
            }
        }
        /// <summary>
        /// Scrolls just enough to show the selected row, then clamps through FixUpScroll. For
        /// example, with selection 25, first element 10 and 10 visible rows, the top becomes 16.
        /// </summary>
        public void FixSelectionVisible()
        {
            if (m_selection == -1)
                return;
            // An empty list drops the selection, because no row index is valid.
            if (m_entries.Count == 0)
                m_selection = -1;
            else if (m_selection < m_first_element)
                m_first_element = m_selection;
            else if (m_selection >= m_first_element + NumVisibleRows)
                m_first_element = System.Math.Max(m_selection - NumVisibleRows + 1, 0);
            FixUpScroll();
        }
        /// <summary>
        /// Forwards a selection change to listeners, refreshes the selected row's cells and tells
        /// the interface that updating has finished; it does nothing while m_modifying is true.
        /// </summary>
        private void m_grid_SelectionChanged(object sender, EventArgs e)
        {
            if (m_modifying == false)
            {
                if (SelectionChanged != null)
                    SelectionChanged(this, new EventArgs());

                SavedType sit = Selection;
                if (sit != null)
                {
                    RowEntry row_entry = new RowEntry(this, m_selection);
                    Interface.UpdateFrom(sit, row_entry);
                }
                m_interface.FinishedUpdating();
            }
        }
        /// <summary>
        /// Raises Scrolled only outside internal changes, and tells the interface that updating has
        /// finished only when something was notified.
        /// </summary>
        private void FireScrollEvent()
        {
            if (m_modifying == false && Scrolled != null)
            {
                Scrolled(this, new EventArgs());
                m_interface.FinishedUpdating();
            }
        }
        /// <summary>
        /// Converts an item to its row offset from the top of the grid; -1 means the item is null
        /// or not in the list, and other results may fall outside the visible range.
        /// </summary>
        private int FindVisibleRow(SavedType item, bool expandTo)
        {
            if (item == null)
                return -1;
            int idx = m_entries.IndexOf(item);
            if (idx == -1)
                return -1;
            return idx - m_first_element;
        }
        /// <summary>
        /// Takes an absolute row and returns its item, or null when the row is out of range or
        /// entries are being rebuilt.
        /// </summary>
        private SavedType GetRowData(int row)
        {
            EntryT<SavedType> entry = GetRowEntry(row);
            if (entry != null)
                return entry.ItemT;
            return null;
        }
        /// <summary>
        /// Moves the selection by delta rows, clamped to the list, then scrolls to it and notifies
        /// only if it actually changed.
        /// </summary>
        private void MoveSelectionBy(int delta)
        {
            if (m_entries.Count == 0)
                return;

            int newsel = m_selection;
            // With nothing selected the delta is not applied: moving up starts from the top
            // visible row and moving down from the bottom visible row.
            if (newsel == -1)
            {
                // Nothing selected yet: start from the visible range
                if (delta < 0)
                    newsel = FirstVisibleElement;
                else
                    newsel = LastVisibleElement;
            }
            else
                newsel += delta;

            // Clamping lets Home and End pass ±Count; for example End on 30 entries gives 29.
            if (newsel >= m_entries.Count)
                newsel = m_entries.Count - 1;
            else if (newsel < 0)
                newsel = 0;

            // An unchanged selection, such as Down on the last row, raises no events.
            if (newsel == m_selection)
                return;

            m_selection = newsel;
            FixSelectionVisible();
            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
            m_interface.FinishedUpdating();
        }
        #endregion

        #region Public status information
        /// <summary>
        /// The grid's Y position inside this control, which is the space taken by the header above
        /// it.
        /// </summary>
        public int HeaderHeight
        {
            get { return m_grid.Location.Y; }
        }
        public int FirstVisibleElement
        {
            get { return m_first_element; }
        }
        /// <summary>
        /// Absolute index of the bottom row, including a partly shown one, capped at the last
        /// entry; for example first 10 with 5 visible rows gives 14.
        /// </summary>
        public int LastVisibleElement
        {
            get { int ret = m_first_element + NumVisibleRows - 1;
                  return System.Math.Min(ret, m_entries.Count - 1); }
        }
        /// <summary>
        /// Number of rows wholly or partly inside the grid, capped at the entry count; a 100-pixel
        /// grid gives 99 / 22 + 1 = 5 rows.
        /// </summary>
        public int NumVisibleRows
        {
            get
            {
                // Counts *partially* visible rows
                int tot = (m_grid.Size.Height - 1) / 22 + 1; // "+1" & "-1" - don't want to accidentally miss out an additional partial row
                return System.Math.Min(tot, m_entries.Count);
            }
        }
        /// <summary>
        /// A 100-pixel grid gives 100 / 22 = 4 whole rows; FixUpScroll uses this to size pages.
        /// </summary>
        public int NumFullyVisibleRows
        {
            get
            {
                int tot = m_grid.Size.Height / 22;
                return System.Math.Min(tot, m_entries.Count);
            }
        }
        /// <summary>
        /// The iterator receives the whole entry list, not only the visible rows.
        /// </summary>
        public RowItemIterator<SavedType> GetRowItemIterator()
        {
            int first = FirstVisibleElement;
            int num = NumVisibleRows;
            return new RowItemIterator<SavedType>(m_entries, m_interface.GetElementInterface(), this);
        }
        /// <summary>
        /// Builds a fresh entry for an absolute row; it is not a folder entry, so it carries no
        /// icon or expansion settings.
        /// </summary>
        public Entry EntryAt(int row)
        {
            SavedType item = GetRowData(row);
            if (item == null)
                return null;
            return new EntryT<SavedType>(item, m_elements);
        }
        /// <summary>
        /// Takes an absolute row and returns its cell from m_datas, or null when the row is past
        /// the table or the column does not exist.
        /// </summary>
        public IGridElement GetCellValue(int row, int column)
        {
            // m_datas is indexed from the first visible row, so absolute row 12 with first element
            // 10 becomes table row 2.
            int visrow = row - m_first_element;
            if (m_datas != null)
            {
                int rows = m_datas.GetLength(0);
                int cols = m_datas.GetLength(1);
                if (visrow < rows && column < cols)
                    return m_datas[visrow, column];
            }
            return null;
        }
        #endregion

        #region Rows
        /// <summary>
        /// Builds a folder entry for an absolute row, or returns null for -1, rows past the end, or
        /// while Update is rebuilding the entries.
        /// </summary>
        private EntryT<SavedType> GetRowEntry(int row)
        {
            if (row == -1 || row >= m_entries.Count)
                return null;
            if (m_rebuilding)
                return null;

            SavedItemPathInt path = m_entries[row];
            SavedType item = m_elements.GetItem(path);
            return MakeFolderEntry(item);
        }
        /// <summary>
        /// Returns the absolute row under a grid-relative point, or -1 outside the grid or below
        /// the last entry.
        /// </summary>
        private int GetRowAt(Point point)
        {
            if (point.X >= m_grid.Width || point.Y > m_grid.Height
                || point.X < 0 || point.Y < 0)
                return -1;

            // Row from the y position; for example y = 50 with first element 10 gives visible row
            // 2 and absolute row 12.
            int visrow = point.Y / 22;
            int row = visrow + m_first_element;
            if (row >= m_entries.Count)
                return -1;
            return row;
        }
        #endregion

        #region Column management
        /// <summary>
        /// The header strip's column collection is the grid's single record of its columns.
        /// </summary>
        private ListView.ColumnHeaderCollection Columns
        {
            get { return m_columns.Columns; }
        }

        /// <summary>
        /// Adds or reuses a header column, widens the strip by the new width, and resizes the whole
        /// control to fit the strip and the grid.
        /// </summary>
        private ColumnHeader MakeCommonColumnProps(string title, eColumnType ctype, int width)
        {
            // When the first column is added, or a single unnamed column is being reused, the
            // strip takes that width; otherwise the width is added to it.
            if (m_columns.Columns.Count == 0
                || (m_columns.Columns.Count == 1 && m_columns.Columns[0].Name == string.Empty))
                m_columns.Width = width;
            else
                m_columns.Width = m_columns.Width + width;

            ColumnHeader col;
            // A single column with an empty name is treated as a placeholder and takes the new
            // title instead of a second column being added.
            if (m_columns.Columns.Count == 1 && m_columns.Columns[0].Name == string.Empty)
                col = m_columns.Columns[0];
            else
                col = m_columns.Columns.Add(title);

            col.Text = title;
            col.Name = title;
            col.Width = width;
            // The control's width follows the total column width, and its height is header plus
            // grid.
            this.Size = new Size(m_columns.Width, m_columns.Height + m_grid.Height);
            return col;
        }

        /// <summary>
        /// Refuses drags that would make a column narrower than 16 pixels, except while columns are
        /// being restored, and repaints the grid during the drag.
        /// </summary>
        private void m_columns_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            if (m_columns.SerialisingColumns == false && e.NewWidth < 16)
                e.Cancel = true;
            m_grid.Refresh();
        }

        /// <summary>
        /// Handler for changes in column width. This makes sure that the widths of all columns are reasonable,
        /// but does not expand any columns. Resizing of the columns is done in the "RecalcMinWidth" function below.
        /// </summary>
        private void m_columns_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Skipped when RecalcMinWidth or other internal code changes widths, since those
            // changes raise this event again.
            if (m_modifying == false)
            {
                if (m_columns.SerialisingColumns == false)
                {
                    // Make sure the widths are reasonable - if we are not deserialising
                    foreach (ColumnHeader header in Columns)
                    {
                        if (header.Width < 16)
                        {
                            header.Width = 16;
                        }
                    }
                }
                // After widths are corrected, all columns are refitted to the strip before
                // repainting.
                RecalcMinWidth();
                m_grid.Invalidate();
            }
        }

        /// <summary>
        /// Work out if there is enough room in the listview header for the entire
        /// number of columns. Change the minimum width required if not (ugly though that is...)
        /// We need to do this because we cannot otherwise tell the ListView class about
        /// columns that aren't showing or the columns will overlap
        /// </summary>
        private void RecalcMinWidth()
        {
            // m_modifying is set so that the width changes below do not call this method again
            // through the width-changed handler.
            m_modifying = true;
            int cols = Columns.Count;
            if (cols <= 0)
            {
                m_modifying = false;
                return; // For some reason we cannot get the column collection (happens sometimes)
            }

            // pos holds each column's left edge, so pos[except_last] is where the last column
            // starts.
            int except_last = cols - 1;
            int[] pos = new int[cols];

            // Find the positions of the columns
            int tot = 0;
            int count;
            for (count = 0; count != cols; ++count)
            {
                pos[count] = tot;
                tot += Columns[count].Width;
            }

            // Available space
            int min_tot = 16 * cols;
            // Each column needs at least 16 pixels, and available_space is what the strip has
            // beyond that.
            int actual_tot = System.Math.Max(m_columns.Width, min_tot);
            int available_space = actual_tot - min_tot;

            // If the left edge of the last column plus 16 goes past the strip, the columns
            // overflow and are scaled down; otherwise only the last column is stretched to the
            // strip's right edge.
            int last_col_size = pos[except_last]; // Need this as the last column might not touch the end of the header strip

            // A strip too narrow for 16 pixels per column sets every column to the minimum.
            if (available_space <= 0)
            {
                foreach(ColumnHeader header in Columns)
                {
                    header.Width = 16;
                }
                m_modifying = false;
                return;
            }


            {
                // Just don't include the last column, unless the free space ends up beyond its right hand...
                if (last_col_size + 16 > actual_tot)
                {
                    // Recalculate available positions for the columns, allowing
                    // for the proportion of the column after the minimum width is added.
                    double[] additional_space_desired = new double[cols];
                    double tot_addition = 0;
                    for (int i = 0; i != cols; ++i)
                    {
                        // Each column's share of the spare space is proportional to how far it is
                        // wider than 16 pixels.
                        double width_add = System.Math.Max(Columns[i].Width - 16, 0);
                        additional_space_desired[i] = width_add;
                        tot_addition += width_add;
                    }
                    double avspace = available_space;

                    for (int i = 0; i != cols; ++i)
                    {
                        // Example: widths 100, 200 and 60 in a 300-pixel strip give excesses 84,
                        // 184 and 44, totalling 312, with 252 spare; the new widths become 16+67,
                        // 16+148 and 16+35+2, which is 83, 164 and 53.
                        int addWidth = (int)(additional_space_desired[i] / tot_addition * avspace);
                        // The last column gets cols / 2 + 1 extra pixels, which is 2 for three
                        // columns.
                        int lastfix = i == except_last ? cols / 2 + 1 : 0; // Make sure we have an indication of there being another column somehow
                        Columns[i].Width = 16 + addWidth + lastfix;
                    }
                }
                else
                {
                    // The last column stretches to the strip's edge plus one pixel; for example
                    // columns 100, 100 and 50 in a 300-pixel strip make the last one 101.
                    Columns[cols - 1].Width = actual_tot - last_col_size + 1;
                }
            }

            m_modifying = false;
        }
        /// <summary>
        /// Keeps the columns fitted to the strip by giving any change in strip width to the name
        /// column; for example a strip growing from 300 to 350 adds 50 pixels to it.
        /// </summary>
        private void m_columns_Resize(object sender, EventArgs e)
        {
            if (m_prev_name_column_width != -1)
            {
                int diff = m_columns.Width - m_prev_name_column_width;
                int nameWidth = Columns[m_name_column].Width + diff;
                Columns[m_name_column].Width = nameWidth;
                m_prev_name_column_width = System.Math.Max(m_columns.Width, 16);
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Each wheel event scrolls exactly one row, whatever its size: forward moves up and back
        /// moves down, with FixUpScroll clamping at both ends.
        /// </summary>
        private void m_grid_MouseWheel(object sender, MouseEventArgs e)
        {
            int delta = e.Delta > 0 ? -1 : 1;
            m_first_element += delta;
            FixUpScroll();
            Invalidate();
        }
        /// <summary>
        /// Shared by the grid and, through KeyUpEvent, the scroll bar; keys are acted on when
        /// released.
        /// </summary>
        private void m_grid_KeyUp(object sender, KeyEventArgs e)
        {
            KeyPressed(e.KeyCode);
        }
        /// <summary>
        /// Called by keyboard sink
        /// </summary>
        /// <param name="key"></param>
        public void KeyPressed(Keys key)
        {
            // Every key, handled or not, ends with FinishedUpdating below.
            switch (key)
            {
                // MoveSelectionBy already scrolls to the selection; the extra FixUpScroll clamps
                // again and raises Scrolled.
                case Keys.Down: // Down arrow
                    MoveSelectionBy(1);
                    FixUpScroll();
                    break;
                case Keys.Up: // Up arrow
                    MoveSelectionBy(-1);
                    FixUpScroll();
                    break;
                // Passing the full count is clamped in MoveSelectionBy, so Home selects row 0 and
                // End the last row.
                case Keys.Home:
                    MoveSelectionBy(-m_entries.Count);
                    break;
                case Keys.End:
                    MoveSelectionBy(m_entries.Count);
                    break;
                // Pages by the number of partly visible rows, for example 5 rows in a 100-pixel
                // grid.
                case Keys.PageUp:
                    MoveSelectionBy(-NumVisibleRows);
                    break;
                case Keys.PageDown:
                    MoveSelectionBy(NumVisibleRows);
                    break;
                // Clears the selection through the setter, which has no effect while the grid is
                // modifying itself.
                case Keys.Escape:
                    Selection = null;
                    break;
                case Keys.Delete:
                    {
                        m_interface.DeletePressed();
                        break;
                    }
                case Keys.F2:
                    {
                        EditName();
                        break;
                    }
                // Plus, minus and the horizontal arrows expand, collapse or move through the tree
                // from the selected row.
                case Keys.Add:
                case Keys.Subtract:
                case Keys.Left:
                case Keys.Right:
                    {
                        m_grid_KeyExpansionFunc(key);
                        break;
                    }
            }

            // Lets the interface act on any changes made by the key.
            m_interface.FinishedUpdating();
        }


        /// <summary>
        /// Applies tree keys to the selected entry. Plus expands, minus collapses, Right expands or
        /// steps into the first child, and Left collapses or steps up to the parent row. Expansion
        /// changes are saved on the item and the list is rebuilt.
        /// </summary>
        private void m_grid_KeyExpansionFunc(Keys key)
        {
            EntryT<SavedType> entry = GetSelectedEntry();
            if (entry == null)
                return;

            // Do we up the expansion?
            bool expanding = false;

            // Can we even expand?
            bool isExpandable = entry.IsExpandable;
            // Only expandable entries count as expanded, so the later cases test one flag.
            bool isExpanded = isExpandable && entry.IsExpanded;


            switch (key)
            {
                case Keys.Add:
                    // If we can, expand
                    if (isExpandable && isExpanded == false)
                    {
                        entry.IsExpanded = true;
                        expanding = true;
                    }
                    break;
                case Keys.Subtract:
                    // If we can, contract
                    if (isExpandable)
                    {
                        if (isExpanded)
                        {
                            entry.IsExpanded = false;
                            expanding = true;
                        }
                    }
                    break;
                case Keys.Right:
                    // As for the '+' case, but also select the first child if the selection is open
                    if (isExpandable)
                    {
                        if (isExpanded)
                        {
                            // On an open group with children, the row after it is taken to be the
                            // first child; nothing happens on the last row.
                            if (m_selection < m_entries.Count - 1)
                            {
                                LcOpGroupItem nodeAsGroup = entry.ItemT as LcOpGroupItem;
                                if (nodeAsGroup != null)
                                {
                                    if (nodeAsGroup.GetNumChildren() > 0)
                                    {
                                        // Assigning Selection raises SelectionChanged but does not
                                        // scroll the new row into view.
                                        Selection = GetRowEntry(m_selection + 1).ItemT;
                                    }
                                }
                            }
                        }
                        else
                        {
                            entry.IsExpanded = true;
                            expanding = true;
                        }
                    }
                    break;
                case Keys.Left:
                    // Reverse semantics here: if we are expanded, then contract; if not, select the parent
                    if (isExpanded)
                    {
                        if (isExpandable)
                        {
                            entry.IsExpanded = false;
                            expanding = true;
                        }
                    }
                    else
                    {
                        // Walks backwards through the rows above until it finds the row holding
                        // the parent item; no match leaves the selection as it was.
                        int prev = m_selection - 1;
                        LcOpGroupItem parent = entry.Item.GetParent();

                        while (parent != null
                                && prev >= 0)
                        {
                            SavedType prevEnt = GetRowEntry(prev).ItemT;

                            if (LcOpSavedItem.nwRefsEqual(prevEnt, parent))
                            {
                                Selection = prevEnt;
                                break;
                            }
                            --prev;
                        }
                    }
                    break;
            }

            // The entry comes from GetRowEntry and is a fresh object, so the new state is stored
            // on the item, where MakeFolderEntry reads it, and Update rebuilds the rows.
            if (expanding)
            {
                // We need to send a notification so that we can update the expanded status in the
                // saved item itself.
                LcOpSavedItem.GuiState state = isExpanded ? LcOpSavedItem.GuiState.SAVED_GUI_STATE_COLLAPSED
                                                            : LcOpSavedItem.GuiState.SAVED_GUI_STATE_EXPANDED;
                // isExpanded is the state before the key, so the stored state is its opposite:
                // collapsing stores collapsed and expanding stores expanded.
                entry.Item.SetGuiExpanded(state);
                Update();
            }
        }

        /// <summary>
        /// Mouse movement is forwarded to DragMove only while a left or right press recorded in
        /// MouseDown is still active.
        /// </summary>
        private void m_grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_dragbutton != MouseButtons.None)
                DragMove(e.Location);
        }

        /// <summary>
        /// A left or right press records the button, the start point and the entry under it, so a
        /// drag can start or be treated as a click on release.
        /// </summary>
        private void m_grid_MouseDown(object sender, MouseEventArgs e)
        {
            // A second button press while dragging cancels the drag
            if (IsDragging() || IsPendingDrag())
            {
                CancelDrag();
                return;
            }

            // Other buttons are ignored; a press on empty space records a null item because
            // GetRowAt returns -1.
            switch (e.Button)
            {
                case MouseButtons.Left:
                case MouseButtons.Right:
                    m_dragbutton = e.Button;
                    m_dragstart = e.Location;
                    m_drag_item = GetRowEntry(GetRowAt(e.Location));
                    break;
            }
        }

        /// <summary>
        /// Release either finishes a drag or handles a normal click, but not both. A right-button
        /// drag opens the drop menu, a left-button drag moves at once, and a click selects, toggles
        /// or edits through ClickRow.
        /// </summary>
        private void m_grid_MouseUp(object sender, MouseEventArgs e)
        {
            // Is this the conclusion of a drag?
            if (IsDragging())
            {
                Point pt = e.Location;
                int landed_row = GetRowAt(pt);
                // Which part of the row the cursor is in decides between child and sibling drops
                // in DoDragDrop.
                eGridRowPart bar_section = GetRowPart(pt.Y);
                // Don't immediately release capture ... since we're returning from a dialog - always an odd interaction

                if (e.Button == MouseButtons.Right)
                    DoDragDropPopup(landed_row, bar_section);
                else
                    DoDragDrop(landed_row, false, bar_section);
            }
            else
            {
                // A press that never became a drag is cleared before the click is handled.
                if (IsPendingDrag()) // Drag was cancelled
                    CancelDrag();


                // Normal mouse click processing
                int current = GetRowAt(e.Location);

                m_grid.Focus();
                ClickRow(current, e);

                // The release is also passed to the base class as a generic mouse-up event.
                NWMouseArgs nmargs = WinformsBridge.DefineMouseEvent(m_grid, e);
                nmargs.Type = NWMouseArgs.EventType.eUP;
                base.OnMouseEvent(nmargs);
                m_interface.FinishedUpdating();
            }
        }
        /// <summary>
        /// Handles a click on an absolute row. On the name column, a left click in the expander
        /// toggles expansion, and a left click on the selected row starts editing. Otherwise the
        /// row is selected, visible enabled check boxes are toggled, and the clicked column is left
        /// for IdleUpdate. A click below the last row clears the selection.
        /// </summary>
        private void ClickRow(int current_row, MouseEventArgs e)
        {
            // Work out what we clicked...
            EntryT<SavedType> current_selection = GetRowEntry(current_row);
            // current_selection is non-null whenever current_row is valid, unless the entries are
            // being rebuilt.
            if (current_row != -1)
            {
                int column_index = GetColumnIndex(e.X);

                bool left = e.Button == MouseButtons.Left;

                // Expand and edit hits apply only to left clicks in the name column.
                if (left && column_index == m_name_column)
                {
                    // Check for expansion button press
                    int text_pos = e.X - m_grid.Location.X - current_selection.Depth * 12;
                    // Each tree level indents 12 pixels and the expander is the first 12 pixels;
                    // for example at depth 2 a click at x = 30 gives a text position of 6 and
                    // toggles.
                    if (current_selection.IsExpandable)
                    {
                        if (text_pos >= 0 && text_pos < 12)
                        {
                            // Toggle the expansion state of this row
                            SavedType sit = current_selection.ItemT;
                            LcOpSavedItem.GuiState new_state = current_selection.IsExpanded ? LcOpSavedItem.GuiState.SAVED_GUI_STATE_COLLAPSED
                                                                                             : LcOpSavedItem.GuiState.SAVED_GUI_STATE_EXPANDED;
                            sit.SetGuiExpanded(new_state);

                            Update();
                            return;
                        }
                    }

                    // A second left click on the already selected row's name starts editing
                    // instead of reselecting it.
                    if (current_row == m_selection)
                    {
                        EditName();
                        return;
                    }
                }


                // We're not in the tree editing collapsiblity: just do the proper selection thing
                Selection = current_selection.ItemT;

                // Toggling is for left clicks only; the column Tag decides which check-box
                // renderer computes the new value.
                if (left && column_index != -1)
                {
                    // If we are a check-box column, toggle the state.
                    Type celltype = (Type)Columns[column_index].Tag;
                    // Only cells that are both shown and enabled can be toggled; a null value
                    // starts from false or Unchecked.
                    GridElement data = (GridElement)(GetCellValue(current_row, column_index));
                    if (data != null
                        && data.Hidden == false
                        && data.Disabled == false)
                    {
                        // Text and tree columns fall through these tests, so clicking them only
                        // selects the row.
                        if (celltype == typeof(bool))
                            data.Value = m_bool_checkbox.Toggle((bool)(data.Value ?? false));
                        else if (celltype == typeof(NWCheckState))
                            data.Value = m_tri_checkbox.Toggle((NWCheckState)(data.Value ?? NWCheckState.Unchecked));
                    }
                }
                // Need to tell the grid about the changed datas.
                m_column_changed = column_index;
            }
            else
            {
                // Clicking below the last row clears the selection.
                Selection = default(SavedType);
            }
            // The right-click notice goes out whether or not a row was hit, with the default item
            // for empty space.
            if (e.Button == MouseButtons.Right)
            {
                // Provide a notification of right click.
                IUpdateGridEx<SavedType> mgx = Interface as IUpdateGridEx<SavedType>;
                if (mgx != null)
                    mgx.RightClick(current_selection == null ? default(SavedType) : current_selection.ItemT);
            }
        }
        /// <summary>
        /// Finds the column under an x position from the header widths; for example widths 120, 45
        /// and 45 put x = 130 in column 1. Positions past the total header width give -1, even
        /// inside the stretched part of the last column.
        /// </summary>
        private int GetColumnIndex(int xpos)
        {
            if (xpos < 0)
                return -1;
            int pos = 0;
            for (int i = 0; i != Columns.Count; ++i)
            {
                pos += m_columns.Columns[i].Width;
                if (pos > xpos)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Adds a column of the given type and returns its index. Its Tag records the cell value
        /// type that painting and clicks switch on: bool, NWCheckState, string, or null for the
        /// tree column. Check-box columns start 45 pixels wide and the others 120.
        /// </summary>
        public int AddColumn(string title, eColumnType type)
        {
            Type celltype = null;
            int width = -1;
            ColumnHeader col = null;
            // The switch sets the cell type and default width; any other enum value throws before
            // a column is created.
            switch (type)
            {
                case eColumnType.CheckBox:
                    celltype = typeof(bool);
                    width = 45;
                    break;
                case eColumnType.CheckBoxTriState:
                    celltype = typeof(NWCheckState);
                    width = 45;
                    break;
                case eColumnType.Text:
                    col = new ColumnHeader();
                    celltype = typeof(string);
                    width = 120;
                    break;
                case eColumnType.Tree:
                    celltype = null;
                    width = 120;
                    break;
                default:
                    throw new ArgumentException("Unrecognised column type");
            }

            // Replaces the header built in the Text case with the one created or reused by
            // MakeCommonColumnProps.
            col = MakeCommonColumnProps(title, type, width);

            // The strip and grid minimum widths grow by 16 pixels per column, matching the
            // smallest width each column is allowed.
            m_columns.MinimumSize = new Size(m_columns.Columns.Count * 16,
                                            20);
            m_grid.MinimumSize = new Size(m_columns.MinimumSize.Width, m_grid.MinimumSize.Height);

            // The returned index is the new column's position, or 0 when a single placeholder
            // column was reused.
            int retcol = m_columns.Columns.Count - 1;
            col.Tag = celltype;
            return retcol;
        }

        /// <summary>
        /// Builds a folder entry for the selected row, or returns null when there is no selection.
        /// </summary>
        public EntryT<SavedType> GetSelectedEntry()
        {
            int selrow = GetSelectedRow();
            return GetRowEntry(selrow);
        }

        /// <summary>
        /// Returns the selected absolute row, dropping a stale index past the end to -1 first, so
        /// callers get -1 or a valid row.
        /// </summary>
        public int GetSelectedRow()
        {
            // Due to idle time / other issues, the selection may have changed since the last repaint.
            // So check against limit here.
            if (m_selection >= m_entries.Count)
                m_selection = -1;
            int selrow = m_selection;
            return selrow;
        }

        /// <summary>
        /// Indicates that the selected element has changed
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Indicates that the grid has been scrolled
        /// </summary>
        public event EventHandler Scrolled;
        #endregion

        #region Modifiers
        /// <summary>
        /// Rebuilds the entry list from the interface and keeps the same item selected if it is
        /// still present. It then clamps scrolling, refills the visible cells and repaints.
        /// SelectionChanged is raised only when the selected item has gone.
        /// </summary>
        public void Update()
        {
            m_modifying = true;
            // Keep hold of the previously selected item ....
            m_rebuilding = true;
            // Captured before the rebuild so the item can be found again at its new index.
            SavedType selected = Selection;

            // Update the grid's displayed datas. This might change the selection status
            // of the underlying grid.
            if (m_interface == null)
                throw new InvalidOperationException("Interface needs to be set before any updates on grid");

            // m_rebuilding is true during this call, so GetRowEntry returns null until it is
            // cleared.
            m_entries.Update();

            // With no previous selection the old index is kept, and GetSelectedRow resets it later
            // if it is out of range.
            if (selected != null)
                m_selection = m_entries.IndexOf(selected);
            m_rebuilding = false;


            // The old selected item is no longer in the entries, so listeners are told.
            if (selected != null && Selection == null)
            {
                // The previously selected object has become unselected
                // ... we need to send a selection notification here because the
                // selection does not (necessarily) change inside the main part
                // of the control.
                if (SelectionChanged != null)
                    SelectionChanged(this, new EventArgs());
            }

            // FixUpScroll clears m_modifying when it finishes, so later steps in Update run with
            // the flag clear.
            FixUpScroll();

            // FixUpScroll has already called UpdateDatas; this second call refills the cells once
            // more.
            this.UpdateDatas();

            m_modifying = false;
            m_grid.Invalidate();

            // Called last so the interface sees the rebuilt rows and selection.
            m_interface.FinishedUpdating();
        }

        #endregion

        #region General status
        /// <summary>
        /// Set the interface to be used to modify the underlying datas
        /// </summary>
        public IUpdateGrid<SavedType> Interface
        {
            get
            {
                return m_interface;
            }
            // The interface can be set only once, and setting it builds the Entries list and
            // element resolver from it.
            set
            {
                // A null interface is refused by throwing NullReferenceException.
                if (value == null)
                    throw new NullReferenceException();
                if (m_interface != null)
                    throw new InvalidOperationException("Cannot change the interface on a grid once added");

                m_interface = value;
                m_elements = value.GetElementInterface();
                // m_entries does not exist until this point, so methods that read m_entries need
                // the interface to be set first.
                m_entries = new Entries<SavedType>(value);
            }
        }
        #endregion

        #region Ordinary user-driven update / recalc


        /// <summary>
        /// Same as Update; there is no lighter rebuild.
        /// </summary>
        public void Rebuild()
        {
            Update();
        }

        /// <summary>
        /// Repaints only the inner grid, not the header strip or scroll bar.
        /// </summary>
        public void Invalidate()
        {
            m_grid.Invalidate();
        }
        #endregion

        #region Dragging

        /// <summary> Is a drag, or a pending drag, in progress? </summary>
        private bool IsDraggingAny()
        {
            return IsDragging() || IsPendingDrag();
        }

        /// <summary>
        /// m_is_dragging is cleared only by CancelDrag.
        /// </summary>
        private bool IsDragging()
        {
            return m_is_dragging; // Drag set in mouse-move
        }

        /// <summary>
        /// Pending means a row was pressed but the drag has not started; a press on empty space
        /// stores no item and is never pending.
        /// </summary>
        private bool IsPendingDrag()
        {
            return m_drag_item != null
                && m_is_dragging == false;
        }

        /// <summary>
        /// Decides where the dragged item may go relative to the target: same item, none, child,
        /// sibling, or either. It also sets canCopy and m_can_move from the interface.
        /// </summary>
        private eDragDropPossible DragPossible(EntryT<SavedType> dragging, EntryT<SavedType> target, out bool canCopy)
        {
            // Both permissions start true and stay true unless the optional extended interface
            // says otherwise.
            canCopy = true;
            m_can_move = true;
            if (dragging == null || target == null)
                return eDragDropPossible.eNONE;

            SavedType item = dragging.ItemT;
            SavedType target_item = target.ItemT;
            if (item == null || target_item == null)
                return eDragDropPossible.eNONE;

            // Dropping on itself gives eSAME, which DoDragDrop then treats as nothing to do.
            if (NWBase.nwRefsEqual(item, target_item))
                return eDragDropPossible.eSAME;

            // An item cannot be dropped inside itself
            for (LcOpGroupItem parent = target_item.GetParent(); parent != null; parent = parent.GetParent())
            {
                // The target's ancestors are checked so that a group cannot be dropped into its
                // own subtree.
                if (NWBase.nwRefsEqual(parent, item))
                    return eDragDropPossible.eNONE;
            }

            // Let the interface restrict the operation
            IUpdateGridEx<SavedType> mgx = m_interface as IUpdateGridEx<SavedType>;
            if (mgx != null)
            {
                bool can_move = true;
                bool can_copy = true;
                // The interface can change the permissions only when CanDrag returns true; if both
                // are refused the drop is impossible.
                if (mgx.CanDrag(item, target_item, ref can_move, ref can_copy))
                {
                    canCopy = can_copy;
                    m_can_move = can_move;
                    if (can_copy == false && can_move == false)
                        return eDragDropPossible.eNONE;
                }
            }

            bool as_child = false;
            bool as_sibling = false;

            // Child placement needs the target to be a group that accepts the dragged item's
            // runtime type.
            LcOpGroupItem group = target_item as LcOpGroupItem;
            if (group != null && group.CanAddType(item.GetType()))
                as_child = true;

            // Sibling placement needs the target's parent to accept the type, so top-level targets
            // with no parent allow no sibling drop.
            LcOpGroupItem parent_group = target_item.GetParent();
            if (parent_group != null && parent_group.CanAddType(item.GetType()))
                as_sibling = true;

            // Both allowed gives eCHILD_OR_SIBLING, which DoDragDrop narrows by where in the row
            // the drop landed.
            if (as_child)
                return as_sibling ? eDragDropPossible.eCHILD_OR_SIBLING : eDragDropPossible.eCHILD_ONLY;
            return as_sibling ? eDragDropPossible.eSIBLING_ONLY : eDragDropPossible.eNONE;
        }

        /// <summary>
        /// Clears all drag state on this grid and the shared drop-menu state, stopping the timer
        /// and releasing mouse capture. It can be called when no drag is active.
        /// </summary>
        private void CancelDrag()
        {
            m_scroll_timer.Stop();
            m_dragbutton = MouseButtons.None;
            m_drag_item = null;
            m_is_dragging = false;
            // Capture is released only if held.
            if (m_grid.Capture)
                m_grid.Capture = false;

            /// Reset the cursor because sometimes the controls behind it don't (always) change
            System.Windows.Forms.Cursor.Current = Cursors.Arrow;

            // The statics are cleared even if another grid set them.
            GridStatics.s_dragging_grid = null;
            GridStatics.s_drop_row = -1;
        }

        /// <summary>
        /// Performs a finished drag onto an absolute row, moving or copying the dragged item under
        /// one kernel lock. It is called for left-button drops, and from the drop menu through the
        /// shared weak reference. It always ends by cancelling the drag and calling
        /// FinishedUpdating, including when there is no drag or target.
        /// </summary>
        public void DoDragDrop(int targetRow, bool copy, eGridRowPart barsection)
        {
            if (IsDragging())
            {
                // If the target row is not -1, we need to verify if we can add here.
                if (targetRow != -1)
                {
                    // A valid target row is assumed to yield an entry here.
                    EntryT<SavedType> target = GetRowEntry(targetRow);
                    LcOpSavedItem targsi = target.ItemT;

                    // A dragged entry whose item has become null ends the drag with nothing
                    // changed.
                    SavedType source = m_drag_item.ItemT;
                    if (source == null)
                    {
                        CancelDrag();
                        m_interface.FinishedUpdating();
                        return;
                    }

                    // Is the dragging possible?
                    bool can_copy;
                    // m_can_move is set again here, so a move refused by the interface is blocked
                    // on the next line.
                    eDragDropPossible possible = DragPossible(m_drag_item, target, out can_copy);
                    if (copy == false && m_can_move == false)
                        possible = eDragDropPossible.eNONE;

                    // The lock is labelled with a move or copy text that includes the target's
                    // name.
                    string resid = NWString.GetResString(copy == true ? "GenericGUI_CopyGridElement{0}" : "GenericGUI_MoveGridElement{0}");
                    string message = string.Format(resid, targsi.GetName());

                    // Either add or move the object. We send a single notification in this thing, though (hopefully) it
                    // carries out a number of operations
                    using (new KernelLock(Interface.GetState(), message))
                    {
                        // For a child drop the index stays 0, so the item becomes the target
                        // group's first child.
                        int new_index = 0;

                        // A drop in the centre part of the row makes the item a child, and the top
                        // or bottom part makes it a sibling.
                        if (possible == eDragDropPossible.eCHILD_OR_SIBLING)
                        {
                            if (barsection == eGridRowPart.eCENTER)
                                possible = eDragDropPossible.eCHILD_ONLY;
                            else
                                possible = eDragDropPossible.eSIBLING_ONLY;
                        }
                        // For a sibling drop the target's parent becomes the destination; for
                        // example a drop on the bottom part of the child at index 2 inserts at
                        // index 3, after it.
                        if (possible == eDragDropPossible.eSIBLING_ONLY)
                        {
                            LcOpGroupItem sibling = targsi.GetParent();
                            new_index = sibling.FindChild(targsi);
                            targsi = sibling;

                            // eTOP keeps the target's own index, so the item goes before it.
                            if (barsection == eGridRowPart.eBOTTOM)
                                new_index += 1;
                        }
                        else if (possible != eDragDropPossible.eCHILD_ONLY)
                        {
                            // eNONE and eSAME end the drag here without changes; the lock is
                            // released when the using block exits.
                            CancelDrag();
                            m_interface.FinishedUpdating();
                            return;
                        }

                        ISavedItemElement<SavedType> srvc_interface = Interface.GetElementInterface();
                        // A copy inserts a duplicate and leaves the selection alone, while a move
                        // re-inserts the original and selects it.
                        if (copy)
                        {
                            source = (SavedType)(source.Copy());
                            srvc_interface.InsertItem(targsi as LcOpGroupItem, new_index, source);
                        }
                        else
                        {
                            srvc_interface.MoveItem(targsi as LcOpGroupItem, new_index, source);
                            Selection = source;
                        }
                    }
                }
            }
            // Runs on every path that did not return early.
            CancelDrag();
            m_interface.FinishedUpdating();
        }

        // ****************************************************************
        // Scroll timer tick while dragging
        void m_scroll_timer_Tick(object sender, EventArgs e)
        {
            // Work out the offset of the mouse location
            int mouseY = System.Windows.Forms.Cursor.Position.Y;
            // The cursor position is in screen coordinates, so the grid's client area is converted
            // to screen coordinates too.
            Rectangle grect = m_grid.RectangleToScreen(m_grid.ClientRectangle);


            // overscroll is the signed distance in pixels above the top (negative) or below the
            // bottom (positive); it stays 0 while the cursor is over the grid.
            int overscroll = 0;
            if (mouseY < grect.Y)
            {
                // Above top of control
                overscroll = mouseY - grect.Y;
            }
            else if (mouseY > grect.Bottom)
            {
                // Under bottom of control
                overscroll = mouseY - grect.Bottom;
            }

            // Nothing scrolls while the cursor is over the grid.
            if (overscroll == 0)
                return;

            bool backscroll = overscroll < 0;
            // Rows per tick grow with the log of the distance, using integer division by 8 first:
            // 15 pixels give 0 rows, 16 to 55 give 1, 56 to 159 give 2, and 160 or more give 3 or
            // more.
            int scrollval = (int)(System.Math.Log(System.Math.Abs(overscroll) / 8 + 1));
            if (backscroll)
                scrollval = -scrollval;
            m_first_element += scrollval;

            FixUpScroll();
            Invalidate();
            m_interface.FinishedUpdating();
        }

        /// <summary>
        /// Creates the shared drop menu once and binds its move and copy commands to GridMenuDrop.
        /// The menu and its enable states live in static fields, so all grids share one menu.
        /// </summary>
        private static IMenu GetDropMenu()
        {
            // The menu is built only the first time, by whichever grid asks first.
            if (GridStatics.s_drop_menu == null)
            {
                // Build the drop menu

                ICommandManager manager = NWForm.ApplicationMainWnd.CommandManager;

                // The menu and commands come from the command layout loaded in the constructor.
                GridStatics.s_drop_menu = manager.GetMenu("SavedItemsGrid_ContextMenu");

                {
                    // Commands go through GridMenuDrop and the IGridBase weak reference, so the
                    // handlers bound on first use work for whichever grid opened the menu.
                    ICommand cur = manager.GetCommand("SavedItemsGrid_MoveHere");
                    cur.ClickHandler = new NWCommandEventHandler(delegate(ICommand e) { Grid<SavedType>.GridMenuDrop(false); });
                    cur.UpdateHandler = delegate(ICommand nmcommand) { nmcommand.Enabled = GridStatics.s_can_move; };
                }

                // We also want a copy command, even if it can't do anything.
                {
                    ICommand cur = manager.GetCommand("SavedItemsGrid_CopyHere");
                    cur.ClickHandler = new NWCommandEventHandler(delegate(ICommand e) { Grid<SavedType>.GridMenuDrop(true); });
                    cur.UpdateHandler = delegate(ICommand nmcommand) { nmcommand.Enabled = GridStatics.s_can_copy; };
                }
            }
            return GridStatics.s_drop_menu;
        }
        /// <summary>
        /// Runs a menu-chosen drop on the grid that opened the menu, using the stored row and row
        /// part; nothing happens if that grid has been collected or its reference cleared.
        /// </summary>
        private static void GridMenuDrop(bool copy)
        {
            // A weak reference lets the shared menu point to a grid without keeping that grid
            // alive.
            IGridBase dgrid = GridStatics.s_dragging_grid != null ? (IGridBase)GridStatics.s_dragging_grid.Target : null;
            if (dgrid != null)
                dgrid.DoDragDrop(GridStatics.s_drop_row, copy, GridStatics.s_drop_row_part);
        }
        /// <summary>
        /// Puts the item directly after the target among the target's parent's children, inserting
        /// or moving it, and returns the service's result. It needs the target to have a parent.
        /// </summary>
        private bool MoveAsSibling(SavedType target, SavedType item, bool copy)
        {
            LcOpGroupItem parent = target.GetParent();
            // The item goes at the target's index plus one, right after it.
            int child_index = parent.FindChild(target);

            ISavedItemElement<SavedType> service = Interface.GetElementInterface();
            if (copy)
            {
                return service.InsertItem(parent, child_index + 1, item);
            }
            else
                return service.MoveItem(parent, child_index + 1, item);
        }
        /// <summary>
        /// Ends a right-button drag by saving the drop details in shared fields, setting the move
        /// and copy command states, and showing the drop menu at the cursor. The drag stays active
        /// until a menu command calls DoDragDrop.
        /// </summary>
        private void DoDragDropPopup(int row, eGridRowPart rowpart)
        {
            // The menu command runs after this method returns, so the grid, row and row part are
            // saved in static fields for it.
            GridStatics.s_dragging_grid = new WeakReference(this);
            GridStatics.s_drop_row = row;
            GridStatics.s_drop_row_part = rowpart;

            // The timer is stopped so the grid does not scroll while the menu is open.
            m_scroll_timer.Stop();

            bool can_copy;
            eDragDropPossible possible = DragPossible(m_drag_item, GetRowEntry(row), out can_copy);


            // Move is offered only when some placement is possible and the interface allows
            // moving; copy is offered only when placement is possible and copying is allowed.
            GridStatics.s_can_move = possible != eDragDropPossible.eNONE && m_can_move;
            GridStatics.s_can_copy = possible == eDragDropPossible.eNONE ? false : can_copy;

            // Update any commands so they behave appropriately
            ((NWCommandManager)NWForm.ApplicationMainWnd.CommandManager).UpdateCommands();

            // The commands' enable states were refreshed on the line before, so the menu opens
            // with the right items enabled.
            IMenu popup_menu = GetDropMenu();
            popup_menu.Show(System.Windows.Forms.Cursor.Position);
        }
        private static int MOUSE_DRAG_THRESHOLD = 3;



        /// <summary>
        /// Maps a y position to a drop zone inside its 22-pixel row.
        /// </summary>
        private eGridRowPart GetRowPart(int yoffs)
        {
            // Work out the correct section in the row.
            // The row is split into quarter-height sections; the top and bottom one
            // represent an insertion BEFORE (top) or AFTER (bottom) the given item.
            // The central sections invoke insertion of the dragged item CHILD of the target item.
            int offs_in_row = yoffs % 22;
            // Offsets 0–4 give section 0 (top), 15–19 give section 3 (bottom), and 5–14 and 20–21
            // give the centre.
            int section_in_row = offs_in_row / QUATER_HEIGHT;

            switch (section_in_row)
            {
                case 0:
                    return eGridRowPart.eTOP;
                case 3:
                    return eGridRowPart.eBOTTOM;
                default:
                    return eGridRowPart.eCENTER;
            }
        }

        /// <summary>
        /// When the grid is disposed, any shared drop state that points to this grid is cleared, so
        /// a later menu command finds no grid, and the entry list is released.
        /// </summary>
        private void m_grid_Disposed(object sender, EventArgs e)
        {
            if (GridStatics.s_dragging_grid != null
                && object.ReferenceEquals(GridStatics.s_dragging_grid.Target, this))
            {
                GridStatics.s_dragging_grid = null;
                GridStatics.s_drop_row = -1;
            }

            // m_entries is null if the interface was never set.
            if (m_entries != null)
                m_entries.Dispose();
        }

        #endregion
    }
}
