// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.PluginRecord, what the host keeps of one [Plugin]
// class: its id (Name.DeveloperId), names, and the instance it creates on load. A class that carries
// [PluginLicense] keeps its record but is never loaded (the licence check refuses, always).
using System;
using System.Reflection;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public partial class PluginRecord
    {
        private readonly Type m_type;
        private readonly PluginAttribute m_attribute;
        private Plugin m_loaded;

        internal PluginRecord(Type type)
        {
            m_type = type;
            m_attribute = type.GetCustomAttribute<PluginAttribute>(false);
        }

        internal static string MakeId(PluginAttribute attribute)
        {
            return attribute == null ? null : attribute.Name + "." + attribute.DeveloperId;
        }

        public string Id { get { return MakeId(m_attribute); } }

        public string Name { get { return m_attribute.Name; } }

        public string DeveloperId { get { return m_attribute.DeveloperId; } }

        public string DisplayName { get { return m_attribute.DisplayName ?? m_attribute.Name; } }

        public bool SupportsIsSelfEnabled { get { return m_attribute.SupportsIsSelfEnabled; } }

        /// <summary>False for a plug-in behind a licence check ([PluginLicense]): the host does not load it.</summary>
        public bool IsLoadable
        {
            get { return !m_type.IsDefined(typeof(PluginLicenseAttribute), false); }
        }

        /// <summary>Loadable and, when [Plugin] says SupportsIsSelfEnabled, the (loaded) plug-in says so too.</summary>
        public bool IsEnabled
        {
            get
            {
                if (!IsLoadable)
                    return false;
                if (!SupportsIsSelfEnabled)
                    return true;
                var plugin = TryLoadPlugin();
                return plugin != null && plugin.AskIsSelfEnabled();
            }
        }

        public bool IsLoaded { get { return m_loaded != null; } }

        /// <summary>The instance, once loaded; null before (reading it never loads).</summary>
        public Plugin LoadedPlugin { get { return m_loaded; } }

        internal Type PluginType { get { return m_type; } }

        internal T GetAttribute<T>() where T : Attribute
        {
            return m_type.GetCustomAttribute<T>(false);
        }

        /// <summary>The instance, created (and told OnLoaded) on the first call; throws when the plug-in cannot load.</summary>
        public Plugin LoadPlugin()
        {
            if (m_loaded != null)
                return m_loaded;
            if (!IsLoadable)
                throw new InvalidOperationException("Plug-in " + Id + " is not licensed and cannot be loaded.");
            var plugin = (Plugin)Activator.CreateInstance(m_type, true);
            plugin.PluginRecord = this;
            m_loaded = plugin;
            plugin.NotifyLoaded();
            return plugin;
        }

        /// <summary>As LoadPlugin, but null when the plug-in cannot load.</summary>
        public Plugin TryLoadPlugin()
        {
            if (!IsLoadable)
                return null;
            try
            {
                return LoadPlugin();
            }
            catch (Exception e)
            {
                global::PelvoTor.clr.LcUError.LogWideString("Plug-in " + Id + " failed to load: " + e + "\n");
                m_loaded = null;
                return null;
            }
        }

        internal void Unload()
        {
            var plugin = m_loaded;
            if (plugin == null)
                return;
            m_loaded = null;
            plugin.NotifyUnloading();
        }
    }
}
