// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.CommandAttribute, one command id a command handler
// plug-in answers (one attribute per command).
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public bool CanToggle { get; set; }

        /// <summary>The host loads the handler to ask CanExecuteCommand; otherwise an unloaded handler's command counts as enabled.</summary>
        public bool LoadForCanExecute { get; set; }

        public string Shortcut { get; set; }
    }
}
