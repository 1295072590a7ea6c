// Engine stand-in: PelvoTor.clr.LcOaUnit member the clash results use: the factor from the model's
// units to the current display units.
namespace PelvoTor.clr
{
    public partial class LcOaUnit
    {
        public static double CurrentScaleFactor(Autodesk.Pelvotor.Api.Units modelUnits)
        {
            return Convert(1.0, modelUnits, Autodesk.Pelvotor.Gui.UnitWatcher.LinearDisplayUnits);
        }
    }
}
