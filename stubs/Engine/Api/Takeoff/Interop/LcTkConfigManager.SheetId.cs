// Engine stand-in: LcTkConfigManager.GetSheetId, the main document's sheet id table (sheet guid <-> row id).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        public Autodesk.Pelvotor.Api.Takeoff.SheetIdTable GetSheetId()
        {
            return DocTakeoff.SheetIds;
        }
    }
}
