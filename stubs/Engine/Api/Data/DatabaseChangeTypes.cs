// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseChangeTypes, what a change did to a row.
namespace Autodesk.Pelvotor.Api.Data
{
    public enum DatabaseChangeTypes
    {
        InsertedRow,
        UpdatedRow,
        DeletedRow,
        RemoveReference,
    }
}
