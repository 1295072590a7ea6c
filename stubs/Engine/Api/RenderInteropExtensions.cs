// Engine stand-in: Autodesk.Pelvotor.Api.Interop.RenderInteropExtensions, the renderer's change
// notifications (its elements changed, a light picked in the view, ray tracing failed). The lights
// element stand-in raises LightsElementChanged for the lights it adds, replaces and removes.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class RenderInteropExtensions
    {
        public static event EventHandler<SavedItemChangedEventArgs> BackgroundElementChanged;
        public static event EventHandler<SavedItemChangedEventArgs> ToneMappingElementChanged;
        public static event EventHandler<SavedItemChangedEventArgs> LightsElementChanged;
        public static event EventHandler<SavedItemChangedEventArgs> RenderSettingElementChanged;
        public static event EventHandler LightItemSelectedChanged;
        public static event EventHandler RayTraceOnFail;

        internal static void RaiseLightsElementChanged(SavedItemChangedEventArgs e)
        {
            LightsElementChanged?.Invoke(null, e);
        }

        internal static void RaiseLightItemSelectedChanged()
        {
            LightItemSelectedChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
