// Host API stand-in: Autodesk.Pelvotor.Api.Interop.DocumentTakeoffExtensions, between a takeoff table's
// kind and its database name.
using Autodesk.Pelvotor.Api.Takeoff;

// The program names it in Api.Interop.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class DocumentTakeoffExtensions
    {
        public static string ConvertTableEnumToDBTableName(this DocumentTakeoff takeoff, LcTkTableEnum table)
        {
            var t = takeoff.GetTakeoffTable(table);
            return t == null ? null : t.DbTableName;
        }

        public static LcTkTableEnum ConvertDBTableNameToTableEnum(this DocumentTakeoff takeoff, string dbTableName)
        {
            var t = takeoff.GetTakeoffTable(dbTableName);
            if (t == null && string.Equals(dbTableName, LcTkUtility.MarkupTableName, System.StringComparison.OrdinalIgnoreCase)) return LcTkTableEnum.Markup;
            return t == null ? LcTkTableEnum.INVALID : t.TableEnum;
        }
    }
}
