// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ColumnVisibilityTable, the workbook columns' visibility and
// width per panel (the TK_ColumnVisibility table LcTkUtility creates).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class ColumnVisibilityTable : TakeoffTable
    {
        internal ColumnVisibilityTable(DocumentTakeoff takeoff)
            : base(takeoff, LcTkUtility.ColumnVisibilityTableName, LcTkTableEnum.lcLctk_ColumnVisibilityTable)
        {
            Panel = base.Column(LcTkUtility.ColumnVisibilityTablePanelColumnName, "INTEGER");
            Column = base.Column(LcTkUtility.ColumnVisibilityTableColumnColumnName, "TEXT");
            Visibility = base.Column(LcTkUtility.ColumnVisibilityTableVisibilityColumnName, "INTEGER");
            Width = base.Column(LcTkUtility.ColumnVisibilityTableWidthColumnName, "REAL");
        }

        public TakeoffColumnDefinition Panel { get; private set; }
        public new TakeoffColumnDefinition Column { get; private set; }
        public TakeoffColumnDefinition Visibility { get; private set; }
        public TakeoffColumnDefinition Width { get; private set; }
    }
}
