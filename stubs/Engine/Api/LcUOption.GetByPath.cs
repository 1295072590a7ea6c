// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUOption, what the 2D takeoff tools read: a boolean or a
// number option by path, as the option store holds it (false / 0 where none stands there).
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUOption
    {
        public static bool GetBoolean(string path)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            return option != null && option.Set == null && option.Value != null && Convert.ToBoolean(option.Value);
        }

        public static double GetFloat(string path)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, path);
            return option != null && option.Set == null && option.Value != null ? Convert.ToDouble(option.Value) : 0.0;
        }
    }
}
