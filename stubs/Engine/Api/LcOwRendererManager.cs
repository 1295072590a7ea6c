// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOwRendererManager, which graphics system each
// document draws with. Plain: a document draws with none until one is chosen; the choice is kept
// (by the document's native handle) and read back.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOwRendererManager
    {
        private static readonly Dictionary<IntPtr, LcOpGraphicsSystem> s_systems = new Dictionary<IntPtr, LcOpGraphicsSystem>();

        public static void UpdateGraphicsSystem(PelvoTor.clr.LcOpState state, LcOpGraphicsSystem system)
        {
            s_systems[state.Handle] = system;
        }

        /// <summary>Whether the document draws with the renderer's graphics system.</summary>
        public static bool IsAutodeskGraphicsSystem(PelvoTor.clr.LcOpState state)
        {
            LcOpGraphicsSystem system;
            return state != null && s_systems.TryGetValue(state.Handle, out system) && system == LcOpGraphicsSystem.ElementGraphicsSystem_ARX;
        }
    }
}
