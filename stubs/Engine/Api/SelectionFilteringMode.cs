// Engine stand-in: host API SelectionFilteringMode (Api.Interop), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum SelectionFilteringMode { Disabled, None, And, Any, Off = Disabled, NoFiltering = None }
}
