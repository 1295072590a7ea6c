/*
 * Callback contract for reacting to row inserts, deletes and updates, each identified by a row id
 * and a table value.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using Autodesk.Pelvotor.Api.Interop;

    public interface ITKDBResponder
    {
        void OnDatabaseInsert(long rowId, LcTkTableEnum tableName);

        void OnDatabaseDelete(long rowId, LcTkTableEnum tableName);

        void OnDatabaseUpdate(long rowId, LcTkTableEnum tableName);
    }
}
