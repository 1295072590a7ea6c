// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseChangedAction, what a database transaction was for.
namespace Autodesk.Pelvotor.Api.Data
{
    public enum DatabaseChangedAction
    {
        None,
        Unknown,
        Add,
        Changes,
        Commit,
        ItemsEvaluated,
        Modified,
        Reload,
        Reset,
        Setup
    }
}
