/*
 * Callback type that takes a key object and returns an untyped object.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    public delegate object SelectFromDBHandler(object dbKey);
}
