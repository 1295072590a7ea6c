// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.AddInLocation, the places an add-in's command goes
// (flags: callers combine them, e.g. Home | Selection).
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [Flags]
    public enum AddInLocation
    {
        None = 0,
        AddIn = 1,
        Help = 2,
        Home = 4,
        Selection = 8,
        Clash = 16,
        Launcher = 32,
        CustomizeToolbarTools = 64,
        AddInMenuRoamerDocument = 128,
        AddInMenuRoamerDocument2D = 256
    }
}
