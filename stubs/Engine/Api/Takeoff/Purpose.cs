// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.Purpose, what a takeoff variable is for.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum Purpose
    {
        Input,
        Private,
        Quantity,
        Output,
        Constant,
        Ignored,
        Reference,
        Temporary,
        Value
    }
}
