// Engine stand-in: host API SelectionFilteringMode (Api.Clash), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum SelectionFilteringMode { Disabled, None, And, Any, Off = Disabled, NoFiltering = None }
}
