// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUtility, the names of the takeoff database's tables and
// columns (those of the Api.Takeoff tables), the database name of a table kind, and the SQL functions the
// engine gives the takeoff's queries.
using System;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUtility
    {
        public const string ConfigTableIDColumnName = "ID";
        public const string ConfigTableNameColumnName = "Name";
        public const string ConfigTableDescriptionColumnName = "Description";
        public const string ConfigTableParentColumnName = "Parent";
        public const string ConfigTableWBSColumnName = "WBS";
        public const string ConfigTableRBSColumnName = "RBS";
        public const string ConfigTableCommentColumnName = "Comment";
        public const string ConfigTableCatalogIdColumnName = "CatalogId";
        public const string ItemTableIDColumnName = "ID";
        public const string ItemTableNameColumnName = "Name";
        public const string ItemTableDescriptionColumnName = "Description";
        public const string ItemTableStatusColumnName = "Status";
        public const string ItemTableTransparencyColumnName = "Transparency";
        public const string ItemTableLineThicknessColumnName = "LineThickness";
        public const string ItemTableCountSymbolColumnName = "CountSymbol";
        public const string ItemTableCountSizeColumnName = "CountSize";
        public const string StepTableIDColumnName = "ID";
        public const string StepTableNameColumnName = "Name";
        public const string StepTableItemIDColumnName = "ItemId";
        public const string StepResourceTableStepIDColumnName = "StepId";
        public const string StepResourceTableResourceIDColumnName = "ResourceId";
        public const string ObjectTableParentColumnName = "Parent";
        public const string ObjectTableStatusColumnName = "Status";
        public const string ObjectTableCommentColumnName = "Comment";
        public const string ObjectStepTableObjectIDColumnName = "ObjectId";
        public const string ObjectStepTableStepIDColumnName = "StepId";
        public const string ObjectResourceTableObjectStepIDColumnName = "ObjectStepId";
        public const string ObjectResourceTableStepResourceIDColumnName = "StepResourceId";
        public const string MarkupTableName = "TK_Markups";
        public const string MarkupTableObjectIdColumnName = "ObjectId";
        public const string MarkupTableTypeColumnColumnName = "Type";
        public const string MarkupTablePointsColumnColumnName = "Points";
        public const string MarkupTableColorColumnColumnName = "Color";
        public const string MarkupTableTransparencyColumnColumnName = "Transparency";
        public const string MarkupTableStyleColumnColumnName = "Style";
        public const string ColumnVisibilityTableName = "TK_ColumnVisibility";
        public const string ColumnVisibilityTablePanelColumnName = "Panel";
        public const string ColumnVisibilityTableColumnColumnName = "ColumnName";
        public const string ColumnVisibilityTableVisibilityColumnName = "Visible";
        public const string ColumnVisibilityTableWidthColumnName = "Width";
        public const string ResourceHelperTableName = "TK_ResourceHelper";
        /// <summary>SQL function: a model refresh status without its Changed and Deleted flags.</summary>
        public const string RemoveChangedAndDeletedStatusFunc = "tk_remove_changed_deleted";
        /// <summary>SQL function: the item a step resource's step belongs to.</summary>
        public const string GetStepResourceItemId = "tk_step_resource_item_id";

        /// <summary>The name a table has in the database (the names above are the database names).</summary>
        public static string GetDatabaseTableName(string tableName)
        {
            return tableName;
        }

        internal static string ExtraTablesSql()
        {
            return "CREATE TABLE IF NOT EXISTS " + MarkupTableName + " (ID INTEGER PRIMARY KEY, " + MarkupTableObjectIdColumnName + " INTEGER, "
                + MarkupTableTypeColumnColumnName + " INTEGER, " + MarkupTablePointsColumnColumnName + " BLOB, "
                + MarkupTableColorColumnColumnName + " INTEGER, " + MarkupTableTransparencyColumnColumnName + " REAL, "
                + MarkupTableStyleColumnColumnName + " INTEGER); "
                + "CREATE TABLE IF NOT EXISTS " + ColumnVisibilityTableName + " (ID INTEGER PRIMARY KEY, " + ColumnVisibilityTablePanelColumnName + " INTEGER, "
                + ColumnVisibilityTableColumnColumnName + " TEXT, " + ColumnVisibilityTableVisibilityColumnName + " INTEGER, "
                + ColumnVisibilityTableWidthColumnName + " REAL)";
        }

        [SqliteFunction(Name = RemoveChangedAndDeletedStatusFunc, Arguments = 1, FuncType = FunctionType.Scalar)]
        internal sealed class RemoveChangedAndDeletedStatus : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull)
                    return args[0];
                return Convert.ToInt64(args[0]) & ~(long)(Takeoff.ModelRefreshStatus.Changed | Takeoff.ModelRefreshStatus.Deleted);
            }
        }

        internal static void RegisterFunctions()
        {
            SqliteFunction.RegisterFunction(typeof(RemoveChangedAndDeletedStatus));
        }
    }
}
