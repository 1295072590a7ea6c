// Engine stand-in: PelvoTor.clr.LcUOptValueEnabler made for an option: the option it belongs to is
// editable only while the option named (in its set) has the value given.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public unsafe partial class LcUOptValueEnabler
    {
        public LcUOptValueEnabler(string enablingOption, VariantData enablingValue) : base(null)
        {
            EnablingOption = enablingOption;
            EnablingValue = enablingValue;
        }

        public string EnablingOption { get; private set; }

        public VariantData EnablingValue { get; private set; }
    }
}
