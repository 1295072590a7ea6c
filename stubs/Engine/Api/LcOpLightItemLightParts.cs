// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightItemLightParts, which parts of a light an
// edit changes. The light view model passes 0x100 (general), 0x200 (position) and 0x400 (target,
// direction) as numbers; the filter colour and render (lamp colour) parts by name.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    [Flags]
    public enum LcOpLightItemLightParts
    {
        FILTER_COLOR = 0x800,
        LIPart_Render = 0x1000
    }
}
