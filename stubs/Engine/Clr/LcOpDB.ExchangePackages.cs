// Engine stand-in (PelvoTor.clr.LcOpDB, partial): the registry's installed app packages (Exchange
// store apps), as the app manager lists them. The stand-in holds the packages registered with it
// (RegisterExchangePackage); a fresh engine has none.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;

namespace PelvoTor.clr
{
    public partial class LcOpDB
    {
        private static readonly List<LcOpExchangePackage> s_exchange_packages = new List<LcOpExchangePackage>();

        public static int GetNumExchangePackages()
        {
            return s_exchange_packages.Count;
        }

        public static LcOpExchangePackage GetExchangePackage(int index)
        {
            return s_exchange_packages[index];
        }

        public static void RegisterExchangePackage(LcOpExchangePackage package)
        {
            s_exchange_packages.Add(package);
        }
    }
}
