// Engine stand-in: the usage-tracking BeginCommand/BeginAction that also record where a command was started
// (PelvoTor.clr.LcUCIP, partial), as the newer GUI commands call it. Usage tracking keeps no
// context in the stand-in, so it begins the command as the one-argument form does.
namespace PelvoTor.clr
{
    public partial class LcUCIP
    {
        public static void BeginCommand(string command_name, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext context)
        {
            BeginCommand(command_name);
        }

        public static void BeginAction(string action_name, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext context)
        {
            BeginAction(action_name);
        }
    }
}
