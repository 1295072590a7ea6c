
/*
 * Registers two integer options in the default profile under a shared name prefix, the number of
 * parallel requests per round (default 5) and the page size per request (default 50), and reads
 * them back.
 */
namespace Autodesk.Pelvotor.Bim360.Equipment
{
    using Autodesk.Pelvotor.Api.Interop;
    internal static class Options
    {
        static bool s_defined = false;
        static string s_options_base = "bim360featureplugin.equipment.";

        internal static void DefineOptions()
        {
            // s_defined makes the definitions run once per process; GetOption calls DefineOptions
            // first, so the properties can be read without any setup call.
            if (!s_defined)
            {
                LcUOption.DefineInt32(s_options_base + "threads", 5, PelvoTor.clr.LcUOptionSet.Profile.Default);
                LcUOption.DefineInt32(s_options_base + "page_size", 50, PelvoTor.clr.LcUOptionSet.Profile.Default);
                s_defined = true;
            }
        }

        private static int GetOption(string name)
        {
            DefineOptions();
            return LcUOption.GetInt32(s_options_base + name);
        }

        internal static int NumThreads
        {
            get
            {
                return GetOption("threads");
            }
        }

        internal static int PageSize
        {
            get
            {
                return GetOption("page_size");
            }
        }
    }
}
