// Engine stand-in: the abbreviation of a linear unit raised to a power (area 2, volume 3), as 031's
// options editor names an option's units (PelvoTor.clr.LcOaUnit, partial).
namespace PelvoTor.clr
{
    public partial class LcOaUnit
    {
        public static void GetUnitAbbreviation(Linear units, LinearDisplayFormat format, out string abbreviation, int power)
        {
            GetUnitAbbreviation(units, format, out abbreviation);
            if (power == 2)
                abbreviation += "\u00b2";
            else if (power == 3)
                abbreviation += "\u00b3";
        }
    }
}
