/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    #region Using Directives


    #endregion

    public delegate void NWExecuteHandler();
}
