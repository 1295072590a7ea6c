// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUOption, what the takeoff options use: numbers and wide
// strings defined with a newer profile, read back as the 036 option store holds them.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUOption
    {
        public static void DefineInt32(string path, int defaultValue, LcUOptionSetProfile profile)
        {
            Define(path, EngineOptions.TypeInt32, defaultValue, profile, LcUOptionSetFlag.eLcUOptionSetFlagNone);
        }

        public static void DefineFloat(string path, double defaultValue, LcUOptionSetProfile profile)
        {
            Define(path, EngineOptions.TypeFloat, defaultValue, profile, LcUOptionSetFlag.eLcUOptionSetFlagNone);
        }

        public static void DefineWideString(string path, string defaultValue, LcUOptionSetProfile profile)
        {
            Define(path, EngineOptions.TypeWideString, defaultValue, profile, LcUOptionSetFlag.eLcUOptionSetFlagNone);
        }

        public static bool TryGetWideString(string path, out string value)
        {
            return GetWideString(path, out value);
        }
    }
}
