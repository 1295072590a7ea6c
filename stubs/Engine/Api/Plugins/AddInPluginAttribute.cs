// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.AddInPluginAttribute, where and how an add-in's
// command is offered.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class AddInPluginAttribute : Attribute
    {
        public AddInPluginAttribute(AddInLocation location)
        {
            Location = location;
        }

        public AddInLocation Location { get; private set; }

        public bool CanToggle { get; set; }

        /// <summary>The host loads the add-in to ask CanExecute; otherwise an unloaded add-in counts as enabled.</summary>
        public bool LoadForCanExecute { get; set; }

        public string Icon { get; set; }

        public string LargeIcon { get; set; }

        public string Shortcut { get; set; }
    }
}
