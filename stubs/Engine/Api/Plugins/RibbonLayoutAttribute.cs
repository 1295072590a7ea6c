// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.RibbonLayoutAttribute, the ribbon layout file of a
// command handler plug-in.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RibbonLayoutAttribute : Attribute
    {
        public RibbonLayoutAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; private set; }
    }
}
