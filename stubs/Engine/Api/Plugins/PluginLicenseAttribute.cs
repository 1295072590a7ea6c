// Plug-in host stand-in: Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicenseAttribute, a licence
// check on a plug-in. The host refuses to load every plug-in that carries it (its record stays, not
// loadable); the key is never read.
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PluginLicenseAttribute : Attribute
    {
        public PluginLicenseAttribute(string key)
        {
        }
    }
}
