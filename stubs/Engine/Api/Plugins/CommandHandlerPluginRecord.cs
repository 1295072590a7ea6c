// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.CommandHandlerPluginRecord, the record of a
// CommandHandlerPlugin with the commands ([Command]) and ribbon tabs ([RibbonTab], [RibbonLayout]) it
// declares.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class CommandHandlerPluginRecord : PluginRecord
    {
        internal CommandHandlerPluginRecord(Type type) : base(type)
        {
            Commands = new ReadOnlyCollection<CommandAttribute>(type.GetCustomAttributes<CommandAttribute>(false).ToList());
            RibbonTabs = new ReadOnlyCollection<string>(type.GetCustomAttributes<RibbonTabAttribute>(false).Select(t => t.Id).ToList());
            RibbonLayout = GetAttribute<RibbonLayoutAttribute>()?.ResourceName;
        }

        public ReadOnlyCollection<CommandAttribute> Commands { get; private set; }

        public ReadOnlyCollection<string> RibbonTabs { get; private set; }

        public string RibbonLayout { get; private set; }

        internal CommandAttribute FindCommand(string commandId)
        {
            return Commands.FirstOrDefault(c => c.Id == commandId);
        }
    }
}
