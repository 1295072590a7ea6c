// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOaUnitAngular, the engine's angular units as the
// newer GUI code names them (UnitWatcher, UnitUtils, 021's viewpoint commands). Same order as
// PelvoTor.clr.LcOaUnit.Angular (eDEGREES, eRADIANS), since one is cast to the other.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOaUnitAngular
    {
        Degrees = 0,
        Radians = 1,
        LcOaUnitAngular_DEG = Degrees,
    }
}
