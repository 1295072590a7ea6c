namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
}
