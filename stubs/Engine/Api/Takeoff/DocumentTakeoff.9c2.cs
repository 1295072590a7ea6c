// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff, the column visibility table of the workbook panes.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class DocumentTakeoff
    {
        private ColumnVisibilityTable m_column_visibility_table;

        public ColumnVisibilityTable GetColumnVisibilityTable()
        {
            if (m_column_visibility_table == null)
                m_column_visibility_table = new ColumnVisibilityTable(this);
            return m_column_visibility_table;
        }
    }
}
