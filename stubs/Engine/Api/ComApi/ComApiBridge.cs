// Engine stand-in: Autodesk.Pelvotor.Api.ComApi.ComApiBridge, the way from the .NET API to the COM
// API's state of the active document.
namespace Autodesk.Pelvotor.Api.ComApi
{
    public static class ComApiBridge
    {
        private static readonly Interop.ComApi.InwOpState10 s_state = new Interop.ComApi.InwOpState10();

        public static Interop.ComApi.InwOpState10 State { get { return s_state; } }
    }
}
