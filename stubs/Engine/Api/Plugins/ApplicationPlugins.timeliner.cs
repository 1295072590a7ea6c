// Plug-in host stand-in (Autodesk.Pelvotor.Api.Plugins.ApplicationPlugins, partial): the older TimeLiner's
// data source plug-ins, COM classes registered by ProgId (InwTimeLinerImpl). There is no COM here: the
// classes the program supplies are the registered ones. Each gets a record of its own whose plug-in is a
// TimelinerComDataSourceProvider over it, so the TimeLiner lists it with its data source providers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop.Timeliner;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public partial class ApplicationPlugins
    {
        private void RegisterTimelinerComPlugins(Type[] types, List<PluginRecord> added)
        {
            foreach (var type in types)
            {
                if (!IsTimelinerComClass(type))
                    continue;
                var record = new TimelinerComPluginRecord(type);
                if (FindPlugin(record.Id) != null)
                    continue;
                m_records.Add(record);
                added.Add(record);
            }
        }

        private static bool IsTimelinerComClass(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(ProgIdAttribute), false) && typeof(InwTimeLinerImpl).IsAssignableFrom(type);
            }
            catch (Exception e) when (e is TypeLoadException || e is System.IO.FileNotFoundException)
            {
                // A class whose fields are of types that cannot load here (WPF ones under Mono) is left out.
                return false;
            }
        }
    }
}
