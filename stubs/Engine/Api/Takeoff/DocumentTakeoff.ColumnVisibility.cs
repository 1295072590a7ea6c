// Host API stand-in: DocumentTakeoff (partial), the table of the panes' column settings; on first use it joins
// the document's tables, so that its kind finds its database name.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class DocumentTakeoff
    {
        private ColumnVisiblityTable m_column_visibility_table;

        public ColumnVisiblityTable GetColumnVisibilityTable()
        {
            if (m_column_visibility_table == null)
            {
                m_column_visibility_table = new ColumnVisiblityTable(this);
                m_tables.Add(m_column_visibility_table);
            }
            return m_column_visibility_table;
        }
    }
}
