// Plug-in host stand-in: the record of an older TimeLiner data source plug-in (a COM class registered by
// ProgId, InwTimeLinerImpl): its id is the ProgId with developer "Pelvotor", its name the class's
// DisplayName; its plug-in is a TimelinerComDataSourceProvider over one instance of the class.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class TimelinerComPluginRecord : PluginRecord
    {
        internal TimelinerComPluginRecord(Type comType)
            : this((InwTimeLinerImpl)Activator.CreateInstance(comType), comType.GetCustomAttribute<ProgIdAttribute>(false).Value)
        {
        }

        private TimelinerComPluginRecord(InwTimeLinerImpl impl, string progId)
            : base(typeof(TimelinerComDataSourceProvider), new PluginAttribute(progId, "Pelvotor") { DisplayName = impl.DisplayName })
        {
            Impl = impl;
        }

        /// <summary>The COM data source plug-in.</summary>
        public InwTimeLinerImpl Impl { get; private set; }
    }
}
