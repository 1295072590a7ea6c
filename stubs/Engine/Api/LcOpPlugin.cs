// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpPlugin, the newer interop name of an engine plug-in:
// the PelvoTor.clr LcOpPlugin (036), joined where the newer code looks for it, with the newer names of its
// kind (a file plug-in reads a scene format) and capability bits.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpPlugin : PelvoTor.clr.LcOpPlugin
    {
        [Flags]
        public enum LcPluginCapBits
        {
            eCanImport = (int)PelvoTor.clr.LcOpPluginEnum.Caps.eCAP_LOAD,
            eCanExport = (int)PelvoTor.clr.LcOpPluginEnum.Caps.eCAP_SAVE,
        }

        public LcOpPlugin(ValueType init) : base(init)
        {
        }

        public bool IsFilePlugin()
        {
            return GetType() == PluginType.ePLUGIN_SCENE;
        }

        public new LcPluginCapBits GetCapBits()
        {
            return (LcPluginCapBits)(int)base.GetCapBits();
        }
    }
}
