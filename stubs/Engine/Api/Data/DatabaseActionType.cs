// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseActionType, the kind of action (the default, None, for a
// plain edit) a database change event came from.
namespace Autodesk.Pelvotor.Api.Data
{
    public enum DatabaseActionType
    {
        None
    }
}
