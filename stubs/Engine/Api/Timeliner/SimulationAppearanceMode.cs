// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.SimulationAppearanceMode, what a simulation status
// shows: nothing, the parent's look, hidden, one of the document's appearances, or the fixed created /
// deleted looks. Hidden is the same mode as HiddenAppearance.
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public enum SimulationAppearanceMode
    {
        None,
        ParentAppearance,
        HiddenAppearance,
        CustomAppearance,
        Created,
        Deleted,
        Hidden = HiddenAppearance,
    }
}
