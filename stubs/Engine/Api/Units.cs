// Engine stand-in: Autodesk.Pelvotor.Api.Units, the model units the callers name.
namespace Autodesk.Pelvotor.Api
{
    public enum Units
    {
        Meters,
        Kilometers,
        Feet,
        Miles
    }
}
