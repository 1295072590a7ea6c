// Engine stand-in: the state part an element class shadows (PelvoTor.clr.LcOpElementClass, partial): the
// element classes the stand-in makes shadow none.
namespace PelvoTor.clr
{
    public partial class LcOpElementClass
    {
        public LcOpPluginEnum.Part GetShadowedPart() { return LcOpPluginEnum.Part.ePART_NONE; }
    }
}
