using System.Reflection;

namespace PelvoTor.core.utils.plugins
{
	/// <summary>
	/// One loaded plugin: the adapted interface, the assembly it came from and the data directory
	/// passed in by the loader.
	/// </summary>
	public class Plugin
	{
		private api.v0600.IPlugin m_iplugin;
		private System.Reflection.Assembly m_assembly;
		private string m_data_dir;

		public Plugin(System.Reflection.Assembly assembly, api.v0600.IPlugin iPlugin, string DataDir)
		{
			m_iplugin = iPlugin;
			m_assembly = assembly;
			m_data_dir = DataDir;
		}

		/// <summary>
		/// Returns the prefix to use when loading external string resources from this asembly (plugin).
		/// </summary>
		public string AssemblyPrefix
		{
			get
			{
				// Example: an assembly named "Foo.plugin" gives the prefix "Foo.plugin.".
				return m_assembly.GetName().Name + ".";
			}
		}

		public string DataDir
		{
			get { return m_data_dir; }
		}
		public api.v0600.IPlugin PluginInterface
		{
			get { return m_iplugin; }
		}
	}
}
