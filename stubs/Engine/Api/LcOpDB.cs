// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpDB, the newer interop name of the engine's plug-in
// database: the PelvoTor.clr LcOpDB (036), joined where the newer code looks for it, with its plug-ins by
// index. The engine stand-in loads no plug-ins (GetNumPlugins is 0).
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpDB : PelvoTor.clr.LcOpDB
    {
        public LcOpDB(ValueType init) : base(init)
        {
        }

        public static LcOpPlugin GetPlugin(int index)
        {
            if (index < 0 || index >= GetNumPlugins())
                throw new ArgumentOutOfRangeException("index");
            throw new NotSupportedException("The engine stand-in loads no plug-ins.");
        }
    }
}
