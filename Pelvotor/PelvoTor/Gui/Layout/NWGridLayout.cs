namespace PelvoTor.Gui.Layout
{
    /// <summary>
    /// Grid pane control layout implementation.
    /// </summary>
    /// <example>
    /// <para>To create a 2x2 grid, using the whole available space, with
    /// all rows and columns having equal sizes:</para>
    /// <code>
    /// IControlLayout cl = Layout.AddGridPanel();
    /// cl.LayoutProperties.Dock = DockPosition.Fill;
    /// cl.AddControl(control1);
    /// cl.AddControl(control2);
    /// cl.AddSpacer();
    /// cl.AddSpacer();
    /// </code>
    /// </example>
    /// <seealso cref="PelvoTor.Gui.Logic.LogLayout.AddGridPanel"/>
    public class NWGridLayout : NWControlLayout, PelvoTor.Gui.Interface.IGridLayout
    {
        /// <summary>
        /// Both flags default to false, giving rows and columns sized to their content.
        /// </summary>
        private bool m_equal_rows;
        private bool m_equal_columns;


        /// <summary>
        /// Create a new grid control layout without equalised rows or
        /// columns.
        /// </summary>
        public NWGridLayout() : base(PelvoTor.Gui.Interface.ControlLayoutType.Grid)
        {
        }

        /// <summary>
        /// Create a new grid control layout, with equalised rows and/or
        /// columns on request.
        /// </summary>
        /// <param name="equalColumns">
        /// Whether to have all columns stretch evenly.
        /// </param>
        /// <param name="equalRows">
        /// Whether to have all rows stretch evenly.
        /// </param>
        public NWGridLayout(bool equalColumns, bool equalRows)
            : base(PelvoTor.Gui.Interface.ControlLayoutType.Grid)
        {
            // Only the flags are stored here; the layout engine reads them when sizing.
            EqualColumns = equalColumns;
            EqualRows = equalRows;
        }


        /// <summary>
        /// Whether all columns should have the same width.
        /// </summary>
        /// <remarks>
        /// The width of the largest column will determine the width of all columns
        /// in the layout, if they are equalised.
        /// </remarks>
        public bool EqualColumns
        {
            get { return m_equal_columns; }
            set { m_equal_columns = value; }
        }

        /// <summary>
        /// Whether all rows should have the same height.
        /// </summary>
        /// <remarks>
        /// The height of the tallest row will determine the height of
        /// all rows in the layout, if they are equalised.
        /// </remarks>
        public bool EqualRows
        {
            get { return m_equal_rows; }
            set { m_equal_rows = value; }
        }
    }
}
