// Engine stand-in: Autodesk.Pelvotor.Api.KeyModifiers, the keys held during a view's input event.
using System;

namespace Autodesk.Pelvotor.Api
{
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        ShiftKeyIsDown = 1,
        ControlKeyIsDown = 2,
        AltKeyIsDown = 4,
        SpaceKeyIsDown = 8
    }
}
