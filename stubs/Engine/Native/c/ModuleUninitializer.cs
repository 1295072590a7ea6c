// Engine stand-in: the C++/CLI runtime's module uninitializer; handlers run when the app domain
// unloads.
using System;

namespace c
{
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        public void AddHandler(EventHandler handler)
        {
            AppDomain.CurrentDomain.DomainUnload += handler;
        }
    }
}
