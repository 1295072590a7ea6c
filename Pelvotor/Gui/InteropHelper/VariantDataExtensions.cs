/*
 * Turns a VariantData into display text, using the file's linear and angular units.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.InteropHelper
{
    /// <summary>
    /// Extensions around the Pelvotor internal C# -> C++ wrapper classes
    /// </summary>
    public static class VariantDataExtensions
    {
       public static bool PrettyPrint(this VariantData value, out string output)
       {
         output = string.Empty;
         // A null or None value counts as success and leaves output empty; otherwise the result is
         // whatever ConvertAndPrettyPrint returns after it fills output.
         return value == null
                || value.DataType == VariantDataType.None
                || LcOaData.ConvertAndPrettyPrint(
                   value,
                   UnitWatcher.LinearFileUnits,
                   UnitWatcher.AngularFileUnits,
                   out output,
                   true);
       }
    }
}
