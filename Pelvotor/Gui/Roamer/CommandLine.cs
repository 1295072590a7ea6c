// The program's own missing classes CommandLineConfig and CommandLineAction (no file held them),
// written from their callers (MainWindow.command_line_config/command_line_actions, auto-recover): what
// the command line asks of the GUI, and the actions it asks for at start.
namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class CommandLineConfig
    {
        public enum Gui
        {
            DEFAULT,
            HIDE,
        }

        /// <summary>Whether the GUI is shown; DEFAULT unless the command line hides it.</summary>
        public Gui GuiState { get; set; }
    }

    public class CommandLineAction
    {
        public CommandLineAction(string type)
        {
            Type = type;
        }

        /// <summary>What the action does, e.g. "OpenFile".</summary>
        public string Type { get; private set; }
    }
}
