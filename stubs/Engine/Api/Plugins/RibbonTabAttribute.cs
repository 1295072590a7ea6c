// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.RibbonTabAttribute, a ribbon tab id a command
// handler plug-in supplies.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class RibbonTabAttribute : Attribute
    {
        public RibbonTabAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
