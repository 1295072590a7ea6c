// Engine stand-in: PelvoTor.clr.LcUOptValueEnabler as the newer auto-recover options make it, with whether the
// option it enables is enabled (false) or disabled (true) while the named option has the value.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public unsafe partial class LcUOptValueEnabler
    {
        public LcUOptValueEnabler(string enablingOption, VariantData enablingValue, bool invert)
            : this(enablingOption, enablingValue)
        {
            Invert = invert;
        }

        public bool Invert { get; private set; }
    }
}
