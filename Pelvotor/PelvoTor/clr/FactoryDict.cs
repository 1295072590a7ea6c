using System;
using System.Collections.Generic;
using System.Reflection;

namespace PelvoTor.clr
{
    /// <summary>
    /// Maps "PelvoTor.clr.&lt;TypeName&gt;" keys to static nwiFactory methods so native objects can
    /// be wrapped by their runtime type name.
    /// </summary>
    public class FactoryDict
    {
        /// <summary>
        /// Returns null when no wrapper type is registered under the key; callers use that to fall
        /// back from a derived type to its base.
        /// </summary>
        public static NWBase Factory(String key, System.ValueType init)
        {
            nwiFactoryDelegate func;
            lock (m_lock)
            {
                // The dictionary is built on first use, not at type load, so it sees every assembly
                // loaded by then.
                Load();

                if (false == m_dict.ContainsKey(key))
                {
                    return null;
                }

                func = m_dict[key];
            }

            return func(init);
        }

        // dictionary of wrapper object creation functions
        private static Dictionary<String, nwiFactoryDelegate> m_dict;

        // guards m_dict and its initialization
        private static readonly object m_lock = new object();

        /// <summary>
        /// Fills the dictionary once from every assembly already loaded, then registers for later
        /// loads so wrappers in assemblies loaded afterwards are found too.
        /// </summary>
        private static void Load()
        {
            if (null == m_dict)
            {
                m_dict = new Dictionary<string, nwiFactoryDelegate>();

                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; ++i)
                {
                    LoadFromAssembly(assemblies[i]);
                }

                // Subscribing only inside the null check means the handler is added once.
                AppDomain.CurrentDomain.AssemblyLoad +=
                    new AssemblyLoadEventHandler(MyAssemblyLoadEventHandler);
            }
        }

        private static void MyAssemblyLoadEventHandler(System.Object sender,
            System.AssemblyLoadEventArgs args)
        {
            lock (m_lock)
            {
                // The load event can fire before any Factory call, so the dictionary must exist before
                // it is filled.
                Load();
                LoadFromAssembly(args.LoadedAssembly);
            }
        }

        private static void LoadFromAssembly(Assembly ass)
        {
            // Only the assembly that holds the wrappers and assemblies whose name contains both
            // "pelvotor." and ".clr" are scanned. The match is case-sensitive, and other assemblies
            // are never registered.
            if (ass == typeof(FactoryDict).Assembly || (ass.GetName().Name.Contains("pelvotor.") && ass.GetName().Name.Contains(".clr")))
            {
                Type[] types;
                try
                {
                    types = ass.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // The wrappers' assembly also holds screens whose framework may be absent;
                    // the types that loaded are scanned.
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type type in types)
                {
                    MethodInfo method;
                    try { method = type.GetMethod("nwiFactory"); }
                    catch (TypeLoadException) { continue; }  // a screen whose framework is absent, as above

                    if (null != method)
                    {
                        // The key uses the short type name under a fixed namespace, whatever the
                        // type's real namespace. Two types with the same short name collide, and
                        // the first one registered wins.
                        String nspace_type = "PelvoTor.clr." + type.Name;

                        if (m_dict.ContainsKey(nspace_type))
                        {
                            continue;
                        }

                        // Passing false for the last argument gives null instead of an exception
                        // when the method signature does not match the delegate.
                        nwiFactoryDelegate func =
                            (nwiFactoryDelegate)Delegate.CreateDelegate(typeof(nwiFactoryDelegate), method, false);

                        if (null == func)
                        {
                            new System.ArgumentException(
                                "Delegate::CreateDelegate failed!");
                        }
                        else
                        {
                            m_dict.Add(nspace_type, func);
                        }
                    }
                }
            }
        }
    }
}
