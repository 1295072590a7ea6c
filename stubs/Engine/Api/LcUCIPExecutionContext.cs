// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext, where a command was
// started from; the 029 callers pass it by number.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUCIPExecutionContext
    {
    }
}
