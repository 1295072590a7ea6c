/*
 * Four signed axis directions along Y and Z, plus Custom.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
    public enum Direction
    {
        PlusY,
        MinusY,
        PlusZ,
        MinusZ,
        Custom
    }
}
