// Engine stand-in: the native viewer's navigation mode commands (Autodesk.Pelvotor.OdViewDll.Bridge,
// partial): each makes its navigation tool the engine's current one (LcRmAutoCAM.OnTool).
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class Bridge
    {
        private static readonly Dictionary<ECmdId, Tool> s_mode_tools = new Dictionary<ECmdId, Tool>
        {
            { ECmdId.eOM_MODE_EXAMINE, Tool.NavigateFreeOrbit }, { ECmdId.eOM_MODE_FLY, Tool.NavigateFly },
            { ECmdId.eOM_MODE_ORBIT, Tool.NavigateOrbit }, { ECmdId.eOM_MODE_TURNTABLE, Tool.NavigateConstrainedOrbit },
            { ECmdId.eOM_MODE_WALK, Tool.NavigateWalk },
        };

        private static void DoNavigationModeCmd(ECmdId id)
        {
            Tool tool;
            if (s_mode_tools.TryGetValue(id, out tool))
                Autodesk.Pelvotor.Api.Interop.LcRmAutoCAM.OnTool(tool);
        }
    }
}
