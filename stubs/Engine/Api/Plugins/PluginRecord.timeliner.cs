// Plug-in host stand-in (Autodesk.Pelvotor.Api.Plugins.PluginRecord, partial): a record whose plug-in class
// and identity are given apart (an older TimeLiner COM data source plug-in, TimelinerComPluginRecord).
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public partial class PluginRecord
    {
        internal PluginRecord(Type type, PluginAttribute attribute)
        {
            m_type = type;
            m_attribute = attribute;
        }
    }
}
