/*
 * Finds plugin assemblies among the entries of a resource section, loads each by name, picks out
 * the factory types that carry the caller's attribute, and gathers what those factories create
 * into one list for the whole process. The public LoadPlugins starts the chain. The private
 * LoadPlugins walks the entries. LoadFromAssembly then scans types with HasAttribute, and
 * FactoryLoad sorts each created object by interface into Plugin entries wrapped in adapters. All
 * state is the list held by the single Manager, which is created lazily on first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PelvoTor.core.utils.plugins
{
	using PelvoTor.clr;

	/// <summary>
	/// The private constructor leaves Instance as the only way to get a Manager, and the static
	/// members reach the list through it.
	/// </summary>
	public class Manager
	{
		/// <summary>
		/// Holds each Plugin in the order it was added; an object that matches several interfaces
		/// appears once per match.
		/// </summary>
		private Collection<Plugin> m_plugins;

		private static Manager m_instance;

		private Manager()
		{
			m_plugins = new Collection<Plugin>();
		}

		/// <summary>
		/// Walks the section named by subdir, keeping only entries whose name ends in .plugin.dll;
		/// a failed assembly load is posted as a warning and skipped, so later entries still load.
		/// </summary>
		private static void LoadPlugins(Attribute attribLoading, string subdir)
		{
			// With no section there is nothing to scan, and the method returns without posting
			// anything.
			LcUResourceSectionHandle pSection = LcUResource.OpenSection(subdir);
			if (pSection == null)
				return;

			while (pSection.IsValid())
			{
				string filename;
				pSection.GetFullNameW(out filename);
				// The name is lowercased here, so the data directory and the name given to
				// Assembly.Load are lowercase too.
				filename = filename.ToLower();

				if (filename.EndsWith(".plugin.dll", StringComparison.OrdinalIgnoreCase))
				{
					string subdir_end = "";
					// The public entry point passes an empty subdir, so on that path subdir_end
					// stays empty and each Plugin gets an empty DataDir.
					if (subdir.Length > 0)
					{
						// For c:\p\foo.plugin.dll this gives c:\p\foo.plugin, and foo.plugin. is
						// passed with it to LcUResource.AddStrings.
						subdir_end = System.IO.Path.GetDirectoryName(filename) + "\\" + System.IO.Path.GetFileNameWithoutExtension(filename);
						LcUResource.AddStrings(subdir_end, System.IO.Path.GetFileNameWithoutExtension(filename) + ".");
					}

					System.Reflection.Assembly asm = null;

					try
					{
						// Loads by assembly name, not by path: only the last extension is
						// stripped, so foo.plugin.dll becomes the name foo.plugin.
						asm = System.Reflection.Assembly.Load(System.IO.Path.GetFileNameWithoutExtension(filename));
					}
					catch (Exception e)
					{
						string msg = "Failed to load plugin assembly: ";
						msg += System.IO.Path.GetFileNameWithoutExtension(filename);
						msg += ". " ;
						msg += e.Message;
						// The warning names the assembly and the load error; the loop then goes on
						// to the next entry.
						LcUError.PostWideString(LcUSysError.Severity.eWARNING, msg);
					}

					if (asm != null)
						LoadFromAssembly(asm, attribLoading, subdir_end);
				}

				// Advances before the next IsValid check.
				pSection.Next();
			}
		}


		/// <summary>
		/// Returns the number of entries added by this call, or 0 when the list already held
		/// plugins.
		/// </summary>
		public static int LoadPlugins(Attribute attribLoading)
		{
			// A non-empty list means loading already happened, so nothing is loaded twice; if the
			// first pass found nothing, a later call scans again.
			if (Plugins.Count != 0)
				return 0;

			LoadPlugins(attribLoading, "");

			return Plugins.Count;
		}
		
		public static Collection<Plugin> Plugins
		{
			get
			{
				return Instance.m_plugins;
			}
		}

		/// <summary>
		/// Created on the first read of Plugins; every static member shares this object and its
		/// list.
		/// </summary>
		private static Manager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new Manager();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Scans each type that could be loaded; a type carrying the attribute is created as a
		/// factory and passed to FactoryLoad with the same data directory.
		/// </summary>
		private static void LoadFromAssembly(System.Reflection.Assembly asm, Attribute attribLoading, string DataDir)
		{
			Type[] types;
			try
			{
				types = asm.GetTypes();
			}
			catch (System.Reflection.ReflectionTypeLoadException e)
			{
				// The program's assembly also holds screens whose framework may be absent (WPF
				// under Mono); the types that loaded are scanned.
				types = Array.FindAll(e.Types, t => t != null);
			}
			foreach (Type type in types)
			{
				// Looks for attributes of attribLoading's runtime type, or types derived from it,
				// declared on the type itself, since inherit is false.
				if (HasAttribute(type, attribLoading.GetType()))
				{
					// Needs a public parameterless constructor; one instance is made for each
					// attributed type.
					object factory = Activator.CreateInstance(type);
					FactoryLoad(attribLoading, asm, factory, DataDir);
				}
			}
		}

		/// <summary>
		/// Returns false instead of throwing when reading the type's attributes needs a type or
		/// file that cannot be loaded, so one broken type does not stop the scan.
		/// </summary>
		private static bool HasAttribute(Type type, Type attribute)
		{
			try
			{
				return type.GetCustomAttributes(attribute, false).Length > 0;
			}
			catch (TypeLoadException)
			{
				return false;
			}
			catch (System.IO.FileNotFoundException)
			{
				return false;
			}
		}

		private static void FactoryLoad(Attribute attribLoading, System.Reflection.Assembly asm, object factoryObject, string DataDir)
		{
			// An attributed type that does not implement IPluginFactory leaves factory null, and
			// the next line then throws.
			api.IPluginFactory factory = factoryObject as api.IPluginFactory;

			// The same attribute instance that selected the factory is passed to it.
			IList<object> created = factory.CreatePlugins(attribLoading);

			if (created == null)
				return;

			// Each test runs on its own: an object that implements several of these interfaces, or
			// both the v0600 and the v0000 form, adds one Plugin per match, and all of them share
			// the assembly and data directory.
			foreach (object plugin in created)
			{
                // Each match is wrapped in its version's adapter, so every Plugin holds a v0600
                // interface whatever the plugin was built against.
                if (plugin is api.v0600.IEventPlugin)
                    Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0600.EventPluginAdapter((api.v0600.IEventPlugin)plugin), DataDir));
                if (plugin is api.v0600.ICommandHandlerPlugin)
                    Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0600.CommandHandlerPluginAdapter((api.v0600.ICommandHandlerPlugin)plugin), DataDir));
				if (plugin is api.v0600.IMultiCommandHandlerPlugin)
					Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0600.MultiCommandHandlerPluginAdapter((api.v0600.IMultiCommandHandlerPlugin)plugin), DataDir));
				if (plugin is api.v0600.IDockToolPlugin)
					Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0600.DockToolPluginAdapter((api.v0600.IDockToolPlugin)plugin), DataDir));
                if (plugin is api.v0600.ICommandLayoutPlugin)
                    Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0600.CommandLayoutPluginAdapter((api.v0600.ICommandLayoutPlugin)plugin), DataDir));
                if (plugin is api.v0000.IEventPlugin)
                    Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.EventPluginAdapter((api.v0000.IEventPlugin)plugin), DataDir));
				if (plugin is api.v0000.ICommandHandlerPlugin)
					Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.CommandHandlerPluginAdapter((api.v0000.ICommandHandlerPlugin)plugin), DataDir));
				if (plugin is api.v0000.IMultiCommandHandlerPlugin)
					Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.MultiCommandHandlerPluginAdapter((api.v0000.IMultiCommandHandlerPlugin)plugin), DataDir));
				if (plugin is api.v0000.IDockToolPlugin)
					Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.DockToolPluginAdapter((api.v0000.IDockToolPlugin)plugin), DataDir));
				if (plugin is api.v0000.ICommandLayoutPlugin)
					Plugins.Add(new Plugin(asm, new PelvoTor.core.utils.plugins.v0000.CommandLayoutPluginAdapter((api.v0000.ICommandLayoutPlugin)plugin), DataDir));
			}
		}
	}

}
