// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.PluginAttribute, the mark the host looks for on a
// plug-in class; the record's id is Name + "." + DeveloperId.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PluginAttribute : Attribute
    {
        public PluginAttribute(string name, string developerId)
        {
            Name = name;
            DeveloperId = developerId;
        }

        public string Name { get; private set; }

        public string DeveloperId { get; private set; }

        public string DisplayName { get; set; }

        /// <summary>The plug-in answers IsSelfEnabled; the record asks it before it counts as enabled.</summary>
        public bool SupportsIsSelfEnabled { get; set; }
    }
}
