// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.StringsAttribute, the name of a plug-in's string
// resources.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class StringsAttribute : Attribute
    {
        public StringsAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
