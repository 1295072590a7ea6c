// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.InterfaceAttribute, a named plug-in interface
// (Name.DeveloperId) the plug-in implements, e.g. a TimeLiner data source provider or task exporter.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class InterfaceAttribute : Attribute
    {
        public InterfaceAttribute(string name, string developerId)
        {
            Name = name;
            DeveloperId = developerId;
        }

        public string Name { get; private set; }

        public string DeveloperId { get; private set; }

        public string DisplayName { get; set; }
    }
}
