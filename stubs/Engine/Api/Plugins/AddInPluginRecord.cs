// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.AddInPluginRecord, the record of an AddInPlugin with
// its [AddInPlugin] settings (where its command goes, toggle, icons, shortcut).
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class AddInPluginRecord : PluginRecord
    {
        private readonly AddInPluginAttribute m_addin;

        internal AddInPluginRecord(Type type) : base(type)
        {
            m_addin = GetAttribute<AddInPluginAttribute>() ?? new AddInPluginAttribute(AddInLocation.AddIn);
        }

        public AddInLocation Location { get { return m_addin.Location; } }

        public bool CanToggle { get { return m_addin.CanToggle; } }

        public bool LoadForCanExecute { get { return m_addin.LoadForCanExecute; } }

        public string Icon { get { return m_addin.Icon; } }

        public string LargeIcon { get { return m_addin.LargeIcon; } }

        public string Shortcut { get { return m_addin.Shortcut; } }
    }
}
