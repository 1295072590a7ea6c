// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpFilePlugin, a file (scene format) plug-in of the
// engine and the format it reads. The engine stand-in loads no plug-ins, so none is ever made; its format
// strings are the empty value.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpFilePlugin : LcOpPlugin
    {
        public LcOpFilePlugin(ValueType init) : base(init)
        {
        }

        public void GetFormatDescription(out string description) { description = null; }

        public void GetFormatName(out string name) { name = null; }

        public void GetFormatFilter(out string filter) { filter = null; }

        public void GetFormatSuffix(out string suffix) { suffix = null; }
    }
}
