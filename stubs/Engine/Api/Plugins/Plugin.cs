// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.Plugin, the base of every plug-in the host
// creates: its identity (from [Plugin] and the record the host gives it), its strings (those of its
// [Strings] file), help and the load/unload notifications.
using System.Reflection;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class Plugin
    {
        protected Plugin()
        {
        }

        /// <summary>The record the host loaded this instance for; null for an instance made outside the host.</summary>
        public PluginRecord PluginRecord { get; internal set; }

        public string Name
        {
            get { return PluginRecord != null ? PluginRecord.Name : Attribute?.Name; }
        }

        public string DeveloperId
        {
            get { return PluginRecord != null ? PluginRecord.DeveloperId : Attribute?.DeveloperId; }
        }

        /// <summary>Name.DeveloperId, the id FindPlugin takes.</summary>
        public string Id
        {
            get { return PluginRecord != null ? PluginRecord.Id : PluginRecord.MakeId(Attribute); }
        }

        public string DisplayName
        {
            get { return PluginRecord != null ? PluginRecord.DisplayName : Attribute?.DisplayName ?? Name; }
        }

        private PluginAttribute Attribute
        {
            get { return GetType().GetCustomAttribute<PluginAttribute>(false); }
        }

        /// <summary>The resource string called name in the plug-in's strings, or null when there is none.</summary>
        public string TryGetString(string name)
        {
            return TryGetString(GetType(), name);
        }

        /// <summary>
        /// The string called name of the plug-in class type: its string file ([Strings] "A.B.name") is
        /// added under "A.B." when the host registers it; a class without one reads the engine's strings.
        /// </summary>
        internal static string TryGetString(System.Type type, string name)
        {
            var strings = type.GetCustomAttribute<StringsAttribute>(false);
            return global::PelvoTor.clr.LcUResource.FindString(strings == null ? name : StringsPrefix(strings.Name) + name, null);
        }

        internal static string StringsPrefix(string stringsName)
        {
            return System.IO.Path.GetFileNameWithoutExtension(stringsName) + ".";
        }

        /// <summary>The resource string called name, or the empty string when there is none.</summary>
        public string GetStringSafe(string name)
        {
            return TryGetString(name) ?? string.Empty;
        }

        /// <summary>Called by the host right after it creates the instance.</summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>Called by the host before it lets the instance go (at shut-down).</summary>
        protected virtual void OnUnloading()
        {
        }

        /// <summary>Asked by the record when [Plugin] says SupportsIsSelfEnabled.</summary>
        protected virtual bool IsSelfEnabled()
        {
            return true;
        }

        /// <summary>Shows the plug-in's help; false when it has none and the host's help applies.</summary>
        public virtual bool TryShowHelp()
        {
            return false;
        }

        public virtual bool TryShowHelpAtScreenPoint(int x, int y)
        {
            return false;
        }

        internal virtual void NotifyLoaded()
        {
            OnLoaded();
        }

        internal virtual void NotifyUnloading()
        {
            OnUnloading();
        }

        internal bool AskIsSelfEnabled()
        {
            return IsSelfEnabled();
        }
    }
}
