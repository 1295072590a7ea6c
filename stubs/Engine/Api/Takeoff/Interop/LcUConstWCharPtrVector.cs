// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUConstWCharPtrVector, the engine's list of names (the
// variables a formula may use).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUConstWCharPtrVector : List<string>
    {
        public void PushBack(string value)
        {
            Add(value);
        }
    }
}
