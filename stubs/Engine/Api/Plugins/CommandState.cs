// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.CommandState, what a plug-in answers for a command:
// enabled, visible, checked, and a display name that replaces the command's own.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public class CommandState
    {
        public CommandState() : this(true)
        {
        }

        public CommandState(bool isEnabled)
        {
            IsEnabled = isEnabled;
            IsVisible = true;
        }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public bool IsChecked { get; set; }

        public string OverrideDisplayName { get; set; }
    }
}
