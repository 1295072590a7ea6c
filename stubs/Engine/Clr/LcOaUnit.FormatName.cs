// Engine stand-in: LcOaUnit.UnitFormatToStr (PelvoTor.clr.LcOaUnit, partial), the name a linear unit is
// listed under (the units and transform dialog's unit list).
namespace PelvoTor.clr
{
    public partial class LcOaUnit
    {
        public static void UnitFormatToStr(Autodesk.Pelvotor.Api.Units unit, out string name)
        {
            name = unit.ToString();
        }
    }
}
